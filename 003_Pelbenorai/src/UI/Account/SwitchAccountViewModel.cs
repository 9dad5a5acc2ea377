/*
 * Backs an account chooser by filling an observable list from the session query and turning the
 * user's actions into plain events rather than acting on them, so whoever listens decides what
 * switching, adding or going back means. The list stays empty until LoadAccounts runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using com.dormetro.windows.license.structs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Account;

public partial class SwitchAccountViewModel : ObservableObject
{
    private readonly IAccountSessionQuery _accountSessionQuery;

    public SwitchAccountViewModel(IAccountSessionQuery accountSessionQuery)
    {
        _accountSessionQuery = accountSessionQuery;
    }

    public ObservableCollection<AccountSwitchItemModel> Accounts { get; } = [];

    public event Action<UserSession> SwitchRequested;
    public event Action AddRequested;
    public event Action BackRequested;

    public void LoadAccounts()
    {
        // Clearing first means repeated loads replace the list instead of appending duplicates.
        Accounts.Clear();
        foreach (var account in _accountSessionQuery.GetAccounts())
            Accounts.Add(account);
    }

    [RelayCommand]
    private void SelectAccount(AccountSwitchItemModel item)
    {
        // No event is raised for a null item or for the account already in use.
        if (item == null || item.IsCurrent)
            return;

        SwitchRequested?.Invoke(item.Session);
    }

    [RelayCommand]
    private void Add() => AddRequested?.Invoke();

    [RelayCommand]
    private void Back() => BackRequested?.Invoke();
}
