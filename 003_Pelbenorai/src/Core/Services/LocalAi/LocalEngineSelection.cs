/*
 * Holds one immutable selection of a role, a main GUID and four file or directory paths.
 */
using System;

namespace Pelbenor.ai.Core.Services.LocalAi
{
    public sealed record LocalEngineSelection(
        string Role,
        Guid MainGuid,
        string MainModelDirectory,
        string MainModelFilePath,
        string VadPath,
        string PreviewPath);
}
