/*
 * Runs the license-extension dialog: it shows the current expiry, takes a key typed or pasted into
 * five boxes, gets EULA consent and asks LicenseManager to activate the key. The constructor fills
 * listTextBoxs, and the paste code walks it in that order. BtnNext_Click checks the boxes and
 * stores the joined key in ValidLicenseKey. It then calls AgreementResultAction directly, or shows
 * AgreementAlertView, whose result delegate is the same method. AgreementResultAction activates
 * the key and sends the outcome to either the upgrade message or ExtendResultAlertView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Languages;
using Windows.System;

namespace Pelbenor.ai.UI.License;

public sealed partial class LicenseKeyExtendDialog : ContentDialog
{
    private readonly LicenseManager MyLicenseManager;
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();
    /// <summary>
    /// Set only by BtnNext_Click. If it is still null when activation runs, isActive stays (false,
    /// 0), and error code 0 reaches ShowActiveResult as a plain failure.
    /// </summary>
    private string? ValidLicenseKey;

    // 防止重複貼上的標記
    private bool _isPasting = false;

    public LicenseKeyExtendDialog()
    {
        MyLicenseManager = App.GetService<LicenseManager>();
        this.InitializeComponent();

        this.LicensePortalHyperlink.NavigateUri = new Uri(LicenseManager.GetLicensePortalDomain());
        // List order is the paste order, and list index i (0-based) matches the name suffix i+1
        // that GetCurrentTextBoxIndex parses.
        listTextBoxs.Add(textSerial1);
        listTextBoxs.Add(textSerial2);
        listTextBoxs.Add(textSerial3);
        listTextBoxs.Add(textSerial4);
        listTextBoxs.Add(textSerial5);

        #region Product infos
        // Stays empty when the license is not lifetime and endDateTime is null, so textExpireDate
        // then shows nothing.
        string productPeriod = "";
        if (MyLicenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Lifetime))
        {
            productPeriod = "Perpetual";
        }
        else
        {
            DateTime period;
            if (MyLicenseManager.endDateTime != null)
            {
                period = (DateTime)MyLicenseManager.endDateTime;
                productPeriod = period.ToShortDateString();
                var remainDays = DateTime.Compare(period, DateTime.Now);
            }
        }
        textExpireDate.Text = productPeriod;
        #endregion
        // Routes the agreement view's answer into the activation path, the same method
        // BtnNext_Click calls when the EULA was already shown.
        AgreementAlertView.OnResultActionDelegate = this.AgreementResultAction;
    }

    public void ShowCloseButton(bool isShow)
    {
        // Exactly one of the two buttons is visible: true shows Close (hide only), false shows
        // Exit (logout and quit).
        btnExit.Visibility = (isShow) ? Visibility.Collapsed : Visibility.Visible;
        btnClose.Visibility = (isShow) ? Visibility.Visible : Visibility.Collapsed;
    }

    #region Button_Click
    private void BtnExtendLicense_Click(object sender = null, RoutedEventArgs e = null)
    {
        panelLicense.Visibility = Visibility.Visible;
        textSerial1.Focus(FocusState.Programmatic);
    }

    private readonly List<TextBox> listTextBoxs = [];

    /// <summary>
    /// Takes the 1-based number from the control name, e.g. "textSerial3" gives 3; int.Parse throws
    /// if the name has no numeric suffix.
    /// </summary>
    private static int GetCurrentTextBoxIndex(TextBox currentTextBox)
    {
        return int.Parse(currentTextBox.Name.Replace("textSerial", ""));
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e) { }

    // 實現自動跳轉輸入功能
    private void TextBox_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // 處理刪除鍵跳轉
        if ((e.Key == VirtualKey.Back || e.Key == VirtualKey.Delete) && ((TextBox)sender).Text.Length == 0)
        {
            // Marking the key handled stops the empty box from processing it; Back in textSerial1
            // or Delete in textSerial5 then simply does nothing.
            e.Handled = true;
            var textBoxIndex = GetCurrentTextBoxIndex((TextBox)sender);
            if (e.Key == VirtualKey.Back && textBoxIndex > 1)
            {
                // Example: Back in an empty textSerial3 moves focus to textSerial2 with the caret
                // after its last character.
                var previousTextBox = (TextBox)FindName($"textSerial{textBoxIndex - 1}");
                previousTextBox.FocusWithCaretIndex(previousTextBox.Text.Length);
            }
            else if (e.Key == VirtualKey.Delete && textBoxIndex < 5)
            {
                var nextTextBox = (TextBox)FindName($"textSerial{textBoxIndex + 1}");
                nextTextBox.FocusWithCaretIndex(nextTextBox.Text.Length);
            }
        }
        // 處理退格鍵回到前一個格子
        else if (e.Key == VirtualKey.Back &&
                 ((TextBox)sender).SelectionStart == 0 &&
                 ((TextBox)sender).SelectionLength == 0)
        {
            // Back at caret 0 with no selection moves to the previous box instead of deleting;
            // because it is handled, the current box keeps its text.
            e.Handled = true;
            var textBoxIndex = GetCurrentTextBoxIndex((TextBox)sender);
            if (textBoxIndex > 1)
            {
                var previousTextBox = (TextBox)FindName($"textSerial{textBoxIndex - 1}");
                previousTextBox.FocusWithCaretIndex(previousTextBox.Text.Length);
            }
        }
        // 處理字符輸入滿5字符後自動跳轉
        else if (((TextBox)sender).Text.Length == ((TextBox)sender).MaxLength &&
                 e.Key != VirtualKey.Back &&
                 e.Key != VirtualKey.Delete &&
                 ((TextBox)sender).SelectionStart == ((TextBox)sender).MaxLength)
        {
            // 當前格子已滿且不是功能鍵時，跳轉到下一個格子
            var textBoxIndex = GetCurrentTextBoxIndex((TextBox)sender);
            // The upper bound keeps the last box from looking up a nonexistent textSerial6. This
            // branch does not mark the key handled.
            if (textBoxIndex < 5)
            {
                var nextTextBox = (TextBox)FindName($"textSerial{textBoxIndex + 1}");
                nextTextBox.FocusWithCaretIndex(nextTextBox.Text.Length);
            }
        }
    }

    /// <summary>
    /// The default paste is cancelled before anything else, so raw clipboard text is never
    /// inserted, even when a paste is dropped by the flag.
    /// </summary>
    private async void TextSerial_OnPaste(object sender, TextControlPasteEventArgs e)
    {
        // 停用標準貼上行為
        e.Handled = true;
        if (this._isPasting)
        {
            return;
        }
        this._isPasting = true;
        try
        {
            await Task.Delay(10); // 等待剪貼簿準備完成

            // 直接找到當前的TextBox
            if (sender is not TextBox currentTextBox || this.listTextBoxs == null || this.listTextBoxs.Count == 0)
            {
                return;
            }

            // Finds the sender's 0-based position by reference; if the box is not in the list, the
            // paste ends with nothing changed.
            var focusIndex = -1;
            for (var i = 0; i < this.listTextBoxs.Count; i++)
            {
                try
                {
                    if (this.listTextBoxs[i] != null && ReferenceEquals(this.listTextBoxs[i], currentTextBox))
                    {
                        focusIndex = i;
                        break;
                    }
                }
                catch
                {
                    // 檢查索引時忽略錯誤
                }
            }

            if (focusIndex < 0)
            {
                return;
            }

            var clipboardText = "";
            // 獲取剪貼簿文本
            try
            {
                // Non-text clipboard content leaves clipboardText empty, which ends the paste
                // below; any read error also ends it silently.
                var dataPackageView = Windows.ApplicationModel.DataTransfer.Clipboard.GetContent();
                if (dataPackageView?.Contains(Windows.ApplicationModel.DataTransfer.StandardDataFormats.Text) == true)
                {
                    clipboardText = await dataPackageView.GetTextAsync();
                }
            }
            catch
            {
                return;
            }


            if (string.IsNullOrEmpty(clipboardText))
            {
                return;
            }

            // 提取有效字符 (只保留字母和數字，最多25個字符)
            var cleanText = "";
            // Example: "ab-12 cd3\n" becomes "ab12cd3", because separators, spaces and line breaks
            // are dropped before the text is split.
            foreach (var c in clipboardText)
            {
                if (char.IsLetterOrDigit(c) && cleanText.Length < 25)
                {
                    cleanText += c;
                }
            }

            if (string.IsNullOrEmpty(cleanText))
            {
                return;
            }

            // 在UI線程分配文本
            this.DispatcherQueue.TryEnqueue(() =>
            {
                // The distribution is queued, not run inline, so the finally block's
                // ResetPastingFlag starts before the boxes are filled.
                this.DistributeTextToTextBoxes(cleanText, focusIndex);
            });
        }
        catch (Exception ex)
        {
            // 靜默處理所有異常
        }
        finally
        {
            // 確保無論成功或失敗都會重置標記
            this.ResetPastingFlag();
        }
    }

    // 重置貼上標記的純異步方法
    private async void ResetPastingFlag()
    {
        // Called without await from the finally block, so the flag clears after the delay whether
        // the paste succeeded or not.
        try
        {
            await Task.Delay(100);
            this._isPasting = false;
        }
        catch
        {
            // 確保標記一定會被重置
            this._isPasting = false;
        }
    }
    /// <summary>
    /// Fills boxes from startIndex onward, overwriting their text, and leaves earlier boxes
    /// untouched. Example with MaxLength 5: 7 characters pasted into list index 1 put 5 characters
    /// in index 1 and 2 in index 2, and focus index 2 with the caret at 2. Text past the last box
    /// is dropped.
    /// </summary>
    private void DistributeTextToTextBoxes(string text, int startIndex)
    {
        try
        {
            if (string.IsNullOrEmpty(text) || startIndex < 0 || startIndex >= this.listTextBoxs?.Count)
            {
                return;
            }

            var textPosition = 0;
            // 從指定的TextBox開始，將剪貼簿內容分配到5個TextBox中
            for (var i = startIndex; i < this.listTextBoxs.Count && textPosition < text.Length; i++)
            {
                try
                {
                    var currentTextBox = this.listTextBoxs[i];
                    if (currentTextBox == null)
                    {
                        continue;
                    }

                    // 計算當前TextBox可以放多少字符
                    var charsToAdd = Math.Min(currentTextBox.MaxLength, text.Length - textPosition);
                    // The loop already guarantees remaining text, so this only skips a box whose
                    // MaxLength is 0 or less.
                    if (charsToAdd <= 0)
                    {
                        continue;
                    }

                    // 提取當前TextBox需要的文本
                    var textSegment = text.Substring(textPosition, charsToAdd);
                    currentTextBox.Text = textSegment;
                    textPosition += charsToAdd;

                    // 如果已經分配完所有文本或是最後一個TextBox
                    if (textPosition >= text.Length || i == this.listTextBoxs.Count - 1)
                    {
                        // 將焦點設置到最後一個填入文本的TextBox的末尾
                        try
                        {
                            // Leaves the caret right after the pasted segment in the last box
                            // written.
                            currentTextBox.FocusWithCaretIndex(Math.Min(textSegment.Length, currentTextBox.Text.Length));
                        }
                        catch
                        {
                            // 忽略焦點設置錯誤
                        }
                        break;
                    }
                }
                catch
                {
                    // 忽略單個TextBox的錯誤，繼續處理其他TextBox
                }
            }
        }
        catch (Exception ex)
        {
            // 忽略所有異常
        }
    }
    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        this.Hide();
    }

    private async void BtnExit_Click(object sender, RoutedEventArgs e)
    {
        // Logout is awaited first, so the app exits only after that call completes.
        await MyLicenseManager.LogoutFromServerAsync();
        Microsoft.UI.Xaml.Application.Current.Exit();
    }
    private void BtnNext_Click(object sender, RoutedEventArgs e) //Verify License button.
    {
        // Every box must hold exactly 5 characters; otherwise only the alert panel is shown and no
        // key is stored.
        if (textSerial1.Text.Length != 5 ||
            textSerial2.Text.Length != 5 ||
            textSerial3.Text.Length != 5 ||
            textSerial4.Text.Length != 5 ||
            textSerial5.Text.Length != 5
        )
        {
            panelLicenseAlert.Visibility = Visibility.Visible;
        }
        else
        {
            // Parts are joined with single spaces, e.g. "AAAAA BBBBB CCCCC DDDDD EEEEE" (29
            // characters).
            string licenseKey = $"{textSerial1.Text} {textSerial2.Text} {textSerial3.Text} {textSerial4.Text} {textSerial5.Text}"; //Check License Key
            panelLicenseAlert.Visibility = Visibility.Collapsed;
            ValidLicenseKey = licenseKey;
            // Once the EULA has been recorded, later attempts skip the agreement view and activate
            // at once.
            if (MyLicenseManager.GetAlreadyShowEula())
            {
                AgreementResultAction(true);
            }
            else
            {
                AgreementAlertView.Visibility = Visibility.Visible;
            }
        }
    }
    #endregion 

    private void ShowActiveResult(bool isActivated, int errorCode)
    {
        ExtendResultAlertView.ViewModel.SetResult(isActivated, errorCode);
        ExtendResultAlertView.Visibility = Visibility.Visible;

        // The handler removes itself on first use. The dialog hides only after a success; a
        // failure leaves it open for another key.
        ExtendResultAlertView.OnCloseButtonDelegate = new LicenseExtendResultAlertView.OnCloseButton(() =>
        {
            ExtendResultAlertView.OnCloseButtonDelegate = null;
            if (isActivated == true)
            {
                this.Hide();
            }
        });
    }

    //Click "Yes" button
    private async Task AgreementResultAction(bool isAgree)
    {
        // The agreement view is hidden on both answers; a refusal stops here without recording the
        // EULA.
        AgreementAlertView.Visibility = Visibility.Collapsed;
        if (isAgree == false) return;
        MyLicenseManager.RecordAlreadyShowEula(true);
        // Activation is skipped while the progress ring is visible.
        if (LicenseActiveLoadingProgressRing.Visibility != Visibility.Visible)
        {
            var result = await MyLicenseManager.DetectLicenseAccessPermissionAsync();
            // Only these two detection states lead to activation; any other state ends the method
            // with no visible change.
            if (result.state == LicenseDetectStateEnum.NoAnyLicense || result.state == LicenseDetectStateEnum.READY_TO_GET_FORMAL_LICENSE)
            {
                Tuple<bool, int> isActive = new(false, 0);
                if (ValidLicenseKey != null)
                {
                    isActive = await MyLicenseManager.ActiveFormalLicenseAsync(strLicense: ValidLicenseKey, migration: false);
                }
                int[] upgradeErrorCodes = new int[] { 82, 86, 87, 88, 89, 90, 91 };
                int errorCode = isActive.Item2;
                if (isActive.Item1 == false)
                {
                    // A failure code in the list, or in 800–899, shows the upgrade prompt instead
                    // of the result view. For example, 86 or 845 gets the prompt, while 900 or 0
                    // gets the result view.
                    if (upgradeErrorCodes.Contains(errorCode) || (errorCode >= 800 && errorCode < 900))
                    {
                        UpgradeMessageView.Visibility = Visibility.Visible;
                        // OK clears both button delegates, then opens the portal's
                        // productsRedirect page with Api.Token as the token query value.
                        UpgradeMessageView.OnOkButtonDelegate = new LicenseUpgradeMessageView.OnOkButton(async () =>
                        {
                            UpgradeMessageView.OnOkButtonDelegate = null;
                            UpgradeMessageView.OnNoButtonDelegate = null;

                            var licenseWebDomain = LicenseManager.GetLicensePortalDomain();
                            string webDomainToken = Api.Token;

                            await Windows.System.Launcher.LaunchUriAsync(new Uri($"{licenseWebDomain}/productsRedirect?token={webDomainToken}"));
                        });
                        // No only clears both delegates, leaving the dialog open with the entered
                        // key.
                        UpgradeMessageView.OnNoButtonDelegate = new LicenseUpgradeMessageView.OnNoButton(() =>
                        {
                            UpgradeMessageView.OnOkButtonDelegate = null;
                            UpgradeMessageView.OnNoButtonDelegate = null;
                        });
                    }
                    else
                    {
                        this.ShowActiveResult(isActive.Item1, errorCode);
                    }
                }
                else
                {
                    this.ShowActiveResult(isActive.Item1, errorCode);
                }
                // Reached after all three outcome branches inside the state check.
                LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
            }
        }
    }
}
