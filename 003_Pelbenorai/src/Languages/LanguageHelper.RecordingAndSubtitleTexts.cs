/*
 * Exposes a set of string properties on LanguageHelper, each a thin wrapper over one field whose
 * name is the property name with only its first character lowercased. Reads return that field
 * directly. Writes are possible only from inside LanguageHelper, and they go through the inherited
 * SetProperty, which gets the field by reference so it can store the new value itself. No property
 * computes, formats, trims or checks its text, so readers get exactly what that field holds at the
 * moment of the read.
 */
using Microsoft.UI.Xaml;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.Languages;

public partial class LanguageHelper : LocalizationHelperBase
{
    /// <summary>
    /// Every property below has this shape. The getter hands back its field unchanged, with no null
    /// check, default or fallback text. The private setter forwards the incoming value to
    /// SetProperty. Because SetProperty is called with ref, the backing store has to stay a
    /// writable field: a property or a readonly field cannot be passed that way outside a
    /// constructor.
    /// </summary>
    public string Incorrect_Word_2__Correct_Word_2_
    {
        get => incorrect_Word_2__Correct_Word_2_;
        // The setter is private, so any assignment to this property from outside LanguageHelper
        // fails to compile, and outside callers can only read it. Changing the value means calling
        // this setter from within the class, never writing to the property from a caller.
        private set => SetProperty(ref incorrect_Word_2__Correct_Word_2_, value);
    }
    public string Estimated_usable_time_
    {
        get => estimated_usable_time_;
        // The getter and setter must name the same field. If a copied block keeps an old field
        // name in one accessor, reads would return a value that writes never reach.
        private set => SetProperty(ref estimated_usable_time_, value);
    }
    public string Apply_
    {
        get => apply_;
        private set => SetProperty(ref apply_, value);
    }
    public string Save___Apply_
    {
        get => save___Apply_;
        private set => SetProperty(ref save___Apply_, value);
    }

    public string XXX_is_using_the_microphone_
    {
        // The field here is xXX_is_using_the_microphone_, which is the property name with only the
        // first letter lowercased and the rest left as written. Keep that exact spelling in both
        // accessors when editing this pair.
        get => xXX_is_using_the_microphone_;
        private set => SetProperty(ref xXX_is_using_the_microphone_, value);
    }
    public string XXX_stopped_using_the_microphone_
    {
        get => xXX_stopped_using_the_microphone_;
        // This property and the one above use separate fields. Setting one leaves the other
        // unchanged, even though the names differ by only one word.
        private set => SetProperty(ref xXX_stopped_using_the_microphone_, value);
    }
    public string Open_Lanneno_to_start_transcription_
    {
        get => open_Lanneno_to_start_transcription_;
        private set => SetProperty(ref open_Lanneno_to_start_transcription_, value);
    }
    public string Open_Lanneno_to_stop_transcription_
    {
        get => open_Lanneno_to_stop_transcription_;
        private set => SetProperty(ref open_Lanneno_to_stop_transcription_, value);
    }
    public string Open_Lanneno_
    {
        get => open_Lanneno_;
        private set => SetProperty(ref open_Lanneno_, value);
    }

