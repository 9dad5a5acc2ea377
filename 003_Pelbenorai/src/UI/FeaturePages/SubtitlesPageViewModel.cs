/*
 * Turns stored subtitle settings into bindable properties for a subtitles page and writes each
 * change back to a shared SubtitlesWindowSettings object, then saves it. Transcript sentences
 * reach the view through Sentences, which is either the transcript's own TranscribedSentences or,
 * in history mode, a separate list that grows as each new in-progress sentence appears.
 * DisplaySentences copies Sentences in forward or reversed order and tracks its collection events.
 * The text mode and layout indexes feed UpdateLayoutBindings, which sets grid rows, columns, spans
 * and separator visibility. Colour edits can be grouped between BeginColorPickerEditing and
 * EndColorPickerEditing so they cause a single save, and a UI language message sets the selection
 * indexes again on the dispatcher.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Windows.Globalization.NumberFormatting;

namespace Pelbenor.ai.UI.FeaturePages {
    public partial class SubtitlesPageViewModel : BasePageViewModel {

        /// <summary>
        /// Order matters here. Transcript is assigned while IsSubtitleHistory still has its default
        /// false, so Sentences first points at TranscribedSentences. The history mode is switched
        /// on later, from the stored line limit.
        /// </summary>
        public SubtitlesPageViewModel() {
            MySubtitlesWindowSettings = App.GetService<SubtitlesWindowSettings>();

            // The Transcript field starts as null, so OnTranscriptChanged runs with a null
            // oldValue and wires the new transcript into Sentences.
            Transcript = new Transcript();
            // Each of these assignments runs its change handler only when the stored value differs
            // from the field's initial value, and that handler writes the value back and saves.
            TextFontSize = MySubtitlesWindowSettings.TextFontSize;
            TextFontSizeForNumberBox = MySubtitlesWindowSettings.TextFontSize;
            OriginalTextBrush = MySubtitlesWindowSettings.OriginalTextBrush;
            TranslationTextBrush = MySubtitlesWindowSettings.TranslationTextBrush;
            BackgroundColorBrush = MySubtitlesWindowSettings.BackgroundColorBrush;
            BackgroundOpacityValue = MySubtitlesWindowSettings.BackgroundOpacityValue;
            BackgroundOpacityValueForNumberBox = MySubtitlesWindowSettings.BackgroundOpacityValue;

            // Each group gets a callback that replaces the matching brush when a colour is picked.
            // A second callback stores the group's custom hex list and saves, or defers the save
            // while the colour picker is being edited.
            OriginalColorGroup = new ColorSwatchGroup(
                Global.SubtitlesWindowTextBuiltInColors, MySubtitlesWindowSettings.OriginalCustomColors, 4,
                color => { OriginalTextBrush = new SolidColorBrush(color); },
                hexColors => { MySubtitlesWindowSettings.OriginalCustomColors = hexColors; SaveUnlessColorPickerEditing(); },
                MyResourceProvider);
            TranslationColorGroup = new ColorSwatchGroup(
                Global.SubtitlesWindowTextBuiltInColors, MySubtitlesWindowSettings.TranslationCustomColors, 4,
                color => { TranslationTextBrush = new SolidColorBrush(color); },
                hexColors => { MySubtitlesWindowSettings.TranslationCustomColors = hexColors; SaveUnlessColorPickerEditing(); },
                MyResourceProvider);
            BackgroundColorGroup = new ColorSwatchGroup(
                Global.SubtitlesWindowBackgroundBuiltInColors, MySubtitlesWindowSettings.BackgroundCustomColors, 2,
                color => { BackgroundColorBrush = new SolidColorBrush(color); },
                hexColors => { MySubtitlesWindowSettings.BackgroundCustomColors = hexColors; SaveUnlessColorPickerEditing(); },
                MyResourceProvider);

            // Re-save if EnsureCurrentColor injected missing colors
            if (OriginalColorGroup.EnsureCurrentColor(OriginalTextBrush.Color) |
                TranslationColorGroup.EnsureCurrentColor(TranslationTextBrush.Color) |
                BackgroundColorGroup.EnsureCurrentColor(BackgroundColorBrush.Color)) {

                // All three custom lists are written back even if only one group changed, so a
                // single Save covers them all.
                MySubtitlesWindowSettings.OriginalCustomColors = OriginalColorGroup.GetCustomHexes();
                MySubtitlesWindowSettings.TranslationCustomColors = TranslationColorGroup.GetCustomHexes();
                MySubtitlesWindowSettings.BackgroundCustomColors = BackgroundColorGroup.GetCustomHexes();
                MySubtitlesWindowSettings.Save();
            }

            // Setting these indexes goes through the same handlers the UI uses, so a stored line
            // limit that differs from 0 already switches history mode here.
            SelectedLayoutIndex = MySubtitlesWindowSettings.SelectedLayoutIndex;
            SelectedTextModeIndex = MySubtitlesWindowSettings.SelectedTextModeIndex;
            SelectedLineLimitIndex = MySubtitlesWindowSettings.SelectedLineLimitIndex;
            SelectedSubtitleSpacingIndex = MySubtitlesWindowSettings.SelectedSubtitleSpacingIndex;
            // This is needed when the stored line limit is 0. That matches the field's initial
            // value, so OnSelectedLineLimitIndexChanged never runs and would not set history mode.
            IsSubtitleHistory = SelectedLineLimitIndex == 0;
            ShowVolumeBar = MySubtitlesWindowSettings.ShowVolumeBar;
            // Writing the backing field skips OnIsNewestOnTopChanged, so no rebuild and no save
            // happen here; the order is only used by later rebuilds and inserts.
            _isNewestOnTop = MySubtitlesWindowSettings.IsNewestOnTop;
            // Called directly because the index handlers may not have fired, for example when the
            // stored text mode equals the initial value of 2.
            UpdateLayoutBindings();
            // The handler takes the recipient from its argument rather than capturing this, which
            // keeps the messenger's reference to the view model weak.
            WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) => ((SubtitlesPageViewModel)r).OnUiLanguageChanged());
        }

        /// <summary>
        /// The message can arrive on any thread, so the refresh is queued onto the dispatcher. If
        /// MyDispatcherQueue is null, nothing is refreshed.
        /// </summary>
        private void OnUiLanguageChanged() {
            try {
                MyDispatcherQueue?.TryEnqueue(RefreshSelectionDisplay);
            } catch (Exception ex) {
                LogManager.GetCurrentClassLogger().Error(ex, "字幕設定套用新語系時發生異常。");
            }
        }

        /// <summary>
        /// Moves each selection index away and back to raise change notifications twice, so
        /// bindings on these properties are evaluated again. The flag makes the change handlers
        /// skip saving and layout work while this runs.
        /// </summary>
        private void RefreshSelectionDisplay() {
            _isRefreshingSelectionDisplay = true;
            try {
                ToggleSelection(SelectedTextModeIndex, v => SelectedTextModeIndex = v);
                ToggleSelection(SelectedLineLimitIndex, v => SelectedLineLimitIndex = v);
                ToggleSelection(SelectedSubtitleSpacingIndex, v => SelectedSubtitleSpacingIndex = v);
            } finally {
                _isRefreshingSelectionDisplay = false;
            }
        }

        /// <summary>
        /// A negative index means no selection and is left alone. Otherwise the property is set to
        /// a different value first: 0 goes to 1 and back, any other value goes to 0 and back.
        /// </summary>
        private static void ToggleSelection(int currentIndex, Action<int> setter) {
            if (currentIndex < 0) return;
            setter(currentIndex == 0 ? 1 : 0);
            setter(currentIndex);
        }

        #region Display sentences for newest-on-top

        /// <summary>
        /// Full resync of DisplaySentences from Sentences. For example, Sentences [A, B, C] with
        /// newest on top gives [C, B, A].
        /// </summary>
        void RebuildDisplaySentences() {
            // 把目前的 DisplaySentences 清空，再根據 isNewestOnTop 重新填充 DisplaySentences
            DisplaySentences.Clear();

            ObservableCollection<Sentence> source = Sentences;
            if (source == null) return;

            if (IsNewestOnTop) {
                // 反向 Add（先 Add 最後一個）
                for (int i = source.Count - 1; i >= 0; i--)
                    DisplaySentences.Add(source[i]);
            }
            else {
                // 正向 Add
                foreach(Sentence sentence in source) {
                    DisplaySentences.Add(sentence);
                }
            }
        }

        /// <summary>
        /// Add and Remove are applied item by item so the view does not redraw the whole list. A
        /// batch add of [D, E] in newest-on-top mode inserts each at index 0 and ends as [E, D,
        /// ...], which keeps the reversed order.
        /// </summary>
        void OnSentencesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Transcript.TranscribedSentences 並不會被換掉，而是被 Clear 後重新 Add，所以需要監聽它的變化來重新建立 displaySentences
            switch (e.Action) {
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems != null) {
                    foreach (Sentence item in e.NewItems) {
                        if (IsNewestOnTop)
                            DisplaySentences.Insert(0, item);
                        else
                            DisplaySentences.Add(item);
                    }
                    return;
                }
                break;

            // Remove works by reference and drops the first matching item from DisplaySentences.
            case NotifyCollectionChangedAction.Remove:
                if (e.OldItems != null) {
                    foreach (Sentence item in e.OldItems)
                        DisplaySentences.Remove(item);
                    return;
                }
                break;
            }

            // Reset 或其他方式
            RebuildDisplaySentences();
        }

        #endregion

        #region History display

        /// <summary>
        /// Fills the reusable history list from the transcript and then appends every later
        /// in-progress sentence. In this mode TranscribedSentences being cleared or trimmed does
        /// not shrink the history list. Any earlier handler is first detached from the given
        /// transcript, so at most one subscription exists.
        /// </summary>
        void AttachHistoryDisplay(Transcript transcript) {
            if (_transcriptPropertyChangedHandler != null) {
                transcript.PropertyChanged -= _transcriptPropertyChangedHandler;
                _transcriptPropertyChangedHandler = null;
            }

            // 一次性批次構建，跳過逐項通知
            _historyDisplaySentences.Clear();
            // The history list is filled before Sentences points at it. On a switch from another
            // collection, these adds therefore reach no handler, and the assignment below triggers
            // a single rebuild.
            foreach (Sentence sentence in transcript.TranscribedSentences) {
                _historyDisplaySentences.Add(sentence);
            }
            // Sentence.NaN is the value the code compares against to mean no sentence is currently
            // being transcribed.
            if (transcript.TranscribingSentence != Sentence.NaN) {
                _historyDisplaySentences.Add(transcript.TranscribingSentence);
            }

            _transcriptPropertyChangedHandler = (_, e) => {
                if (e.PropertyName != nameof(Transcript.TranscribingSentence)) return;
                // 既有 sentence 的屬性變動（IsTranscribing → false, EndTime 等）不需要動
                // 集合本身。直接依 reference 判斷：TranscribingSentence 若是真實 sentence
                // （新 sentence 開始）就 Add；若是 NaN（commit 完成）就不做任何事。
                // 不可用「集合尾端是不是 IsTranscribing」判斷，因為上一筆剛 commit 不久時，
                // transcript.TranscribedSentences 的 CollectionChanged 可能尚未在 UI 執行緒
                // 被另一個 handler 從 tail 移除上一筆，會把那個剛 commit 的 sentence
                // 誤當成「正在轉錄中」給 RemoveAt(Count-1) 掉。
                Sentence current = transcript.TranscribingSentence;
                // A NaN value after a commit leaves the list untouched, because the committed
                // sentence object is already in the list.
                if (current != Sentence.NaN) {
                    _historyDisplaySentences.Add(current);
                }
            };
            transcript.PropertyChanged += _transcriptPropertyChangedHandler;

            // If Sentences already holds this list, the property does not change and no rebuild
            // runs. The Clear and Add calls above then reached DisplaySentences through the
            // existing collection handler instead.
            Sentences = _historyDisplaySentences;
        }

        /// <summary>
        /// Clearing TranscribedSentences is enough outside history mode, because Sentences is that
        /// collection and the reset rebuilds DisplaySentences. In history mode the separate list is
        /// trimmed by hand as well.
        /// </summary>
        public void ClearHistory() {
            Transcript.TranscribedSentences.Clear();
            if (IsSubtitleHistory) {
                // 歷史紀錄模式，保留正在轉錄中的項目
                Sentence transcribing = Transcript.TranscribingSentence;
                // Walks backwards so RemoveAt does not shift the indexes still to be visited. Each
                // removal raises a Remove event that also drops the item from DisplaySentences.
                for (int i = _historyDisplaySentences.Count - 1; i >= 0; i--) {
                    if (_historyDisplaySentences[i] != transcribing)
                        _historyDisplaySentences.RemoveAt(i);
                }
            }
        }

        #endregion

        #region Color picker editing mode

        /// <summary>
        /// Starts a batch: colour changes made after this only mark a save as pending, and any
        /// pending flag left from earlier is dropped.
        /// </summary>
        public void BeginColorPickerEditing() {
            _isColorPickerEditing = true;
            _hasPendingColorSave = false;
        }

        /// <summary>
        /// Saves once if any colour change happened during the batch. A call without a matching
        /// Begin does nothing.
        /// </summary>
        public void EndColorPickerEditing() {
            if (!_isColorPickerEditing) return;
            _isColorPickerEditing = false;
            if (_hasPendingColorSave) {
                _hasPendingColorSave = false;
                MySubtitlesWindowSettings.Save();
            }
        }

        void SaveUnlessColorPickerEditing() {
            if (_isColorPickerEditing)
                _hasPendingColorSave = true;
            else
                MySubtitlesWindowSettings.Save();
        }

        #endregion

        #region ObservablePropertyGenerator

        [ObservableProperty]
        Transcript _transcript;
        /// <summary>
        /// The handler is removed from the old transcript before a new one is attached, so sentence
        /// updates from a replaced transcript stop reaching the history list.
        /// </summary>
        partial void OnTranscriptChanged(Transcript oldValue, Transcript newValue) {
            if (oldValue == newValue) return;

            if (_transcriptPropertyChangedHandler != null && oldValue != null) {
                oldValue.PropertyChanged -= _transcriptPropertyChangedHandler;
                _transcriptPropertyChangedHandler = null;
            }

            if (IsSubtitleHistory)
                AttachHistoryDisplay(newValue);
            else
                Sentences = newValue.TranscribedSentences;
        }

        /// <summary>
        /// One instance is kept for the view model's lifetime and refilled on each attach, so a
        /// history-mode Sentences always points at the same object.
        /// </summary>
        readonly ObservableCollection<Sentence> _historyDisplaySentences =
            [];

        [ObservableProperty]
        ObservableCollection<Sentence> _sentences =
            [];
        /// <summary>
        /// Moves the collection subscription from the old collection to the new one, then rebuilds.
        /// DisplaySentences therefore only follows the collection currently in Sentences.
        /// </summary>
        partial void OnSentencesChanged(ObservableCollection<Sentence> oldValue, ObservableCollection<Sentence> newValue) {
            if (oldValue != null)
                oldValue.CollectionChanged -= OnSentencesCollectionChanged;

            if (newValue != null)
                newValue.CollectionChanged += OnSentencesCollectionChanged;

            RebuildDisplaySentences();
        }

        [ObservableProperty]
        ObservableCollection<Sentence> _displaySentences =
            [];

        [ObservableProperty]
        bool _hasTranslation = true;
        /// <summary>
        /// Mode 0 shows only the original text, so losing the translation falls back to it.
        /// </summary>
        partial void OnHasTranslationChanged(bool oldValue, bool newValue) {
            if (oldValue == newValue) return;

            if (!newValue)
                SelectedTextModeIndex = 0;
        }

        [ObservableProperty]
        int _selectedTextModeIndex = 2;
        [ObservableProperty]
        int _selectedLayoutIndex;
        [ObservableProperty]
        int _selectedSubtitleSpacingIndex;
        [ObservableProperty]
        bool _showLayoutSettings = true;

        /// <summary>
        /// Mode 0 shows the original only, mode 1 the translation only, and mode 2 both. Layout
        /// settings are offered only in mode 2, where both grids share the space.
        /// </summary>
        partial void OnSelectedTextModeIndexChanged(int oldValue, int newValue) {
            if (_isRefreshingSelectionDisplay) return;
            if (oldValue == newValue) return;

            ShowLayoutSettings = newValue == 2;

            MySubtitlesWindowSettings.SelectedTextModeIndex = newValue;
            MySubtitlesWindowSettings.Save();

            OriginalTextGridVisibility = newValue != 1 ? Visibility.Visible : Visibility.Collapsed;
            TranslationTextGridVisibility = newValue != 0 ? Visibility.Visible : Visibility.Collapsed;

            UpdateLayoutBindings();
        }

        /// <summary>
        /// This handler has no refresh guard, and RefreshSelectionDisplay does not touch this
        /// index.
        /// </summary>
        partial void OnSelectedLayoutIndexChanged(int oldValue, int newValue) {
            if (oldValue == newValue) return;

            MySubtitlesWindowSettings.SelectedLayoutIndex = newValue;
            MySubtitlesWindowSettings.Save();

            UpdateLayoutBindings();
        }

        partial void OnSelectedSubtitleSpacingIndexChanged(int oldValue, int newValue) {
            if (_isRefreshingSelectionDisplay) return;
            if (oldValue == newValue) return;

            MySubtitlesWindowSettings.SelectedSubtitleSpacingIndex = newValue;
            MySubtitlesWindowSettings.Save();

            UpdateLayoutBindings();
        }

        [ObservableProperty]
        int _selectedLineLimitIndex;
        /// <summary>
        /// Index 0 selects history mode, and setting IsSubtitleHistory switches which collection
        /// Sentences uses.
        /// </summary>
        partial void OnSelectedLineLimitIndexChanged(int oldValue, int newValue) {
            if (_isRefreshingSelectionDisplay) return;
            if (oldValue == newValue) return;

            IsSubtitleHistory = newValue == 0;

            MySubtitlesWindowSettings.SelectedLineLimitIndex = newValue;
            MySubtitlesWindowSettings.Save();

            UpdateLayoutBindings();
        }

        [ObservableProperty]
        bool _isSubtitleHistory;
        /// <summary>
        /// Leaving history mode detaches the TranscribingSentence handler and points Sentences back
        /// at TranscribedSentences, which rebuilds DisplaySentences from it.
        /// </summary>
        partial void OnIsSubtitleHistoryChanged(bool oldValue, bool newValue) {
            if (oldValue == newValue) return;

            if (newValue)
                AttachHistoryDisplay(Transcript);
            else {
                if (_transcriptPropertyChangedHandler != null) {
                    Transcript.PropertyChanged -= _transcriptPropertyChangedHandler;
                    _transcriptPropertyChangedHandler = null;
                }
                Sentences = Transcript.TranscribedSentences;
            }
        }

        [ObservableProperty]
        bool _showVolumeBar = true;
        partial void OnShowVolumeBarChanged(bool oldValue, bool newValue) {
            if (oldValue == newValue) return;

            MySubtitlesWindowSettings.ShowVolumeBar = newValue;
            MySubtitlesWindowSettings.Save();
        }

        [ObservableProperty]
        double _textFontSizeForNumberBox;
        /// <summary>
        /// The number box binds here. The value is clamped, written back into this same property
        /// and only then passed to TextFontSize, which saves. NaN fails both range comparisons, so
        /// it reaches the IsNaN branch. For example, an entry of 600 is set back to the maximum.
        /// The nested call then sees an in-range value and stops, and the outer call forwards the
        /// clamped value.
        /// </summary>
        partial void OnTextFontSizeForNumberBoxChanged(double oldValue, double newValue) {
            // クランプ(8〜512)
            if (newValue < Global.SubtitlesWindowFontSizeMinimum)
                newValue = Global.SubtitlesWindowFontSizeMinimum;
            else if (newValue > Global.SubtitlesWindowFontSizeMaximum)
                newValue = Global.SubtitlesWindowFontSizeMaximum;
            // 非数値入力(ゴミ文字列など)→デフォルト値に戻す
            else if (double.IsNaN(newValue))
                newValue = Global.SubtitlesWindowFontSizeDefault;
			// 行儀が悪いが、こうしないとNumberBoxのValueChangedイベントが読み値が変わったときしか呼ばれない性質に符号しない
            if (TextFontSizeForNumberBox != newValue)
                TextFontSizeForNumberBox = newValue;

            // Compares against the clamped value, so an entry that clamps back to the previous
            // size causes no save.
            if (oldValue == newValue) return;

            TextFontSize = newValue;
        }

        [ObservableProperty]
        double _textFontSize = 24;
        /// <summary>
        /// Only this property persists the font size; the number-box property passes values through
        /// it.
        /// </summary>
        partial void OnTextFontSizeChanged(double oldValue, double newValue) {
            if (oldValue == newValue)
				return;

            MySubtitlesWindowSettings.TextFontSize = newValue;
            MySubtitlesWindowSettings.Save();
        }

        /// <summary>
        /// These three are created once in the constructor and are read-only afterwards.
        /// </summary>
        public ColorSwatchGroup OriginalColorGroup { get; }
        public ColorSwatchGroup TranslationColorGroup { get; }
        public ColorSwatchGroup BackgroundColorGroup { get; }

        [ObservableProperty]
        SolidColorBrush _originalTextBrush = new(Windows.UI.Color.FromArgb(255, 0xff, 0xfe, 0x00));
        /// <summary>
        /// A null brush or a brush with the same colour is ignored, so assigning a new brush object
        /// with an equal colour causes no save.
        /// </summary>
        partial void OnOriginalTextBrushChanged(SolidColorBrush oldValue, SolidColorBrush newValue) {
            if (oldValue == null || newValue == null || oldValue.Color == newValue.Color) return;

            MySubtitlesWindowSettings.OriginalTextBrush = newValue;
            SaveUnlessColorPickerEditing();
        }

        [ObservableProperty]
        SolidColorBrush _translationTextBrush = new(Windows.UI.Color.FromArgb(255, 0x3, 0xFF, 0xFF));
        partial void OnTranslationTextBrushChanged(SolidColorBrush oldValue, SolidColorBrush newValue) {
            if (oldValue == null || newValue == null || oldValue.Color == newValue.Color) return;

            MySubtitlesWindowSettings.TranslationTextBrush = newValue;
            SaveUnlessColorPickerEditing();
        }
        
        [ObservableProperty]
        SolidColorBrush _backgroundColorBrush = new SolidColorBrush(Global.SubtitlesWindowBackgroundColorDefault);
        partial void OnBackgroundColorBrushChanged(SolidColorBrush oldValue, SolidColorBrush newValue) {
            if (oldValue == null || newValue == null || oldValue.Color == newValue.Color) return;

            MySubtitlesWindowSettings.BackgroundColorBrush = newValue;
            SaveUnlessColorPickerEditing();
        }
        
        [ObservableProperty]
        double _backgroundOpacityValue = 0.7;
        
        [ObservableProperty]
        double _backgroundOpacityValueForNumberBox;
        /// <summary>
        /// Same pattern as the font size number box, over the range 0.0 to 1.0. NaN falls back to
        /// 0.7, the same as the initial value of BackgroundOpacityValue.
        /// </summary>
        partial void OnBackgroundOpacityValueForNumberBoxChanged(double oldValue, double newValue) {
            // クランプ(0.0〜1.0)
            if (newValue < 0.0)
                newValue = 0.0;
            else if (newValue > 1.0)
                newValue = 1.0;
            // 非数値入力(ゴミ文字列など)→デフォルト値に戻す
            else if (double.IsNaN(newValue))
                newValue = 0.7;
			// 行儀が悪いが、こうしないとNumberBoxのValueChangedイベントが読み値が変わったときしか呼ばれない性質に符号しない
            if (BackgroundOpacityValueForNumberBox != newValue)
                BackgroundOpacityValueForNumberBox = newValue;

            if (oldValue == newValue) return;

            BackgroundOpacityValue = newValue;
        }

        /// <summary>
        /// Only this property persists the opacity; the number-box property passes values through
        /// it.
        /// </summary>
        partial void OnBackgroundOpacityValueChanged(double oldValue, double newValue) {
            if (oldValue == newValue)
				return;

            MySubtitlesWindowSettings.BackgroundOpacityValue = newValue;
            MySubtitlesWindowSettings.Save();
        }

        [ObservableProperty]
        bool _isAlwaysOnTop;

        [ObservableProperty]
        Visibility _verticalSeparatorVisibility = Visibility.Collapsed;

        [ObservableProperty]
        Visibility _horizontalSeparatorVisibility;

        [ObservableProperty]
        public Visibility _originalTextGridVisibility;

        [ObservableProperty]
        int _originalTextGridRowSpan = 1;

        [ObservableProperty]
        int _originalTextGridColumnSpan = 3;

        [ObservableProperty]
        Visibility _translationTextGridVisibility;

        [ObservableProperty]
        int _translationTextGridRow = 2;

        [ObservableProperty]
        int _translationTextGridRowSpan = 1;

        [ObservableProperty]
        int _translationTextGridColumn = 1;

        [ObservableProperty]
        int _translationTextGridColumnSpan = 3;

        [ObservableProperty]
        double _VolumeMaskWidth = 4096;

        [ObservableProperty]
        bool _isOriginalTextListUserScrolling;

        [ObservableProperty]
        bool _isTranslationTextListUserScrolling;

        [ObservableProperty]
        bool _isMirrorOriginalTextGrid;

        [ObservableProperty]
        bool _isMirrorTranslationTextGrid;
        
        [ObservableProperty]
        bool _isNewestOnTop;
        /// <summary>
        /// Rebuilds instead of reversing in place so the order always follows the current Sentences
        /// contents.
        /// </summary>
        partial void OnIsNewestOnTopChanged(bool oldValue, bool newValue) {
            if (oldValue == newValue) return;
            RebuildDisplaySentences();
            MySubtitlesWindowSettings.IsNewestOnTop = newValue;
            MySubtitlesWindowSettings.Save();
        }

        #endregion
        #region non-ObservablePropertyGenerator

        /// <summary>
        /// Every change handler in this class writes into this one instance and calls Save on it.
        /// </summary>
        public SubtitlesWindowSettings MySubtitlesWindowSettings { get; }

        #endregion

        /// <summary>
        /// A new formatter is built on each read. It shows whole percentages, with values rounded
        /// to three significant digits first; for example 0.7 formats as 70%.
        /// </summary>
        public PercentFormatter PctFormatter => new PercentFormatter() {
            FractionDigits = 0,
            NumberRounder = new SignificantDigitsNumberRounder() {
                SignificantDigits = 3
			}
		};

        /// <summary>
        /// Layout 0 stacks the texts in rows and any other index places them side by side in
        /// columns. In mode 2, horizontal layout puts the translation in row 2 with a row span of 1
        /// and shows the horizontal separator; a single visible text spans all 3 rows from row 0.
        /// For example, layout 1 with mode 2 gives the original a column span of 1, moves the
        /// translation to column 2 and shows the vertical separator.
        /// </summary>
        void UpdateLayoutBindings() {
            if (SelectedLayoutIndex == 0) {//horizontal
                if (SelectedTextModeIndex == 2) {
                    HorizontalSeparatorVisibility = Visibility.Visible;
                }
                else {
                    HorizontalSeparatorVisibility = Visibility.Collapsed;
                }
                VerticalSeparatorVisibility = Visibility.Collapsed;
                OriginalTextGridVisibility = SelectedTextModeIndex != 1 ? Visibility.Visible : Visibility.Collapsed;
                OriginalTextGridRowSpan = SelectedTextModeIndex == 2 ? 1 : 3;
                OriginalTextGridColumnSpan = 3;
                TranslationTextGridVisibility = SelectedTextModeIndex != 0 ? Visibility.Visible : Visibility.Collapsed;
                TranslationTextGridRow = SelectedTextModeIndex == 2 ? 2 : 0;
                TranslationTextGridRowSpan = SelectedTextModeIndex == 2 ? 1 : 3;
                TranslationTextGridColumn = 0;
                TranslationTextGridColumnSpan = 3;
            }
            else {//vertical
                HorizontalSeparatorVisibility = Visibility.Collapsed;
                if (SelectedTextModeIndex == 2) {
                    VerticalSeparatorVisibility = Visibility.Visible;
                }
                else {
                    VerticalSeparatorVisibility = Visibility.Collapsed;
                }
                OriginalTextGridVisibility = SelectedTextModeIndex != 1 ? Visibility.Visible : Visibility.Collapsed;
                OriginalTextGridRowSpan = 3;
                OriginalTextGridColumnSpan = SelectedTextModeIndex == 2 ? 1 : 3;
                TranslationTextGridVisibility = SelectedTextModeIndex != 0 ? Visibility.Visible : Visibility.Collapsed;
                TranslationTextGridRow = 0;
                TranslationTextGridRowSpan = 3;
                TranslationTextGridColumn = SelectedTextModeIndex == 2 ? 2 : 0;
                TranslationTextGridColumnSpan = SelectedTextModeIndex == 2 ? 1 : 3;
            }
        }

        /// <summary>
        /// The handler is stored so it can be removed later, because a lambda cannot be
        /// unsubscribed without its reference. It is null whenever no transcript is subscribed.
        /// </summary>
        private PropertyChangedEventHandler _transcriptPropertyChangedHandler;
        /// <summary>
        /// True only while RefreshSelectionDisplay runs; the text mode, line limit and spacing
        /// handlers return early while it is set.
        /// </summary>
        private bool _isRefreshingSelectionDisplay = false;
        private bool _isColorPickerEditing = false;
        private bool _hasPendingColorSave = false;
    }
}
