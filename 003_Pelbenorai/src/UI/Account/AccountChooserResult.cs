namespace Pelbenor.ai.UI.Account;

/// <summary>How the account chooser / add-account flow resolved.</summary>
public enum AccountChooserResult
{
    /// <summary>User cancelled the dialog.</summary>
    Cancelled,
    /// <summary>User selected an account to switch to / restore.</summary>
    AccountSelected,
    /// <summary>User chose to add an account (open the sign-in page) while keeping the main window open.</summary>
    AddAccountRequested,
}
