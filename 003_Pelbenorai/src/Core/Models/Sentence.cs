/*
 * Sentence is one observable transcript segment: text, speaker, offset and optional duration in
 * ticks, and translations keyed by locale. Because serialization is opt-in, only members marked
 * with JsonProperty are written; everything else is rebuilt when the object is constructed. Two
 * locale columns plus a flag decide which column is shown as the original and which as the
 * translation, and change hooks re-raise the derived display properties. The speaker id is written
 * through a marker encoding that carries the mic-seat index, and the JSON constructor decodes it.
 * Timestamp strings are recomputed from OffsetInTicks whenever the offset changes.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Models
{

#pragma warning disable MVVMTK0045
    [JsonObject(MemberSerialization.OptIn)]
    public partial class Sentence : ObservableObject
    {
        /// <summary>
        /// Holds an original, translation and locale together; the only constructor requires all
        /// three, although the properties are nullable and settable afterwards.
        /// </summary>
        public class TranslationPair
        {
            public string? Original { get; set; }
            public string? Translation { get; set; }

            public string? Locale { get; set; }

            public TranslationPair(string original, string translation, string locale)
            {
                Original = original;
                Translation = translation;
                Locale = locale;
            }
        }

        /// <summary>
        /// Text is written under the JSON key "text".
        /// </summary>
        [ObservableProperty]
        [property: JsonProperty(PropertyName = "text")]
        private string _text = default!;
        /// <summary>
        /// The two locale columns have no JsonProperty, so they are not saved and start empty after
        /// loading.
        /// </summary>
        [ObservableProperty] private string _textByLocale1 = default!;
        [ObservableProperty] private string _textByLocale2 = default!;

        /// <summary>
        /// Defaults to true, so TextByLocale1 is shown as the original until this is flipped.
        /// </summary>
        [ObservableProperty] private bool _isTextByLocale1Original = true;

        /// <summary>
        /// Computed with no backing field, so its change notice is raised by hand in
        /// OnIsTextByLocale1OriginalChanged.
        /// </summary>
        public bool IsTextByLocale2Original => !IsTextByLocale1Original;

        /// <summary>
        /// 用於「原文」欄位的實際字串（依語系顯示作區分）。
        /// </summary>
        public string OriginalDisplayText => IsTextByLocale1Original ? TextByLocale1 : TextByLocale2;

        /// <summary>
        /// 用於「翻譯」欄位的實際字串（依語系顯示作區分）。
        /// </summary>
        public string TranslationDisplayText => IsTextByLocale1Original ? TextByLocale2 : TextByLocale1;

        /// <summary>
        /// The generated setter does not know that the display properties depend on this column, so
        /// both are re-raised here and bindings refresh.
        /// </summary>
        partial void OnTextByLocale1Changed(string value)
        {
            OnPropertyChanged(nameof(OriginalDisplayText));
            OnPropertyChanged(nameof(TranslationDisplayText));
        }

        partial void OnTextByLocale2Changed(string value)
        {
            OnPropertyChanged(nameof(OriginalDisplayText));
            OnPropertyChanged(nameof(TranslationDisplayText));
        }

        /// <summary>
        /// All three derived properties read this flag, so each is notified when it flips.
        /// </summary>
        partial void OnIsTextByLocale1OriginalChanged(bool value)
        {
            OnPropertyChanged(nameof(IsTextByLocale2Original));
            OnPropertyChanged(nameof(OriginalDisplayText));
            OnPropertyChanged(nameof(TranslationDisplayText));
        }

        /// <summary>
        /// 編輯 <see cref="Text"/> 時一併更新對應原語系欄位。
        /// </summary>
        public void SyncEditedTextToLocaleColumn()
        {
            // Copies Text into the column currently marked as original. For example, with the flag
            // false, TextByLocale2 receives Text, and its change hook refreshes both display
            // strings.
            if (IsTextByLocale1Original)
                TextByLocale1 = Text;
            else
                TextByLocale2 = Text;
        }

        /// <summary>
        /// 編輯 <see cref="TranslatedText"/> 時一併更新對應翻譯語系欄位。
        /// </summary>
        public void SyncEditedTranslationToLocaleColumn()
        {
            // Writes TranslatedText into whichever column is not the original, mirroring
            // SyncEditedTextToLocaleColumn.
            if (IsTextByLocale1Original)
                TextByLocale2 = TranslatedText;
            else
                TextByLocale1 = TranslatedText;
        }

        /// <summary>
        /// SpeakerId has no JsonProperty of its own; it is saved through SpeakerIdSerialized.
        /// Setting it later does not update IsDisplayOnRight, which only the constructors
        /// recompute.
        /// </summary>
        [ObservableProperty] private string _speakerId = default!;

        /// <summary>
        /// Diagnostic snapshot of the speaker's mic seat. Persisted as JSON key <c>micDiag</c>.
        /// </summary>
        [ObservableProperty]
        [property: JsonProperty(PropertyName = "micDiag")]
        private string _micDiagnostics = default!;

        /// <summary>
        /// A null gender is left out of the JSON, and the custom converter handles both reading and
        /// writing; HasGender is notified on every change.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasGender))]
        [property: JsonProperty(PropertyName = "gender", NullValueHandling = NullValueHandling.Ignore)]
        [property: JsonConverter(typeof(SafeNullableSpeakerGenderConverter))]
        private SpeakerGender? _speakerGender;

        public bool HasGender => SpeakerGender.HasValue;

        /// <summary>
        /// Saved as "location". A change notifies UpdateTimestampCommand's CanExecute and, through
        /// the hook below, recomputes the timestamp strings.
        /// </summary>
        [ObservableProperty]
        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0034:Direct field reference to [ObservableProperty] backing field")]
        [NotifyCanExecuteChangedFor(nameof(UpdateTimestampCommand))]
        [property: JsonProperty(PropertyName = "location")]
        private long _offsetInTicks;

        /// <summary>
        /// The generated setter only fires this hook when the value really changes. Setting 0 on a
        /// new object does not fire it, which is why the constructors also call UpdateTimestamp
        /// directly.
        /// </summary>
        partial void OnOffsetInTicksChanged(long value)
        {
            UpdateTimestamp();
        }

        /// <summary>
        /// May be null in memory; the JSON constructor stores 0 when no duration is given.
        /// </summary>
        [ObservableProperty]
        [property: JsonProperty(PropertyName = "duration")]
        private long? _durationInTicks;

        /// <summary>
        /// Can stay null after construction, because the JSON constructor assigns the argument as
        /// is; SetTranslation and GetTranslation create the dictionary on demand.
        /// </summary>
        [ObservableProperty]
        [property: JsonProperty(PropertyName = "translations")]
        private Dictionary<string, string> _translations = default!;
        [ObservableProperty]
        [property: JsonProperty(PropertyName = "textLocale")]
        private string _textLocale = default!;

        /// <summary>
        /// TranslatedText, the offset in milliseconds and both timestamp strings are not saved. The
        /// last three are filled only by UpdateTimestamp.
        /// </summary>
        [ObservableProperty] private string _translatedText = "";

        [ObservableProperty] private double _offsetMilliseconds = 0;
        [ObservableProperty] private string _timestamp = "";
        [ObservableProperty] private string _displayTimestamp = "";

        // Always render display-on-right for "User 2" SpeakerId.
        [ObservableProperty] private bool _isDisplayOnRight = false;

        // 0 = not a mic seat; >= 1 = the guest seat the sentence was resolved to.
        [ObservableProperty] private int _guestIndex = 0;

        // True when the sentence is resolved to a physical mic seat.
        // Persisted via the SpeakerIdSerialized marker.
        [ObservableProperty] private bool _isMicSeat = false;

        /// <summary>
        /// Keeps the IsVoiceprintBall binding in step, since it is derived from IsMicSeat.
        /// </summary>
        partial void OnIsMicSeatChanged(bool value)
        {
            OnPropertyChanged(nameof(IsVoiceprintBall));
        }

        // Voiceprint ball = not a mic seat.
        public bool IsVoiceprintBall => !IsMicSeat;

        // JSON serialization helpers
        private const char SeatMarkerSeparator = '\u001F';
        /// <summary>
        /// A seat marker is the ASCII unit-separator control character, then this prefix, then the
        /// seat number, appended to the speaker name.
        /// </summary>
        private const string SeatMarkerPrefix = "vt";

        /// <summary>
        /// A private getter-only property still gets written by Newtonsoft because of the
        /// attribute. On load, the "speakerId" value reaches the JSON constructor's speakerId
        /// parameter instead.
        /// </summary>
        [JsonProperty("speakerId")]
        private string SpeakerIdSerialized =>
            EncodeSeatSpeakerId(SpeakerId, IsMicSeat, GuestIndex);

        /// <summary>
        /// Returns the name unchanged when the sentence is not a mic seat, the channel is below 1,
        /// or the name is empty. A name of "Speaker-{channel}" is also left unmarked, so
        /// "Speaker-2" on seat 2 reloads with IsMicSeat false. Otherwise ("Host", true, 2) becomes
        /// "Host" + separator + "vt2".
        /// </summary>
        private static string EncodeSeatSpeakerId(string name, bool isMicSeat, int channel)
        {
            if (!isMicSeat || channel < 1 || string.IsNullOrEmpty(name)) return name;
            if (name == $"Speaker-{channel}") return name;
            return $"{name}{SeatMarkerSeparator}{SeatMarkerPrefix}{channel}";
        }

        /// <summary>
        /// Splits at the last separator. A suffix of "vt2" yields ("Host", true, 2). A suffix of
        /// "vt0" or "vtx", or no separator at all, returns the whole raw string as the id with no
        /// seat. Null or empty yields an empty id.
        /// </summary>
        private static (string VoiceId, bool IsMicSeat, int GuestIndex) DecodeSeatSpeakerId(string? raw)
        {
            if (string.IsNullOrEmpty(raw)) return (raw ?? "", false, 0);
            int sep = raw.LastIndexOf(SeatMarkerSeparator);
            if (sep < 0) return (raw, false, 0);
            string suffix = raw.Substring(sep + 1);
            if (suffix.StartsWith(SeatMarkerPrefix, StringComparison.Ordinal) &&
                int.TryParse(suffix.Substring(SeatMarkerPrefix.Length), out int n) && n >= 1)
            {
                return (raw.Substring(0, sep), true, n);
            }
            return (raw, false, 0);
        }

        /// <summary>
        /// A public field that is neither observable nor saved.
        /// </summary>
        public TranslationPair? partialTranslation;

        /// <summary>
        /// Set to local time when the object is constructed; not saved.
        /// </summary>
        public DateTime LastTranslationDateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Parameter names match the JSON keys, so Newtonsoft binds them here. The mic-seat fields
        /// are set only when the decoded marker is valid. A null duration becomes 0, and each load
        /// gets a new UniqueId because UniqueId is not saved.
        /// </summary>
        [JsonConstructor]
        public Sentence(
            string text,
            string speakerId,
            long location,
            long? duration = null,
            Dictionary<string, string>? translations = null,
            string? textLocale = null)
        {
            Text = text;
            var (voiceId, markerIsMicSeat, markerGuestIndex) = DecodeSeatSpeakerId(speakerId);
            SpeakerId = voiceId;
            if (markerIsMicSeat)
            {
                IsMicSeat = true;
                GuestIndex = markerGuestIndex;
            }
            OffsetInTicks = location;
            Translations = translations!;
            TextLocale = textLocale!;
            DurationInTicks = duration ?? 0;
            UniqueId = Guid.NewGuid().ToString();
            UpdateTimestamp();
            UpdateIsDisplayOnRight();
        }
        /// <summary>
        /// Used for NaN. The speaker is empty, so IsDisplayOnRight stays false without calling
        /// UpdateIsDisplayOnRight.
        /// </summary>
        public Sentence(string text, long location)
        {
            Text = text;
            SpeakerId = "";
            OffsetInTicks = location;
            UniqueId = Guid.NewGuid().ToString();
            UpdateTimestamp();
        }

        /// <summary>
        /// Takes speakerId literally, with no seat-marker decoding.
        /// </summary>
        public Sentence(string text, string speakerId, long offsetInTicks, string translatedText = "")
        {
            Text = text;
            SpeakerId = speakerId;
            TranslatedText = translatedText;
            OffsetInTicks = offsetInTicks;
            UniqueId = Guid.NewGuid().ToString();
            UpdateTimestamp();
            UpdateIsDisplayOnRight();
        }

        /// <summary>
        /// The timestamp parts are read from the right: seconds, then minutes, then hours, and any
        /// further parts are ignored. "1:02:03.5" gives (3600 + 120) s plus 3.5 s, which is
        /// 37,235,000,000 ticks; "45" alone gives 45 seconds.
        /// </summary>
        public Sentence(string timestamp, string speaker, string text)
        {
            Text = text;
            SpeakerId = speaker;
            UniqueId = Guid.NewGuid().ToString();

            var arr = timestamp.Split(':').Reverse();
            double second = 0;
            long minute = 0;
            long hour = 0;
            int i = 0;

            foreach (var x in arr)
            {
                if (i == 0)
                {
                    second = ConvertToDouble(x);
                }
                else if (i == 1)
                {
                    minute = ConvertToInt64(x);
                }
                else if (i == 2)
                {
                    hour = ConvertToInt64(x);
                }
                i++;
            }
            OffsetInTicks = (hour * 3600 + minute * 60) * TimeSpan.TicksPerSecond +
                (long)(second * TimeSpan.TicksPerSecond);
            UpdateTimestamp();
            UpdateIsDisplayOnRight();
        }

        /// <summary>
        /// Same right-to-left timestamp parsing as the three-argument overload, and it also stores
        /// the translation.
        /// </summary>
        public Sentence(string timestamp, string speaker, string text, string translation)
        {
            Text = text;
            SpeakerId = speaker;
            TranslatedText = translation;
            UniqueId = Guid.NewGuid().ToString();

            var arr = timestamp.Split(':').Reverse();
            double second = 0;
            long minute = 0;
            long hour = 0;
            int i = 0;

            foreach (var x in arr)
            {
                if (i == 0)
                {
                    second = ConvertToDouble(x);
                }
                else if (i == 1)
                {
                    minute = ConvertToInt64(x);
                }
                else if (i == 2)
                {
                    hour = ConvertToInt64(x);
                }
                i++;
            }
            OffsetInTicks = (hour * 3600 + minute * 60) * TimeSpan.TicksPerSecond +
                (long)(second * TimeSpan.TicksPerSecond);
            UpdateTimestamp();
            UpdateIsDisplayOnRight();
        }

        /// <summary>
        /// An exact, case-sensitive comparison with "User 2".
        /// </summary>
        private void UpdateIsDisplayOnRight()
        {
            IsDisplayOnRight = SpeakerId == "User 2";
        }

        /// <summary>
        /// RelayCommand generates UpdateTimestampCommand, which the OffsetInTicks attribute refers
        /// to.
        /// </summary>
        [RelayCommand]
        private void UpdateTimestamp()
        {
            Timestamp = GetTimestampString(OffsetInTicks, true);         // 時間戳
            DisplayTimestamp = GetTimestampString(OffsetInTicks, false); // 顯示時間戳
            OffsetMilliseconds = OffsetInTicks / (double)TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// For 37,235,000,000 ticks, totalSeconds is 3723.5, so hours is 1, minutes 2 and seconds
        /// 3.5. That gives "1:02:03.500" with decimals and "1:02:03" without. Under an hour, the
        /// hours part is dropped, as in "02:03.500". The decimal separator follows the current
        /// culture.
        /// </summary>
        public string GetTimestampString(long ticks, bool hasDecimal = false)
        {
            double totalSeconds = ticks / (double)TimeSpan.TicksPerSecond;
            long hours = (long)(totalSeconds / 3600);
            int minutes = (int)((totalSeconds - (hours * 3600)) / 60);
            double seconds = totalSeconds - (hours * 3600) - (minutes * 60);

            string timestamp;
            if (hasDecimal)
            {
                timestamp = hours > 0 ? $"{hours}:{minutes:00}:{seconds:00.000}" : $"{minutes:00}:{seconds:00.000}";
            }
            else
            {
                timestamp = hours > 0 ? $"{hours}:{minutes:00}:{((int)seconds):00}" : $"{minutes:00}:{((int)seconds):00}";
            }

            return timestamp;
        }
        /// <summary>
        /// Adds the offset to createdTime's ticks. The trailing Z is copied as literal text; no
        /// time-zone conversion is made here.
        /// </summary>
        public string GetFullTimestampString(DateTime createdTime, long ticks)
        {
            var timestamp = createdTime.Ticks + ticks;
            var date = new DateTime(timestamp);
            return date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        }

        private static double ConvertToDouble(string s)
        {
            char systemSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat
                                     .CurrencyDecimalSeparator[0];
            double result = 0;
            try
            {
                if (s != null)
                {
                    if (s.Contains(','))
                        result = Convert.ToDouble(s.Replace(".", systemSeparator.ToString()).Replace(",", systemSeparator.ToString()));
                    else
                        result = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                }

            }
            catch (Exception)
            {
                try
                {
                    result = Convert.ToDouble(s);
                }
                catch
                {
                    try
                    {
                        result = Convert.ToDouble(s.Replace(",", ";").Replace(".", ",").Replace(";", "."));
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns 0 for any unparsable input, parsing with the current culture.
        /// </summary>
        private static long ConvertToInt64(string s)
        {
            long result = 0;
            try
            {
                result = Convert.ToInt64(s);
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Static instance to represent NaN, but it's not.
        /// </summary>
        public static readonly Sentence NaN = new("", 0);

        /// <summary>
        /// Set translation for language.
        /// </summary>
        /// <param name="locale">Locale/language key.</param>
        /// <param name="text">Translated text.</param>
        public void SetTranslation(string locale, string text)
        {
            // An empty locale or null text is ignored; an empty text is stored and overwrites any
            // existing entry.
            if (string.IsNullOrEmpty(locale) || text == null) return;

            if (Translations == null)
            {
                Translations = new Dictionary<string, string>();
            }

            Translations[locale] = text;
        }

        /// <summary>
        /// Get translation for the language.
        /// </summary>
        /// <param name="locale">Locale/language key.</param>
        /// <returns>The default translation for the locale. It returns an empty string if there is no translated text for it.</returns>
        public string GetTranslation(string locale)
        {
            // Reading a missing locale inserts an empty entry, so the key exists afterwards and is
            // saved with the translations.
            if (string.IsNullOrEmpty(locale)) return "";

            // Translations may be deserialized as null.
            if (Translations == null) Translations = new Dictionary<string, string>();
            if (!Translations.ContainsKey(locale)) Translations[locale] = "";
            return Translations[locale];
        }

        /// <summary>
        /// Not saved.
        /// </summary>
        public int TranslationSequence { get; set; }

        public long SttStartInTicks => OffsetInTicks;
        /// <summary>
        /// A null duration is treated as 0, so the end equals the offset.
        /// </summary>
        public long SttEndInTicks => OffsetInTicks + (DurationInTicks ?? 0);

        public string GetSttStartTimestampString(DateTime createTime)
        {
            return GetFullTimestampString(createTime, SttStartInTicks);
        }

        public string GetSttEndTimestampString(DateTime createTime)
        {
            return GetFullTimestampString(createTime, SttEndInTicks);
        }

        /// <summary>
        /// Both translation timestamps are measured from the end of speech. With the speech end at
        /// 10 s, TttStart at 2 s and TttEnd at 5 s, the start is reported at 12 s and the end at 10
        /// + (5 - 2) = 13 s.
        /// </summary>
        public string GetTttStartTimestampString(DateTime createTime)
        {
            return GetFullTimestampString(createTime, SttEndInTicks + TttStartTimeTicks);
        }
        public string GetTttEndTimestampString(DateTime createTime)
        {
            return GetFullTimestampString(createTime, SttEndInTicks + (TttEndTimeTicks - TttStartTimeTicks));
        }

        /// <summary>
        /// Both values default to 0, so until this is called both translation timestamps equal the
        /// speech end.
        /// </summary>
        public void SetTttTimeTicks(long startTimeTicks, long endTimeTicks)
        {
            TttStartTimeTicks = startTimeTicks;
            TttEndTimeTicks = endTimeTicks;
        }
        public long TttStartTimeTicks { get; private set; } = 0;
        public long TttEndTimeTicks { get; private set; } = 0;

        /// <summary>
        /// Not saved; every constructor assigns a fresh GUID.
        /// </summary>
        [ObservableProperty]
        private string _uniqueId = "";

        /// <summary>
        /// Both completion flags are unsaved UI state; one defaults to true and the other to false.
        /// </summary>
        [ObservableProperty] private bool _isTranslatedCompleteSentence = true;

        [ObservableProperty] private bool _isCompletedSentence;

    }
#pragma warning restore MVVMTK0045
}
