using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Themes.Resource;
using Windows.UI;

namespace Pelbenor.ai.Core.Models;

public partial class ColorSwatchGroup : ObservableObject
{
    public ObservableCollection<ColorSwatch> BuiltInSwatches { get; } = [];
    public ObservableCollection<ColorSwatch> CustomSwatches { get; } = [];
    /// <summary>Maximum number of custom colors kept besides the built-in ones.</summary>
    public int MaxCustomCount { get; }
    public ResourceProvider MyResourceProvider { get; }

    [ObservableProperty]
    public partial bool CanAddCustom { get; set; } = true;

    private readonly Action<Color> _applySelectedColor;
    private readonly Action<List<string>> _persistCustomColors;
    /// <summary>
    /// The custom swatch the color panel currently writes into; null when no edit session is
    /// active.
    /// </summary>
    private ColorSwatch? _editingSwatch;
    /// <summary>
    /// True while the edited swatch was created by interaction only and has not yet received a
    /// different color.
    /// </summary>
    private bool _isPlaceholderSwatch;

    /// <summary>
    /// Maximum channel difference for two colors to count as the same preset.
    /// </summary>
    private const int SameColorTolerance = 2;

    public IRelayCommand<ColorSwatch> SelectCommand { get; }
    public IRelayCommand<ColorSwatch> DeleteCommand { get; }

    public ColorSwatchGroup(
        IEnumerable<Color> builtInColors,
        IEnumerable<string> customHexColors,
        int maxCustomCount,
        Action<Color> applySelectedColor,
        Action<List<string>> persistCustomColors,
        ResourceProvider resourceProvider)
    {
        MaxCustomCount = maxCustomCount;
        _applySelectedColor = applySelectedColor;
        _persistCustomColors = persistCustomColors;
        MyResourceProvider = resourceProvider;

        SelectCommand = new RelayCommand<ColorSwatch>(Select);
        DeleteCommand = new RelayCommand<ColorSwatch>(Delete);

        foreach (var color in builtInColors)
        {
            BuiltInSwatches.Add(new ColorSwatch(color, isBuiltIn: true, this));
        }

        // Stored entries beyond MaxCustomCount are ignored, and hex strings that fail to parse are
        // skipped without counting.
        foreach (var hex in customHexColors)
        {
            if (CustomSwatches.Count >= MaxCustomCount)
                break;
            if (Generic.TryParseColor(hex, out var color))
            {
                CustomSwatches.Add(new ColorSwatch(color, isBuiltIn: false, this));
            }
        }

        UpdateAddButtonState();
    }

