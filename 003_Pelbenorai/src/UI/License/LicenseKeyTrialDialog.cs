/*
 * Shows a dialog where the user either picks a trial or types a license key into five text boxes,
 * then runs activation through LicenseManager once the agreement is accepted. The five boxes are
 * kept in order in listTextBoxs, and the key and paste handlers move focus and text between them.
 * BtnNext_Click checks the key and stores it in ValidLicenseKey. It then either calls
 * AgreementResultAction directly or shows the agreement view, which calls the same method back
 * through the delegate set in the constructor. AgreementResultAction activates the trial first and
 * then the formal key, deletes the trial from the server if either step fails, and hides the
 * dialog only after a success is acknowledged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License;

public sealed partial class LicenseKeyTrialDialog : ContentDialog
{
    private readonly LicenseManager MyLicenseManager;
    /// <summary>
    /// Null means the trial option was chosen; otherwise it holds the five groups joined by single
    /// spaces. BtnNext_Click writes it and AgreementResultAction reads it.
    /// </summary>
    private string ValidLicenseKey;
    public LanguageHelper MyLanguageHelper
    {
        get; 
    }

    /// <summary>
    /// List position i (0-based) holds the box whose name ends in i + 1, so list indexes and
    /// name-based indexes differ by one.
    /// </summary>
    private readonly List<TextBox> listTextBoxs = [];

    public LicenseKeyTrialDialog()
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        MyLicenseManager = App.GetService<LicenseManager>();
        InitializeComponent();

        LicensePortalHyperlink.NavigateUri = new Uri(LicenseManager.GetLicensePortalDomain());

        listTextBoxs.Add(textSerial1);
        listTextBoxs.Add(textSerial2);
        listTextBoxs.Add(textSerial3);
        listTextBoxs.Add(textSerial4);
        listTextBoxs.Add(textSerial5);

        // Accepting the agreement in this view runs the same activation path that BtnNext_Click
        // uses when the agreement was already shown.
        AgreementAlertView.OnResultActionDelegate = AgreementResultAction;
    }

    private void RadioButtonTrial_Checked(object sender, RoutedEventArgs e)
    {
        // The panels are null-checked because a Checked event can fire before these named elements
        // have been assigned.
        if (panelLicense != null)
            panelLicense.Visibility = Visibility.Collapsed;

        if (panelLicenseAlert != null)
            panelLicenseAlert.Visibility = Visibility.Collapsed;
    }

    private void RadioButtonActiveProduct_Checked(object sender, RoutedEventArgs e)
    {
        if (panelLicense != null)
            panelLicense.Visibility = Visibility.Visible;

        textSerial1?.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// Gets the 1-based position from the control name, e.g. "textSerial3" becomes "3", which
    /// parses to 3. A name without a number after the prefix would throw here.
    /// </summary>
    private static int GetCurrentTextBoxIndex(TextBox currentTextBox)
    {
        return int.Parse(currentTextBox.Name.Replace("textSerial", ""));
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
    }

    private void TextBox_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Backspace or Delete in an empty box is swallowed. In the first box nothing else happens.
        if ((e.Key == Windows.System.VirtualKey.Back || e.Key == Windows.System.VirtualKey.Delete) &&
            ((TextBox)sender).Text.Length == 0)
        {
            e.Handled = true;
            var currentIndex = GetCurrentTextBoxIndex((TextBox)sender);
            if (currentIndex > 1)
            {
                // Delete refocuses the same box, and Backspace moves to the previous one. For
                // example, Backspace in an empty textSerial3 puts the caret at the end of
                // textSerial2.
                TextBox focusTextBox = (TextBox)FindName($"textSerial{currentIndex}");
                if (e.Key == Windows.System.VirtualKey.Back)
                    focusTextBox =  (TextBox)FindName($"textSerial{currentIndex - 1}");
                focusTextBox.FocusWithCaretIndex(focusTextBox.Text.Length);
            }
        }
        else
        {
            // Backspace 鍵的特殊處理：當游標在開頭且有文字時
            if (e.Key == Windows.System.VirtualKey.Back && 
                ((TextBox)sender).SelectionStart == 0 && ((TextBox)sender).SelectionLength == 0)
            {
                // 游標在文字框開頭，按 Backspace 應該跳到前一個文字框
                e.Handled = true;
                // The box has text but the caret sits at its start with nothing selected, so
                // Backspace jumps back instead of doing nothing.
                var currentIndex = GetCurrentTextBoxIndex((TextBox)sender);
                if (currentIndex > 1)
                {
                    TextBox targetTextBox = (TextBox)FindName($"textSerial{currentIndex - 1}");
                    targetTextBox.FocusWithCaretIndex(targetTextBox.Text.Length);
                }
            }
            else if (((TextBox)sender).Text.Length == ((TextBox)sender).MaxLength &&
                e.Key != Windows.System.VirtualKey.Back &&
                e.Key != Windows.System.VirtualKey.Delete)
            {
                // 只有在游標位於文字框末尾時才跳到下一個文字框
                if (((TextBox)sender).SelectionStart == ((TextBox)sender).MaxLength)
                {
                    // In a full box with the caret at the end, any key other than Backspace or
                    // Delete moves focus to the next box. textSerial5 has no next box, so focus
                    // stays.
                    var currentIndex = GetCurrentTextBoxIndex((TextBox)sender);
                    if (currentIndex < 5)
                    {
                        TextBox currentTextBox = (TextBox)FindName($"textSerial{currentIndex + 1}");
                        currentTextBox.FocusWithCaretIndex(currentTextBox.Text.Length);
                    }
                }
            }
        }
    }

    private bool _isPasting = false;

    /// <summary>
    /// Handles a paste by filtering the clipboard text itself and spreading it across the boxes,
    /// rather than letting the default paste fill one box.
    /// </summary>
    private async void TextSerial_OnPaste(object sender, TextControlPasteEventArgs e)
    {
        try
        {
            // 阻止默认粘贴行为（粘贴菜单）
            e.Handled = true;

            // 避免重复粘贴事件
            if (_isPasting) return;
            // The flag is cleared in the finally block through ResetPastingFlag, so it stays set
            // for about 100 ms even after an early return. Paste events in that window are
            // ignored.
            _isPasting = true;

            try
            {
                // 短暂延迟确保 UI 状态稳定
                await Task.Delay(10);

                // 获取粘贴的文本和目标文本框信息
                if (sender is not TextBox targetTextBox || listTextBoxs == null || listTextBoxs.Count == 0)
                {
                    return;
                }

                // 找到目标文本框的索引
                int focusIndex = -1;
                // Matches by reference to get the 0-based list position that
                // DistributeTextToTextBoxes expects.
                for (int i = 0; i < listTextBoxs.Count; i++)
                {
                    try
                    {
                        if (listTextBoxs[i] != null && ReferenceEquals(listTextBoxs[i], targetTextBox))
                        {
                            focusIndex = i;
                            break;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }

                if (focusIndex < 0)
                {
                    return;
                }

                // 从剪贴板获取文本
                string pastedText = "";
                try
                {
                    // A clipboard read that throws aborts silently. Non-text content leaves
                    // pastedText empty, and the check below then returns.
                    var dataPackage = Windows.ApplicationModel.DataTransfer.Clipboard.GetContent();
                    if (dataPackage?.Contains(Windows.ApplicationModel.DataTransfer.StandardDataFormats.Text) == true)
                    {
                        pastedText = await dataPackage.GetTextAsync();
                    }
                }
                catch
                {
                    return;
                }

                if (string.IsNullOrEmpty(pastedText)) return;

                // 只保留文字和数字，过滤掉所有特殊字符
                string cleanText = "";
                // Keeps only letters and digits and stops adding after 25 of them, e.g. "ab-12 cd"
                // becomes "ab12cd".
                foreach (char c in pastedText)
                {
                    if (char.IsLetterOrDigit(c) && cleanText.Length < 25) // 限制最大长度防止过载
                    {
                        cleanText += c;
                    }
                }

                if (string.IsNullOrEmpty(cleanText)) return;

                // 确保在 UI 线程上执行
                DispatcherQueue.TryEnqueue(() =>
                {
                    // The distribution runs later on the dispatcher, and any exception there is
                    // swallowed. The pasting flag is unaffected because it resets on its own
                    // timer.
                    try
                    {
                        DistributeTextToTextBoxes(cleanText, focusIndex);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            finally
            {
                ResetPastingFlag();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Nothing awaits this method, so the caller continues at once and the flag clears about 100 ms
    /// later.
    /// </summary>
    private async void ResetPastingFlag()
    {
        try
        {
            await Task.Delay(100);
            _isPasting = false;
        }
        catch
        {
            _isPasting = false;
        }
    }

    /// <summary>
    /// 簡化版粘貼文本分發到文本框
    /// </summary>
    private void DistributeTextToTextBoxes(string text, int startIndex)
    {
        try
        {
            if (string.IsNullOrEmpty(text) || startIndex < 0 || startIndex >= listTextBoxs?.Count)
                return;

            int textIndex = 0;
            
            // 從起始位置開始，將文本分發到後續的文本框
            for (int i = startIndex; i < listTextBoxs.Count && textIndex < text.Length; i++)
            {
                try
                {
                    var textBox = listTextBoxs[i];
                    if (textBox == null) continue;
                    
                    // Each box takes at most its MaxLength characters, overwriting its old text.
                    // For example, "ABCDEFGHIJKL" pasted at position 1 with MaxLength 5 gives
                    // ABCDE, FGHIJ and KL in positions 1, 2 and 3. Focus then goes to position 3
                    // with the caret at 2. Boxes before startIndex keep their text, and text past
                    // the last box is dropped. A box with MaxLength 0 gets a chunk size of 0 and
                    // is skipped.
                    int maxLength = Math.Min(textBox.MaxLength, text.Length - textIndex);
                    
                    if (maxLength > 0)
                    {
                        string chunk = text.Substring(textIndex, maxLength);
                        textBox.Text = chunk;
                        textIndex += maxLength;
                        
                        // 如果這是最後一個文本框或沒有剩餘文本，設置焦點
                        if (textIndex >= text.Length || i == listTextBoxs.Count - 1)
                        {
                            try
                            {
                                textBox.FocusWithCaretIndex(Math.Min(chunk.Length, textBox.Text.Length));
                            }
                            catch
                            {
                                // 忽略焦點設置錯誤
                            }
                            break;
                        }
                    }
                }
                catch
                {
                    continue;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private async void BtnExit_Click(object sender, RoutedEventArgs e)
    {
        // Logs out before closing the whole application, not just the dialog.
        await App.GetService<PelbenorPlanEngine>().LogoutAsync();
        Application.Current.Exit();
    }

    private void BtnNext_Click(object sender, RoutedEventArgs e)
    {
        // Clicks that come too quickly after a previous one are ignored.
        if (App.IsRapidClick())
        {
            return;
        }
        if (rbTrial.IsChecked == true)
        {
            ValidLicenseKey = null;
        }
        else
        {
            // Every group must have exactly five characters. Otherwise the alert is shown and
            // nothing else happens.
            if (textSerial1.Text.Length != 5
                || textSerial2.Text.Length != 5
                || textSerial3.Text.Length != 5
                || textSerial4.Text.Length != 5
                || textSerial5.Text.Length != 5)
            {
                panelLicenseAlert.Visibility = Visibility.Visible;
                return;
            }

            // Produces a key such as "AAAAA BBBBB CCCCC DDDDD EEEEE".
            var inputKeyStr = $"{textSerial1.Text} {textSerial2.Text} {textSerial3.Text} {textSerial4.Text} {textSerial5.Text}";

            panelLicenseAlert.Visibility = Visibility.Collapsed;
            ValidLicenseKey = inputKeyStr;
        }

        // If the agreement was shown before, activation starts directly. The returned task is
        // discarded, so its exceptions are not observed here.
        if (MyLicenseManager.GetAlreadyShowEula())
        {
            _ = AgreementResultAction(true);
        }
        else
        {
            AgreementAlertView.Visibility = Visibility.Visible;
        }
    }

    private async Task AgreementResultAction(bool isAgree)
    {
        // Declining only hides the view. ValidLicenseKey keeps its value for the next attempt.
        AgreementAlertView.Visibility = Visibility.Collapsed;

        if(!isAgree)
            return;

        MyLicenseManager.RecordAlreadyShowEula(true);

        // The visible progress ring doubles as a busy flag, so a second call during activation
        // returns early.
        if (LicenseActiveLoadingProgressRing.Visibility == Visibility.Visible)
        {
            return;
        }

        LicenseActiveLoadingProgressRing.Visibility = Visibility.Visible;

        var licenseState = await MyLicenseManager.DetectLicenseAccessPermissionAsync();

        // Any state other than TrialAuthorized stops here, with no result view shown.
        if (licenseState.Item1 != LicenseDetectStateEnum.TrialAuthorized)
        {
            LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
            return;
        }

        // The trial is always activated first, even when a key was entered. The formal key is
        // tried only after the trial succeeds, and its result replaces isActiveSuccess.
        bool isActiveSuccess = await MyLicenseManager.ActiveTrialLicenseAsync(7);

        if (isActiveSuccess)
        {
            if (ValidLicenseKey != null)
            {
                (isActiveSuccess, _) = await MyLicenseManager.ActiveFormalLicenseAsync(ValidLicenseKey, true);
            }
        }

        if (!isActiveSuccess)
        {
            // Runs when either the trial or the formal activation fails.
            await MyLicenseManager.DeleteTrialLicenseFromServerAsync();
        }

        ActivateResultAlertView.ViewModel.IsLicenseActivated = isActiveSuccess;
        ActivateResultAlertView.Visibility = Visibility.Visible;
        // The delegate clears itself so it acts only once. The dialog closes only on success, so
        // after a failure the user stays on it to try again.
        ActivateResultAlertView.OnCloseButtonDelegate = () =>
        {
            ActivateResultAlertView.OnCloseButtonDelegate = null;

            if (isActiveSuccess)
            {
                Hide();
            }
        };

        // The ring is hidden only after the result view is set up, so the busy check stays true
        // until this point.
        LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
    }
}