    public string VOCAL_TRANSCRIBER_Settings_
    {
        get => vOCAL_TRANSCRIBER_Settings_;
        private set => SetProperty(ref vOCAL_TRANSCRIBER_Settings_, value);
    }
    public string Name_each_microphone_position_
    {
        get => name_each_microphone_position_;
        private set => SetProperty(ref name_each_microphone_position_, value);
    }
    /// <summary>
    /// The property name is used exactly as written. Renaming it changes the public member that
    /// every reader refers to by name, and the field passed to SetProperty has to be renamed along
    /// with it.
    /// </summary>
    public string Once_named__speakers_appear_by_these_names_in_the_transcript__Re_
    {
        get => once_named__speakers_appear_by_these_names_in_the_transcript__Re_;
        private set => SetProperty(ref once_named__speakers_appear_by_these_names_in_the_transcript__Re_, value);
    }
    public string Speaker_
    {
        get => speaker_;
        private set => SetProperty(ref speaker_, value);
    }
    public string Unable_to_enable_microphone_speaker_diarization_
    {
        get => unable_to_enable_microphone_speaker_diarization_;
        private set => SetProperty(ref unable_to_enable_microphone_speaker_diarization_, value);
    }
    /// <summary>
    /// Same pattern as the rest. The getter returns the stored string as is, however long the text
    /// is.
    /// </summary>
    public string This_feature_requires_your_computer_to_support_8_channel_audio_i_
    {
        get => this_feature_requires_your_computer_to_support_8_channel_audio_i_;
        private set => SetProperty(ref this_feature_requires_your_computer_to_support_8_channel_audio_i_, value);
    }
    public string See_Guide_
    {
        get => see_Guide_;
        private set => SetProperty(ref see_Guide_, value);
    }
    public string Microphone_switched_
    {
        get => microphone_switched_;
        private set => SetProperty(ref microphone_switched_, value);
    }
    public string Switched_to_another_available_microphone_
    {
        get => switched_to_another_available_microphone_;
        private set => SetProperty(ref switched_to_another_available_microphone_, value);
    }
    public string Transcription_stopped_
    {
        get => transcription_stopped_;
        private set => SetProperty(ref transcription_stopped_, value);
    }
    /// <summary>
    /// This property and Microphone_disconnected_ further down are independent fields. Assigning
    /// one never fills in the other.
    /// </summary>
    public string Microphone_disconnected__Reconnect_to_start_again_
    {
        get => microphone_disconnected__Reconnect_to_start_again_;
        private set => SetProperty(ref microphone_disconnected__Reconnect_to_start_again_, value);
    }
    public string Audio_device_switched_
    {
        get => audio_device_switched_;
        private set => SetProperty(ref audio_device_switched_, value);
    }
    public string Switched_to_another_available_audio_device_
    {
        get => switched_to_another_available_audio_device_;
        private set => SetProperty(ref switched_to_another_available_audio_device_, value);
    }
    public string Audio_device_disconnected_
    {
        get => audio_device_disconnected_;
        private set => SetProperty(ref audio_device_disconnected_, value);
    }
    public string Continuing_transcription_with_microphone_only_
    {
        get => continuing_transcription_with_microphone_only_;
        private set => SetProperty(ref continuing_transcription_with_microphone_only_, value);
    }
    public string Microphone_disconnected_
    {
        get => microphone_disconnected_;
        private set => SetProperty(ref microphone_disconnected_, value);
    }
    public string Continuing_transcription_with_system_audio_only_
    {
        get => continuing_transcription_with_system_audio_only_;
        private set => SetProperty(ref continuing_transcription_with_system_audio_only_, value);
    }
    /// <summary>
    /// The microphone and audio-device properties in this block each hold their own text. Nothing
    /// here derives one from another, so every property has to be set on its own.
    /// </summary>
    public string Audio_device_disconnected__Reconnect_to_start_again_
    {
        get => audio_device_disconnected__Reconnect_to_start_again_;
        private set => SetProperty(ref audio_device_disconnected__Reconnect_to_start_again_, value);
    }

