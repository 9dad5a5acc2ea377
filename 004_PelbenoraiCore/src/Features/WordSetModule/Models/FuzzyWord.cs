/*
 * Represents one correction rule that pairs an original word with its replacement, plus a flag
 * that selects ordinal case-sensitive or case-insensitive matching. Properties serialize under
 * lower-camel JSON names, and every setter goes through SetField, which raises PropertyChanged
 * only on an actual change. IsMatch compares the whole input against Original, and GetCorrection
 * uses it to return either Correction or the input unchanged. Equality and hashing use all three
 * properties, so rules that differ only in case sensitivity are distinct.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models;

public class FuzzyWord : INotifyPropertyChanged
{
    // Backing fields for properties
    private string _original = string.Empty;
    private string _correction = string.Empty;
    private bool _caseSensitive;

    [JsonPropertyName("original")]
    public string Original
    {
        get => _original;
        // Null is stored as an empty string, so Original is never null after assignment.
        set => SetField(ref _original, value ?? string.Empty);
    }

    [JsonPropertyName("correction")]
    public string Correction
    {
        get => _correction;
        set => SetField(ref _correction, value ?? string.Empty);
    }

    [JsonPropertyName("caseSensitive")]
    public bool CaseSensitive
    {
        get => _caseSensitive;
        set => SetField(ref _caseSensitive, value);
    }

    // Parameterless constructor required for deserialization
    public FuzzyWord() { }

    // Optional constructor for convenience
    public FuzzyWord(string original, string correction, bool caseSensitive = false)
    {
        // The constructor rejects null explicitly, unlike the setters, which turn null into an
        // empty string.
        Original = original ?? throw new ArgumentNullException(nameof(original));
        Correction = correction ?? throw new ArgumentNullException(nameof(correction));
        CaseSensitive = caseSensitive;
    }

    public bool IsMatch(string text)
    {
        // Null or empty text never matches, even when Original is empty.
        if (string.IsNullOrEmpty(text))
            return false;

        // The whole string must equal Original. For example, with Original "Cat", the input "cat"
        // matches only when CaseSensitive is false, and "Cats" never matches.
        return CaseSensitive
            ? string.Equals(text, Original, StringComparison.Ordinal)
            : string.Equals(text, Original, StringComparison.OrdinalIgnoreCase);
    }

    public string GetCorrection(string text)
    {
        // Non-matching input is returned as is, so callers can apply the rule to every word.
        if (!IsMatch(text))
            return text;
        return Correction;
    }

    public override string ToString()
    {
        return $"{Original} → {Correction} (CaseSensitive: {CaseSensitive})";
    }

    public override bool Equals(object? obj)
    {
        return obj is FuzzyWord other &&
            Original == other.Original &&
            Correction == other.Correction &&
            CaseSensitive == other.CaseSensitive;
    }

    /// <summary>
    /// Must stay consistent with Equals. Changing a property after the object is used as a hash key
    /// changes its hash.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(Original, Correction, CaseSensitive);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        // Uses the default comparer for T, so strings compare ordinally with case and bools
        // compare by value.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
