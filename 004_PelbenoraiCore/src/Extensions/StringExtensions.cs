using System.Text;

namespace Pelbenor.ai.Core.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Encodes the string to a Base64-encoded string using UTF-8 encoding.
    /// </summary>
    /// <param name="plainText">The plain text string to encode</param>
    /// <returns>Base64-encoded string</returns>
    /// <exception cref="ArgumentNullException">Thrown when the input string is null</exception>
    public static string ToBase64(this string plainText)
    {
        // The explicit check makes a null surface as ArgumentNullException naming this parameter,
        // rather than as a failure inside the encoding call.
        if (plainText == null)
        {
            throw new ArgumentNullException(nameof(plainText), "String cannot be null");
        }

        // UTF-8 must match FromBase64, so a round trip of any string, including non-ASCII text,
        // returns the same text.
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(plainTextBytes);
    }

    /// <summary>
    /// Decodes a Base64-encoded string back to plain text using UTF-8 encoding.
    /// </summary>
    /// <param name="base64EncodedData">The Base64-encoded string to decode</param>
    /// <returns>The decoded plain text string</returns>
    /// <exception cref="ArgumentNullException">Thrown when the input string is null</exception>
    /// <exception cref="FormatException">Thrown when the input string is not in valid Base64 format</exception>
    public static string FromBase64(this string base64EncodedData)
    {
        if (base64EncodedData == null)
        {
            throw new ArgumentNullException(nameof(base64EncodedData), "Base64 encoded data cannot be null");
        }

        // Throws FormatException on malformed input; callers that accept user data need to catch
        // it.
        byte[] base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
        return Encoding.UTF8.GetString(base64EncodedBytes);
    }

    /// <summary>
    /// Validates that the string is a valid file name by ensuring it does not contain any invalid file name characters.
    /// </summary>
    /// <param name="fileName">The string to validate as a file name</param>
    /// <returns>True if the string is a valid file name, false otherwise</returns>
    public static bool IsValidFileName(this string fileName)
    {
        // Whitespace-only names are rejected here even though spaces are not in the
        // invalid-character set.
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return false;
        }

        // The invalid set is platform-specific, so a name accepted on one OS may be rejected on
        // another.
        char[] invalidChars = Path.GetInvalidFileNameChars();
        return !fileName.Any(c => invalidChars.Contains(c));
    }

    /// <summary>
    /// Returns the index of all occurrences of <paramref name="target"/> inside <paramref name="source"/>.
    /// </summary>
    /// <remarks>
    /// Returns an empty sequence if <paramref name="target"/> does not exist in <paramref name="source"/>.
    /// </remarks>
    /// <param name="source">The string to search in.</param>
    /// <param name="target">The string to search for.</param>
    /// <param name="comparison">An enumeration value that specifies the rules for the search.</param>
    /// <returns>
    /// A sequence of <see cref="System.Int32" /> numbers that represent all zero-based indexes in <paramref name="source"/>
    /// where <paramref name="target"/> begins.
    /// </returns>
    public static IEnumerable<int> AllIndexesOf(this string source, string target, StringComparison comparison = StringComparison.Ordinal)
    {
        if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target))
        {
            yield break;
        }

        // Advancing by target.Length means matches never overlap: "aa" in "aaaa" yields 0 and 2,
        // not 0, 1, 2.
        for (int index = 0; (index = source.IndexOf(target, index, comparison)) != -1; index += target.Length)
        {
            yield return index;
        }
    }
}
