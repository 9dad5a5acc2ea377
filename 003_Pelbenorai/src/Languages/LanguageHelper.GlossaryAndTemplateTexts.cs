/*
 * Holds one slice of the LanguageHelper type: a long run of string properties, each backed by its
 * own private field and, within this part, written only by passing that field by reference to
 * SetProperty from a private setter. Other classes can read these strings but never assign them,
 * so whatever fills them has to live inside LanguageHelper, in this or another partial part. It
 * must also run before any reader, because the fields begin as null behind default!. Each property
 * name is its field name with the first character upper-cased. The comment above each field gives
 * a spelling whose punctuation the identifier replaces with underscores or drops. Since all
 * partial parts compile into one type, a field or property added here must not reuse a name
 * declared in any other part.
 */
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.Languages;

public partial class LanguageHelper : LocalizationHelperBase
{
    // Connection_Issue_
    private string connection_Issue_ = default!;
    /// <summary>
    /// Sets the shape that the remaining blocks copy: a getter that returns the field untouched and
    /// a private setter. Connection_Issue_ can therefore be read from any class but assigned only
    /// from code inside LanguageHelper.
    /// </summary>
    public string Connection_Issue_
    {
        // There is no fallback text: before the setter first runs this returns null, even though
        // the declared type is non-nullable string, because default! on the field only silences
        // the compiler's nullable warning.
        get => connection_Issue_;
        // Passing connection_Issue_ by ref lets SetProperty write the very field the getter reads.
        // If a copied block kept another field's name here, this property would keep returning its
        // old value while the other one changed.
        private set => SetProperty(ref connection_Issue_, value);
    }
    // Reconnecting,_please_wait_
    private string reconnecting__please_wait_ = default!;
    /// <summary>
    /// The comment's comma becomes an underscore, so Reconnecting,_please_wait_ turns into
    /// Reconnecting__please_wait_, with two underscores where the comma and the following
    /// underscore stood.
    /// </summary>
    public string Reconnecting__please_wait_
    {
        get => reconnecting__please_wait_;
        private set => SetProperty(ref reconnecting__please_wait_, value);
    }
    // Output_temporarily_unavailable_due_to_LLM_content_restrictions_
    private string output_temporarily_unavailable_due_to_LLM_content_restrictions_ = default!;
    /// <summary>
    /// The identifier matches its comment character for character, because the text holds only
    /// letters and underscores and nothing had to be replaced.
    /// </summary>
    public string Output_temporarily_unavailable_due_to_LLM_content_restrictions_
    {
        get => output_temporarily_unavailable_due_to_LLM_content_restrictions_;
        private set => SetProperty(ref output_temporarily_unavailable_due_to_LLM_content_restrictions_, value);
    }
    // High_usage_detected__·Temporary_adjustments_have_been_activated_
    private string high_usage_detected__Temporary_adjustments_have_been_activated_ = default!;
    /// <summary>
    /// The middle dot in the comment has no counterpart: High_usage_detected__·Temporary becomes
    /// High_usage_detected__Temporary, so searching the code for the commented spelling will not
    /// find this property.
    /// </summary>
    public string High_usage_detected__Temporary_adjustments_have_been_activated_
    {
        get => high_usage_detected__Temporary_adjustments_have_been_activated_;
        private set => SetProperty(ref high_usage_detected__Temporary_adjustments_have_been_activated_, value);
    }
    // To_maintain_smooth_service,_some_features_are_currently_operatin_
    private string to_maintain_smooth_service__some_features_are_currently_operatin_ = default!;
    /// <summary>
    /// The comma after service is replaced, turning smooth_service,_some into smooth_service__some
    /// in both the field and the property name.
    /// </summary>
    public string To_maintain_smooth_service__some_features_are_currently_operatin_
    {
        get => to_maintain_smooth_service__some_features_are_currently_operatin_;
        private set => SetProperty(ref to_maintain_smooth_service__some_features_are_currently_operatin_, value);
    }
    // Task_duration_per_session_(minutes)_
    private string task_duration_per_session__minutes_ = default!;
    /// <summary>
    /// Parentheses are handled unevenly: in session_(minutes)_ the opening one becomes an extra
    /// underscore and the closing one is dropped, giving session__minutes_.
    /// </summary>
    public string Task_duration_per_session__minutes_
    {
        get => task_duration_per_session__minutes_;
        private set => SetProperty(ref task_duration_per_session__minutes_, value);
    }
    // Instant_translation_·_Temporarily_disabled_(full_sentence_transla_
    private string instant_translation__Temporarily_disabled__full_sentence_transla_ = default!;
    /// <summary>
    /// Two replacements meet here: the comment's _·_ becomes two underscores and _( becomes two
    /// more, giving translation__Temporarily_disabled__full.
    /// </summary>
    public string Instant_translation__Temporarily_disabled__full_sentence_transla_
    {
        get => instant_translation__Temporarily_disabled__full_sentence_transla_;
        private set => SetProperty(ref instant_translation__Temporarily_disabled__full_sentence_transla_, value);
    }
    // Estimated_restoration_time_
    private string estimated_restoration_time_ = default!;
    public string Estimated_restoration_time_
    {
        // Like the other getters in this part, it only returns the field; it neither formats the
        // text nor checks that it was ever set.
        get => estimated_restoration_time_;
        private set => SetProperty(ref estimated_restoration_time_, value);
    }
    // View_Lanneno_Service_Usage_Policy_
    private string view_Lanneno_Service_Usage_Policy_ = default!;
    public string View_Lanneno_Service_Usage_Policy_
    {
        get => view_Lanneno_Service_Usage_Policy_;
        private set => SetProperty(ref view_Lanneno_Service_Usage_Policy_, value);
    }
    // Features_Temporarily_Adjusted_
    private string features_Temporarily_Adjusted_ = default!;
    /// <summary>
    /// Features_Temporarily_Adjusted_ is separate from the longer high-usage text that follows.
    /// Each has its own field, so setting one leaves the other unchanged.
    /// </summary>
    public string Features_Temporarily_Adjusted_
    {
        get => features_Temporarily_Adjusted_;
        private set => SetProperty(ref features_Temporarily_Adjusted_, value);
    }
    // Due_to_recent_high_usage,_some_features_are_temporarily_adjusted_.…_
    private string due_to_recent_high_usage__some_features_are_temporarily_adjusted_ = default!;
    /// <summary>
    /// Trailing punctuation is dropped rather than replaced: the comment ends in adjusted_.…_ while
    /// the identifier stops at adjusted_.
    /// </summary>
    public string Due_to_recent_high_usage__some_features_are_temporarily_adjusted_
    {
        get => due_to_recent_high_usage__some_features_are_temporarily_adjusted_;
        private set => SetProperty(ref due_to_recent_high_usage__some_features_are_temporarily_adjusted_, value);
    }
    // You_may_start_a_new_transcription_task_as_usual_.…_
    private string you_may_start_a_new_transcription_task_as_usual_ = default!;
    /// <summary>
    /// The same trailing rule applies: usual_.…_ in the comment yields usual_ at the end of both
    /// field and property.
    /// </summary>
    public string You_may_start_a_new_transcription_task_as_usual_
    {
        get => you_may_start_a_new_transcription_task_as_usual_;
        private set => SetProperty(ref you_may_start_a_new_transcription_task_as_usual_, value);
    }
    // The_real-time_translation_feature_is_currently_unavailable_.
    private string the_real_time_translation_feature_is_currently_unavailable_ = default!;
    /// <summary>
    /// The hyphen in real-time becomes an underscore, making The_real_time_, and the comment's
    /// final period is dropped.
    /// </summary>
    public string The_real_time_translation_feature_is_currently_unavailable_
    {
        get => the_real_time_translation_feature_is_currently_unavailable_;
        private set => SetProperty(ref the_real_time_translation_feature_is_currently_unavailable_, value);
    }
    // New_
    private string new_ = default!;
    public string New_
    {
        get => new_;
        private set => SetProperty(ref new_, value);
    }
    // Edit_
    private string edit_ = default!;
    public string Edit_
    {
        get => edit_;
        // This setter is private like the rest, so renaming Edit_ means changing both the
        // LanguageHelper code that assigns it and every place that reads it by name.
        private set => SetProperty(ref edit_, value);
    }
    // Manage_
    private string manage_ = default!;
    public string Manage_
    {
        get => manage_;
        private set => SetProperty(ref manage_, value);
    }
    // Custom_Glossary_
    private string custom_Glossary_ = default!;
    public string Custom_Glossary_
    {
        get => custom_Glossary_;
        private set => SetProperty(ref custom_Glossary_, value);
    }
    // Manage_your_custom_glossary,_includes_terminology,_corrections,_.
    private string manage_your_custom_glossary__includes_terminology__corrections__ = default!;
    /// <summary>
    /// Each comma run ,_ becomes __, at glossary,_includes and terminology,_corrections. The final
    /// ,_. leaves corrections__, with the period dropped.
    /// </summary>
    public string Manage_your_custom_glossary__includes_terminology__corrections__
    {
        get => manage_your_custom_glossary__includes_terminology__corrections__;
        private set => SetProperty(ref manage_your_custom_glossary__includes_terminology__corrections__, value);
    }
    // My_Glossaries_
    private string my_Glossaries_ = default!;
    public string My_Glossaries_
    {
        get => my_Glossaries_;
        private set => SetProperty(ref my_Glossaries_, value);
    }
    // Import_
    private string import_ = default!;
    public string Import_
    {
        get => import_;
        private set => SetProperty(ref import_, value);
    }
    // Export_All_
    private string export_All_ = default!;
    public string Export_All_
    {
        get => export_All_;
        private set => SetProperty(ref export_All_, value);
    }
    // Add_
    private string add_ = default!;
    public string Add_
    {
        get => add_;
        private set => SetProperty(ref add_, value);
    }
    // Duplicate_
    private string duplicate_ = default!;
    public string Duplicate_
    {
        get => duplicate_;
        private set => SetProperty(ref duplicate_, value);
    }
    // Delete_
    private string delete_ = default!;
    /// <summary>
    /// Delete_, Delete_this_glossary_, Delete_Row_ and Delete_selected_items_ are distinct
    /// properties with distinct fields, so assigning one has no effect on the others.
    /// </summary>
    public string Delete_
    {
        get => delete_;
        private set => SetProperty(ref delete_, value);
    }
    // Import_Glossary_
    private string import_Glossary_ = default!;
    public string Import_Glossary_
    {
        get => import_Glossary_;
        private set => SetProperty(ref import_Glossary_, value);
    }
    // Select_Glossary_
    private string select_Glossary_ = default!;
    public string Select_Glossary_
    {
        get => select_Glossary_;
        private set => SetProperty(ref select_Glossary_, value);
    }
    // Terminology_List_
    private string terminology_List_ = default!;
    public string Terminology_List_
    {
        get => terminology_List_;
        private set => SetProperty(ref terminology_List_, value);
    }
    // Fuzzy_Word_Correction_
    private string fuzzy_Word_Correction_ = default!;
    public string Fuzzy_Word_Correction_
    {
        get => fuzzy_Word_Correction_;
        private set => SetProperty(ref fuzzy_Word_Correction_, value);
    }
    // Dictionary_-_Source_.._Language_
    private string dictionary___Source_Language_ = default!;
    /// <summary>
    /// Two punctuation runs are handled differently: _-_ becomes three underscores while _.._
    /// shrinks to one, so Dictionary_-_Source_.._Language_ gives Dictionary___Source_Language_.
    /// </summary>
    public string Dictionary___Source_Language_
    {
        get => dictionary___Source_Language_;
        private set => SetProperty(ref dictionary___Source_Language_, value);
    }
    // Dictionary_-_Target_.._Language_
    private string dictionary___Target_Language_ = default!;
    /// <summary>
    /// Mirrors the source-language pair above, with Target in place of Source. The two must keep
    /// separate fields, or assigning one would overwrite the other.
    /// </summary>
    public string Dictionary___Target_Language_
    {
        get => dictionary___Target_Language_;
        private set => SetProperty(ref dictionary___Target_Language_, value);
    }
    // Delete_this_glossary_
    private string delete_this_glossary_ = default!;
    public string Delete_this_glossary_
    {
        get => delete_this_glossary_;
        private set => SetProperty(ref delete_this_glossary_, value);
    }
    // Deletion_cannot_be_undone._All_terminology,_corrections,_and_dic_
    private string deletion_cannot_be_undone__All_terminology__corrections__and_dic_ = default!;
    /// <summary>
    /// A period inside the text is replaced, not dropped: undone._All becomes undone__All, and the
    /// comma after terminology becomes an underscore as well.
    /// </summary>
    public string Deletion_cannot_be_undone__All_terminology__corrections__and_dic_
    {
        get => deletion_cannot_be_undone__All_terminology__corrections__and_dic_;
        private set => SetProperty(ref deletion_cannot_be_undone__All_terminology__corrections__and_dic_, value);
    }
    // Create_Glossary_
    private string create_Glossary_ = default!;
    public string Create_Glossary_
    {
        get => create_Glossary_;
        private set => SetProperty(ref create_Glossary_, value);
    }
    // Edit_Glossary_
    private string edit_Glossary_ = default!;
    public string Edit_Glossary_
    {
        get => edit_Glossary_;
        private set => SetProperty(ref edit_Glossary_, value);
    }
    // New_Glossary_
    private string new_Glossary_ = default!;
    public string New_Glossary_
    {
        get => new_Glossary_;
        private set => SetProperty(ref new_Glossary_, value);
    }
    // Translation_Dictionary_
    private string translation_Dictionary_ = default!;
    public string Translation_Dictionary_
    {
        get => translation_Dictionary_;
        private set => SetProperty(ref translation_Dictionary_, value);
    }
    // Language_
    private string language_ = default!;
    public string Language_
    {
        get => language_;
        private set => SetProperty(ref language_, value);
    }
    // Terminology_
    private string terminology_ = default!;
    public string Terminology_
    {
        get => terminology_;
        private set => SetProperty(ref terminology_, value);
    }
    // Search_
    private string search_ = default!;
    public string Search_
    {
        get => search_;
        private set => SetProperty(ref search_, value);
    }
    // Case_sensitive._Takes_effect_only_when_the_letter_case_matches_e_
    private string case_sensitive__Takes_effect_only_when_the_letter_case_matches_e_ = default!;
    /// <summary>
    /// The period after sensitive becomes an underscore, giving Case_sensitive__Takes, unlike a
    /// period at the very end of a text, which is dropped.
    /// </summary>
    public string Case_sensitive__Takes_effect_only_when_the_letter_case_matches_e_
    {
        get => case_sensitive__Takes_effect_only_when_the_letter_case_matches_e_;
        private set => SetProperty(ref case_sensitive__Takes_effect_only_when_the_letter_case_matches_e_, value);
    }
    // Case_Sensitive_
    private string case_Sensitive_ = default!;
    /// <summary>
    /// Case_Sensitive_ differs from Case_sensitive__Takes_… in the case of its S. Because C#
    /// identifiers are case-sensitive, the two pairs never resolve to the same member or share a
    /// field.
    /// </summary>
    public string Case_Sensitive_
    {
        get => case_Sensitive_;
        private set => SetProperty(ref case_Sensitive_, value);
    }
    // Save_
    private string save_ = default!;
    public string Save_
    {
        get => save_;
        private set => SetProperty(ref save_, value);
    }
    // Wrong_Word_
    private string wrong_Word_ = default!;
    public string Wrong_Word_
    {
        get => wrong_Word_;
        private set => SetProperty(ref wrong_Word_, value);
    }
    // Correct_Word_
    private string correct_Word_ = default!;
    public string Correct_Word_
    {
        get => correct_Word_;
        private set => SetProperty(ref correct_Word_, value);
    }
    // A_a_
    private string a_a_ = default!;
    /// <summary>
    /// A_a_ is spelled exactly as its comment. Its field a_a_ follows the same first-character rule
    /// as the other pairs.
    /// </summary>
    public string A_a_
    {
        get => a_a_;
        private set => SetProperty(ref a_a_, value);
    }
    // Select_Language_
    private string select_Language_ = default!;
    public string Select_Language_
    {
        get => select_Language_;
        private set => SetProperty(ref select_Language_, value);
    }
    // Add_Row_Above_
    private string add_Row_Above_ = default!;
    public string Add_Row_Above_
    {
        get => add_Row_Above_;
        private set => SetProperty(ref add_Row_Above_, value);
    }
    // Add_Row_Below_
    private string add_Row_Below_ = default!;
    public string Add_Row_Below_
    {
        get => add_Row_Below_;
        private set => SetProperty(ref add_Row_Below_, value);
    }
    // Delete_Row_
    private string delete_Row_ = default!;
    public string Delete_Row_
    {
        get => delete_Row_;
        private set => SetProperty(ref delete_Row_, value);
    }
    // Clear_Contents_
    private string clear_Contents_ = default!;
    public string Clear_Contents_
    {
        get => clear_Contents_;
        private set => SetProperty(ref clear_Contents_, value);
    }
    // No_language_selected._Please_choose_a_language_to_continue_.
    private string no_language_selected__Please_choose_a_language_to_continue_ = default!;
    /// <summary>
    /// Inside the text the period becomes an underscore, as in selected__Please, while the closing
    /// period after continue_ is dropped.
    /// </summary>
    public string No_language_selected__Please_choose_a_language_to_continue_
    {
        get => no_language_selected__Please_choose_a_language_to_continue_;
        private set => SetProperty(ref no_language_selected__Please_choose_a_language_to_continue_, value);
    }
    // Glossary_Configuration_&_Upgrade_
    private string glossary_Configuration___Upgrade_ = default!;
    /// <summary>
    /// The ampersand is replaced by an underscore, so Configuration_&amp;_Upgrade_ becomes
    /// Configuration___Upgrade_, three underscores in a row.
    /// </summary>
    public string Glossary_Configuration___Upgrade_
    {
        get => glossary_Configuration___Upgrade_;
        private set => SetProperty(ref glossary_Configuration___Upgrade_, value);
    }
    // Legacy_glossary_data_has_been_detected_in_your_current_task_.
    private string legacy_glossary_data_has_been_detected_in_your_current_task_ = default!;
    /// <summary>
    /// Only the comment's closing period is dropped; the rest of the identifier matches its
    /// comment.
    /// </summary>
    public string Legacy_glossary_data_has_been_detected_in_your_current_task_
    {
        get => legacy_glossary_data_has_been_detected_in_your_current_task_;
        private set => SetProperty(ref legacy_glossary_data_has_been_detected_in_your_current_task_, value);
    }
    // Please_configure_and_upgrade_to_the_new_glossary_format_to_ensur_
    private string please_configure_and_upgrade_to_the_new_glossary_format_to_ensur_ = default!;
    public string Please_configure_and_upgrade_to_the_new_glossary_format_to_ensur_
    {
        get => please_configure_and_upgrade_to_the_new_glossary_format_to_ensur_;
        private set => SetProperty(ref please_configure_and_upgrade_to_the_new_glossary_format_to_ensur_, value);
    }
    // Glossary_Name_
    private string glossary_Name_ = default!;
    public string Glossary_Name_
    {
        get => glossary_Name_;
        private set => SetProperty(ref glossary_Name_, value);
    }
    // Default_Glossary_
    private string default_Glossary_ = default!;
    public string Default_Glossary_
    {
        get => default_Glossary_;
        private set => SetProperty(ref default_Glossary_, value);
    }
    // Upgrade_
    private string upgrade_ = default!;
    public string Upgrade_
    {
        get => upgrade_;
        private set => SetProperty(ref upgrade_, value);
    }
    // Summary_Templates_
    private string summary_Templates_ = default!;
    public string Summary_Templates_
    {
        get => summary_Templates_;
        private set => SetProperty(ref summary_Templates_, value);
    }
    // System_Templates_
    private string system_Templates_ = default!;
    public string System_Templates_
    {
        get => system_Templates_;
        private set => SetProperty(ref system_Templates_, value);
    }
    // System_templates_description_
    private string system_templates_description_ = default!;
    /// <summary>
    /// System_templates_description_ and System_Templates_ differ in the case of their second t and
    /// in length. Each keeps its own field, so neither setter affects the other.
    /// </summary>
    public string System_templates_description_
    {
        get => system_templates_description_;
        private set => SetProperty(ref system_templates_description_, value);
    }
    // My_Templates_
    private string my_Templates_ = default!;
    public string My_Templates_
    {
        get => my_Templates_;
        private set => SetProperty(ref my_Templates_, value);
    }
    // My_templates_description_
    private string my_templates_description_ = default!;
    public string My_templates_description_
    {
        get => my_templates_description_;
        private set => SetProperty(ref my_templates_description_, value);
    }
    // Template_manager_tree_right_click_disable_
    private string template_manager_tree_right_click_disable_ = default!;
    /// <summary>
    /// This property forms a pair with Template_manager_tree_right_click_enable_ below. They are
    /// independent properties with separate fields, and assigning one leaves the other as it was.
    /// </summary>
    public string Template_manager_tree_right_click_disable_
    {
        get => template_manager_tree_right_click_disable_;
        private set => SetProperty(ref template_manager_tree_right_click_disable_, value);
    }
    // Template_manager_tree_right_click_enable_
    private string template_manager_tree_right_click_enable_ = default!;
    public string Template_manager_tree_right_click_enable_
    {
        get => template_manager_tree_right_click_enable_;
        private set => SetProperty(ref template_manager_tree_right_click_enable_, value);
    }
    // Folder_Name_
    private string folder_Name_ = default!;
    public string Folder_Name_
    {
        get => folder_Name_;
        private set => SetProperty(ref folder_Name_, value);
    }
    // Disable_this_folder_
    private string disable_this_folder_ = default!;
    public string Disable_this_folder_
    {
        get => disable_this_folder_;
        private set => SetProperty(ref disable_this_folder_, value);
    }
    // Template_Name_
    private string template_Name_ = default!;
    public string Template_Name_
    {
        get => template_Name_;
        private set => SetProperty(ref template_Name_, value);
    }
    // Template_Content_
    private string template_Content_ = default!;
    public string Template_Content_
    {
        // This getter also returns null until assigned, so code that concatenates or measures
        // Template_Content_ must not run before the assignment.
        get => template_Content_;
        private set => SetProperty(ref template_Content_, value);
    }
    // Preview_
    private string preview_ = default!;
    public string Preview_
    {
        get => preview_;
        private set => SetProperty(ref preview_, value);
    }
    // Disable_this_template_
    private string disable_this_template_ = default!;
    public string Disable_this_template_
    {
        get => disable_this_template_;
        private set => SetProperty(ref disable_this_template_, value);
    }
    // Template_content_writing_instructions_
    private string template_content_writing_instructions_ = default!;
    public string Template_content_writing_instructions_
    {
        get => template_content_writing_instructions_;
        private set => SetProperty(ref template_content_writing_instructions_, value);
    }
    // Enter_template_name_
    private string enter_template_name_ = default!;
    public string Enter_template_name_
    {
        get => enter_template_name_;
        private set => SetProperty(ref enter_template_name_, value);
    }
    // Edit_template_content_with_Markdown_
    private string edit_template_content_with_Markdown_ = default!;
    public string Edit_template_content_with_Markdown_
    {
        get => edit_template_content_with_Markdown_;
        private set => SetProperty(ref edit_template_content_with_Markdown_, value);
    }
    // Folder_
    private string folder_ = default!;
    public string Folder_
    {
        get => folder_;
        private set => SetProperty(ref folder_, value);
    }
    // Template_
    private string template_ = default!;
    public string Template_
    {
        get => template_;
        private set => SetProperty(ref template_, value);
    }
    // Default_Template_
    private string default_Template_ = default!;
    public string Default_Template_
    {
        get => default_Template_;
        private set => SetProperty(ref default_Template_, value);
    }
    // Create_Template_from_Existing_Summary_
    private string create_Template_from_Existing_Summary_ = default!;
    public string Create_Template_from_Existing_Summary_
    {
        get => create_Template_from_Existing_Summary_;
        private set => SetProperty(ref create_Template_from_Existing_Summary_, value);
    }
    // Create_Template_from_Summary_File_
    private string create_Template_from_Summary_File_ = default!;
    public string Create_Template_from_Summary_File_
    {
        get => create_Template_from_Summary_File_;
        private set => SetProperty(ref create_Template_from_Summary_File_, value);
    }
    // Cannot_Upload_Encrypted_PDF_
    private string cannot_Upload_Encrypted_PDF_ = default!;
    public string Cannot_Upload_Encrypted_PDF_
    {
        get => cannot_Upload_Encrypted_PDF_;
        private set => SetProperty(ref cannot_Upload_Encrypted_PDF_, value);
    }
    // This_PDF_is_encrypted_and_can’t_be_analyzed._Remove_the_encrypti_
    private string this_PDF_is_encrypted_and_can_t_be_analyzed__Remove_the_encrypti_ = default!;
    /// <summary>
    /// Two replacements apply here: the typographic apostrophe in can’t becomes an underscore,
    /// giving can_t, and analyzed._Remove becomes analyzed__Remove.
    /// </summary>
    public string This_PDF_is_encrypted_and_can_t_be_analyzed__Remove_the_encrypti_
    {
        get => this_PDF_is_encrypted_and_can_t_be_analyzed__Remove_the_encrypti_;
        private set => SetProperty(ref this_PDF_is_encrypted_and_can_t_be_analyzed__Remove_the_encrypti_, value);
    }
    // Create_Template_from_Record_
    private string create_Template_from_Record_ = default!;
    public string Create_Template_from_Record_
    {
        get => create_Template_from_Record_;
        private set => SetProperty(ref create_Template_from_Record_, value);
    }
    // Paste_a_past_meeting_or_interview_record_,_and_the_system_will_an_
    private string paste_a_past_meeting_or_interview_record__and_the_system_will_an_ = default!;
    /// <summary>
    /// The comma set off by underscores, record_,_and, collapses to record__and in both names.
    /// </summary>
    public string Paste_a_past_meeting_or_interview_record__and_the_system_will_an_
    {
        get => paste_a_past_meeting_or_interview_record__and_the_system_will_an_;
        private set => SetProperty(ref paste_a_past_meeting_or_interview_record__and_the_system_will_an_, value);
    }
    // Record_Content_
    private string record_Content_ = default!;
    public string Record_Content_
    {
        get => record_Content_;
        private set => SetProperty(ref record_Content_, value);
    }
    // Paste_all_or_part_of_the_record_content_
    private string paste_all_or_part_of_the_record_content_ = default!;
    public string Paste_all_or_part_of_the_record_content_
    {
        get => paste_all_or_part_of_the_record_content_;
        private set => SetProperty(ref paste_all_or_part_of_the_record_content_, value);
    }
    // Generate_
    private string generate_ = default!;
    public string Generate_
    {
        get => generate_;
        private set => SetProperty(ref generate_, value);
    }
    // Analyzing_content_and_generating_template_…_
    private string analyzing_content_and_generating_template___ = default!;
    /// <summary>
    /// Here the ellipsis is replaced rather than dropped: template_…_ ends as template___, three
    /// underscores, unlike the ellipses that vanish from the high-usage and transcription-task
    /// names above.
    /// </summary>
    public string Analyzing_content_and_generating_template___
    {
        get => analyzing_content_and_generating_template___;
        private set => SetProperty(ref analyzing_content_and_generating_template___, value);
    }
    // You_can_adjust_the_name_and_content_after_it’s_generated_
    private string you_can_adjust_the_name_and_content_after_it_s_generated_ = default!;
    /// <summary>
    /// The apostrophe in it’s becomes an underscore, so both names read it_s_generated_.
    /// </summary>
    public string You_can_adjust_the_name_and_content_after_it_s_generated_
    {
        get => you_can_adjust_the_name_and_content_after_it_s_generated_;
        private set => SetProperty(ref you_can_adjust_the_name_and_content_after_it_s_generated_, value);
    }
    // Save_to_My_Templates_
    private string save_to_My_Templates_ = default!;
    public string Save_to_My_Templates_
    {
        get => save_to_My_Templates_;
        private set => SetProperty(ref save_to_My_Templates_, value);
    }
    // This_default_system_template_will_be_saved_as_a_new_template_in_
    private string this_default_system_template_will_be_saved_as_a_new_template_in_ = default!;
    public string This_default_system_template_will_be_saved_as_a_new_template_in_
    {
        get => this_default_system_template_will_be_saved_as_a_new_template_in_;
        private set => SetProperty(ref this_default_system_template_will_be_saved_as_a_new_template_in_, value);
    }
    // Unsaved_Changes_
    private string unsaved_Changes_ = default!;
    public string Unsaved_Changes_
    {
        get => unsaved_Changes_;
        private set => SetProperty(ref unsaved_Changes_, value);
    }
    // Do_you_want_to_save_your_changes_
    private string do_you_want_to_save_your_changes_ = default!;
    public string Do_you_want_to_save_your_changes_
    {
        get => do_you_want_to_save_your_changes_;
        private set => SetProperty(ref do_you_want_to_save_your_changes_, value);
    }
    // Delete_selected_items_
    private string delete_selected_items_ = default!;
    public string Delete_selected_items_
    {
        get => delete_selected_items_;
        private set => SetProperty(ref delete_selected_items_, value);
    }
    // Are_you_sure_you_want_to_delete_the_selected_items?_This_action_
    private string are_you_sure_you_want_to_delete_the_selected_items__This_action_ = default!;
    /// <summary>
    /// A question mark inside the text becomes an underscore: items?_This turns into items__This.
    /// </summary>
    public string Are_you_sure_you_want_to_delete_the_selected_items__This_action_
    {
        get => are_you_sure_you_want_to_delete_the_selected_items__This_action_;
        private set => SetProperty(ref are_you_sure_you_want_to_delete_the_selected_items__This_action_, value);
    }
    // All_templates_and_subfolders_in_the_selected_folder_will_also_be_
    private string all_templates_and_subfolders_in_the_selected_folder_will_also_be_ = default!;
    public string All_templates_and_subfolders_in_the_selected_folder_will_also_be_
    {
        get => all_templates_and_subfolders_in_the_selected_folder_will_also_be_;
        private set => SetProperty(ref all_templates_and_subfolders_in_the_selected_folder_will_also_be_, value);
    }
    // Don’t_Save_
    private string don_t_Save_ = default!;
    /// <summary>
    /// Don’t becomes Don_t, with the typographic apostrophe replaced by an underscore, and the
    /// backing field is don_t_Save_.
    /// </summary>
    public string Don_t_Save_
    {
        get => don_t_Save_;
        private set => SetProperty(ref don_t_Save_, value);
    }
    // Untitled_Folder_
    private string untitled_Folder_ = default!;
    public string Untitled_Folder_
    {
        get => untitled_Folder_;
        private set => SetProperty(ref untitled_Folder_, value);
    }
    // Untitled_Template_
    private string untitled_Template_ = default!;
    public string Untitled_Template_
    {
        get => untitled_Template_;
        private set => SetProperty(ref untitled_Template_, value);
    }
    // Blank_template_preset_content_
    private string blank_template_preset_content_ = default!;
    public string Blank_template_preset_content_
    {
        get => blank_template_preset_content_;
        private set => SetProperty(ref blank_template_preset_content_, value);
    }
    // Multiple_selections_of_information_from_the_right_side_of_the_tree_view_
    private string multiple_selections_of_information_from_the_right_side_of_the_tree_view_ = default!;
    public string Multiple_selections_of_information_from_the_right_side_of_the_tree_view_
    {
        get => multiple_selections_of_information_from_the_right_side_of_the_tree_view_;
        private set => SetProperty(ref multiple_selections_of_information_from_the_right_side_of_the_tree_view_, value);
    }
    // Real-time_transcription_of_speech_to_text_with_translation,_and_
    private string real_time_transcription_of_speech_to_text_with_translation__and_ = default!;
    /// <summary>
    /// Two rules combine here: real-time turns its hyphen into an underscore, and translation,_and
    /// becomes translation__and.
    /// </summary>
    public string Real_time_transcription_of_speech_to_text_with_translation__and_
    {
        get => real_time_transcription_of_speech_to_text_with_translation__and_;
        private set => SetProperty(ref real_time_transcription_of_speech_to_text_with_translation__and_, value);
    }
    // Voice_Recording_
    private string voice_Recording_ = default!;
    public string Voice_Recording_
    {
        get => voice_Recording_;
        private set => SetProperty(ref voice_Recording_, value);
    }
    // File_Import_
    private string file_Import_ = default!;
    public string File_Import_
    {
        get => file_Import_;
        private set => SetProperty(ref file_Import_, value);
    }
    // Tools_
    private string tools_ = default!;
    public string Tools_
    {
        get => tools_;
        private set => SetProperty(ref tools_, value);
    }
    // Presets_
    private string presets_ = default!;
    public string Presets_
    {
        get => presets_;
        private set => SetProperty(ref presets_, value);
    }
    // Presets_allow_you_to_easily_create_customized_transcription_sett_
    private string presets_allow_you_to_easily_create_customized_transcription_sett_ = default!;
    public string Presets_allow_you_to_easily_create_customized_transcription_sett_
    {
        get => presets_allow_you_to_easily_create_customized_transcription_sett_;
        private set => SetProperty(ref presets_allow_you_to_easily_create_customized_transcription_sett_, value);
    }
    // What_is_a_preset?_
    private string what_is_a_preset_ = default!;
    /// <summary>
    /// A trailing question mark is dropped, so What_is_a_preset?_ becomes What_is_a_preset_,
    /// whereas a question mark inside the text, as in the delete confirmation, becomes an
    /// underscore.
    /// </summary>
    public string What_is_a_preset_
    {
        get => what_is_a_preset_;
        private set => SetProperty(ref what_is_a_preset_, value);
    }
    // A_preset_is_a_predefined_set_of_settings_tailored_for_transcript_
    private string a_preset_is_a_predefined_set_of_settings_tailored_for_transcript_ = default!;
    public string A_preset_is_a_predefined_set_of_settings_tailored_for_transcript_
    {
        get => a_preset_is_a_predefined_set_of_settings_tailored_for_transcript_;
        private set => SetProperty(ref a_preset_is_a_predefined_set_of_settings_tailored_for_transcript_, value);
    }
    // Benefits_of_presets_
    private string benefits_of_presets_ = default!;
    public string Benefits_of_presets_
    {
        get => benefits_of_presets_;
        private set => SetProperty(ref benefits_of_presets_, value);
    }
    // Quick_start_,_time-saving_and_efficient_
    private string quick_start__time_saving_and_efficient_ = default!;
    /// <summary>
    /// The comma run _,_ collapses to two underscores and time-saving loses its hyphen, giving
    /// Quick_start__time_saving_.
    /// </summary>
    public string Quick_start__time_saving_and_efficient_
    {
        get => quick_start__time_saving_and_efficient_;
        private set => SetProperty(ref quick_start__time_saving_and_efficient_, value);
    }
    // Predefined_combinations_allow_users_to_start_transcription_with_
    private string predefined_combinations_allow_users_to_start_transcription_with_ = default!;
    public string Predefined_combinations_allow_users_to_start_transcription_with_
    {
        get => predefined_combinations_allow_users_to_start_transcription_with_;
        private set => SetProperty(ref predefined_combinations_allow_users_to_start_transcription_with_, value);
    }
    // Built-in_examples,_easy_to_use_
    private string built_in_examples__easy_to_use_ = default!;
    /// <summary>
    /// Built-in becomes Built_in, and examples,_easy becomes examples__easy.
    /// </summary>
    public string Built_in_examples__easy_to_use_
    {
        get => built_in_examples__easy_to_use_;
        private set => SetProperty(ref built_in_examples__easy_to_use_, value);
    }
    // Provides_preset_examples_for_common_scenarios,_such_as_meetings_
    private string provides_preset_examples_for_common_scenarios__such_as_meetings_ = default!;
    public string Provides_preset_examples_for_common_scenarios__such_as_meetings_
    {
        get => provides_preset_examples_for_common_scenarios__such_as_meetings_;
        private set => SetProperty(ref provides_preset_examples_for_common_scenarios__such_as_meetings_, value);
    }
    // Flexible_customization,_meeting_personalized_needs_
    private string flexible_customization__meeting_personalized_needs_ = default!;
    public string Flexible_customization__meeting_personalized_needs_
    {
        get => flexible_customization__meeting_personalized_needs_;
        private set => SetProperty(ref flexible_customization__meeting_personalized_needs_, value);
    }
    // Supports_creating_custom_presets,_such_as_selecting_languages,_e_
    private string supports_creating_custom_presets__such_as_selecting_languages__e_ = default!;
    /// <summary>
    /// Each comma is replaced, so presets,_such becomes presets__such and languages,_e becomes
    /// languages__e at the end of the name.
    /// </summary>
    public string Supports_creating_custom_presets__such_as_selecting_languages__e_
    {
        get => supports_creating_custom_presets__such_as_selecting_languages__e_;
        private set => SetProperty(ref supports_creating_custom_presets__such_as_selecting_languages__e_, value);
    }
    // Multi-scenario_adaptation,_easy_switching_
    private string multi_scenario_adaptation__easy_switching_ = default!;
    /// <summary>
    /// Multi-scenario loses its hyphen, and adaptation,_easy gains a second underscore where the
    /// comma stood.
    /// </summary>
    public string Multi_scenario_adaptation__easy_switching_
    {
        get => multi_scenario_adaptation__easy_switching_;
        private set => SetProperty(ref multi_scenario_adaptation__easy_switching_, value);
    }
    // Whether_for_meeting_notes,_lecture_records,_or_multilingual_comm_
    private string whether_for_meeting_notes__lecture_records__or_multilingual_comm_ = default!;
    /// <summary>
    /// Both commas become underscores: notes,_lecture_records,_or turns into
    /// notes__lecture_records__or.
    /// </summary>
    public string Whether_for_meeting_notes__lecture_records__or_multilingual_comm_
    {
        get => whether_for_meeting_notes__lecture_records__or_multilingual_comm_;
        private set => SetProperty(ref whether_for_meeting_notes__lecture_records__or_multilingual_comm_, value);
    }
    // PelbenorCam_4K_Meeting_
    private string pelbenorCam_4K_Meeting_ = default!;
    public string PelbenorCam_4K_Meeting_
    {
        get => pelbenorCam_4K_Meeting_;
        private set => SetProperty(ref pelbenorCam_4K_Meeting_, value);
    }
    // TRANSCRIBER_Meeting_
    private string tRANSCRIBER_Meeting_ = default!;
    /// <summary>
    /// Only the first character is lowered, so TRANSCRIBER_Meeting_ is backed by
    /// tRANSCRIBER_Meeting_, not by an all-lowercase field.
    /// </summary>
    public string TRANSCRIBER_Meeting_
    {
        get => tRANSCRIBER_Meeting_;
        private set => SetProperty(ref tRANSCRIBER_Meeting_, value);
    }
    // Online_Bilingual_Meeting_
    private string online_Bilingual_Meeting_ = default!;
    public string Online_Bilingual_Meeting_
    {
        get => online_Bilingual_Meeting_;
        private set => SetProperty(ref online_Bilingual_Meeting_, value);
    }
    // Bilingual_Secretary_
    private string bilingual_Secretary_ = default!;
    public string Bilingual_Secretary_
    {
        get => bilingual_Secretary_;
        private set => SetProperty(ref bilingual_Secretary_, value);
    }
    // Speech_Interpretation_
    private string speech_Interpretation_ = default!;
    public string Speech_Interpretation_
    {
        get => speech_Interpretation_;
        private set => SetProperty(ref speech_Interpretation_, value);
    }
    // Conference_Translation_and_Subtitles_
    private string conference_Translation_and_Subtitles_ = default!;
    public string Conference_Translation_and_Subtitles_
    {
        get => conference_Translation_and_Subtitles_;
        private set => SetProperty(ref conference_Translation_and_Subtitles_, value);
    }
    // Lecture_Notes_
    private string lecture_Notes_ = default!;
    public string Lecture_Notes_
    {
        get => lecture_Notes_;
        private set => SetProperty(ref lecture_Notes_, value);
    }
    // Play_Translation_
    private string play_Translation_ = default!;
    public string Play_Translation_
    {
        get => play_Translation_;
        private set => SetProperty(ref play_Translation_, value);
    }
    // The_selected_translation_language_does_not_support_voice_playbac_
    private string the_selected_translation_language_does_not_support_voice_playbac_ = default!;
    public string The_selected_translation_language_does_not_support_voice_playbac_
    {
        get => the_selected_translation_language_does_not_support_voice_playbac_;
        private set => SetProperty(ref the_selected_translation_language_does_not_support_voice_playbac_, value);
    }
    // Floating_Subtitle_Window_
    private string floating_Subtitle_Window_ = default!;
    public string Floating_Subtitle_Window_
    {
        get => floating_Subtitle_Window_;
        private set => SetProperty(ref floating_Subtitle_Window_, value);
    }
    // New_Profile_
    private string new_Profile_ = default!;
    public string New_Profile_
    {
        get => new_Profile_;
        private set => SetProperty(ref new_Profile_, value);
    }
    // Unable_to_Use_This_Profile_for_Transcription_
    private string unable_to_Use_This_Profile_for_Transcription_ = default!;
    public string Unable_to_Use_This_Profile_for_Transcription_
    {
        get => unable_to_Use_This_Profile_for_Transcription_;
        private set => SetProperty(ref unable_to_Use_This_Profile_for_Transcription_, value);
    }
    // Due_to_changes_in_your_subscription_plan,_you_no_longer_have_acc_
    private string due_to_changes_in_your_subscription_plan__you_no_longer_have_acc_ = default!;
    /// <summary>
    /// The comma in plan,_you is replaced, so both field and property contain plan__you.
    /// </summary>
    public string Due_to_changes_in_your_subscription_plan__you_no_longer_have_acc_
    {
        get => due_to_changes_in_your_subscription_plan__you_no_longer_have_acc_;
        private set => SetProperty(ref due_to_changes_in_your_subscription_plan__you_no_longer_have_acc_, value);
    }
    // Bilingual_Recognition_
    private string bilingual_Recognition_ = default!;
    public string Bilingual_Recognition_
    {
        get => bilingual_Recognition_;
        private set => SetProperty(ref bilingual_Recognition_, value);
    }
    // AI_Real_Time_Interpretation_
    private string aI_Real_Time_Interpretation_ = default!;
    public string AI_Real_Time_Interpretation_
    {
        get => aI_Real_Time_Interpretation_;
        // This is the last pair. A new string added after it needs its own field, a property whose
        // name differs only in the first character, and a setter that passes that same field to
        // SetProperty.
        private set => SetProperty(ref aI_Real_Time_Interpretation_, value);
    }
}
