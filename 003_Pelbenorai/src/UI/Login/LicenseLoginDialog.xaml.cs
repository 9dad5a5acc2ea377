/*
 * Signs a user in to the license service, either by email and password or through Google and Apple
 * sign-in windows, and records the outcome in DetectResult for the code that shows the dialog. The
 * constructor subscribes to the two social-login callback messages. Each handler exchanges the
 * callback for a login result, fetches the profile, and pushes every UI change back through the
 * dispatcher queue, because the handlers resume after awaits. Email login takes two steps:
 * Continue checks the address and moves focus to the password box, then Log In calls the license
 * manager and fetches the profile. DetectResult is set only after a successful login and a
 * successful profile fetch, and the subscriptions are removed when the dialog closes.
 */
using CommunityToolkit.Mvvm.Messaging;
using LanguageDetection;
using Microsoft.IdentityModel.Tokens;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Specialized;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using System.Web;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.Utils;
using Pelbenor.ai.UI.Base;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace Pelbenor.ai.UI.Login
{
    /// <summary>
    /// 使用者登入的對話框
    /// </summary>
    public partial class LicenseLoginDialog : BaseContentDialog
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolved once in the constructor and shared by every login path; after a login its
        /// userId is read to decide whether the profile step really produced a user.
        /// </summary>
        private readonly LicenseManager MyLicenseManager;

        /// <summary>
        /// Starts as NotAuthorized with no response and is replaced only by HandleLoginSuccess, so
        /// exiting, cancelling or choosing enterprise leaves this value as it was.
        /// </summary>
        public (LicenseDetectStateEnum state, ResponseMessage? response) DetectResult { get; set; } = new(LicenseDetectStateEnum.NotAuthorized, (ResponseMessage?)null);
        /// <summary>
        /// Set to true only by the enterprise button, which hides the dialog without touching
        /// DetectResult.
        /// </summary>
        public bool isCLickEnterprise = false;

        /// <summary>
        /// Blocks a second btnLogIn_Click from starting while the first is still awaiting the
        /// server; it is cleared at the end of that handler.
        /// </summary>
        private bool isLogging = false;

        /// <summary>
        /// A new window is created on each social button click, and this field always points at the
        /// latest one; handlers use ?. because no window may have been opened yet.
        /// </summary>
        public SocialLoginAppleWindow webViewAppleWindow;
        public SocialLoginGoogleWindow webViewGoogleWindow;

        public LicenseLoginDialog(BaseWindow parentWindow) : base(parentWindow)
        {
            this.MyLicenseManager = App.GetService<LicenseManager>();
            this.InitializeComponent();
            this.CreateAccountHyperlinkButton.NavigateUri = new Uri(LicensePortalUrls.CreateAccount);
            this.ForgetPasswordHyperlinkButton.NavigateUri = new Uri(LicensePortalUrls.ResetPassword);

            // Pre-fills the account box with the mail address the license manager stored earlier,
            // so a returning user can press Continue straight away.
            this.tbAccount.Text = MyLicenseManager.GetAccountMailFromRegedit();

            // The dialog itself is the recipient key, so the UnregisterAll call in Closed removes
            // both this handler and the Apple one. The lambda is async, so every failure inside it
            // must be caught here.
            WeakReferenceMessenger.Default.Register<GoogleWebkitSocialLoginCallbackResultMessage>(this, async (r, m) =>
            {
                // An empty callback value means the window returned no redirect data; the window
                // is only closed, and no alert or result is set.
                if (string.IsNullOrEmpty(m.Value))
                {
                    // UI objects are touched only through the dispatcher queue, because this
                    // handler may run off the UI thread once it has awaited.
                    MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                    {
                        this.webViewGoogleWindow?.Close();
                    }));
                    return;
                }

                // The web page is hidden but the window is left open while the code is exchanged,
                // so later failure branches can still close it.
                MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                {
                    this.webViewGoogleWindow?.HideLoginPage();
                }));

                try
                {
                    //解析回調網址中的授權碼
                    NameValueCollection queryString = HttpUtility.ParseQueryString(m.Value);
                    // A missing code parameter becomes an empty string, so the single emptiness
                    // check below covers both the absent and the blank case.
                    string code = queryString["code"] ?? "";
                    if (string.IsNullOrEmpty(code))
                    {
                        throw new ArgumentException("Code is empty");
                    }
                    // A callback without the state of this app's own request is refused the same
                    // way, so a code sent by another page is never exchanged.
                    if (!GoogleTokenService.IsRequestedState(queryString["state"]))
                    {
                        throw new ArgumentException("State does not match");
                    }

                    //導向 Account Center Endpoint
                    string idToken = await GoogleTokenService.GetIdToken(code);
                    // An empty token is thrown as an exception, which lands in the catch below;
                    // that path only closes the window and shows no alert.
                    if (string.IsNullOrEmpty(idToken))
                    {
                        throw new ArgumentException("Id token is empty");
                    }

                    //解析ID Token晒選出email以供頁面誤異常時導向至「忘記密碼」
                    (LicenseDetectStateEnum state, ResponseMessage response) = await MyLicenseManager.LoginByGoogleTokenAsyncEx(idToken, "en-US");
                    // ReadJwtToken only parses the token payload; the email claim is used solely
                    // as display text for the already-associated alert.
                    var handler = new JwtSecurityTokenHandler();
                    var email = "";
                    // A token that cannot be parsed leaves email as an empty string instead of
                    // throwing.
                    if (handler.CanReadToken(idToken))
                    {
                        var EmailClaim = handler.ReadJwtToken(idToken).Claims.FirstOrDefault(claim => claim.Type == "email");
                        email = EmailClaim == null ? "" : EmailClaim.Value;
                    }

                    //登入成功後，從LicenseManager實例取得使用者權限資訊
                    if (!response.err)
                    {
                        // The profile is fetched only after the login itself reports no error;
                        // both calls must succeed before the dialog records a result.
                        ResponseMessage getProfileResult = await MyLicenseManager.GetProfileInfo();
                        if (!getProfileResult.err)
                        {
                            // On full success the result is stored before Hide, so whoever awaits
                            // the dialog sees the new DetectResult once it closes.
                            MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                            {
                                this.HandleLoginSuccess(state, response);

                                //關閉視窗與WebView
                                this.webViewGoogleWindow?.Close();
                                this.Hide();
                            }));
                        }
                        else
                        {
                            // When the profile fetch fails and no userId was set, a fixed message
                            // replaces the server's text. In both profile-failure branches the
                            // Google window stays open with its page hidden.
                            if (string.IsNullOrEmpty(MyLicenseManager.userId))
                            {
                                MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                                {
                                    this.LoginFailedBySocailAlert.SetMessage("使用者id為空");
                                    this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                                }));
                                return;
                            }

                            MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                            {
                                this.LoginFailedBySocailAlert.SetMessage(getProfileResult.msg);
                                this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                            }));
                        }
                    }
                    else
                    {
                        // The whole failure branch, logging included, runs on the UI thread, and
                        // the window is closed before an alert is chosen.
                        MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                        {
                            Logger.Warn($"Social Login (Google) Failed => ErrorNo: {response.errno}, Message: {response.msg}");
                            this.webViewGoogleWindow?.Close();
                            // An errno of 103 is sent to the already-associated alert, together
                            // with the email read from the token; any other error shows the
                            // binding-failed alert.
                            if (response.errno == 103)
                            {
                                this.AlreadyAssociateSocailAlert.Visibility = Visibility.Visible;
                                this.AlreadyAssociateSocailAlert.ViewModel.EmailText = email; //當已經關聯時，顯示email (忘記密碼)
                            }
                            else
                            {
                                string message;
                                string detailMessage = "";
                                // The server message takes precedence over the error number. For
                                // example, msg "timeout" with errno 5 gives "(timeout)", an empty
                                // msg with errno 5 gives "(5)", and an empty msg with errno 0 adds
                                // nothing.
                                if (!string.IsNullOrEmpty(response.msg))
                                {
                                    detailMessage = $"({response.msg})";
                                }
                                else if (response.errno != 0)
                                {
                                    detailMessage = $"({response.errno})";
                                }
                                // With a detail of "(5)", the alert reads Account_Binding_Failed_
                                // followed by a space and "(5)"; with no detail it is just the
                                // localized base text.
                                message = string.IsNullOrEmpty(detailMessage) ? MyLanguageHelper.Account_Binding_Failed_ : MyLanguageHelper.Account_Binding_Failed_ + " " + detailMessage;

                                this.LoginFailedBySocailAlert.SetMessage(message);
                                this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Covers an empty code, a state mismatch, an empty token and any exception
                    // from the services. It logs only the message and closes the window without
                    // showing an alert.
                    Logger.Error("Social Login (Google) Exception => " + ex.Message);
                    MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                    {
                        // Close WebView2
                        this.webViewGoogleWindow?.Close();
                    }));
                }
            });

            // Follows the Google flow, except that the raw callback value is passed straight to
            // LoginByAppleTokenAsyncEx, with no query parsing or state check, and the email comes
            // from the server response.
            WeakReferenceMessenger.Default.Register<AppleWebkitSocialLoginCallbackResultMessage>(this, async (r, m) =>
            {
                if (string.IsNullOrEmpty(m.Value))
                {
                    MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                    {
                        this.webViewAppleWindow?.Close();
                    }));
                    return;
                }

                MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                {
                    this.webViewAppleWindow?.HideLoginPage();
                }));

                try
                {
                    //登入ID Account Center Endpoint
                    (LicenseDetectStateEnum state, ResponseMessage response) = await MyLicenseManager.LoginByAppleTokenAsyncEx(m.Value, "en-US");
                    // Captured by the failure lambda below and assigned only in the errno 103
                    // case.
                    var email = "";

                    //登入成功後，從LicenseManager實例取得使用者權限資訊
                    if (!response.err)
                    {
                        ResponseMessage getProfileResult = await MyLicenseManager.GetProfileInfo();
                        if (!getProfileResult.err)
                        {
                            MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                            {
                                this.HandleLoginSuccess(state, response);

                                //關閉視窗與WebView
                                this.webViewAppleWindow?.Close();
                                this.Hide();
                            }));
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(MyLicenseManager.userId))
                            {
                                MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                                {
                                    this.LoginFailedBySocailAlert.SetMessage("使用者id為空");
                                    this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                                }));
                                return;
                            }

                            MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                            {
                                this.LoginFailedBySocailAlert.SetMessage(getProfileResult.msg);
                                this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                            }));
                        }

                    }
                    else
                    {
                        MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                        {
                            Logger.Warn($"Social Login (Apple) Failed => ErrorNo: {response.errno}, Message: {response.msg}");
                            this.webViewAppleWindow?.Close();
                            if (response.errno == 103)
                            {
                                // The Apple path takes the email from the response's socialEmail
                                // field rather than from a token, falling back to an empty string.
                                email = response.data.socialEmail ?? string.Empty;
                                this.AlreadyAssociateSocailAlert.Visibility = Visibility.Visible;
                                this.AlreadyAssociateSocailAlert.ViewModel.EmailText = email; //當已經關聯時，顯示email (忘記密碼)
                            }
                            else
                            {
                                string message;
                                string detailMessage = "";
                                if (!string.IsNullOrEmpty(response.msg))
                                {
                                    detailMessage = $"({response.msg})";
                                }
                                else if (response.errno != 0)
                                {
                                    detailMessage = $"({response.errno})";
                                }
                                message = string.IsNullOrEmpty(detailMessage) ? MyLanguageHelper.Account_Binding_Failed_ : MyLanguageHelper.Account_Binding_Failed_ + " " + detailMessage;

                                this.LoginFailedBySocailAlert.SetMessage(message);
                                this.LoginFailedBySocailAlert.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Social Login (Apple) Exception => " + ex.Message);
                    MyDispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                    {
                        // Close WebView2
                        this.webViewAppleWindow?.Close();
                    }));
                }
            });

            // Unsubscribing on Closed stops later social callbacks from reaching a dialog that is
            // no longer shown.
            this.Closed += (ContentDialog a, ContentDialogClosedEventArgs b) =>
            {
                WeakReferenceMessenger.Default.UnregisterAll(this);
            };
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            // Clicks that come too close together are dropped before any state changes.
            if (App.IsRapidClick())
            { //快速點擊濾除
                return;
            }
            // A valid address switches to the password step: the address is shown as the password
            // header, any earlier password is cleared, and focus moves to the password box.
            if (RegexUtilities.IsValidEmail(this.tbAccount.Text))
            {
                this.textAccountTip.Visibility = Visibility.Collapsed;
                this.textPasswordTip.Visibility = Visibility.Visible;
                this.textPasswordTip.Text = this.tbAccount.Text;
                this.tbPasswordMask.Password = "";
                this.textAccountErrorTip.Visibility = Visibility.Collapsed;
                this.tbPasswordMask.Focus(FocusState.Programmatic);
                return;
            }
            // An invalid address keeps the account step visible and only shows the error tip.
            this.textAccountErrorTip.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Both arguments must be non-null to overwrite DetectResult; calling it with the defaults
        /// changes nothing.
        /// </summary>
        private void HandleLoginSuccess(LicenseDetectStateEnum? state = null, ResponseMessage? response = null)
        {
            try
            {
                if (state != null && response != null)
                {
                    this.DetectResult = (state.Value, response);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LicenseLoginDialog HandleLoginSuccess Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// An async void event handler, so callers such as tbPassword_KeyDown cannot await it; the
        /// isLogging flag is the only guard against overlapping attempts.
        /// </summary>
        private async void btnLogIn_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            { //快速點擊濾除
                return;
            }

            if(isLogging)
            {
                return;
            }

            this.LaunchLoadingProgressRing.Visibility = Visibility.Visible;
            isLogging = true;

            // A null logged-in user is announced before the attempt, so the previous user counts
            // as signed out even if this login fails.
            WeakReferenceMessenger.Default.Send(new LoggedInUserChangeMessage(null));

            string email = this.tbAccount.Text;
            string password = this.tbPasswordMask.Password;
            (LicenseDetectStateEnum state, ResponseMessage response) = await MyLicenseManager.LoginFromServerAsyncEx(email, password, "en-US");

            this.LaunchLoadingProgressRing.Visibility = Visibility.Collapsed;

            // Both Viliable and NoAnyLicense count as a successful sign-in; a user without any
            // license still gets through, and only the license state stored in DetectResult
            // differs.
            if (state == LicenseDetectStateEnum.Viliable || state == LicenseDetectStateEnum.NoAnyLicense)
            {
                ResponseMessage getProfileResult = await MyLicenseManager.GetProfileInfo();
                // A profile error, or a profile call that left userId empty, keeps the dialog open
                // with an alert and does not record a result.
                if (getProfileResult.err)
                {
                    this.LoginFailedAlertView.VisibleWithMessage(getProfileResult.msg);
                }
                else if (string.IsNullOrEmpty(MyLicenseManager.userId))
                {
                    this.LoginFailedAlertView.VisibleWithMessage("使用者id為空");
                }
                else
                {
                    this.HandleLoginSuccess(state, response);
                    this.Hide();
                }
            }
            else if (state == LicenseDetectStateEnum.NotCertified)
            {
                //使用者帳號未驗證
                this.AccountNotCertifiedAlertView.Visibility = Visibility.Visible;
            }
            else
            {
                this.LoginFailedAlertView.VisibleWithMessage(response.msg);
                Logger.Warn($"Login Failed => ErrorNo: {response.errno}, Message: {response.msg}");
            }

            // Reached on every path that returns from the awaits, which lets the user try again
            // after any alert.
            isLogging = false;
        }

        /// <summary>
        /// Returns from the password step to the account step; the entered password is left in the
        /// box until Continue clears it.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.textPasswordTip.Visibility = Visibility.Collapsed;
            this.textAccountTip.Visibility = Visibility.Visible;
            this.textPasswordTip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 允許取消登入而不結束應用程式
        /// </summary>
        public bool AllowCancelWithoutExit { get; set; } = false;

        /// <summary>
        /// 是否被取消
        /// </summary>
        public bool IsCancelled { get; private set; } = false;

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // With AllowCancelWithoutExit set, the dialog only hides and sets IsCancelled;
            // otherwise the whole application exits.
            if (AllowCancelWithoutExit)
            {
                // 標記為取消並隱藏對話框
                IsCancelled = true;
                this.Hide();
            }
            else
            {
                // 結束應用程式
                App.ExitApplication();
            }
        }

        private void tbAccount_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Enter in the account box acts like Continue; passing null is harmless because
            // btnContinue_Click never reads its arguments.
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                this.btnContinue_Click(null, null);
            }
        }

        private void tbPassword_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                // Enter in the password box starts a login without awaiting it; the rapid-click
                // and isLogging checks inside still apply.
                this.btnLogIn_Click(null, null);
            }
        }

        private void ShowPassword_Click(object sender, RoutedEventArgs e)
        {
            // Acts on the current reveal mode: Visible switches to Hidden through
            // ShowPasswordUnMask, and any other mode switches to Visible through ShowPasswordMask,
            // swapping which eye button is shown.
            if (this.tbPasswordMask.PasswordRevealMode == PasswordRevealMode.Visible)
            {
                ShowPasswordUnMask();
                return;
            }
            ShowPasswordMask();
        }

        /// <summary>
        /// Forgets the stored account address, then hides without recording a result, leaving
        /// isCLickEnterprise as the only sign of this choice.
        /// </summary>
        private void EnterpriseLogInPageButton_OnCLick(object sender, RoutedEventArgs e)
        {
            isCLickEnterprise = true;
            MyLicenseManager.RemoveAccountMailFromRegedit();
            this.Hide();
        }

        private void ShowPasswordUnMask()
        {
            this.tbPasswordMask.PasswordRevealMode = PasswordRevealMode.Hidden;
            this.btnPasswordShow.Visibility = Visibility.Visible;
            this.btnPasswordHide.Visibility = Visibility.Collapsed;
        }

        private void ShowPasswordMask()
        {
            this.tbPasswordMask.PasswordRevealMode = PasswordRevealMode.Visible;
            this.btnPasswordShow.Visibility = Visibility.Collapsed;
            this.btnPasswordHide.Visibility = Visibility.Visible;
        }

        private void BtnAppleSocialLogin_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            { //快速點擊濾除
                return;
            }
            // Each click builds a new window and replaces the field, so callback handlers close or
            // hide only the most recently opened window.
            this.webViewAppleWindow = new SocialLoginAppleWindow(this.MyParentWindow);
            this.webViewAppleWindow.ShowModal(BaseModalWindow.ModalType.ScreenCenter);
        }

        private void BtnGoogleSocialLogin_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            { //快速點擊濾除
                return;
            }

            this.webViewGoogleWindow = new SocialLoginGoogleWindow(this.MyParentWindow);
            this.webViewGoogleWindow.ShowModal(BaseModalWindow.ModalType.ScreenCenter);
        }

        private void BtnGoogleSocialLogin_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // Shows a hand cursor over the social button; the exit handler sets the cursor back to
            // null.
            this.ProtectedCursor = Microsoft.UI.Input.InputSystemCursor.Create(Microsoft.UI.Input.InputSystemCursorShape.Hand);
        }

        private void BtnGoogleSocialLogin_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.ProtectedCursor = null;
        }
        private void BtnAppleSocialLogin_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            this.ProtectedCursor = Microsoft.UI.Input.InputSystemCursor.Create(Microsoft.UI.Input.InputSystemCursorShape.Hand);
        }

        private void BtnAppleSocialLogin_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.ProtectedCursor = null;
        }

        private void MoreButtonMenuFlyout_Opening(object sender, object e)
        {
            // The setting is read each time the menu opens, so the check mark always matches the
            // saved value.
            var appSettings = App.GetService<AppSettings>();
            this.ProxyToggleMenuFlyoutSubItem.IsChecked = appSettings.IsAutoDetectSystemProxySettings;
        }

        private void ProxyToggleMenuFlyoutSubItem_Click(object sender, RoutedEventArgs e)
        {
            var appSettings = App.GetService<AppSettings>();
            // Flips the proxy auto-detect setting and saves it at once.
            appSettings.IsAutoDetectSystemProxySettings = !appSettings.IsAutoDetectSystemProxySettings;
            appSettings.Save();
        }
    }
}