    public string Split_into_Two_Transcripts_from_This_Sentence_
    {
        get => split_into_Two_Transcripts_from_This_Sentence_;
        private set => SetProperty(ref split_into_Two_Transcripts_from_This_Sentence_, value);
    }
    /// <summary>
    /// Each value is swapped whole through SetProperty. No property in this class combines or
    /// appends texts, so any text that joins two of them must be built by the caller.
    /// </summary>
    public string Splitting_transcript_
    {
        get => splitting_transcript_;
        private set => SetProperty(ref splitting_transcript_, value);
    }
    public string Creating_two_transcripts__divided_at_the_selected_sentence__This_
    {
        get => creating_two_transcripts__divided_at_the_selected_sentence__This_;
        private set => SetProperty(ref creating_two_transcripts__divided_at_the_selected_sentence__This_, value);
    }
    public string Unable_to_Split_the_Transcript_
    {
        get => unable_to_Split_the_Transcript_;
        private set => SetProperty(ref unable_to_Split_the_Transcript_, value);
    }
    public string The_Transcript_Has_Been_Split_
    {
        get => the_Transcript_Has_Been_Split_;
        private set => SetProperty(ref the_Transcript_Has_Been_Split_, value);
    }
    /// <summary>
    /// The getter only returns text. Reading this property performs no deletion or other action of
    /// any kind.
    /// </summary>
    public string Delete_the_original_record__Its_audio_file__transcript__and_all_
    {
        get => delete_the_original_record__Its_audio_file__transcript__and_all_;
        private set => SetProperty(ref delete_the_original_record__Its_audio_file__transcript__and_all_, value);
    }
    public string Keep_
    {
        get => keep_;
        private set => SetProperty(ref keep_, value);
    }
    public string Merge_into_New_Transcript_
    {
        get => merge_into_New_Transcript_;
        private set => SetProperty(ref merge_into_New_Transcript_, value);
    }
    public string Merging_transcripts_
    {
        get => merging_transcripts_;
        private set => SetProperty(ref merging_transcripts_, value);
    }
    public string Combining_the_selected_transcripts_into_one__This_may_take_a_few_
    {
        get => combining_the_selected_transcripts_into_one__This_may_take_a_few_;
        private set => SetProperty(ref combining_the_selected_transcripts_into_one__This_may_take_a_few_, value);
    }
    public string Unable_to_Merge_the_Transcripts_
    {
        get => unable_to_Merge_the_Transcripts_;
        private set => SetProperty(ref unable_to_Merge_the_Transcripts_, value);
    }
    public string The_Transcripts_Have_Been_Merged_
    {
        get => the_Transcripts_Have_Been_Merged_;
        private set => SetProperty(ref the_Transcripts_Have_Been_Merged_, value);
    }
    public string Delete_the_original_records__Their_audio_files__transcripts__and_
    {
        get => delete_the_original_records__Their_audio_files__transcripts__and_;
        private set => SetProperty(ref delete_the_original_records__Their_audio_files__transcripts__and_, value);
    }
    public string Transcript_Processing_in_Progress_
    {
        get => transcript_Processing_in_Progress_;
        private set => SetProperty(ref transcript_Processing_in_Progress_, value);
    }
    /// <summary>
    /// As with every property here, a read before anything has been assigned returns whatever the
    /// field held initially. The getter does not substitute a placeholder.
    /// </summary>
    public string A_transcript_is_currently_being_split_or_merged__Please_wait_for_
    {
        get => a_transcript_is_currently_being_split_or_merged__Please_wait_for_;
        private set => SetProperty(ref a_transcript_is_currently_being_split_or_merged__Please_wait_for_, value);
    }
    public string Speech_Recognition_
    {
        get => speech_Recognition_;
        private set => SetProperty(ref speech_Recognition_, value);
    }
    /// <summary>
    /// Transcription_Language_1_ and Transcription_Language_2_ are backed by separate fields.
    /// Updating one through its setter never touches the other.
    /// </summary>
    public string Transcription_Language_1_
    {
        get => transcription_Language_1_;
        private set => SetProperty(ref transcription_Language_1_, value);
    }
    public string Transcription_Language_2_
    {
        get => transcription_Language_2_;
        private set => SetProperty(ref transcription_Language_2_, value);
    }

    /// <summary>
    /// Like the rest, this getter applies no formatting, so readers receive the stored characters
    /// unchanged.
    /// </summary>
    public string Start_a___
    {
        get => start_a___;
        private set => SetProperty(ref start_a___, value);
    }
    public string Record_
    {
        get => record_;
        private set => SetProperty(ref record_, value);
    }
    public string Use_the_microphone_to_instantly_capture_speech__enabling_real_ti_
    {
        get => use_the_microphone_to_instantly_capture_speech__enabling_real_ti_;
        private set => SetProperty(ref use_the_microphone_to_instantly_capture_speech__enabling_real_ti_, value);
    }

