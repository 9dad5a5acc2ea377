namespace Pelbenor.ai.UI.Login;

/// <summary>How the login dialog content resolved.</summary>
internal enum LoginDialogOutcome
{
    /// <summary>Email and password were submitted.</summary>
    Submitted,
    /// <summary>User closed the dialog to switch accounts.</summary>
    SwitchMode,
    /// <summary>User cancelled the dialog.</summary>
    Cancelled,
    /// <summary>Login was interrupted by another Pelbenor.ai instance.</summary>
    Interrupted
}
