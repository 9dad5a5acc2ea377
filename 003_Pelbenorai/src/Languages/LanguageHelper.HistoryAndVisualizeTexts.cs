using Windows.ApplicationModel.Resources;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.Languages
{
    public partial class LanguageHelper : LocalizationHelperBase
    {
        public string After_the_transcription_is_completed__as_long_as_the_content_is_
        {
            get => after_the_transcription_is_completed__as_long_as_the_content_is_;
            // Only this class can assign the text, through the private setter. Passing the name
            // with nameof keeps the change notification tied to the property if it is renamed, so
            // bindings keep updating after the language changes.
            private set => SetProperty(ref after_the_transcription_is_completed__as_long_as_the_content_is_, value, nameof(After_the_transcription_is_completed__as_long_as_the_content_is_));
        }

        public string Translate_
        {
            get => translate_;
            // SetProperty writes to a backing field declared in another part of this partial
            // class. A property added here needs a matching field there, or the build fails.
            private set => SetProperty(ref translate_, value, nameof(Translate_));
        }

        /// <summary>
        /// Bidirectional Translation
        /// </summary>
        public string Bidirectional_Translation_
        {
            get => bidirectional_Translation_;
            private set => SetProperty(ref bidirectional_Translation_, value, nameof(Bidirectional_Translation_));
        }

        /// <summary>
        /// Avoid Audio Feedback
        /// </summary>
        public string Avoid_Audio_Feedback_
        {
            get => avoid_Audio_Feedback_;
            private set => SetProperty(ref avoid_Audio_Feedback_, value, nameof(Avoid_Audio_Feedback_));
        }

        public string Use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_
        {
            get => use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_;
            // This text, like the others in this file, is an ordinary string property. The
            // interface can only show it by binding to it or reading it, so the setter is the
            // single point where a new language reaches the screen.
            private set => SetProperty(ref use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_, value, nameof(Use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_));
        }

        /// <summary>
        /// Play
        /// </summary>
        public string Play_
        {
            get => play_;
            private set => SetProperty(ref play_, value, nameof(Play_));
        }

        /// <summary>
        /// Resume
        /// </summary>
        public string Resume_
        {
            get => resume_;
            private set => SetProperty(ref resume_, value, nameof(Resume_));
        }

        /// <summary>
        /// Pause
        /// </summary>
        public string Pause_
        {
            get => pause_;
            private set => SetProperty(ref pause_, value, nameof(Pause_));
        }

        /// <summary>
        /// Stop
        /// </summary>
        public string Stop_
        {
            get => stop_;
            private set => SetProperty(ref stop_, value, nameof(Stop_));
        }

        /// <summary>
        /// History
        /// </summary>
        public string History_
        {
            get => history_;
            private set => SetProperty(ref history_, value, nameof(History_));
        }

        /// <summary>
        /// Sort By
        /// </summary>
        public string Sort_By_
        {
            get => sort_By_;
            private set => SetProperty(ref sort_By_, value, nameof(Sort_By_));
        }

        /// <summary>
        /// Last modified time
        /// </summary>
        public string Last_Modified_Time_
        {
            get => last_Modified_Time_;
            private set => SetProperty(ref last_Modified_Time_, value, nameof(Last_Modified_Time_));
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title_
        {
            get => title_;
            private set => SetProperty(ref title_, value, nameof(Title_));
        }

        /// <summary>
        /// Creation time
        /// </summary>
        public string Creation_Time_
        {
            get => creation_Time_;
            private set => SetProperty(ref creation_Time_, value, nameof(Creation_Time_));
        }

        /// <summary>
        /// Generate Title
        /// </summary>
        public string Generate_Title_
        {
            get => generate_Title_;
            private set => SetProperty(ref generate_Title_, value, nameof(Generate_Title_));
        }

        /// <summary>
        /// Export Transcript to
        /// </summary>
        public string Export_Transcript_to_
        {
            get => export_Transcript_to_;
            private set => SetProperty(ref export_Transcript_to_, value, nameof(Export_Transcript_to_));
        }

        /// <summary>
        /// Export Polished Transcript
        /// </summary>
        public string Export_Polished_Transcript_
        {
            get => export_Polished_Transcript_;
            private set => SetProperty(ref export_Polished_Transcript_, value, nameof(Export_Polished_Transcript_));
        }

        /// <summary>
        /// Export Summary
        /// </summary>
        public string Export_Summary_
        {
            get => export_Summary_;
            private set => SetProperty(ref export_Summary_, value, nameof(Export_Summary_));
        }

        /// <summary>
        /// Export Notes
        /// </summary>
        public string Export_Notes_
        {
            get => export_Notes_;
            private set => SetProperty(ref export_Notes_, value, nameof(Export_Notes_));
        }

        /// <summary>
        /// Export Audio
        /// </summary>
        public string Export_Audio_
        {
            get => export_Audio_;
            private set => SetProperty(ref export_Audio_, value, nameof(Export_Audio_));
        }

        /// <summary>
        /// Lock
        /// </summary>
        public string Lock_
        {
            get => lock_;
            private set => SetProperty(ref lock_, value, nameof(Lock_));
        }

        /// <summary>
        /// Unlock
        /// </summary>
        public string Unlock_
        {
            get => unlock_;
            private set => SetProperty(ref unlock_, value, nameof(Unlock_));
        }

        /// <summary>
        /// Rename
        /// </summary>
        public string Rename_
        {
            get => rename_;
            private set => SetProperty(ref rename_, value, nameof(Rename_));
        }

        /// <summary>
        /// Are you sure you want to delete this audio record?
        /// </summary>
        public string Are_you_sure_you_want_to_delete_this_audio_record_
        {
            get => are_you_sure_you_want_to_delete_this_audio_record_;
            // This is the question for deleting one record, and the next text is its follow-up.
            // The plural pair further down is kept separate so each dialog can be translated with
            // the right number.
            private set => SetProperty(ref are_you_sure_you_want_to_delete_this_audio_record_, value, nameof(Are_you_sure_you_want_to_delete_this_audio_record_));
        }

        /// <summary>
        /// Upon confirmation, the system will simultaneously remove the audio file, transcript, summary, and other related data from this device.
        /// </summary>
        public string Upon_confirmation__the_system_will_simultaneously_remove_the_aud_
        {
            get => upon_confirmation__the_system_will_simultaneously_remove_the_aud_;
            private set => SetProperty(ref upon_confirmation__the_system_will_simultaneously_remove_the_aud_, value, nameof(Upon_confirmation__the_system_will_simultaneously_remove_the_aud_));
        }

        /// <summary>
        /// Are you sure you want to delete the selected records?
        /// </summary>
        public string Are_you_sure_you_want_to_delete_the_selected_records_
        {
            get => are_you_sure_you_want_to_delete_the_selected_records_;
            private set => SetProperty(ref are_you_sure_you_want_to_delete_the_selected_records_, value, nameof(Are_you_sure_you_want_to_delete_the_selected_records_));
        }

        /// <summary>
        /// Upon confirmation, the system will simultaneously delete the audio files, transcripts, summaries, and other related data from this device.
        /// </summary>
        public string Upon_confirmation__the_system_will_simultaneously_delete_the_aud_
        {
            get => upon_confirmation__the_system_will_simultaneously_delete_the_aud_;
            // This is the multi-record follow-up to the single-record text above. The two are not
            // interchangeable, because their wording differs beyond the number.
            private set => SetProperty(ref upon_confirmation__the_system_will_simultaneously_delete_the_aud_, value, nameof(Upon_confirmation__the_system_will_simultaneously_delete_the_aud_));
        }

        /// <summary>
        /// Yes
        /// </summary>
        public string Yes_
        {
            get => yes_;
            private set => SetProperty(ref yes_, value, nameof(Yes_));
        }

        /// <summary>
        /// No
        /// </summary>
        public string No_
        {
            get => no_;
            private set => SetProperty(ref no_, value, nameof(No_));
        }

        /// <summary>
        /// Listen
        /// </summary>
        public string Listen_
        {
            get => listen_;
            private set => SetProperty(ref listen_, value, nameof(Listen_));
        }

        /// <summary>
        /// Are you sure you want to delete the entire sentence?
        /// </summary>
        public string Are_you_sure_you_want_to_delete_the_entire_sentence_
        {
            get => are_you_sure_you_want_to_delete_the_entire_sentence_;
            private set => SetProperty(ref are_you_sure_you_want_to_delete_the_entire_sentence_, value, nameof(Are_you_sure_you_want_to_delete_the_entire_sentence_));
        }

        /// <summary>
        /// Re-translate
        /// </summary>
        public string Re_translate_
        {
            get => re_translate_;
            private set => SetProperty(ref re_translate_, value, nameof(Re_translate_));
        }

        /// <summary>
        /// Recording Has Ended
        /// </summary>
        public string Recording_Has_Ended_
        {
            get => recording_Has_Ended_;
            private set => SetProperty(ref recording_Has_Ended_, value, nameof(Recording_Has_Ended_));
        }

        /// <summary>
        /// Recording has automatically stopped due to no sound data being received for a long time.
        /// </summary>
        public string Recording_has_automatically_stopped_due_to_no_sound_data_being_r_
        {
            get => recording_has_automatically_stopped_due_to_no_sound_data_being_r_;
            private set => SetProperty(ref recording_has_automatically_stopped_due_to_no_sound_data_being_r_, value, nameof(Recording_has_automatically_stopped_due_to_no_sound_data_being_r_));
        }

        /// <summary>
        /// File Import Failed
        /// </summary>
        public string File_Import_Failed_
        {
            get => file_Import_Failed_;
            private set => SetProperty(ref file_Import_Failed_, value, nameof(File_Import_Failed_));
        }

        /// <summary>
        /// A single file import is limited to a maximum duration of 5 hours.
        /// </summary>
        public string A_single_file_import_is_limited_to_a_maximum_duration_of_5_hours_
        {
            get => a_single_file_import_is_limited_to_a_maximum_duration_of_5_hours_;
            // The five-hour limit appears only in the text itself; this property holds no number.
            // If the import limit changes, this wording has to be updated separately from the
            // check that enforces it.
            private set => SetProperty(ref a_single_file_import_is_limited_to_a_maximum_duration_of_5_hours_, value, nameof(A_single_file_import_is_limited_to_a_maximum_duration_of_5_hours_));
        }

        /// <summary>
        /// Incorrect File Format
        /// </summary>
        public string Incorrect_File_Format_
        {
            get => incorrect_File_Format_;
            private set => SetProperty(ref incorrect_File_Format_, value, nameof(Incorrect_File_Format_));
        }

        /// <summary>
        /// The file content is in the wrong format and can't be read. 
        /// </summary>
        public string The_file_content_is_in_the_wrong_format_and_can_t_be_read__Pleas_
        {
            get => the_file_content_is_in_the_wrong_format_and_can_t_be_read__Pleas_;
            // The name and the summary end at different points in the sentence, so the summary may
            // not show the full text. Go by the resource value rather than the summary when
            // checking a translation.
            private set => SetProperty(ref the_file_content_is_in_the_wrong_format_and_can_t_be_read__Pleas_, value, nameof(The_file_content_is_in_the_wrong_format_and_can_t_be_read__Pleas_));
        }

        /// <summary>
        /// Please ensure that you import with the correct image or audio file.
        /// </summary>
        public string Please_ensure_that_you_import_with_the_correct_image_or_audio_fi_
        {
            get => please_ensure_that_you_import_with_the_correct_image_or_audio_fi_;
            private set => SetProperty(ref please_ensure_that_you_import_with_the_correct_image_or_audio_fi_, value, nameof(Please_ensure_that_you_import_with_the_correct_image_or_audio_fi_));
        }

        /// <summary>
        /// Scroll to latest message
        /// </summary>
        public string Scroll_to_latest_message_
        {
            get => scroll_to_latest_message_;
            private set => SetProperty(ref scroll_to_latest_message_, value, nameof(Scroll_to_latest_message_));
        }

        /// <summary>
        /// Scroll to current playback position
        /// </summary>
        public string Scroll_to_current_playback_position_
        {
            get => scroll_to_current_playback_position_;
            private set => SetProperty(ref scroll_to_current_playback_position_, value, nameof(Scroll_to_current_playback_position_));
        }

        /// <summary>
        /// Transcribing...
        /// </summary>
        public string Transcribing___
        {
            get => transcribing___;
            private set => SetProperty(ref transcribing___, value, nameof(Transcribing___));
        }

        /// <summary>
        /// Insufficient Credits!
        /// </summary>
        public string Insufficient_Credits_
        {
            get => insufficient_Credits_;
            private set => SetProperty(ref insufficient_Credits_, value, nameof(Insufficient_Credits_));
        }

        /// <summary>
        /// Sorry, your credits have run out, and transcription has stopped.
        /// </summary>
        public string Sorry__your_credits_have_run_out__and_transcription_has_stopped_
        {
            get => sorry__your_credits_have_run_out__and_transcription_has_stopped_;
            private set => SetProperty(ref sorry__your_credits_have_run_out__and_transcription_has_stopped_, value, nameof(Sorry__your_credits_have_run_out__and_transcription_has_stopped_));
        }

        /// <summary>
        /// Usage Time Running Low!
        /// </summary>
        public string Usage_Time_Running_Low_
        {
            get => usage_Time_Running_Low_;
            private set => SetProperty(ref usage_Time_Running_Low_, value, nameof(Usage_Time_Running_Low_));
        }

        /// <summary>
        /// Based on your current settings, your remaining usage time is less than 4 minutes.
        /// </summary>
        public string Based_on_your_current_settings__your_remaining_usage_time_is_les_
        {
            get => based_on_your_current_settings__your_remaining_usage_time_is_les_;
            // The four-minute threshold is part of the wording only. Changing the warning
            // threshold in code leaves this text saying four minutes until the translations are
            // edited as well.
            private set => SetProperty(ref based_on_your_current_settings__your_remaining_usage_time_is_les_, value, nameof(Based_on_your_current_settings__your_remaining_usage_time_is_les_));
        }

        /// <summary>
        /// You've run out of credits.
        /// </summary>
        public string You_ve_run_out_of_credits_
        {
            get => you_ve_run_out_of_credits_;
            private set => SetProperty(ref you_ve_run_out_of_credits_, value, nameof(You_ve_run_out_of_credits_));
        }

        /// <summary>
        /// Your current transcription settings are not supported in the Free trial version.
        /// </summary>
        public string Your_current_transcription_settings_are_not_supported_in_the_Fre_
        {
            get => your_current_transcription_settings_are_not_supported_in_the_Fre_;
            // This is one of several credit and time messages that differ in wording and trigger.
            // Before reusing one for another situation, check which condition raises it.
            private set => SetProperty(ref your_current_transcription_settings_are_not_supported_in_the_Fre_, value, nameof(Your_current_transcription_settings_are_not_supported_in_the_Fre_));
        }

        /// <summary>
        /// Transcription has stopped. Add more credits to begin a new one.
        /// </summary>
        public string Transcription_has_stopped__Add_more_credits_to_begin_a_new_one_
        {
            get => transcription_has_stopped__Add_more_credits_to_begin_a_new_one_;
            private set => SetProperty(ref transcription_has_stopped__Add_more_credits_to_begin_a_new_one_, value, nameof(Transcription_has_stopped__Add_more_credits_to_begin_a_new_one_));
        }

        /// <summary>
        /// Add more credits to continue.
        /// </summary>
        public string Add_more_credits_to_continue_
        {
            get => add_more_credits_to_continue_;
            private set => SetProperty(ref add_more_credits_to_continue_, value, nameof(Add_more_credits_to_continue_));
        }

        /// <summary>
        /// Insufficient transcription time!
        /// </summary>
        public string Insufficient_transcription_time_
        {
            get => insufficient_transcription_time_;
            private set => SetProperty(ref insufficient_transcription_time_, value, nameof(Insufficient_transcription_time_));
        }

        /// <summary>
        /// Sorry, your available transcription time is insufficient to process the file.
        /// </summary>
        public string Sorry__your_available_transcription_time_is_insufficient_to_proc_
        {
            get => sorry__your_available_transcription_time_is_insufficient_to_proc_;
            private set => SetProperty(ref sorry__your_available_transcription_time_is_insufficient_to_proc_, value, nameof(Sorry__your_available_transcription_time_is_insufficient_to_proc_));
        }

        /// <summary>
        /// Sorry, your transcription time has been used up, and transcription is no longer available.
        /// </summary>
        public string Sorry__your_transcription_time_has_been_used_up__and_transcripti_
        {
            get => sorry__your_transcription_time_has_been_used_up__and_transcripti_;
            private set => SetProperty(ref sorry__your_transcription_time_has_been_used_up__and_transcripti_, value, nameof(Sorry__your_transcription_time_has_been_used_up__and_transcripti_));
        }

        /// <summary>
        /// Edit Speaker Name
        /// </summary>
        public string Edit_Speaker_Name_
        {
            get => edit_Speaker_Name_;
            private set => SetProperty(ref edit_Speaker_Name_, value, nameof(Edit_Speaker_Name_));
        }

        /// <summary>
        /// Apply to All
        /// </summary>
        public string Apply_to_All_
        {
            get => apply_to_All_;
            private set => SetProperty(ref apply_to_All_, value, nameof(Apply_to_All_));
        }

        /// <summary>
        /// Cannot Access Microphone
        /// </summary>
        public string Cannot_Access_Microphone_
        {
            get => cannot_Access_Microphone_;
            private set => SetProperty(ref cannot_Access_Microphone_, value, nameof(Cannot_Access_Microphone_));
        }

        /// <summary>
        /// Unable to use the microphone. Please go to Windows Control Panel > Settings > Privacy and Security > Microphone, and allow Ai Voice Translation to access your microphone.
        /// </summary>
        public string Unable_to_use_the_microphone__Please_go_to_Windows_Control_Panel_
        {
            get => unable_to_use_the_microphone__Please_go_to_Windows_Control_Panel_;
            private set => SetProperty(ref unable_to_use_the_microphone__Please_go_to_Windows_Control_Panel_, value, nameof(Unable_to_use_the_microphone__Please_go_to_Windows_Control_Panel_));
        }

        /// <summary>
        /// Go to Settings
        /// </summary>
        public string Go_to_Settings_
        {
            get => go_to_Settings_;
            private set => SetProperty(ref go_to_Settings_, value, nameof(Go_to_Settings_));
        }

        /// <summary>
        /// Low Volume
        /// </summary>
        public string Low_Volume_
        {
            get => low_Volume_;
            private set => SetProperty(ref low_Volume_, value, nameof(Low_Volume_));
        }

        public string Low_volume_detected__Please_speak_closer_to_the_microphone_and_s_
        {
            get => low_volume_detected__Please_speak_closer_to_the_microphone_and_s_;
            // Like the three properties near the top, this one has no summary. Its meaning rests
            // only on its name and its resource text.
            private set => SetProperty(ref low_volume_detected__Please_speak_closer_to_the_microphone_and_s_, value, nameof(Low_volume_detected__Please_speak_closer_to_the_microphone_and_s_));
        }

        /// <summary>
        /// Indicates how clear the voice is relative to background noise. The higher the number, the better the sound quality. A level of 4 or 5 is recommended.
        /// </summary>
        public string Indicates_how_clear_the_voice_is_relative_to_background_noise__T_
        {
            get => indicates_how_clear_the_voice_is_relative_to_background_noise__T_;
            // The recommended levels of 4 or 5 are written into the text. They depend on the scale
            // the quality indicator uses, so changing that scale means revising this wording too.
            private set => SetProperty(ref indicates_how_clear_the_voice_is_relative_to_background_noise__T_, value, nameof(Indicates_how_clear_the_voice_is_relative_to_background_noise__T_));
        }

        /// <summary>
        /// Visualize
        /// </summary>
        public string Visualize_
        {
            get => visualize_;
            private set => SetProperty(ref visualize_, value, nameof(Visualize_));
        }

        /// <summary>
        /// Choose a visualization style
        /// </summary>
        public string Choose_a_visualization_style_
        {
            get => choose_a_visualization_style_;
            private set => SetProperty(ref choose_a_visualization_style_, value, nameof(Choose_a_visualization_style_));
        }

        /// <summary>
        /// Turn the summary into a one-page visual card.
        /// </summary>
        public string Turn_the_summary_into_a_one_page_visual_card_
        {
            get => turn_the_summary_into_a_one_page_visual_card_;
            private set => SetProperty(ref turn_the_summary_into_a_one_page_visual_card_, value, nameof(Turn_the_summary_into_a_one_page_visual_card_));
        }

        /// <summary>
        /// Best Fit
        /// </summary>
        public string Best_Fit_
        {
            get => best_Fit_;
            private set => SetProperty(ref best_Fit_, value, nameof(Best_Fit_));
        }

        /// <summary>
        /// Do not apply a visualization style. Keep the original summary on the page.
        /// </summary>
        public string Do_not_apply_a_visualization_style__Keep_the_original_summary_on_
        {
            get => do_not_apply_a_visualization_style__Keep_the_original_summary_on_;
            // This describes the "Best Fit" choice. Each style below is likewise a pair, a short
            // label followed by a longer description, and the two are set independently.
            private set => SetProperty(ref do_not_apply_a_visualization_style__Keep_the_original_summary_on_, value, nameof(Do_not_apply_a_visualization_style__Keep_the_original_summary_on_));
        }

        /// <summary>
        /// Key Takeaways Cards
        /// </summary>
        public string Key_Takeaways_Cards_
        {
            get => key_Takeaways_Cards_;
            private set => SetProperty(ref key_Takeaways_Cards_, value, nameof(Key_Takeaways_Cards_));
        }

        /// <summary>
        /// Present multiple key points as cards. Ideal for meeting conclusions, keynote speeches, and product feature presentations with multiple key points.
        /// </summary>
        public string Present_multiple_key_points_as_cards__ideal_for_meeting_conclusi_
        {
            get => present_multiple_key_points_as_cards__ideal_for_meeting_conclusi_;
            private set => SetProperty(ref present_multiple_key_points_as_cards__ideal_for_meeting_conclusi_, value, nameof(Present_multiple_key_points_as_cards__ideal_for_meeting_conclusi_));
        }

        /// <summary>
        /// Infographic
        /// </summary>
        public string Infographic_
        {
            get => infographic_;
            private set => SetProperty(ref infographic_, value, nameof(Infographic_));
        }

        /// <summary>
        /// Present the summary in an integrated visual text format. Ideal for long-form content, data reports, business reports, or training materials.
        /// </summary>
        public string Present_the_summary_in_an_integrated_visual_text_format__ideal_f_
        {
            get => present_the_summary_in_an_integrated_visual_text_format__ideal_f_;
            private set => SetProperty(ref present_the_summary_in_an_integrated_visual_text_format__ideal_f_, value, nameof(Present_the_summary_in_an_integrated_visual_text_format__ideal_f_));
        }

        /// <summary>
        /// Flowchart
        /// </summary>
        public string Flowchart_
        {
            get => flowchart_;
            private set => SetProperty(ref flowchart_, value, nameof(Flowchart_));
        }

        /// <summary>
        /// Organize key points outward from a central topic. Ideal for mapping knowledge frameworks or analyzing multi-faceted discussions.
        /// </summary>
        public string Organize_key_points_outward_from_a_central_topic__ideal_for_mapp_
        {
            get => organize_key_points_outward_from_a_central_topic__ideal_for_mapp_;
            // Each style label and its description are bound as separate properties. Keep every
            // label paired with the right description when reordering or adding styles.
            private set => SetProperty(ref organize_key_points_outward_from_a_central_topic__ideal_for_mapp_, value, nameof(Organize_key_points_outward_from_a_central_topic__ideal_for_mapp_));
        }

        /// <summary>
        /// Decision Tree
        /// </summary>
        public string Decision_Tree_
        {
            get => decision_Tree_;
            private set => SetProperty(ref decision_Tree_, value, nameof(Decision_Tree_));
        }

        /// <summary>
        /// Present content in step-by-step order. Ideal for explaining processes, customer service processes, or operational manuals.
        /// </summary>
        public string Present_content_in_step_by_step_order__ideal_for_explaining_proc_
        {
            get => present_content_in_step_by_step_order__ideal_for_explaining_proc_;
            private set => SetProperty(ref present_content_in_step_by_step_order__ideal_for_explaining_proc_, value, nameof(Present_content_in_step_by_step_order__ideal_for_explaining_proc_));
        }

        /// <summary>
        /// Mind Map
        /// </summary>
        public string Mind_Map_
        {
            get => mind_Map_;
            private set => SetProperty(ref mind_Map_, value, nameof(Mind_Map_));
        }

        /// <summary>
        /// Present possible outcomes through conditional branches. Ideal for decision analysis, scenario planning, or strategic planning.
        /// </summary>
        public string Present_possible_outcomes_through_conditional_branches__ideal_fo_
        {
            get => present_possible_outcomes_through_conditional_branches__ideal_fo_;
            private set => SetProperty(ref present_possible_outcomes_through_conditional_branches__ideal_fo_, value, nameof(Present_possible_outcomes_through_conditional_branches__ideal_fo_));
        }

        /// <summary>
        /// Timeline
        /// </summary>
        public string Timeline_
        {
            get => timeline_;
            private set => SetProperty(ref timeline_, value, nameof(Timeline_));
        }

        /// <summary>
        /// Arrange key events in chronological order. Ideal for showing project progress, historical development, product roadmaps, or meeting to-do lists.
        /// </summary>
        public string Arrange_key_events_in_chronological_order__ideal_for_showing_pro_
        {
            get => arrange_key_events_in_chronological_order__ideal_for_showing_pro_;
            private set => SetProperty(ref arrange_key_events_in_chronological_order__ideal_for_showing_pro_, value, nameof(Arrange_key_events_in_chronological_order__ideal_for_showing_pro_));
        }

        /// <summary>
        /// Storyboard
        /// </summary>
        public string Storyboard_
        {
            get => storyboard_;
            private set => SetProperty(ref storyboard_, value, nameof(Storyboard_));
        }

        /// <summary>
        /// Break content into sequential frames. Ideal for presenting story briefs, speech scripts, or script dialogues.
        /// </summary>
        public string Break_content_into_sequential_frames__ideal_for_presenting_story_
        {
            get => break_content_into_sequential_frames__ideal_for_presenting_story_;
            private set => SetProperty(ref break_content_into_sequential_frames__ideal_for_presenting_story_, value, nameof(Break_content_into_sequential_frames__ideal_for_presenting_story_));
        }

        /// <summary>
        /// Four-panel Comic
        /// </summary>
        public string Four_panel_comic_
        {
            get => four_panel_comic_;
            private set => SetProperty(ref four_panel_comic_, value, nameof(Four_panel_comic_));
        }

        /// <summary>
        /// Condense key content into four panels. Ideal for quickly communicating brand concepts to peers in non-technical fields or engaging in product marketing.
        /// </summary>
        public string Condense_key_content_into_four_panels__ideal_for_quickly_communi_
        {
            get => condense_key_content_into_four_panels__ideal_for_quickly_communi_;
            private set => SetProperty(ref condense_key_content_into_four_panels__ideal_for_quickly_communi_, value, nameof(Condense_key_content_into_four_panels__ideal_for_quickly_communi_));
        }

        /// <summary>
        /// Remaining Uses
        /// </summary>
        public string Remaining_Uses_
        {
            get => remaining_Uses_;
            private set => SetProperty(ref remaining_Uses_, value, nameof(Remaining_Uses_));
        }

        /// <summary>
        /// This is a limited trial feature. Available uses depend on your license.
        /// </summary>
        public string This_is_a_limited_trial_feature__Available_uses_depend_on_your_l_
        {
            get => this_is_a_limited_trial_feature__Available_uses_depend_on_your_l_;
            // The number of uses is not part of this text. The wording leaves the count to the
            // license, so it stays correct when limits change.
            private set => SetProperty(ref this_is_a_limited_trial_feature__Available_uses_depend_on_your_l_, value, nameof(This_is_a_limited_trial_feature__Available_uses_depend_on_your_l_));
        }

        /// <summary>
        /// Next reset
        /// </summary>
        public string Next_reset_
        {
            get => next_reset_;
            private set => SetProperty(ref next_reset_, value, nameof(Next_reset_));
        }

        /// <summary>
        /// Usage limit reached
        /// </summary>
        public string Usage_limit_reached_
        {
            get => usage_limit_reached_;
            private set => SetProperty(ref usage_limit_reached_, value, nameof(Usage_limit_reached_));
        }

        /// <summary>
        /// This feature has reached its usage limit. Please use it again after your uses reset.
        /// </summary>
        public string This_feature_has_reached_its_usage_limit__Please_use_it_again_af_
        {
            get => this_feature_has_reached_its_usage_limit__Please_use_it_again_af_;
            private set => SetProperty(ref this_feature_has_reached_its_usage_limit__Please_use_it_again_af_, value, nameof(This_feature_has_reached_its_usage_limit__Please_use_it_again_af_));
        }

        /// <summary>
        /// Feature Not Available
        /// </summary>
        public string Feature_Not_Available_
        {
            get => feature_Not_Available_;
            private set => SetProperty(ref feature_Not_Available_, value, nameof(Feature_Not_Available_));
        }

        /// <summary>
        /// Your license has changed, and this feature is no longer available.
        /// </summary>
        public string Your_license_has_changed__and_this_feature_is_no_longer_availabl_
        {
            get => your_license_has_changed__and_this_feature_is_no_longer_availabl_;
            private set => SetProperty(ref your_license_has_changed__and_this_feature_is_no_longer_availabl_, value, nameof(Your_license_has_changed__and_this_feature_is_no_longer_availabl_));
        }

        /// <summary>
        /// Generating...
        /// </summary>
        public string Generating_
        {
            get => generating_;
            private set => SetProperty(ref generating_, value, nameof(Generating_));
        }

        /// <summary>
        /// Creating a visual card based on the summary. Please wait.
        /// </summary>
        public string Creating_a_visual_card_based_on_the_summary__Please_wait_
        {
            get => creating_a_visual_card_based_on_the_summary__Please_wait_;
            private set => SetProperty(ref creating_a_visual_card_based_on_the_summary__Please_wait_, value, nameof(Creating_a_visual_card_based_on_the_summary__Please_wait_));
        }

        /// <summary>
        /// Download
        /// </summary>
        public string Download_
        {
            get => download_;
            private set => SetProperty(ref download_, value, nameof(Download_));
        }

        /// <summary>
        /// Unable to Generate Visual Summary
        /// </summary>
        public string Unable_to_Generate_Visual_Summary_
        {
            get => unable_to_Generate_Visual_Summary_;
            private set => SetProperty(ref unable_to_Generate_Visual_Summary_, value, nameof(Unable_to_Generate_Visual_Summary_));
        }

        /// <summary>
        /// The summary is too short to generate a Visual Summary. Regenerate a summary with more substance and try again.
        /// </summary>
        public string The_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_
        {
            get => the_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_;
            private set => SetProperty(ref the_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_, value, nameof(The_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_));
        }

        /// <summary>
        /// Generating Visual Summary...
        /// </summary>
        public string Generating_Visual_Summary_
        {
            get => generating_Visual_Summary_;
            private set => SetProperty(ref generating_Visual_Summary_, value, nameof(Generating_Visual_Summary_));
        }

        /// <summary>
        /// Do not close the app or log out, or generation may be interrupted.
        /// </summary>
        public string Do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_
        {
            get => do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_;
            // This is shown together with the generating-status texts above it. It only gives a
            // warning and does not itself stop the app from closing.
            private set => SetProperty(ref do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_, value, nameof(Do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_));
        }

        /// <summary>
        /// Start transcription
        /// </summary>
        public string Start_transcription_
        {
            get => start_transcription_;
            private set => SetProperty(ref start_transcription_, value, nameof(Start_transcription_));
        }

        /// <summary>
        /// Launch at startup
        /// </summary>
        public string Launch_at_startup_
        {
            get => launch_at_startup_;
            private set => SetProperty(ref launch_at_startup_, value, nameof(Launch_at_startup_));
        }

        /// <summary>
        /// Manage Channels
        /// </summary>
        public string Manage_Channels_
        {
            get => manage_Channels_;
            private set => SetProperty(ref manage_Channels_, value, nameof(Manage_Channels_));
        }

        /// <summary>
        /// Live Event Translation - Channel Management
        /// </summary>
        public string Live_Event_Translation___Channel_Management_
        {
            get => live_Event_Translation___Channel_Management_;
            private set => SetProperty(ref live_Event_Translation___Channel_Management_, value, nameof(Live_Event_Translation___Channel_Management_));
        }

        /// <summary>
        /// Live audio can be sent to the broadcast channel and automatically translated... These settings allow you to create a broadcast channel to offer real-time machine translation display and voice broadcast services to audiences at various events.
        /// </summary>
        public string Live_audio_can_be_sent_to_the_broadcast_channel_and_automaticall_
        {
            get => live_audio_can_be_sent_to_the_broadcast_channel_and_automaticall_;
            // The summary contains an ellipsis where part of the text is left out. Treat the
            // resource value as the full wording.
            private set => SetProperty(ref live_audio_can_be_sent_to_the_broadcast_channel_and_automaticall_, value, nameof(Live_audio_can_be_sent_to_the_broadcast_channel_and_automaticall_));
        }

        /// <summary>
        /// No translation channels have been created. Please add one to get started.
        /// </summary>
        public string No_translation_channels_have_been_created__Please_add_one_to_get_
        {
            get => no_translation_channels_have_been_created__Please_add_one_to_get_;
            private set => SetProperty(ref no_translation_channels_have_been_created__Please_add_one_to_get_, value, nameof(No_translation_channels_have_been_created__Please_add_one_to_get_));
        }

        /// <summary>
        /// Create Channel
        /// </summary>
        public string Create_Channel_
        {
            get => create_Channel_;
            private set => SetProperty(ref create_Channel_, value, nameof(Create_Channel_));
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name_
        {
            get => name_;
            private set => SetProperty(ref name_, value, nameof(Name_));
        }

        /// <summary>
        /// E.g., Smart City Forum
        /// </summary>
        public string E_g__Smart_City_Forum_
        {
            get => e_g__Smart_City_Forum_;
            // This is a placeholder example for the name field, not a default value. It is display
            // text only.
            private set => SetProperty(ref e_g__Smart_City_Forum_, value, nameof(E_g__Smart_City_Forum_));
        }

        /// <summary>
        /// Maximum Viewers
        /// </summary>
        public string Maximum_Viewers_
        {
            get => maximum_Viewers_;
            private set => SetProperty(ref maximum_Viewers_, value, nameof(Maximum_Viewers_));
        }

        /// <summary>
        /// Translation Languages
        /// </summary>
        public string Translation_Languages_
        {
            get => translation_Languages_;
            private set => SetProperty(ref translation_Languages_, value, nameof(Translation_Languages_));
        }

        /// <summary>
        /// Create
        /// </summary>
        public string Create_
        {
            get => create_;
            private set => SetProperty(ref create_, value, nameof(Create_));
        }

        /// <summary>
        /// Edit Channel
        /// </summary>
        public string Edit_Channel_
        {
            get => edit_Channel_;
            private set => SetProperty(ref edit_Channel_, value, nameof(Edit_Channel_));
        }

        /// <summary>
        /// Download QR Code
        /// </summary>
        public string Download_QR_Code_
        {
            get => download_QR_Code_;
            private set => SetProperty(ref download_QR_Code_, value, nameof(Download_QR_Code_));
        }

        /// <summary>
        /// Translation Mode
        /// </summary>
        public string Translation_Mode_
        {
            get => translation_Mode_;
            private set => SetProperty(ref translation_Mode_, value, nameof(Translation_Mode_));
        }

        /// <summary>
        /// Copy Code
        /// </summary>
        public string Copy_Code_
        {
            get => copy_Code_;
            private set => SetProperty(ref copy_Code_, value, nameof(Copy_Code_));
        }

        /// <summary>
        /// Copy Link
        /// </summary>
        public string Copy_Link_
        {
            get => copy_Link_;
            private set => SetProperty(ref copy_Link_, value, nameof(Copy_Link_));
        }

        /// <summary>
        /// Open Translation Page
        /// </summary>
        public string Open_Translation_Page_
        {
            get => open_Translation_Page_;
            private set => SetProperty(ref open_Translation_Page_, value, nameof(Open_Translation_Page_));
        }

        /// <summary>
        /// Clear History
        /// </summary>
        public string Clear_History_
        {
            get => clear_History_;
            private set => SetProperty(ref clear_History_, value, nameof(Clear_History_));
        }

        /// <summary>
        /// Are you sure you want to clear the usage history for this channel?
        /// </summary>
        public string Are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_
        {
            get => are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_;
            private set => SetProperty(ref are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_, value, nameof(Are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_));
        }

        /// <summary>
        /// Generate Summary
        /// </summary>
        public string Generate_Summary_
        {
            get => generate_Summary_;
            private set => SetProperty(ref generate_Summary_, value, nameof(Generate_Summary_));
        }

        /// <summary>
        /// Summarizing Content...
        /// </summary>
        public string Summarizing_Content_
        {
            get => summarizing_Content_;
            private set => SetProperty(ref summarizing_Content_, value, nameof(Summarizing_Content_));
        }

        /// <summary>
        /// A summary is being generated for the current content. Check the left panel for real-time content, which can be assigned to QR Code A or B.
        /// </summary>
        public string A_summary_is_being_generated_for_the_current_content__Check_the_
        {
            get => a_summary_is_being_generated_for_the_current_content__Check_the_;
            // "QR Code A or B" names two targets inside the translated text. If those targets are
            // renamed in the interface, this wording has to follow.
            private set => SetProperty(ref a_summary_is_being_generated_for_the_current_content__Check_the_, value, nameof(A_summary_is_being_generated_for_the_current_content__Check_the_));
        }

        /// <summary>
        /// Delete Channel
        /// </summary>
        public string Delete_Channel_
        {
            get => delete_Channel_;
            private set => SetProperty(ref delete_Channel_, value, nameof(Delete_Channel_));
        }

        /// <summary>
        /// Are you sure you want to delete this channel? All related data and records will also be removed, and users accessing it via its URL or QR code will no longer be able to connect.
        /// </summary>
        public string Are_you_sure_you_want_to_delete_this_channel__All_related_data_a_
        {
            get => are_you_sure_you_want_to_delete_this_channel__All_related_data_a_;
            // This warning tells users that links and QR codes stop working after deletion. It
            // describes the result of deleting a channel, and the text itself enforces nothing.
            private set => SetProperty(ref are_you_sure_you_want_to_delete_this_channel__All_related_data_a_, value, nameof(Are_you_sure_you_want_to_delete_this_channel__All_related_data_a_));
        }

        /// <summary>
        /// IN USE
        /// </summary>
        public string IN_USE_
        {
            get => iN_USE_;
            // The all-caps name follows the label as it is displayed. Casing in other languages
            // comes from the resource text, not from this name.
            private set => SetProperty(ref iN_USE_, value, nameof(IN_USE_));
        }

        /// <summary>
        /// Live Event Translation
        /// </summary>
        public string Live_Event_Translation_
        {
            get => live_Event_Translation_;
            private set => SetProperty(ref live_Event_Translation_, value, nameof(Live_Event_Translation_));
        }
    }
}