    public string Import_existing_video_and_audio_files_to_create_transcripts_and_
    {
        get => import_existing_video_and_audio_files_to_create_transcripts_and_;
        private set => SetProperty(ref import_existing_video_and_audio_files_to_create_transcripts_and_, value);
    }

    /// <summary>
    /// This property and Processing_ elsewhere in the class's naming pattern would need distinct
    /// fields. Here it is tied to processing___ alone.
    /// </summary>
    public string Processing___
    {
        get => processing___;
        private set => SetProperty(ref processing___, value);
    }
    public string Tips_
    {
        get => tips_;
        private set => SetProperty(ref tips_, value);
    }
    public string Choose_the_suitable_summary_template__meeting__lecture__course__
    {
        get => choose_the_suitable_summary_template__meeting__lecture__course__;
        private set => SetProperty(ref choose_the_suitable_summary_template__meeting__lecture__course__, value);
    }
    public string Use_the_real_time_translation_feature_to_assist_in_understanding_
    {
        get => use_the_real_time_translation_feature_to_assist_in_understanding_;
        private set => SetProperty(ref use_the_real_time_translation_feature_to_assist_in_understanding_, value);
    }
    public string After_recording_importing__select_the_transcription_text_to_jump_
    {
        get => after_recording_importing__select_the_transcription_text_to_jump_;
        private set => SetProperty(ref after_recording_importing__select_the_transcription_text_to_jump_, value);
    }
    public string Through_the_export_function__easily_share_transcripts_or_audio_f_
    {
        get => through_the_export_function__easily_share_transcripts_or_audio_f_;
        private set => SetProperty(ref through_the_export_function__easily_share_transcripts_or_audio_f_, value);
    }

    /// <summary>
    /// Transcript_ is a plain string wrapper with its own field. It is unrelated to the other
    /// properties whose names contain Transcript, and setting one has no effect on the others.
    /// </summary>
    public string Transcript_
    {
        get => transcript_;
        private set => SetProperty(ref transcript_, value);
    }

    public string Toggle_Floating_Subtitle_Window_
    {
        get => toggle_Floating_Subtitle_Window_;
        private set => SetProperty(ref toggle_Floating_Subtitle_Window_, value);
    }

    public string Background_Transparency_
    {
        get => background_Transparency_;
        private set => SetProperty(ref background_Transparency_, value);
    }

    public string Font_Settings_
    {
        get => font_Settings_;
        private set => SetProperty(ref font_Settings_, value);
    }
    /// <summary>
    /// The increase and decrease entries hold text only. No numeric transparency value is stored or
    /// changed by reading or writing them.
    /// </summary>
    public string Increase_Background_Transparency_
    {
        get => increase_Background_Transparency_;
        private set => SetProperty(ref increase_Background_Transparency_, value);
    }

    public string Decrease_Background_Transparency_
    {
        get => decrease_Background_Transparency_;
        private set => SetProperty(ref decrease_Background_Transparency_, value);
    }

    /// <summary>
    /// Pin_ and Unpin_ are two independent strings. Nothing in this class switches between them, so
    /// whichever one is shown is chosen by the reader.
    /// </summary>
    public string Pin_
    {
        get => pin_;
        private set => SetProperty(ref pin_, value);
    }
    public string Unpin_
    {
        get => unpin_;
        private set => SetProperty(ref unpin_, value);
    }

    public string Content_Settings_
    {
        get => content_Settings_;
        private set => SetProperty(ref content_Settings_, value);
    }
    public string Subtitle_spacing_
    {
        get => subtitle_spacing_;
        private set => SetProperty(ref subtitle_spacing_, value);
    }
    public string Increased_
    {
        get => increased_;
        private set => SetProperty(ref increased_, value);
    }

