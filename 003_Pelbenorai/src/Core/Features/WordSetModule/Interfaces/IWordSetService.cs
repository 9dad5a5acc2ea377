/*
 * Declares the word set store. InitializeLocal and the load methods bring sets in, and the add,
 * copy, update, remove and restore methods change them. SaveAsync and SyncWordSets keep them in
 * step with the cloud; SyncWordSets takes the cloud's timestamp, an int like Timestamp. The import
 * and export methods move sets through .vws, .vwss, Excel and language-resource files.
 */
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Features.WordSetModule.Interfaces;

/// <summary>
/// The user's word sets (load, save, cloud sync, import and export, pre-translation cache) that WordSetService holds.
/// </summary>
public interface IWordSetService
{
    WordSet IxdeniaWordSet { get; }
    Task<WordSet> LoadIxdeniaWordSetAsync();
    WordSet CysanixWordSet { get; }
    Task<WordSet> LoadCysanixWordSetAsync();
    void InitializeLocal();
    int CachedWordSetCount { get; }
    int Timestamp { get; }
    List<WordSet> GetAllWordSets();
    WordSet GetWordSet(string id);
    Task<bool> ReplaceAllWordSetsDirectAsync(List<WordSet> newWordSets);
    Task<bool> AddWordSetAsync(WordSet wordSet);
    /// <summary>
    /// syncWithCloud defaults to true here, in RemoveWordSetAsync and in SaveAsync.
    /// </summary>
    Task<int> AddWordSetsAsync(IEnumerable<WordSet> wordSets, bool syncWithCloud = true);
    Task<WordSet> CopyWordSetAsync(WordSet sourceWordSet, string newTitle = null);
    Task<(bool success, string message)> RestoreWordSetAsync(string id);
    Task<bool> UpdateWordSetAsync(WordSet wordSet);
    Task<bool> RemoveWordSetAsync(string id, bool syncWithCloud = true);
    Task SyncWordSets(int cloudTimestamp);
    /// <summary>
    /// Pairs with UnzipWordSetFromBase64: sets go out as compressed bytes and come back from such a
    /// zip given as base64 text.
    /// </summary>
    Task<byte[]> CompressWordSetsToBytesAsync(List<WordSet> wordSets);
    Task<List<WordSet>> UnzipWordSetFromBase64(string base64ZipData);
    Task<bool> SaveAsync(bool syncWithCloud = true);
    Task<(bool success, string message)> ExportAllWordSetsAsync(string exportPath);
    Task<(bool success, string message)> ExportWordSetAsync(string id, string exportPath);
    Task<(bool success, string message)> ExportWordSetAsync(WordSet wordSet, string exportPath);
    /// <summary>
    /// A .vwss import brings in many sets and reports their count, while a .vws import brings in
    /// one set.
    /// </summary>
    Task<(bool success, string message, int importedCount)> ImportWordSetsFromVwssFileAsync(string filePath);
    Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromVwsFileAsync(string filePath);
    Task<List<string>> GetExcelSheetNamesAsync(string filePath, CancellationToken cancellationToken = default);
    Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromExcelAsync(string filePath);
    /// <summary>
    /// Each locale argument is named for the part of the set it fills: translation source and
    /// target, fuzzy words and the phrase list.
    /// </summary>
    Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromExcelSheetAsync(string filePath, string sheetName, string translationOriginalLocale, string translationLocale, string fuzzyWordLocale, string phraseListLocale);
    Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromLanguageResourcesAsync(Pelbenor.ai.Core.Models.LanguageResourcesConfig languageResourcesConfig, string title, string translationOriginalLocale, string translationLocale, string fuzzyWordLocale, string phraseListLocale);
    /// <summary>
    /// This overload takes lists, so one import can fill several locales of each part; the other
    /// overload takes one locale of each.
    /// </summary>
    Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromLanguageResourcesAsync(string title, Pelbenor.ai.Core.Models.LanguageResourcesConfig languageResourcesConfig, List<string> phraseListLocales, List<string> fuzzyWordLocales, List<(string translationOriginalLocale, string translationLocale)> translationsLocales);
    (bool success, List<string> supportedLocales, string errorMessage) InitializeTranslationCache(string sttLocale, string wordSetId);
    /// <summary>
    /// Looks up pre-translations for a sentence by speech locale and word set id.
    /// InitializeTranslationCache takes the same two values and returns the locales it supports;
    /// ClearTranslationCache empties the cache.
    /// </summary>
    Dictionary<string, string> GetPretranslated(string sentenceText, string sttLocale, string wordSetId);
    void ClearTranslationCache();
}
