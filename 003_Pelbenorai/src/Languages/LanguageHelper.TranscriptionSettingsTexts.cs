/*
 * Holds user-facing texts as string properties of LanguageHelper, covering transcription settings,
 * speaker separation, presets, a file translation validator, proxy authentication and upgrade
 * notices. Each property returns its backing field, and its private setter passes that field by
 * reference to SetProperty, which LanguageHelper inherits from LocalizationHelperBase. Only code
 * inside LanguageHelper can change a text, so everything outside the class only reads these
 * values. Property names spell out the wording with underscores and end in an underscore. Each
 * backing field repeats its property name with only the first letter lowercased, apart from the
 * exceptions noted below.
 */
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.Languages;

/// <summary>
/// 基於 WinUI 3 的本地化封裝類
/// </summary>
public partial class LanguageHelper : LocalizationHelperBase
{


    #region Generated - KeyGeneration
    //以下屬性由 T4 模板自動生成
    public string Speaker_Diarization_
    {
        // The getter returns the field as it is and the setter never assigns it directly, so any
        // work SetProperty does beyond storing the value happens on every change. Every property
        // in this file follows this shape. A new entry should copy it, with the same field in the
        // getter and in the ref argument; if the two named different fields, reads would never see
        // what the setter wrote.
        get => speaker_Diarization_; private set => SetProperty(ref speaker_Diarization_, value);
    }

    /// <summary>
    /// The trailing underscore is part of the name, even for one-word texts like Off_, Reset_ and
    /// Normal_. A binding path written as Off does not resolve to this property.
    /// </summary>
    public string Off_
    {
        get => off_; private set => SetProperty(ref off_, value);
    }

    public string By_voiceprint_
    {
        get => by_voiceprint_; private set => SetProperty(ref by_voiceprint_, value);
    }

    public string Separates_speakers_by_voiceprint__suitable_for_any_audio_setup_
    {
        // A name holds only letters, digits and underscores, so it cannot be turned back into the
        // exact wording. The displayed text is whatever value the setter receives, not what the
        // name spells.
        get => separates_speakers_by_voiceprint__suitable_for_any_audio_setup_; private set => SetProperty(ref separates_speakers_by_voiceprint__suitable_for_any_audio_setup_, value);
    }

    public string By_microphone_
    {
        get => by_microphone_; private set => SetProperty(ref by_microphone_, value);
    }

    public string Separates_speakers_by_microphone_for_the_highest_accuracy__canno_
    {
        // The longest names stop at 65 characters, ending in an underscore:
        // Separates_speakers_by_microphone_for_the_highest_accuracy__canno_ is 64 characters of
        // wording plus the closing underscore. The name therefore carries only a prefix of the
        // text. Two texts that share that prefix would map to the same identifier.
        get => separates_speakers_by_microphone_for_the_highest_accuracy__canno_; private set => SetProperty(ref separates_speakers_by_microphone_for_the_highest_accuracy__canno_, value);
    }

    public string By_microphone_and_voiceprint_
    {
        get => by_microphone_and_voiceprint_; private set => SetProperty(ref by_microphone_and_voiceprint_, value);
    }

    public string Uses_the_microphone_for_on_site_speakers_and_voiceprints_for_onl_
    {
        get => uses_the_microphone_for_on_site_speakers_and_voiceprints_for_onl_; private set => SetProperty(ref uses_the_microphone_for_on_site_speakers_and_voiceprints_for_onl_, value);
    }

    public string Guest_
    {
        get => guest_; private set => SetProperty(ref guest_, value);
    }

    public string Translation_Mode___Instant_
    {
        // The field copies every run of underscores exactly, here three between Mode and Instant.
        // A rename must change the property, the getter's field and the SetProperty argument
        // together, or the build breaks or reads and writes drift apart.
        get => translation_Mode___Instant_; private set => SetProperty(ref translation_Mode___Instant_, value);
    }

    public string Capture_device_audio_
    {
        get => capture_device_audio_; private set => SetProperty(ref capture_device_audio_, value);
    }

    public string Full_Features_of_Language_Resources_
    {
        get => full_Features_of_Language_Resources_; private set => SetProperty(ref full_Features_of_Language_Resources_, value);
    }

