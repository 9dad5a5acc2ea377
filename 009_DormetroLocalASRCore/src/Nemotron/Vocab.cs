using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Dormetro.LocalASR.Core.Nemotron;

/// <summary>
/// Token id → piece lookup. Format
/// <c>{"0":"&lt;unk&gt;","1":"▁","2":"s",...}</c> — the SentencePiece word-start
/// marker <c>▁</c> (U+2581) becomes a regular space on decode. Language tags
/// (<c>&lt;en&gt;</c>, <c>&lt;en-US&gt;</c>, ...) are a family of special pieces
/// that are silent during decoding.
/// </summary>
internal sealed class Vocab
{
    private const char SpaceMarker = '▁';

    private readonly string[] pieces;
    private readonly HashSet<int> langTagIds;

    internal int Size => pieces.Length;

    internal Vocab(string vocabPath)
    {
        // Ids missing from the file leave null slots, which Decode and PieceOf skip.
        pieces = LoadFromJson(vocabPath);
        langTagIds = new HashSet<int>();
        for (int i = 0; i < pieces.Length; i++)
        {
            if (IsLanguageTag(pieces[i]))
                langTagIds.Add(i);
        }
    }

    private static string[] LoadFromJson(string path)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
        JsonElement root = doc.RootElement;

        int maxId = -1;
        // A first pass finds the largest id to size the array. Ids are assumed dense and
        // non-negative, and a non-numeric key makes int.Parse throw.
        foreach (JsonProperty prop in root.EnumerateObject())
            maxId = Math.Max(maxId, int.Parse(prop.Name));

        string[] result = new string[maxId + 1];
        foreach (JsonProperty prop in root.EnumerateObject())
            result[int.Parse(prop.Name)] = prop.Value.GetString() ?? string.Empty;
        return result;
    }

    internal string Decode(IEnumerable<int> ids)
    {
        StringBuilder sb = new();
        foreach (int id in ids)
        {
            if (id < 0 || id >= pieces.Length || pieces[id] == null)
                continue;
            if (langTagIds.Contains(id))
                continue;
            sb.Append(pieces[id].Replace(SpaceMarker, ' '));
        }
        // Only leading spaces are trimmed. The first word's ▁ marker would otherwise become a
        // leading space, and inner and trailing spacing is kept.
        return sb.ToString().TrimStart();
    }

    /// <summary>
    /// Raw surface piece for one token id — SentencePiece markers folded to
    /// spaces, language tags hidden. Returns <see cref="string.Empty"/> for
    /// ids that carry no text.
    /// </summary>
    internal string PieceOf(int id)
    {
        // This applies the same skip rules as Decode but does not trim, so callers joining pieces
        // get word-start spaces.
        if (id < 0 || id >= pieces.Length || pieces[id] == null || langTagIds.Contains(id))
            return string.Empty;
        return pieces[id].Replace(SpaceMarker, ' ');
    }

    /// <summary>
    /// Recognises <c>&lt;en&gt;</c> and <c>&lt;en-US&gt;</c> without pulling
    /// in regex.
    /// </summary>
    private static bool IsLanguageTag(string piece)
    {
        // The shortest tag, "<en>", has length 4. Only lowercase xx and xx-YY forms match, so
        // "<EN>" or "<eng>" stay as text.
        if (piece is null || piece.Length < 4 || piece[0] != '<' || piece[^1] != '>')
            return false;
        ReadOnlySpan<char> inner = piece.AsSpan(1, piece.Length - 2);
        if (inner.Length == 2)
            return char.IsAsciiLetterLower(inner[0]) && char.IsAsciiLetterLower(inner[1]);
        if (inner.Length == 5)
        {
            return char.IsAsciiLetterLower(inner[0]) && char.IsAsciiLetterLower(inner[1])
                && inner[2] == '-'
                && char.IsAsciiLetterUpper(inner[3]) && char.IsAsciiLetterUpper(inner[4]);
        }
        return false;
    }
}
