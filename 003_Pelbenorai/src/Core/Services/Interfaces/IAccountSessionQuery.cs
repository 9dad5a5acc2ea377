/*
 * Exposes one query that returns account switch items as a read-only list.
 */
using Pelbenor.ai.Core.Models;
using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.Core.Services.Interfaces;

public interface IAccountSessionQuery
{
    IReadOnlyList<AccountSwitchItemModel> GetAccounts();
}
