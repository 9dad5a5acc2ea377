using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Login
{
    /// <summary>
    /// 企業帳號登入的對話框：企業代碼登入，或經由 Azure AD 單一登入。
    /// </summary>
    public sealed partial class EnterpriseLoginDialog : BaseContentDialog
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public EnterpriseLoginDialogViewModel ViewModel { get; }

        /// <summary>
        /// Set when the user leaves for the personal sign-in, so the caller can tell that hide
        /// apart from a completed sign-in.
        /// </summary>
        public bool isSwitchToLicense = false;

        /// <summary>
        /// 允許取消登入而不結束應用程式
        /// </summary>
        public bool AllowCancelWithoutExit { get; set; } = false;

        /// <summary>
        /// 是否被取消
        /// </summary>
        public bool IsCancelled { get; private set; } = false;

        private AzureADLoginWindow? azureAdLoginWindow;

        public EnterpriseLoginDialog(BaseWindow parentWindow) : base(parentWindow)
        {
            // The personal sign-in is offered here as the personal dialog offers this one.
            ViewModel = new EnterpriseLoginDialogViewModel { CanSwitchToPersonalMode = true };
            this.InitializeComponent();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ViewModel.ShowAzureAdWebView += ViewModel_ShowAzureAdWebView;

            // The single-sign-on page sends the query of its callback address; it may arrive off
            // the UI thread, so the result is handled on the dialog's dispatcher.
            WeakReferenceMessenger.Default.Register<AzureAdLoginCallbackResultMessage>(this, (r, m) =>
            {
                MyDispatcherQueue.TryEnqueue(async () =>
                {
                    try
                    {
                        NameValueCollection queryString = HttpUtility.ParseQueryString(m.Value ?? string.Empty);
                        string token = queryString["token"] ?? string.Empty;
                        if (string.IsNullOrEmpty(token))
                        {
                            ViewModel.ShowLoginErrorAlert(queryString["msg"] ?? "Token is empty");
                            return;
                        }

                        ViewModel.MyLicenseManager.Token = token;
                        var (state, response) = await ViewModel.MyLicenseManager.DetectLicenseAccessPermissionAsyncEx();
                        await ViewModel.HandleLoginResult(state, response);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Azure AD Login Exception => " + ex.Message);
                        ViewModel.ShowLoginErrorAlert(ex.Message);
                    }
                });
            });

            this.Closed += (a, b) =>
            {
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                ViewModel.ShowAzureAdWebView -= ViewModel_ShowAzureAdWebView;
                WeakReferenceMessenger.Default.UnregisterAll(this);
            };
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A completed sign-in closes the single-sign-on window, if any, and the dialog.
            if (e.PropertyName == nameof(EnterpriseLoginDialogViewModel.IsLoginSuccess) && ViewModel.IsLoginSuccess)
            {
                azureAdLoginWindow?.Close();
                this.Hide();
            }
        }

        private void ViewModel_ShowAzureAdWebView(object? sender, (string azureAdLoginUrlTarget, string redirectUriTarget) e)
        {
            if (MyParentWindow == null)
            {
                return;
            }

            azureAdLoginWindow = new AzureADLoginWindow(MyParentWindow, e.azureAdLoginUrlTarget);
            azureAdLoginWindow.Closed += (s, a) => azureAdLoginWindow = null;
            azureAdLoginWindow.ShowModal(BaseModalWindow.ModalType.ScreenCenter);
        }

        /// <summary>
        /// The saved account email is removed before hiding, so the personal sign-in does not
        /// prefill the enterprise account.
        /// </summary>
        private void SwitchToLicenseButton_Click(object sender, RoutedEventArgs e)
        {
            isSwitchToLicense = true;
            ViewModel.MyLicenseManager.RemoveAccountMailFromRegedit();
            this.Hide();
        }

        /// <summary>
        /// With AllowCancelWithoutExit, Exit only hides the dialog and sets IsCancelled; otherwise
        /// the whole application ends.
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            if (AllowCancelWithoutExit)
            {
                IsCancelled = true;
                this.Hide();
            }
            else
            {
                App.ExitApplication();
            }
        }
    }
}