    public string Display_Content_
    {
        get => display_Content_;
        private set => SetProperty(ref display_Content_, value);
    }
    /// <summary>
    /// Original___Translation_ and Original_ use different fields, original___Translation_ and
    /// original_. Keep the triple underscore intact in both accessors so that the two do not
    /// collide.
    /// </summary>
    public string Original___Translation_
    {
        get => original___Translation_;
        private set => SetProperty(ref original___Translation_, value);
    }
    public string Original_
    {
        get => original_;
        private set => SetProperty(ref original_, value);
    }
    public string Bilingual_Mode_Layout_
    {
        get => bilingual_Mode_Layout_;
        private set => SetProperty(ref bilingual_Mode_Layout_, value);
    }
    public string Active_Subtitle_Line_Limit_
    {
        get => active_Subtitle_Line_Limit_;
        private set => SetProperty(ref active_Subtitle_Line_Limit_, value);
    }
    public string Unlimited_
    {
        get => unlimited_;
        private set => SetProperty(ref unlimited_, value);
    }
    /// <summary>
    /// The five line-limit entries hold only text. No count is stored alongside them, so code that
    /// needs the number of lines has to take it from somewhere other than these strings.
    /// </summary>
    public string One_Line_
    {
        get => one_Line_;
        private set => SetProperty(ref one_Line_, value);
    }
    public string Two_Lines_
    {
        get => two_Lines_;
        private set => SetProperty(ref two_Lines_, value);
    }
    public string Three_Lines_
    {
        get => three_Lines_;
        private set => SetProperty(ref three_Lines_, value);
    }
    public string Four_Lines_
    {
        get => four_Lines_;
        private set => SetProperty(ref four_Lines_, value);
    }
    public string Five_Lines_
    {
        get => five_Lines_;
        private set => SetProperty(ref five_Lines_, value);
    }
    public string Subtitle_History_
    {
        get => subtitle_History_;
        private set => SetProperty(ref subtitle_History_, value);
    }

    public string Text_Style_
    {
        get => text_Style_;
        private set => SetProperty(ref text_Style_, value);
    }
    public string Size_
    {
        get => size_;
        private set => SetProperty(ref size_, value);
    }
    /// <summary>
    /// The colour properties return text, not colour values. Nothing here parses or validates a
    /// colour.
    /// </summary>
    public string Original_Text_Color_
    {
        get => original_Text_Color_;
        private set => SetProperty(ref original_Text_Color_, value);
    }
    public string Translation_Text_Color_
    {
        get => translation_Text_Color_;
        private set => SetProperty(ref translation_Text_Color_, value);
    }

    public string Window_Appearance_
    {
        get => window_Appearance_;
        private set => SetProperty(ref window_Appearance_, value);
    }
    public string Background_Color_
    {
        get => background_Color_;
        private set => SetProperty(ref background_Color_, value);
    }

    public string Add_a_custom_color_
    {
        get => add_a_custom_color_;
        private set => SetProperty(ref add_a_custom_color_, value);
    }
    public string Delete_Color_
    {
        get => delete_Color_;
        private set => SetProperty(ref delete_Color_, value);
    }
    /// <summary>
    /// Opacity_ is text only. No range is enforced, because the setter accepts any string and
    /// passes it to SetProperty.
    /// </summary>
    public string Opacity_
    {
        get => opacity_;
        private set => SetProperty(ref opacity_, value);
    }
    public string Voice_Indicator_
    {
        get => voice_Indicator_;
        private set => SetProperty(ref voice_Indicator_, value);
    }

