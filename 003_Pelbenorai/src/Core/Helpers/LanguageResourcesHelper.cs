/*
 * Turns user-entered glossary, fuzzy-correction and translation-dictionary text into lists and
 * dictionaries capped by license tier. It also applies a translation dictionary to recognized text
 * and extracts plain text from text, RTF, Word, PowerPoint and PDF files. Each parse method asks
 * its matching limit method for a cap, which looks up the LicenseManager service and returns 0
 * when the service is absent or no tier flag is set, so the parsers then return empty results.
 * Dictionary text uses one "key: value" pair per line, parsed by TryParseColonSeparatedLine. Read
 * failures in the file readers come back as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Controls;
using System.Text.RegularExpressions;
using System.IO;
using Pelbenor.ai.Core.Helpers;
using Microsoft.UI.Xaml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using UglyToad.PdfPig;
using DocumentFormat.OpenXml;
using com.dormetro.windows.license.utils;
using NLog;

namespace Pelbenor.ai.Core.Helpers
{
    public class LanguageResourcesHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Get custom glossary text limit based on current license features
        /// </summary>
        /// <returns>The maximum lines allowed for custom glossary text based on user's license</returns>
        public static int GetCustomGlossaryLimit()
        {
            // Tiers are tested from largest to smallest, so when several glossary flags are set
            // the largest cap wins. An exception from the service lookup also yields 0.
            try
            {
                var licenseManger = Pelbenor.ai.App.GetService<LicenseManager>();
                if (licenseManger is null)
                {
                    return 0;
                }
                if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.GlossaryMax))
                {
                    return 150;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.GlossaryNormal))
                {
                    return 30;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.GlossaryMini))
                {
                    return 3;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Blank and whitespace-only lines are dropped before the cap is applied, so the cap counts
        /// real entries. With a cap of 3, the lines "a", "", "b", "c", "d" yield a, b, c. A cap of
        /// 0 gives an empty list.
        /// </summary>
        public static List<string> ParseCustomGlossaryArray(string customGlossaryString)
        {
            if (string.IsNullOrEmpty(customGlossaryString))
            {
                return new List<string>();
            }
            
            // Split by line breaks and remove empty lines
            var lines = customGlossaryString.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .ToArray();
            
            int maxLines = GetCustomGlossaryLimit();
            return lines.Take(maxLines).ToList() ?? new List<string>();
        }
        #region Fuzzy word correction parsing and related
        /// <summary>
        /// Builds a source-to-correction dictionary from "key: value" lines. Lines that do not
        /// parse are skipped without counting against the cap.
        /// </summary>
        public static Dictionary<string, string> ParseFuzzyWordCorrectionDictionary(string fuzzyWordCorrectionString)
        {
            if (string.IsNullOrWhiteSpace(fuzzyWordCorrectionString))
            {
                return new Dictionary<string, string>();
            }
            Dictionary<string, string> fuzzyWordCorrectionDictionary = new Dictionary<string, string>();

            var lines = fuzzyWordCorrectionString.Split(["\r\n", "\r", "\n"], StringSplitOptions.RemoveEmptyEntries);
            int maxLines = GetFuzzyWordCorrectionLimitCount();
            foreach (var line in lines)
            {
                // The cap is checked against distinct keys, not lines read. A repeated key
                // overwrites its earlier value without using a slot, so with a cap of 2 the lines
                // "a:x", "a:y", "b:z" give {a: y, b: z}.
                if (fuzzyWordCorrectionDictionary.Count >= maxLines)
                {
                    break; // Stop if we've reached the limit
                }
                if (TryParseColonSeparatedLine(line, out var key, out var value))
                {
                    fuzzyWordCorrectionDictionary[key] = value;
                }
            }
            return fuzzyWordCorrectionDictionary ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The largest tier is tested first, so its cap wins when several flags are set. No
        /// service, no flag or an exception gives 0, which makes the parser return an empty
        /// dictionary.
        /// </summary>
        public static int GetFuzzyWordCorrectionLimitCount()
        {
            try
            {
                var licenseManger = Pelbenor.ai.App.GetService<LicenseManager>();
                if (licenseManger is null)
                {
                    return 0;
                }
                if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMax))
                {
                    return 1000;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionNormal))
                {
                    return 500;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMini))
                {
                    return 100;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

        #region Translation dictionary parsing and related
        /// <summary>
        /// Uses the same "key: value" format and per-key cap as the fuzzy-correction parser. Any
        /// exception is logged together with the whole input text, and an empty dictionary is
        /// returned.
        /// </summary>
        public static Dictionary<string, string> ParseTranslationDictionary(string translationDictionaryString)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(translationDictionaryString))
                {
                    return new Dictionary<string, string>();
                }
                Dictionary<string, string> translationDictionary = new Dictionary<string, string>();
                var lines = translationDictionaryString.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int maxLines = GetTranslationDictionaryLimitCount();
                foreach (var line in lines)
                {
                    if (translationDictionary.Count >= maxLines)
                    {
                        break; // Stop if we've reached the limit
                    }
                    if (TryParseColonSeparatedLine(line, out var key, out var value))
                    {
                        translationDictionary[key] = value;
                    }
                }
                return translationDictionary ?? new Dictionary<string, string>();
            }
            catch (Exception ex)
            {
                Logger.Error($"Parse translation dictionary Exception => TranslationDictionaryString: {translationDictionaryString}, ExceptionMessage: {ex.Message}");
                return new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Tiers are tested largest first. No service, no tier flag or an exception gives 0, and
        /// thus an empty translation dictionary.
        /// </summary>
        public static int GetTranslationDictionaryLimitCount()
        {
            try
            {
                var licenseManger = Pelbenor.ai.App.GetService<LicenseManager>();
                if (licenseManger is null)
                {
                    return 0;
                }
                if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMax))
                {
                    return 300;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryNormal))
                {
                    return 150;
                }
                else if (licenseManger.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMini))
                {
                    return 50;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Replaces every case-insensitive occurrence of each dictionary key with its value. It
        /// works in two passes so that one pair's output is never rewritten by a later pair.
        /// </summary>
        public static string RecognizedTextToTranslation(string recognizedText, Dictionary<string, string> translationDictionary)
        {
            if (string.IsNullOrEmpty(recognizedText))
            {
                return recognizedText;
            }
            
            // Return original text if translation dictionary is empty or null
            if (translationDictionary == null || translationDictionary.Count == 0)
            {
                return recognizedText;
            }
            
            string processedText = recognizedText;
            try
            {
                // Record replacement information: placeholder -> target value
                Dictionary<string, string> placeholderReplacements = new Dictionary<string, string>();
                int placeholderIndex = 0;
                
                foreach (var translationPair in translationDictionary)
                {
                    string sourceText = translationPair.Key;
                    string targetText = translationPair.Value;
                    
                    // Skip if either source or target text is empty
                    if (string.IsNullOrEmpty(sourceText) || string.IsNullOrEmpty(targetText))
                    {
                        continue;
                    }
                    
                    // Use regex for case-insensitive matching
                    string escapedPattern = Regex.Escape(sourceText);
                    // The trailing underscores keep placeholders distinct, so replacing __#r1__
                    // cannot touch __#r10__. The index only advances when a key actually matched.
                    string placeholder = $"__#r{placeholderIndex}__";
                    // Pairs are tried in the dictionary's enumeration order, and each one rewrites
                    // the current text. When keys overlap, the pair enumerated first claims the
                    // shared text.
                    if (Regex.IsMatch(processedText, escapedPattern, RegexOptions.IgnoreCase))
                    {
                        placeholderReplacements[placeholder] = targetText;
                        
                        // Replace with placeholder (case-insensitive)
                        processedText = Regex.Replace(processedText, escapedPattern, placeholder, RegexOptions.IgnoreCase);
                        placeholderIndex++;
                    }
                }
                
                // With {cat: dog, dog: cat}, "Cat dog" becomes "__#r0__ dog", then "__#r0__
                // __#r1__", and finally "dog cat", where replacing directly would have given "cat
                // cat". The value is inserted as written, whatever the casing of the match.
                foreach (var kvp in placeholderReplacements)
                {
                    processedText = processedText.Replace(kvp.Key, kvp.Value);
                }
                
            }
            catch (Exception) 
            {
                // Any regex or replacement failure returns the untouched input rather than a
                // partially replaced string.
                return recognizedText;
            }
            
            return processedText;
        }

        /// <summary>
        /// Accepts exactly one colon with non-blank text on both sides: "a : b" gives key a and
        /// value b, while "a:b:c", ":b" and "a:" return false. After a false return the outputs may
        /// still hold trimmed text, so callers must check the result.
        /// </summary>
        public static bool TryParseColonSeparatedLine(string line, out string key, out string value)
        {
            key = string.Empty;
            value = string.Empty;

            try
            {
                if (string.IsNullOrWhiteSpace(line)) return false;

                // Trimming first lets surrounding whitespace pass. Splitting on every colon means
                // a value that itself contains a colon, such as a time, is rejected.
                var parts = line.Trim().Split(':');
                if (parts.Length != 2) return false;

                key = parts[0].Trim();
                value = parts[1].Trim();
                return !string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value);
            }
            catch (Exception)
            {
                key = string.Empty;
                value = string.Empty;
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Any read failure returns an empty string, so callers cannot tell it apart from an empty
        /// file.
        /// </summary>
        public static async Task<string> ReadTextFileAsync(Windows.Storage.StorageFile file)
        {
            try
            {
                var text = await Windows.Storage.FileIO.ReadTextAsync(file);
                return text;
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static async Task<string> ReadRtfFile(Windows.Storage.StorageFile file)
        {
            // A RichEditBox serves as the RTF parser: the file is loaded into its document and
            // read back as plain text without formatting.
            var richEditBox = new RichEditBox();
            try
            {
                using (var rtfStream = await file.OpenAsync(Windows.Storage.FileAccessMode.Read))
                {
                    richEditBox.Document.LoadFromStream(TextSetOptions.FormatRtf, rtfStream);
                }
                richEditBox.Document.GetText(TextGetOptions.None, out var text);

                return text;
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static string ReadDocxFile(Windows.Storage.StorageFile file)
        {
            try
            {
                string text = "";
                // The file is opened read-only through file.Path, so the StorageFile must have a
                // file-system path the process can open directly.
                using (WordprocessingDocument doc = WordprocessingDocument.Open(file.Path, false))
                {
                    Body? body = doc?.MainDocumentPart?.Document?.Body;

                    if (body is not null)
                    {
                        // Only direct children of the body are read, so text inside tables or
                        // other containers is not included. Whitespace-only paragraphs are
                        // skipped, and the rest are joined with CRLF.
                        foreach (var para in body.Elements<Paragraph>())
                        {
                            if (!string.IsNullOrWhiteSpace(para.InnerText))
                            {
                                if (!string.IsNullOrEmpty(text))
                                {
                                    text += "\r\n"; // 段落間加上換行
                                }
                                text += para.InnerText; // 只抓目前pragraph支援的文字
                            }
                        }
                    }
                }
                return text;
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static string ReadPptxFile(Windows.Storage.StorageFile file)
        {
            try
            {
                string text = "";
                using (PresentationDocument presDoc = PresentationDocument.Open(file.Path, false))
                {
                    var presPart = presDoc.PresentationPart;
                    // A file without a presentation part throws here and, through the catch below,
                    // returns an empty string.
                    if (presPart == null) throw new InvalidDataException("The presentation does not have a presentation part.");

                    if (presPart?.Presentation?.SlideIdList is not null)
                    {
                        // Slides are visited in presentation order from the slide id list. Every
                        // drawing paragraph on each slide, in any shape, is collected and joined
                        // with CRLF as in the Word reader.
                        foreach (var slideId in presPart.Presentation.SlideIdList)
                        {
                            var relationshipId = ((DocumentFormat.OpenXml.Presentation.SlideId)slideId)?.RelationshipId?.Value ?? "";
                            SlidePart? slidePart = (SlidePart?)presPart.GetPartById(relationshipId);
                            if (slidePart?.Slide is not null)
                            {
                                foreach (var p in slidePart.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Paragraph>())
                                {
                                    if (!string.IsNullOrWhiteSpace(p.InnerText))
                                    {
                                        if (!string.IsNullOrEmpty(text))
                                        {
                                            text += "\r\n"; // 段落間加上換行
                                        }
                                        text += p.InnerText; // 只抓目前Drawing.Paragraph支援的文字
                                    }
                                }
                            }
                        }
                    }
                }
                return text;
            }
            catch (Exception)
            {
                return "";
            }

        }
        public static async Task<string> ReadPdfFileAsync(Windows.Storage.StorageFile file)
        {
            try
            {
                using var stream = await file.OpenStreamForReadAsync();
                using var document = PdfDocument.Open(stream);
                // Words are grouped into lines by exact bottom coordinate, so words on one visual
                // line whose boxes end at different heights become separate lines. Each line's
                // words are ordered left to right and joined with spaces, and pages stay in order.
                // Blank lines are dropped before everything is joined with CRLF.
                var lines = document.GetPages()
                            .SelectMany(page =>
                            {
                                // PDF coordinates grow upward, so sorting by descending bottom
                                // lists lines from the top of the page to the bottom.
                                var groups = page.GetWords().GroupBy(word => word.BoundingBox.Bottom)
                                                .OrderByDescending(group => group.Key);

                                return groups.Select(group =>
                                {
                                    var sortedWords = group.OrderBy(word => word.BoundingBox.Left);
                                    return string.Join(" ", sortedWords);
                                });
                            })
                            .Where(line => !string.IsNullOrWhiteSpace(line))
                            .ToList();
                var text = string.Join("\r\n", lines);
                return text;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
