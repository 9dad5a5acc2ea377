/*
 * Drives a login dialog with two modes. Enterprise mode sends the code, email and password to the
 * license manager and passes the returned state to HandleLoginResult. The other mode asks the
 * license manager for an Azure AD authorize URL and raises ShowAzureAdWebView with that URL and
 * its redirect URI. A result counts as a login only after a profile fetch succeeds and a user id
 * is present; then DetectResult is stored and IsLoginSuccess is set. Errors are shown by setting
 * the message and the failure flag together.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Login
{
    public partial class EnterpriseLoginDialogViewModel : BaseWindowPageViewModel
    {
        [ObservableProperty]
        private bool _canSwitchToPersonalMode;

        [ObservableProperty]
        private bool _isEnterpriseMode = true;

        [ObservableProperty]
        private string _enterpriseCode = string.Empty;

        [ObservableProperty]
        private string _email = string.Empty;

        [ObservableProperty]
        private string _password = string.Empty;

        [ObservableProperty]
        private bool _isLoginInFailed = false;

        [ObservableProperty]
        private string _loginErrorMessage = string.Empty;

        [ObservableProperty]
        private bool _isLoginSuccess = false;

        [ObservableProperty]
        private bool _showLoadingCursor = false;

        public LicenseManager MyLicenseManager { get; }

        public event EventHandler<(string azureAdLoginUrlTarget, string redirectUriTarget)>? ShowAzureAdWebView;

        /// <summary>
        /// Stays (NONE, null) until HandleLoginResult stores an accepted state and response.
        /// </summary>
        public (LicenseDetectStateEnum State, ResponseMessage? LoginResponse) DetectResult { get; set; }
            = (LicenseDetectStateEnum.NONE, null);

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PasswordMode))]
        private bool _blankPassword = true;

        /// <summary>
        /// BlankPassword true gives Hidden and false gives Visible; the NotifyPropertyChangedFor
        /// attribute on the field keeps any binding to this value current.
        /// </summary>
        public PasswordRevealMode PasswordMode => BlankPassword
                            ? PasswordRevealMode.Hidden
                            : PasswordRevealMode.Visible;

        public EnterpriseLoginDialogViewModel()
        {
            MyLicenseManager = App.GetService<LicenseManager>();
            // Prefills the email with the account mail the license manager reads from the
            // registry.
            Email = MyLicenseManager.GetAccountMailFromRegedit();
        }

        [RelayCommand]
        private void OnLoginModeChanged(string tag)
        {
            // The comparison is case-sensitive, so any tag other than exactly "Enterprise",
            // including null, selects the other mode and clears the enterprise code.
            IsEnterpriseMode = tag == "Enterprise";
            if (!IsEnterpriseMode)
            {
                EnterpriseCode = string.Empty;
            }
        }

        [RelayCommand]
        private void OnPasswordHide()
        {
            BlankPassword = true;
        }

        [RelayCommand]
        private void OnPasswordShow()
        {
            BlankPassword = false;
        }

        [RelayCommand]
        private async Task OnLoginButton()
        {
            // A rapid repeat click is ignored before the loading cursor or any message is touched.
            if (App.IsRapidClick())
            {
                return;
            }

            ShowLoadingCursor = true;

            // Clears the logged-in user for listeners before validation, so this happens even when
            // the email check below fails.
            WeakReferenceMessenger.Default.Send(new LoggedInUserChangeMessage(null));

            string enterpriseCode = EnterpriseCode.Trim();
            string email = Email.Trim();
            string password = Password;

            // Only emptiness is checked after trimming, so a whitespace-only email is rejected
            // here while any other text passes on.
            if (string.IsNullOrEmpty(email))
            {
                ShowLoadingCursor = false;
                ShowLoginErrorAlert(MyLanguageHelper.Incorrect_email_format_);
                return;
            }

            HideLoginErrorAlert();

            if (IsEnterpriseMode)
            {
                var (state, response) = await MyLicenseManager.LoginFromServerWithEnterpriseCodeAsyncEx(enterpriseCode, email, password, "en-US");
                ShowLoadingCursor = false;
                await HandleLoginResult(state, response);
            }
            else
            {
                ShowLoadingCursor = false;
                var azureAdResponse = await MyLicenseManager.GetAzureAdAuthorizeUrlAsync(email, enterpriseCode, "en-US");
                if (azureAdResponse.err)
                {
                    ShowLoginErrorAlert(azureAdResponse.msg);
                    return;
                }

                string? azureAdLoginUrlTarget = azureAdResponse.data?.authUrl;

                if (string.IsNullOrEmpty(azureAdLoginUrlTarget))
                {
                    ShowLoginErrorAlert("取得的授權 URL 為空");
                    return;
                }

                var uri = new Uri(azureAdLoginUrlTarget);
                // The query is parsed and URL-decoded, so a query such as a=1&redirect_uri=X
                // yields X; a missing key gives null and is rejected below.
                string? redirectUriTarget = System.Web.HttpUtility.ParseQueryString(uri.Query.TrimStart('?'))["redirect_uri"];

                if (string.IsNullOrEmpty(redirectUriTarget))
                {
                    ShowLoginErrorAlert("取得的授權 URL 內未包含 redirect uri");
                    return;
                }

                // Raised only when both values are present; with no subscriber nothing further
                // happens.
                ShowAzureAdWebView?.Invoke(this, (azureAdLoginUrlTarget, redirectUriTarget));
            }
        }

        public async Task HandleLoginResult(LicenseDetectStateEnum state, ResponseMessage? response)
        {
            // NONE and ProductNotFeasible are failures; for example a NONE state skips the profile
            // fetch and shows the response message instead.
            if (state is not (LicenseDetectStateEnum.NONE or LicenseDetectStateEnum.ProductNotFeasible))
            {
                // 取得使用者 profile 資料
                var profileResult = await MyLicenseManager.GetProfileInfo();
                if (profileResult.err)
                {
                    ShowLoginErrorAlert(profileResult.msg);
                    return;
                }

                // Checked after the profile call, so a profile response without an error but with
                // no user id still fails the login.
                if (string.IsNullOrEmpty(MyLicenseManager.userId))
                {
                    ShowLoginErrorAlert("使用者id為空");
                    return;
                }

                try
                {
                    DetectResult = (state, response);
                    HideLoginErrorAlert();
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    IsLoginSuccess = true;
                }
            }
            else
            {
                // Without a response the alert is still raised, with an empty message.
                ShowLoginErrorAlert(response.HasValue ? response.Value.msg : string.Empty);
            }
        }

        /// <summary>
        /// The message is set before the flag, so anything bound to the flag sees the new text.
        /// </summary>
        public void ShowLoginErrorAlert(string message)
        {
            LoginErrorMessage = message;
            IsLoginInFailed = true;
        }

        public void HideLoginErrorAlert()
        {
            IsLoginInFailed = false;
            LoginErrorMessage = string.Empty;
        }
    }
}