    public string Intelligent_Assistant_
    {
        get => intelligent_Assistant_;
        private set => SetProperty(ref intelligent_Assistant_, value);
    }
    public string Ask_the_intelligent_assistant_for_any_details_regarding_the_conv_
    {
        get => ask_the_intelligent_assistant_for_any_details_regarding_the_conv_;
        private set => SetProperty(ref ask_the_intelligent_assistant_for_any_details_regarding_the_conv_, value);
    }
    public string Enter_your_question_here_
    {
        get => enter_your_question_here_;
        private set => SetProperty(ref enter_your_question_here_, value);
    }
    public string Copy_
    {
        get => copy_;
        private set => SetProperty(ref copy_, value);
    }
    public string Copied_
    {
        get => copied_;
        private set => SetProperty(ref copied_, value);
    }
    /// <summary>
    /// The clipboard-related properties only supply strings. Reading them does not touch the
    /// clipboard.
    /// </summary>
    public string Transcript_copied_to_clipboard_
    {
        get => transcript_copied_to_clipboard_;
        private set => SetProperty(ref transcript_copied_to_clipboard_, value);
    }
    public string Note_copied_to_clipboard_
    {
        get => note_copied_to_clipboard_;
        private set => SetProperty(ref note_copied_to_clipboard_, value);
    }
    public string Summary_copied_to_clipboard_
    {
        get => summary_copied_to_clipboard_;
        private set => SetProperty(ref summary_copied_to_clipboard_, value);
    }
    public string Image_copied_to_clipboard_
    {
        get => image_copied_to_clipboard_;
        private set => SetProperty(ref image_copied_to_clipboard_, value);
    }
    public string Selected_content_copied_to_clipboard_
    {
        get => selected_content_copied_to_clipboard_;
        private set => SetProperty(ref selected_content_copied_to_clipboard_, value);
    }
    public string Previous_match_
    {
        get => previous_match_;
        private set => SetProperty(ref previous_match_, value);
    }
    public string Next_match_
    {
        get => next_match_;
        private set => SetProperty(ref next_match_, value);
    }

    /// <summary>
    /// Replace_ and Replace_all_ are separate fields. Each setter call updates only its own value.
    /// </summary>
    public string Replace_
    {
        get => replace_;
        private set => SetProperty(ref replace_, value);
    }

    public string Replace_all_
    {
        get => replace_all_;
        private set => SetProperty(ref replace_all_, value);
    }
    public string Paragraph_Layout_
    {
        get => paragraph_Layout_;
        private set => SetProperty(ref paragraph_Layout_, value);
    }
    public string Sentence_Layout_
    {
        get => sentence_Layout_;
        private set => SetProperty(ref sentence_Layout_, value);
    }

    /// <summary>
    /// The summary-template properties that follow are all independent strings of the same shape.
    /// Adding a template label means adding a new field-plus-property pair in this pattern.
    /// </summary>
    public string Summary_Template__Choosing_the_appropriate_template_enhances_the_
    {
        get => summary_Template__Choosing_the_appropriate_template_enhances_the_;
        private set => SetProperty(ref summary_Template__Choosing_the_appropriate_template_enhances_the_, value);
    }
    public string General___Detailed_
    {
        get => general___Detailed_;
        private set => SetProperty(ref general___Detailed_, value);
    }

    public string Meeting_
    {
        get => meeting_;
        private set => SetProperty(ref meeting_, value);
    }
    public string Topic_Overview_
    {
        get => topic_Overview_;
        private set => SetProperty(ref topic_Overview_, value);
    }
    public string Decision_Flow_
    {
        get => decision_Flow_;
        private set => SetProperty(ref decision_Flow_, value);
    }
    public string Formal_Record_
    {
        get => formal_Record_;
        private set => SetProperty(ref formal_Record_, value);
    }
    public string Quick_Highlights_
    {
        get => quick_Highlights_;
        private set => SetProperty(ref quick_Highlights_, value);
    }
    public string Executive_Summary_
    {
        get => executive_Summary_;
        private set => SetProperty(ref executive_Summary_, value);
    }

    public string Speech_
    {
        get => speech_;
        private set => SetProperty(ref speech_, value);
    }
    public string Key_Takeaways_
    {
        get => key_Takeaways_;
        private set => SetProperty(ref key_Takeaways_, value);
    }
    public string Perspective_Flow_
    {
        get => perspective_Flow_;
        private set => SetProperty(ref perspective_Flow_, value);
    }

