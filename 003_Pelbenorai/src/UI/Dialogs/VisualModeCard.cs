/*
 * Holds the display state of one selectable mode card for data binding. Plain settings sit beside
 * observable flags for generation, progress, selection and hover. The toolkit generates public
 * properties from the underscored fields. NotifyPropertyChangedFor makes each change also refresh
 * the Visibility, brush or geometry values computed from it. Progress becomes a pie-shaped sector
 * through BuildSectorGeometry, and the preview colour string becomes a brush through HexToBrush.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Controls;

using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>Represents a visual mode card.</summary>
public sealed partial class VisualModeCard : ObservableObject
{
    /// <summary>Gets or sets the mode tag.</summary>
    public int              ModeTag        { get; set; }
    /// <summary>
    /// Name, Tooltip, PreviewBg, IsRecommended and IsDark raise no change notification, so values
    /// derived from them reflect only what was set before a binding reads them.
    /// </summary>
    public string           Name           { get; set; } = "";
    public string           Tooltip        { get; set; } = "";
    public string           PreviewBg      { get; set; } = "#EEEEEE";
    [ObservableProperty] private string   _previewImagePath = "";

    /// <summary>
    /// Setting IsGenerated also refreshes the in-progress badge, which is hidden once generation is
    /// done even while IsInProgress stays true.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsGeneratedVisibility), nameof(InProgressBadgeVisibility))]
    private bool _isGenerated;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(InProgressBadgeVisibility))]
    private bool _isInProgress;

    /// <summary>
    /// Progress is a fraction: 0 or less gives no sector, 1 or more a full circle, and each change
    /// rebuilds SectorGeometry.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SectorGeometry))]
    private double _progress;

    [ObservableProperty]
    private bool _isBlocked;

    public Visibility IsGeneratedVisibility      => this.IsGenerated ? Visibility.Visible : Visibility.Collapsed;
    public Visibility InProgressBadgeVisibility  => (this.IsInProgress && !this.IsGenerated) ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// Each read creates a new brush whose colour follows IsDark.
    /// </summary>
    public Brush BadgeBackgroundBrush => this.IsDark
        ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 75, 85, 99))
        : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 229, 231, 235));

    public Brush BadgeForegroundBrush => new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 120, 215));

    /// <summary>
    /// The sector is sized for a 20-unit square, centred at (10,10) with radius 10.
    /// </summary>
    public Geometry SectorGeometry => BuildSectorGeometry(this.Progress, 20);

    internal static Geometry BuildSectorGeometry(double progress, double size)
    {
        if (progress <= 0) return null;
        var cx = size / 2.0;
        var cy = size / 2.0;
        var r  = size / 2.0;

        // A full circle is returned as an ellipse because an arc whose start and end points
        // coincide draws nothing.
        if (progress >= 1.0)
        {
            return new EllipseGeometry { Center = new Windows.Foundation.Point(cx, cy), RadiusX = r, RadiusY = r };
        }

        // 1. 进度 (0.0 - 1.0)
        double progressDegrees = progress * 360.0;

        // 2. 角度换弧度 (必须 -90° 起点，顺时针)
        double startAngle = (progressDegrees - 90.0) * Math.PI / 180.0;

        // 3. 起点、终点
        var startPoint = new Windows.Foundation.Point(cx, cy - r);
        // The end point lies progress*360 degrees clockwise from the top; for progress 0.25 and
        // size 20 the angle is 0 radians, giving (20,10).
        var endPoint = new Windows.Foundation.Point(
            cx + r * Math.Cos(startAngle),
            cy + r * Math.Sin(startAngle)
        );

        // 4. 生成扇形
        var figure = new PathFigure
        {
            StartPoint = new Windows.Foundation.Point(cx, cy),
            IsClosed = true,
            IsFilled = true
        };

        // The figure runs from the centre up to the top edge, along the arc, then closes back to
        // the centre, forming a wedge.
        figure.Segments.Add(new LineSegment { Point = startPoint });

        // Past 180 degrees the large arc is needed or the shorter way round is drawn: progress
        // 0.75 gives 270 degrees, sweeping from the top to (0,10).
        figure.Segments.Add(new ArcSegment
        {
            Point = endPoint,
            Size = new Windows.Foundation.Size(r, r),
            SweepDirection = SweepDirection.Clockwise,
            IsLargeArc = progressDegrees > 180,
            RotationAngle = 0
        });

        var geometry = new PathGeometry();
        geometry.Figures.Add(figure);

        return geometry;
    }

    public bool IsRecommended { get; set; }

    public Visibility IsRecommendedVisibility
        => this.IsRecommended ? Visibility.Visible : Visibility.Collapsed;

    public bool IsDark { get; set; }

    public SolidColorBrush PreviewBackground => HexToBrush(this.PreviewBg);

    /// <summary>Gets the visibility corresponding to <see cref="IsSelected"/>.</summary>
    public Visibility IsSelectedVisibility => this.IsSelected ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// In SelectedBorderBrush selection outranks hover, and the theme colour applies only when
    /// neither is set.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSelectedVisibility), nameof(SelectedBorderBrush))]
    private bool _isSelected;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SelectedBorderBrush))]
    private bool _isHovered;

    /// <summary>Gets the border brush reflecting both hover and selection state.</summary>
    public SolidColorBrush SelectedBorderBrush => this.IsSelected
        ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 120, 215))
        : this.IsHovered
            ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 144, 195, 245))
            : this.IsDark
                ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 80, 86, 94))
                : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 214, 220, 228));

    /// <summary>
    /// Reads the first six hex digits after any leading '#' as red, green and blue at full opacity,
    /// so "#EEEEEE" yields 238,238,238; a short, null or non-hex string throws and the catch
    /// returns white.
    /// </summary>
    private static SolidColorBrush HexToBrush(string hex)
    {
        try
        {
            hex = hex.TrimStart('#');
            byte r = byte.Parse(hex[..2], System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            return new SolidColorBrush(Windows.UI.Color.FromArgb(255, r, g, b));
        }
        catch
        {
            return new SolidColorBrush(Microsoft.UI.Colors.White);
        }
    }
}
