/*
 * Keeps a ListView scrolled to its newest item, which sits at offset 0 when newest items are on
 * top and at ScrollableHeight otherwise, until the user scrolls away. LayoutUpdated finds the
 * list's ScrollViewer on the first pass where it exists, hooks its ViewChanged, and re-pins the
 * view whenever the content or viewport size changes. ViewChanged decides whether a move was made
 * by the user and reports the result through the callback. Reset returns to following, and Detach
 * unhooks both events.
 */
namespace Pelbenor.ai.UI.FeaturePages
{
    using System;
    using System.Linq;
    using CommunityToolkit.WinUI;
    using DevWinUI;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Media;
    using Windows.Foundation;
    using Windows.System;
    using WinRT.Interop;
    using WinUIEx;

    public sealed partial class SubtitlesWindow : WindowEx
    {
        private sealed class NewestFollower
        {
            private readonly ListView _listView;
            private readonly Func<bool> _isNewestOnTop;
            private readonly Action<bool> _reportUserScrolling;
            private double _lastExtentHeight;
            private double _lastViewportHeight;
            private double _lastVerticalOffset;
            private double _lastScrollableHeight;

            public ScrollViewer ScrollViewer { get; private set; }
            public bool HasUserLeftNewest { get; private set; }

            public NewestFollower(ListView listView, Func<bool> isNewestOnTop, Action<bool> reportUserScrolling)
            {
                _listView = listView;
                _isNewestOnTop = isNewestOnTop;
                _reportUserScrolling = reportUserScrolling;
                // ScrollableHeight is never negative, so -1 keeps the first ViewChanged from
                // counting as "height unchanged" and being taken as a user scroll.
                _lastScrollableHeight = -1;
                _listView.LayoutUpdated += this.OnLayoutUpdated;
            }

            public void Detach()
            {
                _listView.LayoutUpdated -= this.OnLayoutUpdated;
                if (this.ScrollViewer != null)
                {
                    this.ScrollViewer.ViewChanged -= this.OnViewChanged;
                }
            }

            public void EnsureAttached()
            {
                // Attaches only once; a null ItemsPanelRoot means the list has no panel yet, so a
                // later layout pass retries.
                if (this.ScrollViewer != null || _listView.ItemsPanelRoot == null)
                {
                    return;
                }

                ScrollViewer scrollViewer = FindScrollViewer(_listView);
                if (scrollViewer == null)
                {
                    return;
                }

                this.ScrollViewer = scrollViewer;
                scrollViewer.ViewChanged += this.OnViewChanged;
                this.ApplyScrollMode();
            }

            public void ApplyScrollMode()
            {
                if (_listView.ItemsPanelRoot is ItemsStackPanel itemsStackPanel)
                {
                    // KeepLastItemInView holds the bottom in view as items are appended;
                    // KeepScrollOffset leaves the offset alone for top-inserted items, and the
                    // offset is corrected here instead.
                    itemsStackPanel.ItemsUpdatingScrollMode = _isNewestOnTop() ? ItemsUpdatingScrollMode.KeepScrollOffset : ItemsUpdatingScrollMode.KeepLastItemInView;
                }
            }

            public void Reset()
            {
                this.HasUserLeftNewest = false;
                // Clearing the stored height means the next ViewChanged cannot take a reset-time
                // jump for a user scroll.
                _lastScrollableHeight = -1;
                _reportUserScrolling(false);
            }

            public void ScrollToNewest(bool disableAnimation)
            {
                if (this.ScrollViewer == null)
                {
                    return;
                }

                this.ScrollViewer.ChangeView(null, this.NewestOffset(), null, disableAnimation);
            }

            public void ScrollToNewestIfFollowing()
            {
                if (!this.HasUserLeftNewest)
                {
                    this.ScrollToNewest(disableAnimation: true);
                }
            }

            private void OnLayoutUpdated(object sender, object e)
            {
                this.EnsureAttached();
                if (this.ScrollViewer == null)
                {
                    return;
                }

                double extentHeight = this.ScrollViewer.ExtentHeight;
                double viewportHeight = this.ScrollViewer.ViewportHeight;
                // LayoutUpdated fires often; only changes to extent or viewport size can move the
                // newest position, so other passes return here.
                if (extentHeight == _lastExtentHeight && viewportHeight == _lastViewportHeight)
                {
                    return;
                }

                _lastExtentHeight = extentHeight;
                _lastViewportHeight = viewportHeight;
                if (this.HasUserLeftNewest)
                {
                    return;
                }

                // The 0.5-pixel tolerance avoids calling ChangeView again for sub-pixel
                // differences.
                if (Math.Abs(this.ScrollViewer.VerticalOffset - this.NewestOffset()) >= 0.5)
                {
                    this.ScrollToNewest(disableAnimation: true);
                }
            }

            private void OnViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
            {
                if (this.ScrollViewer == null)
                {
                    return;
                }

                double verticalOffset = this.ScrollViewer.VerticalOffset;
                double scrollableHeight = this.ScrollViewer.ScrollableHeight;
                bool offsetChanged = verticalOffset != _lastVerticalOffset;
                bool heightUnchanged = scrollableHeight == _lastScrollableHeight;
                // Example with newest on top: the previous offset was 0 and the new one is 40, so
                // 40 > 0 counts as moving away; at the bottom the offset must fall instead.
                bool movedAwayFromNewest = _isNewestOnTop() ? verticalOffset > _lastVerticalOffset : verticalOffset < _lastVerticalOffset;
                _lastVerticalOffset = verticalOffset;
                _lastScrollableHeight = scrollableHeight;

                // Being outside the 10-pixel band alone does not mark the user as gone; the move
                // must also happen with ScrollableHeight unchanged, because a size change can
                // shift the offset without any input.
                bool hasLeftNewest = this.HasLeftNewest();
                if (!hasLeftNewest)
                {
                    this.HasUserLeftNewest = false;
                }
                else if (heightUnchanged && movedAwayFromNewest)
                {
                    // The offset moved away from the newest item without a size change: the user scrolled.
                    this.HasUserLeftNewest = true;
                }

                _reportUserScrolling(this.HasUserLeftNewest);
                // Here the view is outside the band but was not moved by the user, for example a
                // size change shifted it. Once the final, non-intermediate position differs from
                // the last one, it snaps back to newest.
                if (!this.HasUserLeftNewest && hasLeftNewest && !e.IsIntermediate && offsetChanged)
                {
                    this.ScrollToNewest(disableAnimation: true);
                }
            }

            private double NewestOffset() => _isNewestOnTop() ? 0 : this.ScrollViewer.ScrollableHeight;

            /// <summary>
            /// Example at the bottom: ScrollableHeight 500 and offset 495 gives 495 &lt; 490, which
            /// is false, so the view still counts as at newest; offset 480 counts as having left.
            /// </summary>
            private bool HasLeftNewest() => _isNewestOnTop() ? this.ScrollViewer.VerticalOffset > 10 : this.ScrollViewer.VerticalOffset < this.ScrollViewer.ScrollableHeight - 10;
        }
    }
}