    public string Please_upgrade_your_plan_or_adjust_the_settings_to_disable_these_
    {
        // Another name cut at 65 characters (these_ closes it), so the end of the wording is not
        // in the identifier.
        get => please_upgrade_your_plan_or_adjust_the_settings_to_disable_these_; private set => SetProperty(ref please_upgrade_your_plan_or_adjust_the_settings_to_disable_these_, value);
    }

    public string Transcript_Enhancement_
    {
        get => transcript_Enhancement_; private set => SetProperty(ref transcript_Enhancement_, value);
    }

    public string Transcript_Polishing_Settings_
    {
        get => transcript_Polishing_Settings_; private set => SetProperty(ref transcript_Polishing_Settings_, value);
    }

    public string Transcript_refinement_
    {
        get => transcript_refinement_; private set => SetProperty(ref transcript_refinement_, value);
    }

    public string Basic__Speed_first_
    {
        get => basic__Speed_first_; private set => SetProperty(ref basic__Speed_first_, value);
    }

    public string Advanced__Quality_first_
    {
        get => advanced__Quality_first_; private set => SetProperty(ref advanced__Quality_first_, value);
    }

    public string Context_Description__Optional_
    {
        get => context_Description__Optional_; private set => SetProperty(ref context_Description__Optional_, value);
    }

    public string Transcription_Context__Optional_
    {
        get => transcription_Context__Optional_; private set => SetProperty(ref transcription_Context__Optional_, value);
    }

    public string Switch_Translation_Mode_Required_
    {
        get => switch_Translation_Mode_Required_; private set => SetProperty(ref switch_Translation_Mode_Required_, value);
    }

    public string Transcript_polishing_requires_full_sentence_translation_mode_
    {
        // The polishing and enhancement versions of this text are separate properties that differ
        // only in their second word. Binding the wrong one shows the other feature's wording
        // without any error.
        get => transcript_polishing_requires_full_sentence_translation_mode_; private set => SetProperty(ref transcript_polishing_requires_full_sentence_translation_mode_, value);
    }

    public string Transcript_enhancement_requires_full_sentence_translation_mode_
    {
        get => transcript_enhancement_requires_full_sentence_translation_mode_; private set => SetProperty(ref transcript_enhancement_requires_full_sentence_translation_mode_, value);
    }

    public string Switch_to_full_sentence_translation_
    {
        get => switch_to_full_sentence_translation_; private set => SetProperty(ref switch_to_full_sentence_translation_, value);
    }

    public string Provide_background_or_context_for_the_audio_to_help_the_system_r_
    {
        get => provide_background_or_context_for_the_audio_to_help_the_system_r_; private set => SetProperty(ref provide_background_or_context_for_the_audio_to_help_the_system_r_, value);
    }

    public string Provide_the_audio_background_or_context_before_starting_to_help_
    {
        get => provide_the_audio_background_or_context_before_starting_to_help_; private set => SetProperty(ref provide_the_audio_background_or_context_before_starting_to_help_, value);
    }

    public string For_example__This_is_a_cybersecurity_seminar_that_includes_netwo_
    {
        // Only the first character of the field is lowercased, and later capitals stay. For
        // example, For_example__This_is_... becomes for_example__This_is_..., with the capital T
        // of This kept.
        get => for_example__This_is_a_cybersecurity_seminar_that_includes_netwo_; private set => SetProperty(ref for_example__This_is_a_cybersecurity_seminar_that_includes_netwo_, value);
    }

    public string Hide_Original_Transcript_
    {
        // Hide and Show are two independent properties rather than one text that switches. Each
        // needs its own value, and setting one leaves the other unchanged.
        get => hide_Original_Transcript_; private set => SetProperty(ref hide_Original_Transcript_, value);
    }

    public string Show_Original_Transcript_
    {
        get => show_Original_Transcript_; private set => SetProperty(ref show_Original_Transcript_, value);
    }

    /// <summary>
    /// The property name keeps its own casing, unlike the Tallevik_presets__ captions below.
    /// Binding paths must use this exact spelling, because the two casings name different
    /// properties.
    /// </summary>
    public string TALLEVIK_Presets_
    {
        // This backing field breaks the naming pattern: the property is all capitals, but the
        // field is talleVik_Presets_. A search or rename that assumes the usual lowercase-first
        // field name will miss this pair.
        get => talleVik_Presets_; private set => SetProperty(ref talleVik_Presets_, value);
    }

