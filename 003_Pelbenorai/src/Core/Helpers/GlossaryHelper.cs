/*
 * Reads a JSON index under the app's glossary folder that maps category names to CSV file names,
 * then answers which categories have a column for a given locale and what that column holds. The
 * index is loaded once, in the constructor, so later edits to the index file are not seen by an
 * existing instance. The two locale queries reopen the CSV files on each call, and each file's
 * first row is a header of locale names. Read and parse failures are swallowed and show up only as
 * empty or shorter results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using Newtonsoft.Json;

namespace Pelbenor.ai.Core.Helpers
{
    public class GlossaryHelper
    {
        /// <summary>
        /// Maps a category name to a CSV file name relative to the glossary folder. It stays empty
        /// when the index is missing or unreadable, so every query then returns an empty list.
        /// </summary>
        private Dictionary<string, string> glossaryIndexes = new Dictionary<string, string>();

        public GlossaryHelper()
        {
            LoadGlossaries();
        }

        /// <summary>
        /// Loads the glossaries configuration from the specified JSON file.
        /// </summary>
        private void LoadGlossaries()
        {
            var filePath = Path.Combine(PathHelper.AppGlossariesDir, "Glossaries.json");
            try
            {
                var json = File.ReadAllText(filePath);
                glossaryIndexes = JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
            }
            catch 
            { 
                // ignored
            }
        }

        /// <summary>
        /// Get all available categories sorted alphabetically.
        /// </summary>
        /// <returns>A sorted list of all category names.</returns>
        public List<string> Categories()
        {
            return glossaryIndexes.Keys.OrderBy(k => k).ToList();
        }

        /// <summary>
        /// Keeps the categories whose CSV header row contains locale as an exact, case-sensitive
        /// column name. Only the header is read, and files that are missing or fail to parse are
        /// skipped rather than failing the whole call.
        /// </summary>
        public List<string> CategoriesSupportLocale(string locale)
        {
            List<string> results = new List<string>();
            var categories = Categories();
            foreach (var category in categories)
            {
                string cat = category ?? string.Empty;
                if (glossaryIndexes.TryGetValue(cat, out string file) && file != null)
                {
                    string selectedFile = Path.Combine(PathHelper.AppGlossariesDir, file);
                    try
                    {
                        using (var reader = new StreamReader(selectedFile))
                        using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture, leaveOpen: false))
                        {
                            if (csv.Read())
                            {
                                csv.ReadHeader();
                                var header = csv.HeaderRecord;
                                if (header != null && header.Contains(locale))
                                {
                                    results.Add(cat);
                                }
                            }
                        }
                    }
                    catch 
                    { 
                        continue;
                    }

                }
            }

            return results;
        }

        /// <summary>
        /// Returns the locale column of the category's CSV, one entry per data row in file order.
        /// An unknown category or locale gives an empty list, and an error part-way through returns
        /// the rows already collected.
        /// </summary>
        public List<string> Glossaries(string category, string locale)
        {
            var results = new List<string>();
            if (!glossaryIndexes.TryGetValue(category, out string selectedFile))
                return results;

            if (selectedFile == null)
            {
                return results;
            }

            string finalSelectedFile = Path.Combine(PathHelper.AppGlossariesDir, selectedFile);
            try
            {
                using var reader = new StreamReader(finalSelectedFile);
                using var csv = new CsvReader(reader, CultureInfo.InvariantCulture, leaveOpen: false);

                if (!csv.Read() || !csv.ReadHeader())
                    return results;

                var header = csv.HeaderRecord;
                int localeIndex = header != null ? Array.IndexOf(header, locale) : -1;
                if (localeIndex == -1)
                    return results;

                while (csv.Read())
                {
                    var field = csv.GetField(localeIndex);
                    if (field != null)
                        results.Add(field);
                }
            }
            catch { }

            return results;
        }
    }
}
