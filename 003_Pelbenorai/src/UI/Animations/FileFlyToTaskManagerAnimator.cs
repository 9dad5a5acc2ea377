/*
 * Plays a one-shot animation that flies a ghost element across an overlay panel from a start point
 * to a target point. The ghost is either a caller-supplied snapshot in a rounded border or an
 * accent-colored card with an icon. Translation, Scale and Opacity are keyframed on the ghost's
 * composition visual along a cubic Bezier path. An arc-length table makes the eased time map to
 * distance travelled along the curve rather than to the raw curve parameter. The returned task
 * completes when the animation batch ends, after the ghost has been removed from the panel on its
 * dispatcher queue.
 */
namespace Pelbenor.ai.UI.Animations;

using System;
using System.Numerics;
using System.Threading.Tasks;

using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;

using WindowsPoint = global::Windows.Foundation.Point;
using WindowsSize = global::Windows.Foundation.Size;

/// <summary>
/// 檔案飛入工作管理員按鈕：自訂貝茲弧線軌跡動畫。
///
/// <para>飛行過程中進行三個同步動作：<br/>
/// ① 路徑：按貝茲曲線飛行，cubic-bezier(0.3, 0, 0.8, 0.2) 控制時間加速感。<br/>
/// ② 尺寸：由起點尺寸 → 中段縮至較短邊的一半 → 縮小至目標尺寸（預設 28px），模擬吸入感。<br/>
/// ③ 不透明度：前段保持可見，末段快速淡出。<br/>
/// </para>
///
/// <para>實作方式：所有動畫均為 CompositionAnimation，在 GPU 執行，
/// 不阻塞 UI 執行緒；建立關鍵影格時以 6 次牛頓迭代計算時間曲線。</para>
/// </summary>
public static class FileFlyToTaskManagerAnimator
{
    private static readonly TimeSpan Duration = TimeSpan.FromMilliseconds(600);
    private const float StartSize  = 120f;  // 無快照時的卡片尺寸（px）
    private const float DefaultEndSize = 28f; // 吸入感縮小尺寸（px）
    /// <summary>
    /// The loop runs i from 0 to 24 inclusive, producing 25 keyframes at progress i/24.
    /// </summary>
    private const float ShadowDepth = 24f;  // 陰影深度（Translation Z）；亦作為關鍵影格數