    public string In_person_Meeting_
    {
        // The meeting-type captions from here to Hybrid___Onsite_View_ follow the plain rule. For
        // example, In_person_Meeting_ is backed by in_person_Meeting_.
        get => in_person_Meeting_; private set => SetProperty(ref in_person_Meeting_, value);
    }

    public string Online_Meeting_
    {
        get => online_Meeting_; private set => SetProperty(ref online_Meeting_, value);
    }

    public string Hybrid___Remote_View_
    {
        get => hybrid___Remote_View_; private set => SetProperty(ref hybrid___Remote_View_, value);
    }

    public string Hybrid___Onsite_View_
    {
        get => hybrid___Onsite_View_; private set => SetProperty(ref hybrid___Onsite_View_, value);
    }

    public string Tallevik_presets__Hand_over_meeting_
    {
        // These three share the prefix Tallevik_presets__ and follow the usual rule, so the field
        // starts with a lowercase t: tallevik_presets__Hand_over_meeting_ and so on.
        get => tallevik_presets__Hand_over_meeting_; private set => SetProperty(ref tallevik_presets__Hand_over_meeting_, value);
    }

    public string Tallevik_presets__Regular_meeting_
    {
        get => tallevik_presets__Regular_meeting_; private set => SetProperty(ref tallevik_presets__Regular_meeting_, value);
    }

    public string Tallevik_presets__General_
    {
        get => tallevik_presets__General_; private set => SetProperty(ref tallevik_presets__General_, value);
    }

    public string Pelbenor_built_in_
    {
        get => pelbenor_built_in_; private set => SetProperty(ref pelbenor_built_in_, value);
    }

    public string Reset_this_preset_group_
    {
        get => reset_this_preset_group_; private set => SetProperty(ref reset_this_preset_group_, value);
    }

    public string This_will_restore_all_presets_in___to_their_default_settings_
    {
        // The three underscores after in mark characters left out of the identifier. The name does
        // not show what stands there, so read the assigned value to learn the full wording.
        get => this_will_restore_all_presets_in___to_their_default_settings_; private set => SetProperty(ref this_will_restore_all_presets_in___to_their_default_settings_, value);
    }

    public string Reset_
    {
        get => reset_; private set => SetProperty(ref reset_, value);
    }

    public string Translation_Validator_
    {
        get => translation_Validator_; private set => SetProperty(ref translation_Validator_, value);
    }

    public string Drag_files_here__or_click_to_select_
    {
        get => drag_files_here__or_click_to_select_; private set => SetProperty(ref drag_files_here__or_click_to_select_, value);
    }

    public string Supports__xlsx___csv___txt___Up_to_30_files__10_MB_each_
    {
        // The 30 files and 10 MB in this name are part of the wording only. This class checks no
        // file count or size, so a change to those limits must also change the texts here and, if
        // wanted, their names.
        get => supports__xlsx___csv___txt___Up_to_30_files__10_MB_each_; private set => SetProperty(ref supports__xlsx___csv___txt___Up_to_30_files__10_MB_each_, value);
    }

    public string File_s__selected_
    {
        get => file_s__selected_; private set => SetProperty(ref file_s__selected_, value);
    }

    public string Drag_in_or_click_to_add_more_
    {
        get => drag_in_or_click_to_add_more_; private set => SetProperty(ref drag_in_or_click_to_add_more_, value);
    }

    public string Clear_All_
    {
        get => clear_All_; private set => SetProperty(ref clear_All_, value);
    }

    public string Duplicate_file_s__skipped_
    {
        // Like File_s__selected_ just above, the name keeps the letter s as its own part between
        // underscores. The plural handling, if any, lives in the assigned text and not in this
        // property.
        get => duplicate_file_s__skipped_; private set => SetProperty(ref duplicate_file_s__skipped_, value);
    }

    public string Translate_to_
    {
        get => translate_to_; private set => SetProperty(ref translate_to_, value);
    }

    public string Apply_Translation_Dictionary_
    {
        get => apply_Translation_Dictionary_; private set => SetProperty(ref apply_Translation_Dictionary_, value);
    }

