/*
 * Relays per-channel level snapshots from a static event to a small window that shows one bar and
 * dBFS reading per channel. Handlers run on the publisher's thread, so the window moves each
 * snapshot onto its UI dispatcher before touching bound items. It rebuilds its item list when the
 * channel count changes, then updates every item in order. The subscription starts in the
 * constructor and ends when the window closes.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// Static bridge between an audio channel service and this monitor window.
/// </summary>
public static class ChannelLevelMonitorService
{
    public static event Action<ChannelLevels>? LevelsUpdated;

    /// <summary>
    /// Subscribers run synchronously on the caller's thread, and a snapshot published with no
    /// subscribers is dropped.
    /// </summary>
    public static void Publish(ChannelLevels levels) => LevelsUpdated?.Invoke(levels);
}

public sealed partial class ChannelLevelMonitorWindow : BaseWindow
{
    private const double MaxBarWidth = 220;

    public ObservableCollection<ChannelLevelItem> Channels { get; } = new();

    public ChannelLevelMonitorWindow()
    {
        InitializeComponent();
        ChannelList.ItemsSource = Channels;

        ExtendsContentIntoTitleBar = true;
        WindowHelper.SetWindowSizeControl(this, false, false, false);
        AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

        this.SetWindowSize(400, 360);
        Title = "Channel Level Monitor";
        AppWindow.SetIcon(PathHelper.AppWindowIco);

        ChannelLevelMonitorService.LevelsUpdated += OnLevelsUpdated;
        Closed += OnWindowClosed;
    }

    private void OnWindowClosed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
    {
        Closed -= OnWindowClosed;
        // The static event holds a delegate to this window, so without this removal a closed
        // window would stay reachable and keep receiving updates.
        ChannelLevelMonitorService.LevelsUpdated -= OnLevelsUpdated;
    }

    private void OnLevelsUpdated(ChannelLevels levels)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            // A snapshot with no channel array is ignored, leaving every display unchanged.
            if (levels.ChannelDbfs is not { } channels) return;

            // Items are recreated only when the count changes, so bound items are reused across
            // updates.
            if (Channels.Count != channels.Length)
            {
                Channels.Clear();
                for (int i = 0; i < channels.Length; i++)
                    Channels.Add(new ChannelLevelItem { ChannelNumber = i + 1 });
            }

            for (int i = 0; i < channels.Length; i++)
                Channels[i].Update(channels[i], MaxBarWidth);

            // LockedChannel is zero-based for display as Ch1 onward, and a negative value means no
            // channel is locked.
            LockedText.Text = levels.LockedChannel >= 0
                ? $"Locked Mic: Ch{levels.LockedChannel + 1}"
                : "Locked Mic: --";
            SystemText.Text = levels.SystemDbfs <= -160f
                ? "System: --"
                : $"System: {levels.SystemDbfs:F1} dBFS";
        });
    }
}

public partial class ChannelLevelItem : ObservableObject
{
    [ObservableProperty] private double _barWidth;
    [ObservableProperty] private string _dbfsText = "—";

    public int ChannelNumber { get; set; }
    public string Label => $"Ch {ChannelNumber}";

    public void Update(float dbfs, double maxBarWidth)
    {
        // Maps -60 to 0 dBFS linearly onto 0 to 1, so -15 dBFS gives 45/60 = 0.75, which is 165 at
        // width 220.
        double clamped = Math.Clamp((dbfs + 60.0) / 60.0, 0.0, 1.0);
        BarWidth = clamped * maxBarWidth;
        DbfsText = dbfs <= -160f ? "—" : $"{dbfs:F1} dBFS";
    }
}
