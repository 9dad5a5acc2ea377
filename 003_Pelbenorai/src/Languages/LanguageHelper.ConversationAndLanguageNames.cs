/*
 * Holds a long list of string properties on the partial LanguageHelper class, one value per
 * property, which other code reads by property name. Every property has the same shape: a public
 * getter that returns a private string field, and a private setter that hands that field by
 * reference to the inherited SetProperty, so every write goes through one base-class method.
 * Because the setters are private, only code inside LanguageHelper can change a value, and readers
 * always get whatever was last stored. The numbered LanguageInfo_0 to LanguageInfo_103 properties
 * form an unbroken run of 104 slots. The final nine properties declare their backing fields right
 * beside them.
 */
using CommunityToolkit.WinUI.Collections;
using DocumentFormat.OpenXml.Office2010.Excel;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Media;
using NLog;
using System.Security.AccessControl;
using System.Security.Cryptography;
using Pelbenor.ai.UI.Base;
using WinAppTools.MultiLanguage;
using Windows.ApplicationModel.DataTransfer;
using Windows.System.UserProfile;

namespace Pelbenor.ai.Languages
{
    public partial class LanguageHelper : LocalizationHelperBase
    {
        /// <summary>
        /// The first of many properties built the same way: a public getter for readers and a
        /// private setter for updates. Any new entry should copy this shape exactly, so that it
        /// stores and exposes its value the same way as its neighbours.
        /// </summary>
        public string Join_with_Channel_Code_
        {
            get => join_with_Channel_Code_;
            // The field is passed by ref so that SetProperty can write the storage itself.
            // Assigning the field directly anywhere else would skip whatever SetProperty does, so
            // route every write through this setter. An expression-bodied setter discards any
            // value SetProperty returns.
            private set => this.SetProperty(ref join_with_Channel_Code_, value);
        }
        public string Open_Join_Window_
        {
            get => open_Join_Window_;
            private set => this.SetProperty(ref open_Join_Window_, value);
        }
        public string Channel_Settings_
        {
            get => channel_Settings_;
            private set => this.SetProperty(ref channel_Settings_, value);
        }
        public string Copied_successfully_
        {
            get => copied_successfully_;
            private set => this.SetProperty(ref copied_successfully_, value);
        }
        /// <summary>
        /// Long identifiers like this one are used exactly as spelled. Changing a single character
        /// renames the property, so every reference to it must change as well.
        /// </summary>
        public string This_channel_is_temporarily_unavailable_due_to_a_license_downgra_
        {
            get => this_channel_is_temporarily_unavailable_due_to_a_license_downgra_;
            private set => this.SetProperty(ref this_channel_is_temporarily_unavailable_due_to_a_license_downgra_, value);
        }
        public string Voice_playback_for_viewers_
        {
            get => voice_playback_for_viewers_;
            private set => this.SetProperty(ref voice_playback_for_viewers_, value);
        }
        /// <summary>
        /// A plain string property like the others. Its short name has no effect on how the value
        /// is stored or returned.
        /// </summary>
        public string On_
        {
            get => on_;
            private set => this.SetProperty(ref on_, value);
        }
        /// <summary>
        /// Channel_ and Channel_In_Use_ below share the same prefix but have separate fields.
        /// Setting one never changes what the other returns.
        /// </summary>
        public string Channel_
        {
            get => channel_;
            private set => this.SetProperty(ref channel_, value);
        }
        public string Channel_In_Use_
        {
            get => channel_In_Use_;
            private set => this.SetProperty(ref channel_In_Use_, value);
        }
        /// <summary>
        /// The double underscore in the middle is part of the identifier. A reference spelled with
        /// a single underscore names a different member and will not resolve to this one.
        /// </summary>
        public string This_channel_is_currently_in_use__Please_choose_another_channel_
        {
            get => this_channel_is_currently_in_use__Please_choose_another_channel_;
            private set => this.SetProperty(ref this_channel_is_currently_in_use__Please_choose_another_channel_, value);
        }
        public string Enhance_your_text_processing_efficiency_with_AI_assistance_
        {
            get => enhance_your_text_processing_efficiency_with_AI_assistance_;
            private set => this.SetProperty(ref enhance_your_text_processing_efficiency_with_AI_assistance_, value);
        }
        public string Input_or_import_text_for_text_processing_
        {
            get => input_or_import_text_for_text_processing_;
            private set => this.SetProperty(ref input_or_import_text_for_text_processing_, value);
        }
        /// <summary>
        /// Refine_ and Summarize_ are independent properties. Each must be assigned on its own;
        /// setting one leaves the other with its previous value.
        /// </summary>
        public string Refine_
        {
            get => refine_;
            private set => this.SetProperty(ref refine_, value);
        }
        public string Summarize_
        {
            get => summarize_;
            private set => this.SetProperty(ref summarize_, value);
        }
        public string Import_file_
        {
            get => import_file_;
            private set => this.SetProperty(ref import_file_, value);
        }
        public string Text_volume_is_too_large_
        {
            get => text_volume_is_too_large_;
            private set => this.SetProperty(ref text_volume_is_too_large_, value);
        }
        public string We_re_sorry__but_this_action_cannot_be_completed__Your_subscript_
        {
            get => we_re_sorry__but_this_action_cannot_be_completed__Your_subscript_;
            private set => this.SetProperty(ref we_re_sorry__but_this_action_cannot_be_completed__Your_subscript_, value);
        }
        public string Sorry__we_re_unable_to_proceed_with_this_operation__Text_Assista_
        {
            get => sorry__we_re_unable_to_proceed_with_this_operation__Text_Assista_;
            private set => this.SetProperty(ref sorry__we_re_unable_to_proceed_with_this_operation__Text_Assista_, value);
        }
        /// <summary>
        /// Three trailing underscores belong to this name. The number of underscores is the only
        /// thing that tells several members in this class apart, so copy names rather than retype
        /// them.
        /// </summary>
        public string Speech_synthesis_in_progress___
        {
            get => speech_synthesis_in_progress___;
            private set => this.SetProperty(ref speech_synthesis_in_progress___, value);
        }
        public string Facilitate_real_time_oral_conversations_for_people_using_differe_
        {
            get => facilitate_real_time_oral_conversations_for_people_using_differe_;
            private set => this.SetProperty(ref facilitate_real_time_oral_conversations_for_people_using_differe_, value);
        }
        /// <summary>
        /// Spoken_Language_1_, Spoken_Language_2_ and the later Spoken_Language_ are three distinct
        /// properties, each with its own field. The digit is part of the name, not an index, so
        /// code cannot select between them by number.
        /// </summary>
        public string Spoken_Language_1_
        {
            get => spoken_Language_1_;
            private set => this.SetProperty(ref spoken_Language_1_, value);
        }
        public string Spoken_Language_2_
        {
            get => spoken_Language_2_;
            private set => this.SetProperty(ref spoken_Language_2_, value);
        }
        /// <summary>
        /// The Disable and Enable variants are two separate properties with separate fields.
        /// Updating only one leaves the other holding its earlier value, so code that refreshes
        /// this text should set both.
        /// </summary>
        public string Disable_Synchronized_Voice_Output_
        {
            get => disable_Synchronized_Voice_Output_;
            private set => this.SetProperty(ref disable_Synchronized_Voice_Output_, value);
        }
        public string Enable_Synchronized_Voice_Output_
        {
            get => enable_Synchronized_Voice_Output_;
            private set => this.SetProperty(ref enable_Synchronized_Voice_Output_, value);
        }
        public string Playing_
        {
            get => playing_;
            private set => this.SetProperty(ref playing_, value);
        }
        /// <summary>
        /// Listening___ and the later Listening_ differ only in trailing underscores. They are
        /// separate members with separate fields, so a reference to the wrong one compiles fine and
        /// quietly reads the other value.
        /// </summary>
        public string Listening___
        {
            get => listening___;
            private set => this.SetProperty(ref listening___, value);
        }
        /// <summary>
        /// Start_Voice_Input_ and Stop_Voice_Input_ are independent. Each getter returns only its
        /// own field, whichever of the two was set last.
        /// </summary>
        public string Start_Voice_Input_
        {
            get => start_Voice_Input_;
            private set => this.SetProperty(ref start_Voice_Input_, value);
        }
        public string Stop_Voice_Input_
        {
            get => stop_Voice_Input_;
            private set => this.SetProperty(ref stop_Voice_Input_, value);
        }
        public string Plan_Restriction_Reminder_
        {
            get => plan_Restriction_Reminder_;
            private set => this.SetProperty(ref plan_Restriction_Reminder_, value);
        }
        /// <summary>
        /// Unlike most properties here, this name and its hours counterpart below have no trailing
        /// underscore. References must match that spelling exactly.
        /// </summary>
        public string Your_current_license_allows_up_to_minutes_per_transcription
        {
            get => your_current_license_allows_up_to_minutes_per_transcription;
            private set => this.SetProperty(ref your_current_license_allows_up_to_minutes_per_transcription, value);
        }
        public string Your_current_license_allows_up_to_hours_per_transcription
        {
            get => your_current_license_allows_up_to_hours_per_transcription;
            private set => this.SetProperty(ref your_current_license_allows_up_to_hours_per_transcription, value);
        }
        public string Upgrade_Plan_
        {
            get => upgrade_Plan_;
            private set => this.SetProperty(ref upgrade_Plan_, value);
        }
        /// <summary>
        /// The 5 in this name is only part of the identifier. Nothing in the property computes or
        /// checks a duration; it returns whatever string the setter last received.
        /// </summary>
        public string Remaining_Time_for_Single_Transcription__5_Minutes_
        {
            get => remaining_Time_for_Single_Transcription__5_Minutes_;
            private set => this.SetProperty(ref remaining_Time_for_Single_Transcription__5_Minutes_, value);
        }
        /// <summary>
        /// Likewise, the 30 in this name is not used as a number anywhere in this code. The
        /// property stores and returns a plain string.
        /// </summary>
        public string The_maximum_time_limit_for_a_single_transcription_session__30_mi_
        {
            get => the_maximum_time_limit_for_a_single_transcription_session__30_mi_;
            private set => this.SetProperty(ref the_maximum_time_limit_for_a_single_transcription_session__30_mi_, value);
        }
        public string Transcription_Time_Limit_
        {
            get => transcription_Time_Limit_;
            private set => this.SetProperty(ref transcription_Time_Limit_, value);
        }
        /// <summary>
        /// Maximum_transcription_time_minutes and Maximum_transcription_time_hours form a pair
        /// without trailing underscores. They are separate from the two license-related properties
        /// above, even though their names are close.
        /// </summary>
        public string Maximum_transcription_time_minutes
        {
            get => maximum_transcription_time_minutes;
            private set => this.SetProperty(ref maximum_transcription_time_minutes, value);
        }
        public string Maximum_transcription_time_hours
        {
            get => maximum_transcription_time_hours;
            private set => this.SetProperty(ref maximum_transcription_time_hours, value);
        }
        public string Chatting_with_an_AI_buddy_lets_you_get_answers_or_information_ri_
        {
            get => chatting_with_an_AI_buddy_lets_you_get_answers_or_information_ri_;
            private set => this.SetProperty(ref chatting_with_an_AI_buddy_lets_you_get_answers_or_information_ri_, value);
        }
        /// <summary>
        /// Spoken_Language_ has no digit and is a separate member from Spoken_Language_1_ and
        /// Spoken_Language_2_. Setting the numbered ones does not fill this one.
        /// </summary>
        public string Spoken_Language_
        {
            get => spoken_Language_;
            private set => this.SetProperty(ref spoken_Language_, value);
        }
        /// <summary>
        /// The single-underscore Listening_ is distinct from Listening___ above. Each keeps its own
        /// value.
        /// </summary>
        public string Listening_
        {
            get => listening_;
            private set => this.SetProperty(ref listening_, value);
        }
        public string Are_you_sure_you_want_to_quit_
        {
            get => are_you_sure_you_want_to_quit_;
            private set => this.SetProperty(ref are_you_sure_you_want_to_quit_, value);
        }
        public string Error_
        {
            get => error_;
            private set => this.SetProperty(ref error_, value);
        }
        public string Paste_
        {
            get => paste_;
            private set => this.SetProperty(ref paste_, value);
        }
        public string Https___www_dormetro_com_help_center_
        {
            get => https___www_dormetro_com_help_center_;
            private set => this.SetProperty(ref https___www_dormetro_com_help_center_, value);
        }
        public string Voice_Transcription_in_Progress_
        {
            get => voice_Transcription_in_Progress_;
            private set => this.SetProperty(ref voice_Transcription_in_Progress_, value);
        }
        public string Your_voice_is_currently_being_transcribed__Please_complete_your_
        {
            get => your_voice_is_currently_being_transcribed__Please_complete_your_;
            private set => this.SetProperty(ref your_voice_is_currently_being_transcribed__Please_complete_your_, value);
        }
        /// <summary>
        /// Starts the numbered run LanguageInfo_0 through LanguageInfo_103, 104 properties with no
        /// gaps. They are separate members, not an array, so code cannot index them by an integer
        /// without naming each one or using reflection. Adding a slot means writing
        /// LanguageInfo_104 with its own field and setter.
        /// </summary>
        public string LanguageInfo_0
        {
            get => languageInfo_0;
            private set => this.SetProperty(ref languageInfo_0, value);
        }
        public string LanguageInfo_1
        {
            get => languageInfo_1;
            private set => this.SetProperty(ref languageInfo_1, value);
        }
        public string LanguageInfo_2
        {
            get => languageInfo_2;
            private set => this.SetProperty(ref languageInfo_2, value);
        }
        public string LanguageInfo_3
        {
            get => languageInfo_3;
            private set => this.SetProperty(ref languageInfo_3, value);
        }
        public string LanguageInfo_4
        {
            get => languageInfo_4;
            private set => this.SetProperty(ref languageInfo_4, value);
        }
        public string LanguageInfo_5
        {
            get => languageInfo_5;
            private set => this.SetProperty(ref languageInfo_5, value);
        }
        public string LanguageInfo_6
        {
            get => languageInfo_6;
            private set => this.SetProperty(ref languageInfo_6, value);
        }
        public string LanguageInfo_7
        {
            get => languageInfo_7;
            private set => this.SetProperty(ref languageInfo_7, value);
        }
        public string LanguageInfo_8
        {
            get => languageInfo_8;
            private set => this.SetProperty(ref languageInfo_8, value);
        }
        public string LanguageInfo_9
        {
            get => languageInfo_9;
            private set => this.SetProperty(ref languageInfo_9, value);
        }
        /// <summary>
        /// The suffix is a plain decimal with no padding, so sorting these names as text does not
        /// follow their numbers. For example, LanguageInfo_10 sorts before LanguageInfo_2, because
        /// '1' comes before '2' when characters are compared one at a time.
        /// </summary>
        public string LanguageInfo_10
        {
            get => languageInfo_10;
            private set => this.SetProperty(ref languageInfo_10, value);
        }
        public string LanguageInfo_11
        {
            get => languageInfo_11;
            private set => this.SetProperty(ref languageInfo_11, value);
        }
        public string LanguageInfo_12
        {
            get => languageInfo_12;
            private set => this.SetProperty(ref languageInfo_12, value);
        }
        public string LanguageInfo_13
        {
            get => languageInfo_13;
            private set => this.SetProperty(ref languageInfo_13, value);
        }
        public string LanguageInfo_14
        {
            get => languageInfo_14;
            private set => this.SetProperty(ref languageInfo_14, value);
        }
        public string LanguageInfo_15
        {
            get => languageInfo_15;
            private set => this.SetProperty(ref languageInfo_15, value);
        }
        public string LanguageInfo_16
        {
            get => languageInfo_16;
            private set => this.SetProperty(ref languageInfo_16, value);
        }
        public string LanguageInfo_17
        {
            get => languageInfo_17;
            private set => this.SetProperty(ref languageInfo_17, value);
        }
        public string LanguageInfo_18
        {
            get => languageInfo_18;
            private set => this.SetProperty(ref languageInfo_18, value);
        }
        public string LanguageInfo_19
        {
            get => languageInfo_19;
            private set => this.SetProperty(ref languageInfo_19, value);
        }
        public string LanguageInfo_20
        {
            get => languageInfo_20;
            private set => this.SetProperty(ref languageInfo_20, value);
        }
        public string LanguageInfo_21
        {
            get => languageInfo_21;
            private set => this.SetProperty(ref languageInfo_21, value);
        }
        public string LanguageInfo_22
        {
            get => languageInfo_22;
            private set => this.SetProperty(ref languageInfo_22, value);
        }
        public string LanguageInfo_23
        {
            get => languageInfo_23;
            private set => this.SetProperty(ref languageInfo_23, value);
        }
        public string LanguageInfo_24
        {
            get => languageInfo_24;
            private set => this.SetProperty(ref languageInfo_24, value);
        }
        public string LanguageInfo_25
        {
            get => languageInfo_25;
            private set => this.SetProperty(ref languageInfo_25, value);
        }
        public string LanguageInfo_26
        {
            get => languageInfo_26;
            private set => this.SetProperty(ref languageInfo_26, value);
        }
        public string LanguageInfo_27
        {
            get => languageInfo_27;
            private set => this.SetProperty(ref languageInfo_27, value);
        }
        public string LanguageInfo_28
        {
            get => languageInfo_28;
            private set => this.SetProperty(ref languageInfo_28, value);
        }
        public string LanguageInfo_29
        {
            get => languageInfo_29;
            private set => this.SetProperty(ref languageInfo_29, value);
        }
        public string LanguageInfo_30
        {
            get => languageInfo_30;
            private set => this.SetProperty(ref languageInfo_30, value);
        }
        public string LanguageInfo_31
        {
            get => languageInfo_31;
            private set => this.SetProperty(ref languageInfo_31, value);
        }
        public string LanguageInfo_32
        {
            get => languageInfo_32;
            private set => this.SetProperty(ref languageInfo_32, value);
        }
        public string LanguageInfo_33
        {
            get => languageInfo_33;
            private set => this.SetProperty(ref languageInfo_33, value);
        }
        public string LanguageInfo_34
        {
            get => languageInfo_34;
            private set => this.SetProperty(ref languageInfo_34, value);
        }
        public string LanguageInfo_35
        {
            get => languageInfo_35;
            private set => this.SetProperty(ref languageInfo_35, value);
        }
        public string LanguageInfo_36
        {
            get => languageInfo_36;
            private set => this.SetProperty(ref languageInfo_36, value);
        }
        public string LanguageInfo_37
        {
            get => languageInfo_37;
            private set => this.SetProperty(ref languageInfo_37, value);
        }
        public string LanguageInfo_38
        {
            get => languageInfo_38;
            private set => this.SetProperty(ref languageInfo_38, value);
        }
        public string LanguageInfo_39
        {
            get => languageInfo_39;
            private set => this.SetProperty(ref languageInfo_39, value);
        }
        public string LanguageInfo_40
        {
            get => languageInfo_40;
            private set => this.SetProperty(ref languageInfo_40, value);
        }
        public string LanguageInfo_41
        {
            get => languageInfo_41;
            private set => this.SetProperty(ref languageInfo_41, value);
        }
        public string LanguageInfo_42
        {
            get => languageInfo_42;
            private set => this.SetProperty(ref languageInfo_42, value);
        }
        public string LanguageInfo_43
        {
            get => languageInfo_43;
            private set => this.SetProperty(ref languageInfo_43, value);
        }
        public string LanguageInfo_44
        {
            get => languageInfo_44;
            private set => this.SetProperty(ref languageInfo_44, value);
        }
        public string LanguageInfo_45
        {
            get => languageInfo_45;
            private set => this.SetProperty(ref languageInfo_45, value);
        }
        public string LanguageInfo_46
        {
            get => languageInfo_46;
            private set => this.SetProperty(ref languageInfo_46, value);
        }
        public string LanguageInfo_47
        {
            get => languageInfo_47;
            private set => this.SetProperty(ref languageInfo_47, value);
        }
        public string LanguageInfo_48
        {
            get => languageInfo_48;
            private set => this.SetProperty(ref languageInfo_48, value);
        }
        public string LanguageInfo_49
        {
            get => languageInfo_49;
            private set => this.SetProperty(ref languageInfo_49, value);
        }
        /// <summary>
        /// Halfway through the numbered run, the same pattern holds. The getter returns its own
        /// field, and only the private setter changes it through SetProperty.
        /// </summary>
        public string LanguageInfo_50
        {
            get => languageInfo_50;
            private set => this.SetProperty(ref languageInfo_50, value);
        }
        public string LanguageInfo_51
        {
            get => languageInfo_51;
            private set => this.SetProperty(ref languageInfo_51, value);
        }
        public string LanguageInfo_52
        {
            get => languageInfo_52;
            private set => this.SetProperty(ref languageInfo_52, value);
        }
        public string LanguageInfo_53
        {
            get => languageInfo_53;
            private set => this.SetProperty(ref languageInfo_53, value);
        }
        public string LanguageInfo_54
        {
            get => languageInfo_54;
            private set => this.SetProperty(ref languageInfo_54, value);
        }
        public string LanguageInfo_55
        {
            get => languageInfo_55;
            private set => this.SetProperty(ref languageInfo_55, value);
        }
        public string LanguageInfo_56
        {
            get => languageInfo_56;
            private set => this.SetProperty(ref languageInfo_56, value);
        }
        public string LanguageInfo_57
        {
            get => languageInfo_57;
            private set => this.SetProperty(ref languageInfo_57, value);
        }
        public string LanguageInfo_58
        {
            get => languageInfo_58;
            private set => this.SetProperty(ref languageInfo_58, value);
        }
        public string LanguageInfo_59
        {
            get => languageInfo_59;
            private set => this.SetProperty(ref languageInfo_59, value);
        }
        public string LanguageInfo_60
        {
            get => languageInfo_60;
            private set => this.SetProperty(ref languageInfo_60, value);
        }
        public string LanguageInfo_61
        {
            get => languageInfo_61;
            private set => this.SetProperty(ref languageInfo_61, value);
        }
        public string LanguageInfo_62
        {
            get => languageInfo_62;
            private set => this.SetProperty(ref languageInfo_62, value);
        }
        public string LanguageInfo_63
        {
            get => languageInfo_63;
            private set => this.SetProperty(ref languageInfo_63, value);
        }
        public string LanguageInfo_64
        {
            get => languageInfo_64;
            private set => this.SetProperty(ref languageInfo_64, value);
        }
        public string LanguageInfo_65
        {
            get => languageInfo_65;
            private set => this.SetProperty(ref languageInfo_65, value);
        }
        public string LanguageInfo_66
        {
            get => languageInfo_66;
            private set => this.SetProperty(ref languageInfo_66, value);
        }
        public string LanguageInfo_67
        {
            get => languageInfo_67;
            private set => this.SetProperty(ref languageInfo_67, value);
        }
        public string LanguageInfo_68
        {
            get => languageInfo_68;
            private set => this.SetProperty(ref languageInfo_68, value);
        }
        public string LanguageInfo_69
        {
            get => languageInfo_69;
            private set => this.SetProperty(ref languageInfo_69, value);
        }
        public string LanguageInfo_70
        {
            get => languageInfo_70;
            private set => this.SetProperty(ref languageInfo_70, value);
        }
        public string LanguageInfo_71
        {
            get => languageInfo_71;
            private set => this.SetProperty(ref languageInfo_71, value);
        }
        public string LanguageInfo_72
        {
            get => languageInfo_72;
            private set => this.SetProperty(ref languageInfo_72, value);
        }
        public string LanguageInfo_73
        {
            get => languageInfo_73;
            private set => this.SetProperty(ref languageInfo_73, value);
        }
        public string LanguageInfo_74
        {
            get => languageInfo_74;
            private set => this.SetProperty(ref languageInfo_74, value);
        }
        public string LanguageInfo_75
        {
            get => languageInfo_75;
            private set => this.SetProperty(ref languageInfo_75, value);
        }
        public string LanguageInfo_76
        {
            get => languageInfo_76;
            private set => this.SetProperty(ref languageInfo_76, value);
        }
        public string LanguageInfo_77
        {
            get => languageInfo_77;
            private set => this.SetProperty(ref languageInfo_77, value);
        }
        public string LanguageInfo_78
        {
            get => languageInfo_78;
            private set => this.SetProperty(ref languageInfo_78, value);
        }
        public string LanguageInfo_79
        {
            get => languageInfo_79;
            private set => this.SetProperty(ref languageInfo_79, value);
        }
        public string LanguageInfo_80
        {
            get => languageInfo_80;
            private set => this.SetProperty(ref languageInfo_80, value);
        }
        public string LanguageInfo_81
        {
            get => languageInfo_81;
            private set => this.SetProperty(ref languageInfo_81, value);
        }
        public string LanguageInfo_82
        {
            get => languageInfo_82;
            private set => this.SetProperty(ref languageInfo_82, value);
        }
        public string LanguageInfo_83
        {
            get => languageInfo_83;
            private set => this.SetProperty(ref languageInfo_83, value);
        }
        public string LanguageInfo_84
        {
            get => languageInfo_84;
            private set => this.SetProperty(ref languageInfo_84, value);
        }
        public string LanguageInfo_85
        {
            get => languageInfo_85;
            private set => this.SetProperty(ref languageInfo_85, value);
        }
        public string LanguageInfo_86
        {
            get => languageInfo_86;
            private set => this.SetProperty(ref languageInfo_86, value);
        }
        public string LanguageInfo_87
        {
            get => languageInfo_87;
            private set => this.SetProperty(ref languageInfo_87, value);
        }
        public string LanguageInfo_88
        {
            get => languageInfo_88;
            private set => this.SetProperty(ref languageInfo_88, value);
        }
        public string LanguageInfo_89
        {
            get => languageInfo_89;
            private set => this.SetProperty(ref languageInfo_89, value);
        }
        public string LanguageInfo_90
        {
            get => languageInfo_90;
            private set => this.SetProperty(ref languageInfo_90, value);
        }
        public string LanguageInfo_91
        {
            get => languageInfo_91;
            private set => this.SetProperty(ref languageInfo_91, value);
        }
        public string LanguageInfo_92
        {
            get => languageInfo_92;
            private set => this.SetProperty(ref languageInfo_92, value);
        }
        public string LanguageInfo_93
        {
            get => languageInfo_93;
            private set => this.SetProperty(ref languageInfo_93, value);
        }
        public string LanguageInfo_94
        {
            get => languageInfo_94;
            private set => this.SetProperty(ref languageInfo_94, value);
        }
        public string LanguageInfo_95
        {
            get => languageInfo_95;
            private set => this.SetProperty(ref languageInfo_95, value);
        }
        public string LanguageInfo_96
        {
            get => languageInfo_96;
            private set => this.SetProperty(ref languageInfo_96, value);
        }
        public string LanguageInfo_97
        {
            get => languageInfo_97;
            private set => this.SetProperty(ref languageInfo_97, value);
        }
        public string LanguageInfo_98
        {
            get => languageInfo_98;
            private set => this.SetProperty(ref languageInfo_98, value);
        }
        public string LanguageInfo_99
        {
            get => languageInfo_99;
            private set => this.SetProperty(ref languageInfo_99, value);
        }
        /// <summary>
        /// This is the first three-digit suffix. As text, LanguageInfo_100 sorts between
        /// LanguageInfo_10 and LanguageInfo_11, so any listing ordered by name puts it far from its
        /// numeric position.
        /// </summary>
        public string LanguageInfo_100
        {
            get => languageInfo_100;
            private set => this.SetProperty(ref languageInfo_100, value);
        }
        public string LanguageInfo_101
        {
            get => languageInfo_101;
            private set => this.SetProperty(ref languageInfo_101, value);
        }
        public string LanguageInfo_102
        {
            get => languageInfo_102;
            private set => this.SetProperty(ref languageInfo_102, value);
        }
        /// <summary>
        /// The last numbered slot. The run holds 104 entries because numbering starts at 0, so the
        /// highest suffix is one less than the count.
        /// </summary>
        public string LanguageInfo_103
        {
            get => languageInfo_103;
            private set => this.SetProperty(ref languageInfo_103, value);
        }
        /// <summary>
        /// The backing field is declared here, next to its property. It is a string field with no
        /// initializer, so it starts as null, and Please_Confirm_ returns null until its setter has
        /// run.
        /// </summary>
        private string please_Confirm_;
        public string Please_Confirm_
        {
            get => please_Confirm_;
            // The backing storage must stay a field: C# cannot pass a property by ref, so turning
            // please_Confirm_ into a property would stop this call from compiling.
            private set => this.SetProperty(ref please_Confirm_, value);
        }
        /// <summary>
        /// This field also starts as null. Please_Confirm_ and Confirm_ have separate fields, so
        /// assigning one leaves the other null.
        /// </summary>
        private string confirm_;
        public string Confirm_
        {
            get => confirm_;
            private set => this.SetProperty(ref confirm_, value);
        }