    public string Source_language_will_be_detected_automatically_
    {
        get => source_language_will_be_detected_automatically_; private set => SetProperty(ref source_language_will_be_detected_automatically_, value);
    }

    public string Translated_files_are_saved_to_the_original_folder_
    {
        get => translated_files_are_saved_to_the_original_folder_; private set => SetProperty(ref translated_files_are_saved_to_the_original_folder_, value);
    }

    public string Start_Translation_
    {
        get => start_Translation_; private set => SetProperty(ref start_Translation_, value);
    }

    public string Translating_
    {
        get => translating_; private set => SetProperty(ref translating_, value);
    }

    public string Files_
    {
        get => files_; private set => SetProperty(ref files_, value);
    }

    public string Translation_Complete_
    {
        get => translation_Complete_; private set => SetProperty(ref translation_Complete_, value);
    }

    public string File_s__saved_to_the_original_folder_
    {
        get => file_s__saved_to_the_original_folder_; private set => SetProperty(ref file_s__saved_to_the_original_folder_, value);
    }

    public string Open_Folder_
    {
        get => open_Folder_; private set => SetProperty(ref open_Folder_, value);
    }

    public string File_exceeds_the_10_MB_limit_
    {
        // This and the next property name the same 10 MB and 30 file figures as the
        // Supports__xlsx___csv___txt_ text. All three carry the numbers in their wording, so keep
        // them in step with one another.
        get => file_exceeds_the_10_MB_limit_; private set => SetProperty(ref file_exceeds_the_10_MB_limit_, value);
    }

    public string You_can_add_up_to_30_files_at_a_time_
    {
        get => you_can_add_up_to_30_files_at_a_time_; private set => SetProperty(ref you_can_add_up_to_30_files_at_a_time_, value);
    }

    public string Unsupported_File_Format_
    {
        get => unsupported_File_Format_; private set => SetProperty(ref unsupported_File_Format_, value);
    }

    public string Proxy_Authentication_Required_
    {
        get => proxy_Authentication_Required_; private set => SetProperty(ref proxy_Authentication_Required_, value);
    }

    public string Lanneno_must_authenticate_with_the_proxy_server_to_access_the_i_
    {
        // The name begins with Lanneno exactly as spelled, and the field keeps the same spelling
        // with a lowercase l. Bindings must use it unchanged.
        get => lanneno_must_authenticate_with_the_proxy_server_to_access_the_i_; private set => SetProperty(ref lanneno_must_authenticate_with_the_proxy_server_to_access_the_i_, value);
    }

    public string If_you_re_unsure_what_to_do__contact_your_administrator_
    {
        get => if_you_re_unsure_what_to_do__contact_your_administrator_; private set => SetProperty(ref if_you_re_unsure_what_to_do__contact_your_administrator_, value);
    }

    public string Transcription_Settings_
    {
        get => transcription_Settings_; private set => SetProperty(ref transcription_Settings_, value);
    }

    public string Speech_Processing_Settings_
    {
        get => speech_Processing_Settings_; private set => SetProperty(ref speech_Processing_Settings_, value);
    }

    public string Optimization_
    {
        get => optimization_; private set => SetProperty(ref optimization_, value);
    }

    public string Primary_Language_
    {
        get => primary_Language_; private set => SetProperty(ref primary_Language_, value);
    }

    public string Secondary_Language_
    {
        get => secondary_Language_; private set => SetProperty(ref secondary_Language_, value);
    }

    public string Transcription_Language_
    {
        get => transcription_Language_; private set => SetProperty(ref transcription_Language_, value);
    }

    public string Recognition_accuracy_may_decrease_with_dual_language_use_
    {
        // The name ends with a trailing underscore after use, like every generated entry, although
        // the wording is a full sentence.
        get => recognition_accuracy_may_decrease_with_dual_language_use_; private set => SetProperty(ref recognition_accuracy_may_decrease_with_dual_language_use_, value);
    }

    public string The_AI_summary_will_be_generated_in_the_first_language_
    {
        get => the_AI_summary_will_be_generated_in_the_first_language_; private set => SetProperty(ref the_AI_summary_will_be_generated_in_the_first_language_, value);
    }

