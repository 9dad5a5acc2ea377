/*
 * Maps Sentence to CSV through CsvHelper as three columns: Timestamp, Speaker and Text, by
 * position and header.
 */
using CsvHelper.Configuration;

namespace Pelbenor.ai.Core.Models;

public class SentenceMap : ClassMap<Sentence>
{
    public SentenceMap()
    {
        Map(m => m.Timestamp).Index(0).Name("Timestamp");
        Map(m => m.SpeakerId).Index(1).Name("Speaker");
        Map(m => m.Text).Index(2).Name("Text");
    }
}