    public string Lecture_
    {
        get => lecture_;
        private set => SetProperty(ref lecture_, value);
    }
    public string Interview_
    {
        get => interview_;
        private set => SetProperty(ref interview_, value);
    }
    public string Q_A_Summary_
    {
        get => q_A_Summary_;
        private set => SetProperty(ref q_A_Summary_, value);
    }
    public string Perspective_Analysis_
    {
        get => perspective_Analysis_;
        private set => SetProperty(ref perspective_Analysis_, value);
    }

    public string Legal_
    {
        get => legal_;
        private set => SetProperty(ref legal_, value);
    }
    public string Case_Consultation_
    {
        get => case_Consultation_;
        private set => SetProperty(ref case_Consultation_, value);
    }

    public string Healthcare_
    {
        get => healthcare_;
        private set => SetProperty(ref healthcare_, value);
    }
    public string Medical_Consultation_
    {
        get => medical_Consultation_;
        private set => SetProperty(ref medical_Consultation_, value);
    }
    public string Explanation_of_the_Preoperative_Procedure_
    {
        get => explanation_of_the_Preoperative_Procedure_;
        private set => SetProperty(ref explanation_of_the_Preoperative_Procedure_, value);
    }
    public string Explanation_of_the_Dental_Implant_Procedure_
    {
        get => explanation_of_the_Dental_Implant_Procedure_;
        private set => SetProperty(ref explanation_of_the_Dental_Implant_Procedure_, value);
    }
    public string Explanation_of_the_Health_Check_Results_
    {
        get => explanation_of_the_Health_Check_Results_;
        private set => SetProperty(ref explanation_of_the_Health_Check_Results_, value);
    }
    /// <summary>
    /// The getter returns the stored question text exactly. It adds no punctuation or formatting.
    /// </summary>
    public string Are_you_sure_you_want_to_specify_a_new_summary_template_
    {
        get => are_you_sure_you_want_to_specify_a_new_summary_template_;
        private set => SetProperty(ref are_you_sure_you_want_to_specify_a_new_summary_template_, value);
    }
    public string The_software_will_generate_a_more_appropriate_summary_content_ba_
    {
        get => the_software_will_generate_a_more_appropriate_summary_content_ba_;
        private set => SetProperty(ref the_software_will_generate_a_more_appropriate_summary_content_ba_, value);
    }
    public string Notes_
    {
        get => notes_;
        private set => SetProperty(ref notes_, value);
    }
    public string Subject_
    {
        get => subject_;
        private set => SetProperty(ref subject_, value);
    }
    public string Time_
    {
        get => time_;
        private set => SetProperty(ref time_, value);
    }
    public string Location_
    {
        get => location_;
        private set => SetProperty(ref location_, value);
    }
    public string Attendees_
    {
        get => attendees_;
        private set => SetProperty(ref attendees_, value);
    }
    public string Summary_
    {
        get => summary_;
        private set => SetProperty(ref summary_, value);
    }
    /// <summary>
    /// Too_many_changes_ and the longer property after it are set separately. Neither setter
    /// updates the other.
    /// </summary>
    public string Too_many_changes_
    {
        get => too_many_changes_;
        private set => SetProperty(ref too_many_changes_, value);
    }
    public string The_edited_summary_differs_too_much_from_the_original__so_this_c_
    {
        get => the_edited_summary_differs_too_much_from_the_original__so_this_c_;
        private set => SetProperty(ref the_edited_summary_differs_too_much_from_the_original__so_this_c_, value);
    }
    public string Elaborate_a_more_detailed_summary_
    {
        get => elaborate_a_more_detailed_summary_;
        private set => SetProperty(ref elaborate_a_more_detailed_summary_, value);
    }
    public string Regenerate_
    {
        get => regenerate_;
        private set => SetProperty(ref regenerate_, value);
    }

    /// <summary>
    /// Like every property above, an empty string or null assigned from inside the class is passed
    /// to SetProperty unchanged, and the getter then returns whatever the field holds.
    /// </summary>
    public string Copy_Content_to_Notes_
    {
        get => copy_Content_to_Notes_;
        private set => SetProperty(ref copy_Content_to_Notes_, value);
    }
}
