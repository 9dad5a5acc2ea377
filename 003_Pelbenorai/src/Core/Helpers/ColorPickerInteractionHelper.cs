using System.Runtime.CompilerServices;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// 給 WinUI ColorPicker 加「視覺元素 → 結果區」的即時聯動。
/// 
/// WinUI 的 ColorPicker 內部用 Color 結構比對 sender.Color vs eventArgs.NewColor。
/// Color 是值型別無自訂 Equals，而 HSV spectrum 在 90°/180°/270° 等台面正中央 underflow 時
/// Math.Atan2(±0, x) 會吐 -0.0，使 Rho=0 但 Theta < 0 的 Color 誤判與 H=0 不相等 → event 早 return。
/// workaround：訂閱 PointerPressed + KeyDown（在 spectrum/slider 使用者互動處），由呼叫端在事件中
/// 自行讀取顏色，繞過 WinUI 的值型別比較。
/// 
/// PointerPressed 觸發時機 OK（spectrum 未渲染背景指標，read-back Color 穩定等於設定值）；
/// PointerMoved 不能用（mid-drag 會讀到 WinUI 中間計算值，造成 ObservableProperty Equals 誤判吃掉 event）。
/// 用 ConditionalWeakTable 做 per-instance 去重，讓重複 Initialize 不疊加 handler。
/// </summary>
public static class ColorPickerInteractionHelper
{
  /// <summary>
  /// A weak table, so marking a picker does not keep it alive after the UI drops it.
  /// </summary>
  private static readonly ConditionalWeakTable<ColorPicker, object> _attachedPickers = new();

  public static void AttachSpectrumInteraction(ColorPicker? picker, Action<ColorPicker> onInteraction)
  {
    if (picker == null || onInteraction == null)
    {
      return;
    }

    // ConditionalWeakTable.GetValue：第一次訪問建立 marker → isFirstAttach = true；已有則直接回傳（factory 不執行）
    bool isFirstAttach = false;
    _ = _attachedPickers.GetValue(picker, _ =>
    {
      // Runs only when the picker has no entry yet, so repeat calls add no second handler.
      isFirstAttach = true;
      return new object();
    });

    if (!isFirstAttach)
    {
      return;
    }

    // handledEventsToo is needed because the spectrum and sliders mark pointer and key events
    // handled, which would hide them here.
    picker.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler((_, args) =>
    {
      // The colour is read on press, not while moving, because values read in the middle of a drag
      // are not stable.
      if (IsPrimaryPointerAction(args, picker) && IsFromSpectrumOrSlider(args.OriginalSource as DependencyObject, picker))
      {
        onInteraction(picker);
      }
    }), handledEventsToo: true);

    picker.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler((_, args) =>
    {
      if (IsColorAdjustKey(args.Key) && IsFromSpectrumOrSlider(args.OriginalSource as DependencyObject, picker))
      {
        onInteraction(picker);
      }
    }), handledEventsToo: true);
  }

  /// <summary>
  /// 過濾 PointerPressed 僅限 user 真正會造成 Color 變化的這類動作。
  /// 
  /// 滑鼠：只接受「左鍵按下」這個 action，其他按鍵一律忽略。
  /// 
  /// Touch / Pen：本來就只有實際接觸才會收到 PointerPressed，一律為 true。
  /// </summary>
  private static bool IsPrimaryPointerAction(PointerRoutedEventArgs args, ColorPicker picker)
  {
    // Touch and pen only raise PointerPressed on actual contact, so they always count.
    if (args.Pointer.PointerDeviceType != Microsoft.UI.Input.PointerDeviceType.Mouse)
    {
      return true;
    }
    // 只有 mouse 路徑才會走到這裡
    var pointerPoint = args.GetCurrentPoint(picker);
    return pointerPoint.Properties.IsLeftButtonPressed;
  }

  /// <summary>
  /// 沿 visual tree 由 original source 往上到 picker root，一層層找有無 ColorSpectrum / Slider。
  /// </summary>
  private static bool IsFromSpectrumOrSlider(DependencyObject? source, ColorPicker picker)
  {
    // Stops at the picker itself, so only parts inside this picker match.
    for (var current = source as UIElement; current != null && current != picker; current = VisualTreeHelper.GetParent(current) as UIElement)
    {
      if (current is ColorSpectrum || current is Slider)
      {
        return true;
      }
    }
    return false;
  }

  private static bool IsColorAdjustKey(VirtualKey key)
  {
    // These are the keys a slider or spectrum uses to change its value; other keys are ignored.
    return key is VirtualKey.Left or VirtualKey.Right or VirtualKey.Up or VirtualKey.Down
        or VirtualKey.Home or VirtualKey.End or VirtualKey.PageUp or VirtualKey.PageDown;
  }
}