    public static Task Play(
        Panel overlayHost,
        WindowsPoint startInHost,
        WindowsPoint targetInHost,
        ImageSource? snapshot = null,
        WindowsSize snapshotSize = default,
        float endSize = 0f)
    {
        // With no host, nothing is shown and an already-completed task is returned.
        if (overlayHost is null) return Task.CompletedTask;
        // Any endSize of zero or below falls back to 28 px.
        var finalEndSize = endSize > 0f ? endSize : DefaultEndSize;
        var tcs = new TaskCompletionSource();

        // ---- 建立立體卡片視覺 ----
        // 有快照時：以快照圖取代系統 doc icon。
        FrameworkElement ghost;
        float w, h;
        // The snapshot is used only when both of its dimensions are positive; otherwise the
        // 120×120 card is used.
        if (snapshot is not null && snapshotSize.Width > 0 && snapshotSize.Height > 0)
        {
            w = (float)snapshotSize.Width;
            h = (float)snapshotSize.Height;
            var img = new Image
            {
                Source = snapshot,
                Stretch = Stretch.Fill,
            };
            ghost = new Border
            {
                Width = w,
                Height = h,
                CornerRadius = new CornerRadius(8.0),
                Child = img,
            };
        }
        else
        {
            ghost = CreateGhostCard();
            w = StartSize;
            h = StartSize;
        }
        ghost.IsHitTestVisible = false;
        ghost.HorizontalAlignment = HorizontalAlignment.Left;
        ghost.VerticalAlignment   = VerticalAlignment.Top;
        // The margin centers the ghost on the start point, for example w = 120 at (300, 200) gives
        // a margin of (240, 140).
        ghost.Margin = new Thickness(startInHost.X - w / 2f, startInHost.Y - h / 2f, 0, 0);
        if (overlayHost is Grid)
        {
            // Spanning all rows keeps a multi-row Grid from clipping the ghost to a single row.
            Grid.SetRow(ghost, 0);
            Grid.SetRowSpan(ghost, int.MaxValue);
        }
        ghost.Shadow = new ThemeShadow();
        overlayHost.Children.Add(ghost);

        // ---- 換算位移量（overlayHost 座標） ----
        var dx = (float)(targetInHost.X - startInHost.X);
        var dy = (float)(targetInHost.Y - startInHost.Y);

        // ---- Composition ----
        ElementCompositionPreview.SetIsTranslationEnabled(ghost, true);
        var elementVisual = ElementCompositionPreview.GetElementVisual(ghost);
        var compositor    = elementVisual.Compositor;

        // Centering the pivot makes scaling shrink the ghost toward its middle instead of its
        // top-left corner.
        elementVisual.CenterPoint = new Vector3(w / 2f, h / 2f, 0);

        // ---- 貝茲弧線控制點 ----
        // 控制點向左偏 80px、向下 20px，讓路徑呈弧線
        var p0    = new Vector2(0, 0);
        var ctrl  = new Vector2(-80, 20);
        // The second control point sits directly under the start at the target's height, so the
        // path bows left and down before sweeping across to (dx, dy). Translation is relative to
        // the start position, so (dx, dy) lands the ghost's center on the target.
        var p1    = new Vector2(0, dy);
        var p2    = new Vector2(dx, dy);

        // ---- 弧長表，用於把時間進度映射成等速的弧長位置 ----
        const int steps = 100;
        // 101 samples are used; index 0 stays 0 for both arrays by default and serves as the first
        // lower bound in ArcLengthToU.
        var arcUs  = new float[steps + 1];
        var arcLen = new float[steps + 1];
        float totalLen;
        { var prev = p0; float acc = 0;
          for (int i = 1; i <= steps; i++) {
              float u  = i / (float)steps;
              var  pt  = CubicBezier(p0, ctrl, p1, p2, u);
              acc += Vector2.Distance(pt, prev);
              arcUs[i] = u; arcLen[i] = acc; prev = pt;
          }
          // The value 1 guards the later multiplication against a zero-length total.
          totalLen = acc > 0 ? acc : 1f; }

        // ---- 中段尺寸：較短邊的一半 ----
        var midSize = MathF.Min(w, h) * 0.5f;

        // ---- KeyFrames（ShadowDepth 格） ----
        var posAnim = compositor.CreateVector3KeyFrameAnimation();
        posAnim.Target = "Translation";
        var scaleAnim = compositor.CreateVector3KeyFrameAnimation();
        scaleAnim.Target = "Scale";
        var opacityAnim = compositor.CreateScalarKeyFrameAnimation();
        opacityAnim.Target = "Opacity";
        var linearEasing = compositor.CreateLinearEasingFunction();

        // ---- 尺寸 keyframes ----
        // 尺寸與淡出都依 timing（經時間曲線映射後的進度）決定
        var scaleX_start = 1f;
        var scaleY_start = 1f;
        // For example, a 120×80 snapshot gives midSize 40, so mid scale is (0.333, 0.5) and end
        // scale with 28 px is (0.233, 0.35); both axes pass through square sizes.
        var scaleX_mid   = midSize / w;
        var scaleY_mid   = midSize / h;
        var scaleX_end   = finalEndSize / w;         // 最終縮小
        var scaleY_end   = finalEndSize / h;

        for (int i = 0; i <= ShadowDepth; i++)
        {
            float tgt    = i / ShadowDepth;
            float timing = EaseTiming(tgt);
            // The eased progress is turned into a distance along the arc and then back into a
            // curve parameter, so motion follows the easing by path length.
            float u      = ArcLengthToU(timing * totalLen, arcLen, arcUs);

            var pos = CubicBezier(p0, ctrl, p1, p2, u);
            // Z stays at 24 throughout, raising the ghost for its ThemeShadow. Easing is already
            // baked into the keyframe values, so linear interpolation between them is enough.
            posAnim.InsertKeyFrame(tgt, new Vector3(pos.X, pos.Y, ShadowDepth), linearEasing);

            var sx = ScaleAtProgress(timing, scaleX_start, scaleX_mid, scaleX_end);
            var sy = ScaleAtProgress(timing, scaleY_start, scaleY_mid, scaleY_end);
            scaleAnim.InsertKeyFrame(tgt, new Vector3(sx, sy, 1f), linearEasing);

            // 進度最後 12% 才開始淡出
            var fade = timing > 0.88f ? MathF.Max(0, 1 - (timing - 0.88f) / 0.12f) : 1f;
            opacityAnim.InsertKeyFrame(tgt, fade, linearEasing);
        }

        posAnim.Duration    = Duration;
        scaleAnim.Duration  = Duration;
        opacityAnim.Duration = Duration;

        var batch = compositor.CreateScopedBatch(CompositionBatchTypes.Animation);
        // Removal is queued onto the ghost's UI thread. If there is no queue or enqueueing fails,
        // the task is completed without removing the ghost. TrySetResult makes a second completion
        // harmless.
        batch.Completed += (_, _) =>
        {
            var dq = ghost.DispatcherQueue;
            if (dq is null || !dq.TryEnqueue(() =>
            {
                try
                {
                    if (overlayHost.Children.Contains(ghost))
                        overlayHost.Children.Remove(ghost);
                }
                finally
                {
                    tcs.TrySetResult();
                }
            }))
            {
                tcs.TrySetResult();
            }
        };

        elementVisual.StartAnimation("Translation", posAnim);
        elementVisual.StartAnimation("Scale",       scaleAnim);
        elementVisual.StartAnimation("Opacity",     opacityAnim);
        // Ending the batch after all three animations start makes its Completed event wait for all
        // of them.
        batch.End();

        return tcs.Task;
    }