    public string Handling_Mode_
    {
        get => handling_Mode_; private set => SetProperty(ref handling_Mode_, value);
    }

    public string Is_not_currently_supported_in_instant_translation_mode_
    {
        get => is_not_currently_supported_in_instant_translation_mode_; private set => SetProperty(ref is_not_currently_supported_in_instant_translation_mode_, value);
    }

    public string Full_Sentence_
    {
        get => full_Sentence_; private set => SetProperty(ref full_Sentence_, value);
    }

    public string Instant_
    {
        get => instant_; private set => SetProperty(ref instant_, value);
    }

    public string Audio_Source_
    {
        get => audio_Source_; private set => SetProperty(ref audio_Source_, value);
    }

    public string Synthesize_the_translation_result_into_speech_and_play_it_throug_
    {
        get => synthesize_the_translation_result_into_speech_and_play_it_throug_; private set => SetProperty(ref synthesize_the_translation_result_into_speech_and_play_it_throug_, value);
    }

    public string Audio_Output_Device_
    {
        get => audio_Output_Device_; private set => SetProperty(ref audio_Output_Device_, value);
    }

    public string Speech_Rate_
    {
        get => speech_Rate_; private set => SetProperty(ref speech_Rate_, value);
    }

    public string Normal_
    {
        get => normal_; private set => SetProperty(ref normal_, value);
    }

    public string Fast_
    {
        get => fast_; private set => SetProperty(ref fast_, value);
    }

    public string Very_Fast_
    {
        get => very_Fast_; private set => SetProperty(ref very_Fast_, value);
    }

    public string Voice_Input_Source_
    {
        get => voice_Input_Source_; private set => SetProperty(ref voice_Input_Source_, value);
    }

    public string Microphone_
    {
        get => microphone_; private set => SetProperty(ref microphone_, value);
    }

    public string Playback_Language_
    {
        get => playback_Language_; private set => SetProperty(ref playback_Language_, value);
    }

    public string Bilingual_Playback_
    {
        get => bilingual_Playback_; private set => SetProperty(ref bilingual_Playback_, value);
    }

    public string Playback_Mode_
    {
        get => playback_Mode_; private set => SetProperty(ref playback_Mode_, value);
    }

    public string Fast__Streaming_
    {
        get => fast__Streaming_; private set => SetProperty(ref fast__Streaming_, value);
    }

    public string Pause_Voice_Recognition_When_Playing_
    {
        get => pause_Voice_Recognition_When_Playing_; private set => SetProperty(ref pause_Voice_Recognition_When_Playing_, value);
    }

    public string Synchronously_capture_audio_from_the_system__such_as_Teams_or_Zo_
    {
        get => synchronously_capture_audio_from_the_system__such_as_Teams_or_Zo_; private set => SetProperty(ref synchronously_capture_audio_from_the_system__such_as_Teams_or_Zo_, value);
    }

    public string Unavailable_
    {
        get => unavailable_; private set => SetProperty(ref unavailable_, value);
    }

    public string Please_go_to_System_Preferences___Privacy___Security____Lanneno_
    {
        // Runs of three and four underscores stand where the wording held characters other than
        // letters and digits. The field repeats the same runs character for character.
        get => please_go_to_System_Preferences___Privacy___Security____Lanneno_; private set => SetProperty(ref please_go_to_System_Preferences___Privacy___Security____Lanneno_, value);
    }

    public string System_Audio_
    {
        get => system_Audio_; private set => SetProperty(ref system_Audio_, value);
    }

    public string Content_
    {
        get => content_; private set => SetProperty(ref content_, value);
    }

    public string Summary_Template_
    {
        get => summary_Template_; private set => SetProperty(ref summary_Template_, value);
    }

    public string Proper_settings_can_enhance_the_quality_of_automatic_summaries_
    {
        get => proper_settings_can_enhance_the_quality_of_automatic_summaries_; private set => SetProperty(ref proper_settings_can_enhance_the_quality_of_automatic_summaries_, value);
    }

    public string Advanced_
    {
        get => advanced_; private set => SetProperty(ref advanced_, value);
    }

    public string Sentence_breaks_
    {
        get => sentence_breaks_; private set => SetProperty(ref sentence_breaks_, value);
    }