        /// <summary>
        /// From here on, each field is declared directly above the property that exposes it.
        /// Keeping that pairing makes it easy to confirm that each property passes its own field to
        /// SetProperty.
        /// </summary>
        private string automatic_Export_File_;
        public string Automatic_Export_File_
        {
            get => automatic_Export_File_;
            private set => this.SetProperty(ref automatic_Export_File_, value);
        }
        /// <summary>
        /// Copy_Image_ and Copy_Url_ have separate fields, each null until set. Passing the wrong
        /// field in one of these setters would make a property return its neighbour's value.
        /// </summary>
        private string copy_Image_;
        public string Copy_Image_
        {
            get => copy_Image_;
            private set => this.SetProperty(ref copy_Image_, value);
        }
        private string copy_Url_;
        public string Copy_Url_
        {
            get => copy_Url_;
            private set => this.SetProperty(ref copy_Url_, value);
        }
        /// <summary>
        /// Disable_ and Enable_ are separate from the longer Disable/Enable synchronized properties
        /// above. Setting those does not fill these two, which stay null until their own setters
        /// run.
        /// </summary>
        private string disable_;
        public string Disable_
        {
            get => disable_;
            private set => this.SetProperty(ref disable_, value);
        }
        private string enable_;
        public string Enable_
        {
            get => enable_;
            private set => this.SetProperty(ref enable_, value);
        }
        /// <summary>
        /// open_Url_ follows the same rule. It is null at construction, and it is only changed
        /// through the private setter below.
        /// </summary>
        private string open_Url_;
        public string Open_Url_
        {
            get => open_Url_;
            private set => this.SetProperty(ref open_Url_, value);
        }
        /// <summary>
        /// The last field and property pair in the class. Any new entry added after it should
        /// repeat the same field, getter and SetProperty setter shape.
        /// </summary>
        private string save_QRCode_;
        public string Save_QRCode_
        {
            get => save_QRCode_;
            private set => this.SetProperty(ref save_QRCode_, value);
        }

    }
}
