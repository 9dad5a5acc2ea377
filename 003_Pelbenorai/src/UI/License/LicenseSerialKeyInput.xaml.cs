/*
 * Handles entry of a license key split across five text boxes, TextSerial1 to TextSerial5, which
 * are held in order in a list. Key handling moves focus between neighbouring boxes, finding each
 * box's position from the number in its Name. A paste is taken over entirely: the clipboard text
 * is stripped to letters and digits, and the result is spread across the boxes from the one that
 * received the paste. TryGetLicenseKey then accepts the key only when every box holds exactly five
 * characters. It toggles the alert panel to match.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.WinUI;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using TextBox = Microsoft.UI.Xaml.Controls.TextBox;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using WinUI.TableView;
namespace Pelbenor.ai.UI.License;
public sealed partial class LicenseSerialKeyInput : UserControl
{
    /// <summary>
    /// Resolved once in the constructor and never reassigned.
    /// </summary>
    public LanguageHelper MyLanguageHelper { get; }

    /// <summary>
    /// Dependency property, so the value can come from XAML, styles or bindings; it is 14.0 when
    /// nothing sets it.
    /// </summary>
    public static readonly DependencyProperty SegmentFontSizeProperty =
        DependencyProperty.Register(
            nameof(SegmentFontSize),
            typeof(double),
            typeof(LicenseSerialKeyInput),
            new PropertyMetadata(14.0));

    public double SegmentFontSize
    {
        get => (double)GetValue(SegmentFontSizeProperty);
        set => SetValue(SegmentFontSizeProperty, value);
    }

    /// <summary>
    /// List position i holds TextSerial(i+1): paste code uses the 0-based list position, while key
    /// handling uses the 1-based number in the Name.
    /// </summary>
    private readonly List<TextBox> listTextBoxs = [];

    /// <summary>
    /// Bounds forward focus moves; multiplied by SegmentLength it also caps the pasted characters
    /// kept at 25.
    /// </summary>
    private const int SegmentCount = 5;   // 5 段
    private const int SegmentLength = 5;  // 每段 5 字元，總長度 25

    /// <summary>
    /// Set while a paste is being handled and cleared about 100 ms after the handler exits; a paste
    /// arriving meanwhile is dropped.
    /// </summary>
    private bool _isPasting = false;

    public LicenseSerialKeyInput()
    {
        // Assigned before InitializeComponent, so it already has a value when the XAML content is
        // built.
        MyLanguageHelper = App.GetService<LanguageHelper>();
        InitializeComponent();
        // Order matters: it must match the numeric suffixes of the box names.
        listTextBoxs.Add(TextSerial1);
        listTextBoxs.Add(TextSerial2);
        listTextBoxs.Add(TextSerial3);
        listTextBoxs.Add(TextSerial4);
        listTextBoxs.Add(TextSerial5);
    }

    /// <summary>
    /// 檢查並格式化授權碼
    /// </summary>
    public bool TryGetLicenseKey(out string licenseKey)
    {
        // Only lengths are checked, not characters; one box with 4 or 6 characters rejects the
        // whole key.
        var isInvalid = listTextBoxs.Any(textBox => textBox.Text.Length != SegmentLength);
        if (isInvalid)
        {
            ((UIElement)this.PanelLicenseAlert).Visibility = Visibility.Visible;
            licenseKey = string.Empty;
            return false;
        }
        else
        {
            ((UIElement)this.PanelLicenseAlert).Visibility = Visibility.Collapsed;
            // Segments are joined with single spaces, e.g. "ABCDE 12345 FGHIJ 67890 KLMNO", which
            // is 29 characters.
            licenseKey = string.Join(" ", listTextBoxs.Select(textBox => textBox.Text));
        }
        return true;
    }

    public void FocusFirstSegment()
    {
        this.TextSerial1.Focus(FocusState.Programmatic);
    }

    public void HideInvalidAlert()
    {
        this.PanelLicenseAlert.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// "TextSerial3" gives 3; a Name without a numeric suffix makes int.Parse throw.
    /// </summary>
    private static int GetCurrentTextBoxIndex(TextBox currentTextBox) =>
        int.Parse(currentTextBox.Name.Replace("TextSerial", ""));

    private void TextBox_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == VirtualKey.Back || e.Key == VirtualKey.Delete)
        {
            // In an empty box, Back moves to the previous box and Delete refocuses the current
            // one, caret at the end; the key is consumed, and nothing happens in box 1.
            if (((TextBox)sender).Text.Length == 0)
            {
                e.Handled = true;
                int currentIndex = GetCurrentTextBoxIndex((TextBox)sender);

                if (currentIndex > 1)
                {
                    TextBox targetTextBox = (TextBox)FindName($"TextSerial{currentIndex}");
                    if (e.Key == VirtualKey.Back)
                    {
                        targetTextBox = (TextBox)FindName($"TextSerial{currentIndex - 1}");
                    }
                    targetTextBox.FocusWithCaretIndex(targetTextBox.Text.Length);
                }
                return;
            }
        }

        // Back with the caret at the start and no selection jumps to the end of the previous box
        // instead of deleting.
        if (e.Key == VirtualKey.Back && (((TextBox)sender).SelectionStart == 0 && ((TextBox)sender).SelectionLength == 0))
        {
            e.Handled = true;

            int currentIndex = GetCurrentTextBoxIndex((TextBox)sender);
            if (currentIndex > 1)
            {
                TextBox targetTextBox = (TextBox)FindName($"TextSerial{currentIndex - 1}");
                targetTextBox.FocusWithCaretIndex(targetTextBox.Text.Length);
            }
        }
        else if (((TextBox)sender).Text.Length == ((TextBox)sender).MaxLength &&
                 e.Key != VirtualKey.Back && e.Key != VirtualKey.Delete &&
                  ((TextBox)sender).SelectionStart == ((TextBox)sender).MaxLength)
        {
            // The box is full and the caret is at its end, so any key other than Back or Delete,
            // arrows included, moves focus to the next box; the key is not marked handled.
            int currentIndex = GetCurrentTextBoxIndex((TextBox)sender);
            if (currentIndex < SegmentCount)
            {
                TextBox targetTextBox = (TextBox)FindName($"TextSerial{currentIndex + 1}");
                targetTextBox.FocusWithCaretIndex(targetTextBox.Text.Length);
            }
        }
    }

    private async void TextSerial_OnPaste(object sender, TextControlPasteEventArgs e)
    {
        // 取消預設的貼上行為，我們要完全控制貼上邏輯
        e.Handled = true;

        // 防止重複觸發的旗標機制
        if (_isPasting) return;
        _isPasting = true;

        // Every exit path, early returns included, passes through finally, so the flag is always
        // scheduled to reset.
        try
        {
            // 進一步延遲以確保事件處理完成
            await Task.Delay(10);

            // 獲取當前聚焦 TextBox 的索引
            if (sender is not TextBox currentTextBox ||
                listTextBoxs == null ||
                listTextBoxs.Count == 0)
            {
                return;
            }

            // 找出當前 TextBox 在列表中的位置
            int focusIndex = -1;
            // Compares by reference to get the 0-based list position used by
            // DistributeTextToTextBoxes.
            for (int i = 0; i < listTextBoxs.Count; i++)
            {
                try
                {
                    if (listTextBoxs[i] != null && ReferenceEquals(listTextBoxs[i], currentTextBox))
                    {
                        focusIndex = i;
                        break;
                    }
                }
                catch
                {
                    // 忽略個別元素檢查錯誤
                }
            }

            if (focusIndex < 0)
            {
                return;
            }

            string content = "";
            try
            {
                // A clipboard read that throws ends the paste silently; non-text content leaves
                // content empty.
                var dataPackageView = Clipboard.GetContent();
                if (dataPackageView?.Contains(StandardDataFormats.Text) == true)
                {
                    content = await dataPackageView.GetTextAsync();
                }
            }
            catch
            {
                return;
            }

            // 檢查剪貼簿內容是否有效
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            // 清理內容，只保留字母數字字符
            string cleanText = "";
            foreach (char c in content)
            {
                // char.IsLetterOrDigit also accepts non-ASCII letters; "abcde-12345" becomes
                // "abcde12345", and characters past the 25th are dropped.
                if (char.IsLetterOrDigit(c) && cleanText.Length < (SegmentCount * SegmentLength))
                {
                    cleanText += c;
                }
            }

            // 如果沒有有效字符，直接返回
            if (string.IsNullOrEmpty(cleanText))
            {
                return;
            }

            // **關鍵改進**: 使用 DispatcherQueue 來在下一個 UI 循環中執行文本分配
            // 這樣可以確保貼上事件完全處理完成後再進行文本更新
            DispatcherQueue.TryEnqueue(() =>
            {
                // Runs after the current handler returns, so the captured cleanText and focusIndex
                // are filled in once the paste event has finished.
                DistributeTextToTextBoxes(cleanText, focusIndex);
            });

        }
        catch (Exception ex)
        {
            // 錯誤處理
            System.Diagnostics.Debug.WriteLine($"貼上處理失敗: {ex.Message}");
        }
        finally
        {
            // 延遲重置旗標，確保貼上操作完成
            ResetPastingFlag();
        }
    }

    /// <summary>
    /// async void, so the caller's finally does not wait; the flag clears about 100 ms later.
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
    /// 將文本分配至各個輸入框
    /// </summary>
    private void DistributeTextToTextBoxes(string text, int startIndex)
    {
        try
        {
            if (string.IsNullOrEmpty(text) || startIndex < 0 ||
                startIndex >= listTextBoxs?.Count ||
                listTextBoxs == null)
            {
                return;
            }

            // From "ABCDE12345" with startIndex 0 and MaxLength 5, box 0 gets "ABCDE", box 1 gets
            // "12345", and box 1 keeps focus; earlier boxes are never touched.
            int remainingChars = text.Length;
            int currentCharIndex = 0;

            for (int i = startIndex; i < listTextBoxs.Count && remainingChars > 0; i++)
            {
                try
                {
                    var currentTextBox = listTextBoxs[i];
                    if (currentTextBox == null) continue;

                    // 計算當前輸入框可以容納的字符數
                    int maxLength = currentTextBox.MaxLength;
                    // A MaxLength of 0 gives charsToFill 0, so that box is skipped without
                    // consuming text.
                    int charsToFill = Math.Min(maxLength, remainingChars);

                    if (charsToFill > 0)
                    {
                        // 提取要填充的文本片段
                        string segmentText = text.Substring(currentCharIndex, charsToFill);

                        // Replaces the box's existing text rather than inserting at the caret.
                        currentTextBox.Text = segmentText;

                        // 更新計數器
                        currentCharIndex += charsToFill;
                        remainingChars -= charsToFill;

                        // 如果文本已經完全分配，則退出循環
                        if (remainingChars <= 0 || i == listTextBoxs.Count - 1)
                        {
                            // 設置焦點到最後一個填充的 TextBox
                            try
                            {
                                // Focus lands on the last box written, with the caret after the
                                // pasted segment.
                                currentTextBox.FocusWithCaretIndex(Math.Min(segmentText.Length, currentTextBox.Text.Length));
                            }
                            catch
                            {
                                // 忽略焦點錯誤
                            }
                            // Text left over when the last box is reached is discarded; e.g. 25
                            // characters pasted from box 2 fill boxes 2 to 5, and 5 are lost.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one box is logged and the loop continues with the next box,
                    // with the counters unchanged.
                    System.Diagnostics.Debug.WriteLine($"TextBox {i} 處理錯誤: {ex.Message}");
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"文本分配失敗: {ex.Message}");
        }
    }
}