    public string Manual_
    {
        get => manual_; private set => SetProperty(ref manual_, value);
    }

    public string The_system_breaks_sentences_automatically_based_on_meaning_
    {
        get => the_system_breaks_sentences_automatically_based_on_meaning_; private set => SetProperty(ref the_system_breaks_sentences_automatically_based_on_meaning_, value);
    }

    public string Breaks_after_a____second_pause_
    {
        get => breaks_after_a____second_pause_; private set => SetProperty(ref breaks_after_a____second_pause_, value);
    }

    public string Slow_
    {
        get => slow_; private set => SetProperty(ref slow_, value);
    }

    public string Profanity_Filter_
    {
        get => profanity_Filter_; private set => SetProperty(ref profanity_Filter_, value);
    }

    public string Filter_offensive_or_inappropriate_words_
    {
        get => filter_offensive_or_inappropriate_words_; private set => SetProperty(ref filter_offensive_or_inappropriate_words_, value);
    }

    public string Miscellaneous_
    {
        get => miscellaneous_; private set => SetProperty(ref miscellaneous_, value);
    }

    public string Language_Resources_
    {
        get => language_Resources_; private set => SetProperty(ref language_Resources_, value);
    }

    public string System_Glossary_
    {
        get => system_Glossary_; private set => SetProperty(ref system_Glossary_, value);
    }

    public string The_system_glossary_can_only_be_applied_when_using_either_Tradit_
    {
        get => the_system_glossary_can_only_be_applied_when_using_either_Tradit_; private set => SetProperty(ref the_system_glossary_can_only_be_applied_when_using_either_Tradit_, value);
    }

    public string Select_a_suitable_built_in_library_based_on_the_topic_to_signifi_
    {
        get => select_a_suitable_built_in_library_based_on_the_topic_to_signifi_; private set => SetProperty(ref select_a_suitable_built_in_library_based_on_the_topic_to_signifi_, value);
    }

    public string AI_
    {
        // A worked case of the field rule with an all-capital name: AI_ becomes aI_, since only
        // the first character is lowercased. ESG_ below becomes eSG_ the same way.
        get => aI_; private set => SetProperty(ref aI_, value);
    }

    public string Semiconductor_
    {
        get => semiconductor_; private set => SetProperty(ref semiconductor_, value);
    }

    public string ESG_
    {
        get => eSG_; private set => SetProperty(ref eSG_, value);
    }

    public string Information_Security_
    {
        get => information_Security_; private set => SetProperty(ref information_Security_, value);
    }

    public string Dentistry_
    {
        get => dentistry_; private set => SetProperty(ref dentistry_, value);
    }

    public string Orthopedics_
    {
        get => orthopedics_; private set => SetProperty(ref orthopedics_, value);
    }

    public string Pediatrics_
    {
        get => pediatrics_; private set => SetProperty(ref pediatrics_, value);
    }

    public string Internal_Medicine_
    {
        get => internal_Medicine_; private set => SetProperty(ref internal_Medicine_, value);
    }

    public string Aesthetic_Medicine_
    {
        get => aesthetic_Medicine_; private set => SetProperty(ref aesthetic_Medicine_, value);
    }

    public string Import_XLSX_or_CSV_for_language_resources__PDF__Word__PPT__and_R_
    {
        get => import_XLSX_or_CSV_for_language_resources__PDF__Word__PPT__and_R_; private set => SetProperty(ref import_XLSX_or_CSV_for_language_resources__PDF__Word__PPT__and_R_, value);
    }

    public string Download_Sample_File_
    {
        get => download_Sample_File_; private set => SetProperty(ref download_Sample_File_, value);
    }

    public string Select_the_language_resource_pack_to_import_
    {
        get => select_the_language_resource_pack_to_import_; private set => SetProperty(ref select_the_language_resource_pack_to_import_, value);
    }

    public string Overwrite_existing_settings_
    {
        get => overwrite_existing_settings_; private set => SetProperty(ref overwrite_existing_settings_, value);
    }

    public string Enter_one_keyword_per_line__e_g___proper_nouns__names__places__t_
    {
        get => enter_one_keyword_per_line__e_g___proper_nouns__names__places__t_; private set => SetProperty(ref enter_one_keyword_per_line__e_g___proper_nouns__names__places__t_, value);
    }