    // ---- 動畫數學 ----

    private static Vector2 CubicBezier(Vector2 p0, Vector2 c1, Vector2 c2, Vector2 p3, float u)
    {
        var u2 = 1f - u;
        return u2*u2*u2*p0 + 3f*u2*u2*u*c1 + 3f*u2*u*u*c2 + u*u*u*p3;
    }

    private static float ArcLengthToU(float targetLen, float[] lens, float[] us)
    {
        // This finds the first sample whose cumulative length reaches the target and interpolates
        // linearly; for example, a target halfway between lengths at u = 0.41 and u = 0.42 returns
        // 0.415.
        for (int i = 1; i < lens.Length; i++)
        {
            if (lens[i] >= targetLen)
            {
                var d = lens[i] - lens[i - 1];
                var a = d > 0f ? (targetLen - lens[i - 1]) / d : 0f;
                return us[i - 1] + (us[i] - us[i - 1]) * a;
            }
        }
        // Targets past the last sample map to the curve's end.
        return 1f;
    }

    /// <summary>起點 → 中段 → 終點（以 progress 對應的線段插值）。</summary>
    private static float ScaleAtProgress(float progress, float a, float b, float c)
    {
        if (progress <= 0f) return a;
        if (progress >= 1f) return c;
        // 前段佔 55% 時間，後段佔 45%
        if (progress < 0.55f)
            return a + (b - a) * (progress / 0.55f);
        else
            return b + (c - b) * ((progress - 0.55f) / 0.45f);
    }

    /// <summary>
    /// CSS cubic-bezier(0.3, 0, 0.8, 0.2) — 輸入 t（時間比 0→1），返回映射後的進度 [0,1]。
    /// 以牛頓迭代由 x 分量解出參數 u，再代入 y 分量求得輸出。
    /// </summary>
    private static float EaseTiming(float t)
    {
        const float kx1 = 0.3f, kx2 = 0.8f;
        const float ky1 = 0.0f, ky2 = 0.2f;

        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;

        // Newton's method starts from u = t, solves x(u) = t, and clamps u to [0, 1] after each
        // step. It stops early when the slope is nearly flat.
        float u = t;
        for (int it = 0; it < 6; it++)
        {
            float x  = BezComponent(u, kx1, kx2) - t;
            float dx = BezComponentDeriv(u, kx1, kx2);
            if (MathF.Abs(dx) < 1e-6f) break;
            u = u - x / dx;
            if (u < 0f) u = 0f;
            if (u > 1f) u = 1f;
        }
        // 已解出每個 t 對應的 u，再代入 y 軸方程式得到輸出進度。
        return BezComponent(u, ky1, ky2);
    }

    /// <summary>
    /// This is one axis of a cubic Bezier with fixed endpoints 0 and 1 and control values k1 and
    /// k2.
    /// </summary>
    private static float BezComponent(float u, float k1, float k2) =>
        3f * (1f - u) * (1f - u) * u * k1 + 3f * (1f - u) * u * u * k2 + u * u * u;

    /// <summary>
    /// Derivative of BezComponent with respect to u, used as the Newton step divisor.
    /// </summary>
    private static float BezComponentDeriv(float u, float k1, float k2) =>
        3f * (1f - u) * (1f - u) * k1 + 6f * (1f - u) * u * (k2 - k1) + 3f * u * u * (1f - k2);

    private static Border CreateGhostCard()
    {
        global::Windows.UI.Color accentColor;
        // A fixed color is used when the resource is missing or is not a Color.
        if (Application.Current.Resources.TryGetValue("SystemAccentColor", out var v) && v is global::Windows.UI.Color c)
            accentColor = c;
        else
            accentColor = global::Windows.UI.Color.FromArgb(0xff, 0x00, 0x78, 0xd4);

        return new Border
        {
            Width  = StartSize,
            Height = StartSize,
            CornerRadius = new CornerRadius(9.96),
            Background = new SolidColorBrush(accentColor),
            Child = new FontIcon
            {
                Glyph    = "\uE8A5",
                FontSize = 54,
                Foreground = new SolidColorBrush(Microsoft.UI.Colors.White),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment   = VerticalAlignment.Center,
            },
        };
    }
}