    public Visibility AddButtonVisibility =>
        CanAddCustom ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// Synchronizes selection with the given color.
    /// Only the first matching swatch is marked selected so duplicate entries never appear as two checkmarks.
    /// </summary>
    public void SetSelectedByColor(Color color)
    {
        // Comparison is exact on opaque RGB, unlike the tolerance used when discarding
        // placeholders.
        var normalized = Color.FromArgb(255, color.R, color.G, color.B);
        var selectedAssigned = false;

        foreach (var swatch in AllSwatches())
        {
            if (!selectedAssigned && swatch.Color == normalized)
            {
                swatch.IsSelected = true;
                selectedAssigned = true;
            }
            else
            {
                swatch.IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Ensures a swatch matching <paramref name="color"/> exists, appending a custom entry when missing
    /// (dropping the oldest custom entry when the list is full), then selects it.
    /// Returns <c>true</c> when the custom collection was modified so the caller can persist updated settings.
    /// </summary>
    public bool EnsureCurrentColor(Color color)
    {
        var normalized = Color.FromArgb(255, color.R, color.G, color.B);
        var exists = false;

        foreach (var swatch in AllSwatches())
        {
            if (swatch.Color == normalized)
            {
                exists = true;
                break;
            }
        }

        var customListModified = false;
        // With MaxCustomCount of 0 nothing is added, and the color may end up with no selected
        // swatch.
        if (!exists && MaxCustomCount > 0)
        {
            // The list is FIFO: the oldest custom color, at index 0, is dropped. If MaxCustomCount
            // is 3 and there are 3 entries, the first is removed before the new one is appended.
            if (CustomSwatches.Count >= MaxCustomCount)
                CustomSwatches.RemoveAt(0);

            CustomSwatches.Add(new ColorSwatch(normalized, isBuiltIn: false, this));
            UpdateAddButtonState();
            customListModified = true;
        }

        SetSelectedByColor(normalized);
        return customListModified;
    }

    public void Select(ColorSwatch? swatch)
    {
        if (swatch == null)
            return;

        foreach (var item in AllSwatches())
        {
            // Reference comparison, so duplicate-colored swatches are not selected together.
            item.IsSelected = ReferenceEquals(item, swatch);
        }

        _applySelectedColor(swatch.Color);
    }

    /// <summary>
    /// Whether a custom swatch is currently being edited.
    /// </summary>
    public bool IsEditingCustom => _editingSwatch != null;

    /// <summary>
    /// Prepares the group for a fresh color panel session.
    /// If a previous session left an uncommitted placeholder that matches an existing swatch,
    /// it is dropped and the custom colors are persisted. The editing state is then cleared.
    /// </summary>
    public void BeginCustomSession()
    {
        // Persist only when a placeholder was actually removed; otherwise the stored list is
        // unchanged.
        if (_editingSwatch != null && _isPlaceholderSwatch && DiscardPlaceholderSwatch(_editingSwatch))
        {
            UpdateAddButtonState();
            _persistCustomColors(GetCustomHexes());
        }

        _editingSwatch = null;
        _isPlaceholderSwatch = false;
    }

    /// <summary>
    /// Writes the current color panel color into the active custom swatch, appending one if none is
    /// active and there is room left, then selects it.
    /// </summary>
    public void EditCurrentCustom(Color color)
    {
        if (_editingSwatch == null)
        {
            // When the custom list is full this does nothing, and no selection is made.
            if (CustomSwatches.Count >= MaxCustomCount)
                return;

            // The color is not normalized here; ColorSwatch's constructor makes it opaque.
            _editingSwatch = new ColorSwatch(color, isBuiltIn: false, this);
            CustomSwatches.Add(_editingSwatch);
            _isPlaceholderSwatch = false;
            UpdateAddButtonState();
        }
        else
        {
            var normalized = Color.FromArgb(255, color.R, color.G, color.B);
            if (_editingSwatch.Color != normalized)
            {
                _editingSwatch.Color = normalized;
                // A real color change turns a placeholder into a kept entry.
                _isPlaceholderSwatch = false;
            }
        }

        Select(_editingSwatch);
    }

    /// <summary>
    /// Called when the user starts interacting with the color panel: when no swatch is being edited,
    /// appends a placeholder swatch for the given color.
    /// </summary>
    public void StartCustomFromInteraction(Color color)
    {
        if (_editingSwatch != null)
        {
            return;
        }

        EditCurrentCustom(color);
        // Set after EditCurrentCustom because that call clears the flag; it stays false when the
        // list was full and nothing was added.
        _isPlaceholderSwatch = _editingSwatch != null;
    }

    /// <summary>
    /// Persists the current custom collection and clears the edit state.
    /// </summary>
    public void CommitCurrentCustom()
    {
        if (_editingSwatch == null)
            return;

        // A placeholder is removed only if it nearly duplicates another swatch; otherwise it is
        // kept and saved.
        if (_isPlaceholderSwatch)
        {
            DiscardPlaceholderSwatch(_editingSwatch);
        }

        UpdateAddButtonState();
        _persistCustomColors(GetCustomHexes());

        _editingSwatch = null;
        _isPlaceholderSwatch = false;
    }

    /// <summary>
    /// Two colors are considered the same preset when every RGB channel differs by at most
    /// <see cref="SameColorTolerance"/>. Alpha is ignored.
    /// </summary>
    private static bool IsSameColor(Color left, Color right)
    {
        // Example with tolerance 2: (10, 20, 30) and (12, 18, 31) match, but (10, 20, 33) does
        // not.
        return System.Math.Abs(left.R - right.R) <= SameColorTolerance
            && System.Math.Abs(left.G - right.G) <= SameColorTolerance
            && System.Math.Abs(left.B - right.B) <= SameColorTolerance;
    }

    /// <summary>
    /// Removes a placeholder swatch when it is effectively the same color as another visible swatch
    /// (built-in or custom), moving the selection to that swatch if needed.
    /// Returns <c>true</c> only when a matching swatch was found and the placeholder was removed.
    /// </summary>
    private bool DiscardPlaceholderSwatch(ColorSwatch placeholder)
    {
        ColorSwatch? match = null;

        // Built-ins are checked before customs, so a matching built-in wins.
        foreach (var candidate in AllSwatches())
        {
            if (ReferenceEquals(candidate, placeholder))
                continue;

            if (IsSameColor(candidate.Color, placeholder.Color))
            {
                match = candidate;
                break;
            }
        }

        if (match == null)
            return false;

        var wasSelected = placeholder.IsSelected;
        CustomSwatches.Remove(placeholder);

        if (wasSelected)
        {
            Select(match);
        }
        return true;
    }

    public void Delete(ColorSwatch? swatch)
    {
        if (swatch == null || swatch.IsBuiltIn)
            return;

        // Clearing the edit state stops later edits from writing into a swatch that has been
        // removed.
        if (ReferenceEquals(swatch, _editingSwatch))
        {
            _editingSwatch = null;
            _isPlaceholderSwatch = false;
        }

        var wasSelected = swatch.IsSelected;
        CustomSwatches.Remove(swatch);
        UpdateAddButtonState();
        _persistCustomColors(GetCustomHexes());

        // When the deleted swatch was selected, selection falls back to the first built-in, which
        // also applies that color. With no built-ins, nothing is selected.
        if (wasSelected && BuiltInSwatches.Count > 0)
        {
            Select(BuiltInSwatches[0]);
        }
    }

    public List<string> GetCustomHexes()
    {
        var list = new List<string>();
        foreach (var swatch in CustomSwatches)
        {
            list.Add(swatch.ToHex());
        }

        return list;
    }

    private void UpdateAddButtonState()
    {
        // Called after every change to CustomSwatches so the add button stays in sync.
        CanAddCustom = CustomSwatches.Count < MaxCustomCount;
    }

    /// <summary>
    /// Built-ins come first; selection methods rely on this order for first-match behavior.
    /// </summary>
    private IEnumerable<ColorSwatch> AllSwatches()
    {
        foreach (var swatch in BuiltInSwatches)
        {
            yield return swatch;
        }

        foreach (var swatch in CustomSwatches)
        {
            yield return swatch;
        }
    }

    partial void OnCanAddCustomChanged(bool value)
    {
        OnPropertyChanged(nameof(AddButtonVisibility));
    }
}