    public string Enter_one_pair_of_original_text_and_translation_per_line_to_impr_
    {
        get => enter_one_pair_of_original_text_and_translation_per_line_to_impr_; private set => SetProperty(ref enter_one_pair_of_original_text_and_translation_per_line_to_impr_, value);
    }

    public string Original_Text_1__Translation_1_
    {
        // Each sample line of the example text is its own property, numbered 1 and 2. A third
        // sample would need a new property, field and value, not a change to these.
        get => original_Text_1__Translation_1_; private set => SetProperty(ref original_Text_1__Translation_1_, value);
    }

    public string Original_Text_2__Translation_2_
    {
        get => original_Text_2__Translation_2_; private set => SetProperty(ref original_Text_2__Translation_2_, value);
    }

    public string Enter_one_incorrect_term_and_its_corresponding_correction_per_li_
    {
        get => enter_one_incorrect_term_and_its_corresponding_correction_per_li_; private set => SetProperty(ref enter_one_incorrect_term_and_its_corresponding_correction_per_li_, value);
    }

    public string Incorrect_Word_1__Correct_Word_1_
    {
        // Last entry of the generated region. Members after it are declared by hand in this file,
        // together with their backing fields.
        get => incorrect_Word_1__Correct_Word_1_; private set => SetProperty(ref incorrect_Word_1__Correct_Word_1_, value);
    }

    #endregion

    /// <summary>
    /// These fields have no initializers, so each reads null until its property's setter runs.
    /// Their names do not all follow the region's pattern, so match each one to its property by
    /// reading the getter.
    /// </summary>
    private string notice_;
    /// <summary>
    /// The only field here with a leading underscore. Its property invite_code_rti differs from it
    /// only by that underscore.
    /// </summary>
    private string _invite_code_rti;
    private string reached_Limit_Of_How_Many_In_Visualized_Summary_;
    private string copy_LANNENO_PLUS_;
    private string visualized_summary_limit_reason_;
    /// <summary>
    /// This and the next two fields have no trailing underscore, and neither do their properties
    /// Pro_Feature, Visit_Pricing_Page and Visual_Summary_Not_Available.
    /// </summary>
    private string pro_Feature;
    private string visit_Pricing_Page;
    private string visual_Summary_Not_Available;

    public string Notice_
    {
        get => notice_; private set => SetProperty(ref notice_, value);
    }

    /// <summary>
    /// The only public property in this file that starts with a lowercase letter. A binding path
    /// must spell it invite_code_rti exactly, since Invite_code_rti names no property shown here.
    /// </summary>
    public string invite_code_rti
    {
        get => _invite_code_rti; private set => SetProperty(ref _invite_code_rti, value);
    }

    public string Reached_Limit_Of_How_Many_In_Visualized_Summary_
    {
        // Follows the usual rule: the property name with its first letter lowercased, trailing
        // underscore included.
        get => reached_Limit_Of_How_Many_In_Visualized_Summary_; private set => SetProperty(ref reached_Limit_Of_How_Many_In_Visualized_Summary_, value);
    }

    public string Copy_LANNENO_PLUS_
    {
        // LANNENO_PLUS stays in capitals in the field copy_LANNENO_PLUS_, because only the leading
        // C is lowered.
        get => copy_LANNENO_PLUS_; private set => SetProperty(ref copy_LANNENO_PLUS_, value);
    }

    public string Visualized_summary_limit_reason_
    {
        get => visualized_summary_limit_reason_; private set => SetProperty(ref visualized_summary_limit_reason_, value);
    }

    public string Pro_Feature
    {
        // No trailing underscore here, unlike the generated properties, so a binding path written
        // Pro_Feature_ will not find this property.
        get => pro_Feature; private set => SetProperty(ref pro_Feature, value);
    }

    public string Visit_Pricing_Page
    {
        get => visit_Pricing_Page; private set => SetProperty(ref visit_Pricing_Page, value);
    }

    public string Visual_Summary_Not_Available
    {
        // Same shape as the rest: the private setter keeps writes inside LanguageHelper, and
        // SetProperty receives this field by reference.
        get => visual_Summary_Not_Available; private set => SetProperty(ref visual_Summary_Not_Available, value);
    }

}
