/*
 * Parses ARPA-format n-gram language model text files. ReadHeader reads the per-order counts from
 * the \data\ section. ReadEntries lazily streams each n-gram line as an ArpaEntry. Each method
 * reads the file from disk on its own, so they can be called in any order, and each enumeration of
 * ReadEntries reads the file again.
 */
using System.Globalization;

namespace Dormetro.LocalASR.Core.NGram;

internal sealed record ArpaHeader(int Order, IReadOnlyList<long> Counts);

public readonly record struct ArpaEntry(
    int Order,
    string[] Tokens,
    double LogProb,
    double Backoff);

internal static class ArpaReader
{
    public static ArpaHeader ReadHeader(string arpaPath)
    {
        List<long> counts = [];
        bool inDataHeader = false;

        foreach (string rawLine in File.ReadLines(arpaPath))
        {
            string line = rawLine.Trim();
            if (line.Length == 0) continue;

            if (line == @"\data\")
            {
                inDataHeader = true;
                continue;
            }

            // Any other backslash line, such as \1-grams:, ends the header, so the n-gram bodies
            // are not scanned.
            if (line[0] == '\\') break;

            if (inDataHeader && line.StartsWith("ngram ", StringComparison.Ordinal))
            {
                int eq = line.IndexOf('=');
                long count = long.Parse(line[(eq + 1)..], CultureInfo.InvariantCulture);
                counts.Add(count);
            }
        }

        // Order is the number of "ngram" lines found, not the largest N they name.
        return new ArpaHeader(counts.Count, counts);
    }

    public static IEnumerable<ArpaEntry> ReadEntries(string arpaPath)
    {
        int currentOrder = 0;

        foreach (string rawLine in File.ReadLines(arpaPath))
        {
            string line = rawLine.Trim();
            if (line.Length == 0) continue;

            if (line[0] == '\\')
            {
                if (line.EndsWith("-grams:", StringComparison.Ordinal))
                {
                    // The order is the digits between the leading backslash and the first hyphen:
                    // "\3-grams:" gives 3.
                    currentOrder = int.Parse(line[1..line.IndexOf('-')], CultureInfo.InvariantCulture);
                }
                else
                {
                    // Markers such as \end\ reset the order, so later lines are ignored until the
                    // next -grams: header.
                    currentOrder = 0;
                }
                continue;
            }

            if (currentOrder == 0) continue;

            string[] fields = line.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
            // A line needs a log probability plus one token per order level; shorter lines are
            // skipped.
            if (fields.Length < currentOrder + 1) continue;

            double logProb = double.Parse(fields[0], CultureInfo.InvariantCulture);
            string[] tokens = new string[currentOrder];
            Array.Copy(fields, 1, tokens, 0, currentOrder);

            double backoff = 0.0;
            // An extra field after the tokens is the backoff weight. In the 2-gram section, "-1.2
            // the cat -0.3" gives tokens [the, cat], LogProb -1.2 and Backoff -0.3.
            if (fields.Length >= currentOrder + 2)
                backoff = double.Parse(fields[currentOrder + 1], CultureInfo.InvariantCulture);

            yield return new ArpaEntry(currentOrder, tokens, logProb, backoff);
        }
    }
}
