/*
 * License agreement overlay whose choice is awaited as a bool: ShowAsync opens it through
 * AwaitableOverlay, the agree and disagree buttons pass true or false, and CancelPending passes
 * false.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License;

public sealed partial class LicenseAgreementAlertView : UserControl
{
    /// <summary>
    /// Passed by ref to each AwaitableOverlay call, so all four paths act on the same pending
    /// result.
    /// </summary>
    private TaskCompletionSource<bool>? _agreeTcs;

    public LanguageHelper MyLanguageHelper { get; }

    public LicenseAgreementAlertView()
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        this.InitializeComponent();
    }

    public Task<bool> ShowAsync() => AwaitableOverlay.Begin(ref _agreeTcs, this);

    public void CancelPending() => AwaitableOverlay.CancelIfPending(ref _agreeTcs, this, false);

    private void BtnDisagree_Click(object sender, RoutedEventArgs e) =>
        AwaitableOverlay.Complete(ref _agreeTcs, this, false);

    private void BtnAgree_Click(object sender, RoutedEventArgs e) =>
        AwaitableOverlay.Complete(ref _agreeTcs, this, true);
}
