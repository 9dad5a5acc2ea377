/*
 * Hosts the release note page in a modal child window that closes on Escape, loads its address
 * from the release note service and frees the page's web view when closed.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Windows.Globalization;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.ReleaseNote;

public sealed partial class ReleaseNoteWindow : BaseModalWindow
{
    public ReleaseNoteWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        InitializeComponent();
        // For example, a 1000 by 700 parent gives a 940 by 640 window.
        this.SetWindowSize(parentWindow.Width - 60, parentWindow.Height - 60);
        this.EnableEscapeToClose = true;

        ReleaseNotePage.OwnerWindow = this;

        var releaseNoteService = App.GetService<IReleaseNoteService>();
        ReleaseNotePage.PageUrl = releaseNoteService.BuildReleaseNotePageUrl();

        this.Closed += (sender, args) =>
        {
            ReleaseNotePage.ReleaseWebView();
        };

        // Only an overlapped presenter exposes IsModal, so with any other presenter the window
        // stays non-modal.
        if (AppWindow.Presenter is OverlappedPresenter p)
            p.IsModal = true;

    }
}
