/*
 * Holds one batch of the localized interface texts as string properties of the shared
 * LanguageHelper. Each getter returns its backing field, and each private setter passes that field
 * by reference, with the new text, to SetProperty. In the CommunityToolkit.Mvvm pattern that this
 * file imports, SetProperty stores the value only when it differs and then raises a
 * property-change notification under the property's own name. Views bound to these properties
 * therefore redraw when the class assigns new text. Outside code can only read them, every write
 * has to come from LanguageHelper itself, and no property depends on another, so they can be
 * assigned in any order.
 */
using Microsoft.UI.Xaml;

using CommunityToolkit.Mvvm.ComponentModel;

using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.Languages;

/// <summary>
/// Provides localization ("i18n" and "L10n") helper methods.
/// </summary>
public partial class LanguageHelper : LocalizationHelperBase
{
    /// <summary>
    /// Every property below follows this pattern. SetProperty compares the current field with value
    /// using default string equality, which is ordinal and case-sensitive. Assigning "Export" while
    /// the field already holds "Export" returns without notifying, but "export" counts as a change.
    /// The name sent with the notification is taken from the calling setter, which here is
    /// Auto_Export_.
    /// </summary>
    public string Auto_Export_ { get => auto_Export_; private set => SetProperty(ref auto_Export_, value); }
    /// <summary>
    /// This property and Auto_Export_ above differ in case and wording, yet they are separate
    /// members with separate backing fields. C# is case-sensitive, so code and bindings must use
    /// the exact name, trailing underscore included, to reach the intended text.
    /// </summary>
    public string Auto_export_files_ { get => auto_export_files_; private set => SetProperty(ref auto_export_files_, value); }
    public string Choose_Folder_ { get => choose_Folder_; private set => SetProperty(ref choose_Folder_, value); }
    /// <summary>
    /// The getter never substitutes a default. Until the class assigns this property, it returns
    /// whatever its backing field was initialised with. A null assignment is stored and announced
    /// like any other value.
    /// </summary>
    public string No_folder_selected_ { get => no_folder_selected_; private set => SetProperty(ref no_folder_selected_, value); }
    public string Filename_Format_ { get => filename_Format_; private set => SetProperty(ref filename_Format_, value); }
    public string Timestamp_ { get => timestamp_; private set => SetProperty(ref timestamp_, value); }
    public string Choose_which_file_formats_to_export_for_each_type_of_media_below_ { get => choose_which_file_formats_to_export_for_each_type_of_media_below_; private set => SetProperty(ref choose_which_file_formats_to_export_for_each_type_of_media_below_, value); }
    public string Audio_ { get => audio_; private set => SetProperty(ref audio_, value); }
    public string Choose_a_folder_to_enable_auto_export_ { get => choose_a_folder_to_enable_auto_export_; private set => SetProperty(ref choose_a_folder_to_enable_auto_export_, value); }
    public string Choose_a_folder_for_auto_exported_files_ { get => choose_a_folder_for_auto_exported_files_; private set => SetProperty(ref choose_a_folder_for_auto_exported_files_, value); }
    /// <summary>
    /// This property and the shorter Can_t_access__choose_it_again_ on the next line hold separate
    /// texts. Assigning one never updates the other, so a view that shows both needs both of them
    /// assigned.
    /// </summary>
    public string Can_t_access_the_export_folder__choose_it_again_ { get => can_t_access_the_export_folder__choose_it_again_; private set => SetProperty(ref can_t_access_the_export_folder__choose_it_again_, value); }
    public string Can_t_access__choose_it_again_ { get => can_t_access__choose_it_again_; private set => SetProperty(ref can_t_access__choose_it_again_, value); }
    public string Destination_Path_ { get => destination_Path_; private set => SetProperty(ref destination_Path_, value); }
    public string Select_Folder_ { get => select_Folder_; private set => SetProperty(ref select_Folder_, value); }
    /// <summary>
    /// Each of the tier properties from here through Azure_OpenAI_Lite_ owns one field. The setter
    /// does no checking of its own, so whatever string the class assigns is stored and pushed to
    /// bindings unchanged.
    /// </summary>
    public string OpenAI_Advanced_ { get => openAI_Advanced_; private set => SetProperty(ref openAI_Advanced_, value); }
    public string OpenAI_Medium_ { get => openAI_Medium_; private set => SetProperty(ref openAI_Medium_, value); }
    public string OpenAI_Lite_ { get => openAI_Lite_; private set => SetProperty(ref openAI_Lite_, value); }
    public string Azure_OpenAI_Advanced_ { get => azure_OpenAI_Advanced_; private set => SetProperty(ref azure_OpenAI_Advanced_, value); }
    public string Azure_OpenAI_Medium_ { get => azure_OpenAI_Medium_; private set => SetProperty(ref azure_OpenAI_Medium_, value); }
    public string Azure_OpenAI_Lite_ { get => azure_OpenAI_Lite_; private set => SetProperty(ref azure_OpenAI_Lite_, value); }
    public string Buddhist_4o_ { get => buddhist_4o_; private set => SetProperty(ref buddhist_4o_, value); }
    public string Speech_to_Text_Model_ { get => speech_to_Text_Model_; private set => SetProperty(ref speech_to_Text_Model_, value); }
    public string Standard_ { get => standard_; private set => SetProperty(ref standard_, value); }
    /// <summary>
    /// IxdeniaCustomStt1 through IxdeniaCustomStt4 drop the trailing underscore used elsewhere, but
    /// the mechanism is the same. The backing field is the property name with its first letter
    /// lowered, ixdeniaCustomStt1 here, and the notified name is IxdeniaCustomStt1 exactly.
    /// </summary>
    public string IxdeniaCustomStt1 { get => ixdeniaCustomStt1; private set => SetProperty(ref ixdeniaCustomStt1, value); }
    public string IxdeniaCustomStt2 { get => ixdeniaCustomStt2; private set => SetProperty(ref ixdeniaCustomStt2, value); }
    public string IxdeniaCustomStt3 { get => ixdeniaCustomStt3; private set => SetProperty(ref ixdeniaCustomStt3, value); }
    public string IxdeniaCustomStt4 { get => ixdeniaCustomStt4; private set => SetProperty(ref ixdeniaCustomStt4, value); }
    public string Custom_Translation_Model_ { get => custom_Translation_Model_; private set => SetProperty(ref custom_Translation_Model_, value); }
    public string Visual_Summary_ { get => visual_Summary_; private set => SetProperty(ref visual_Summary_, value); }
    /// <summary>
    /// The labels from File_Name_ to Type_ are plain reads, and nothing in a getter depends on
    /// which record is displayed. Every row or header bound to one of them shows the same text, and
    /// all of them update together when that text changes.
    /// </summary>
    public string File_Name_ { get => file_Name_; private set => SetProperty(ref file_Name_, value); }
    public string Duration_ { get => duration_; private set => SetProperty(ref duration_, value); }
    public string Created_ { get => created_; private set => SetProperty(ref created_, value); }
    public string Status_ { get => status_; private set => SetProperty(ref status_, value); }
    public string Elapsed_ { get => elapsed_; private set => SetProperty(ref elapsed_, value); }
    public string Source_Record_ { get => source_Record_; private set => SetProperty(ref source_Record_, value); }
    public string Type_ { get => type_; private set => SetProperty(ref type_, value); }
    /// <summary>
    /// The texts from Uploading_ through Processing_ are independent properties. When the class
    /// assigns several of them, each assignment raises its own notification; the group has no
    /// batched update.
    /// </summary>
    public string Uploading_ { get => uploading_; private set => SetProperty(ref uploading_, value); }
    public string Completed_ { get => completed_; private set => SetProperty(ref completed_, value); }
    public string Queued_ { get => queued_; private set => SetProperty(ref queued_, value); }
    public string Converting_ { get => converting_; private set => SetProperty(ref converting_, value); }
    public string Saving_ { get => saving_; private set => SetProperty(ref saving_, value); }
    public string Failed_ { get => failed_; private set => SetProperty(ref failed_, value); }
    public string Processing_ { get => processing_; private set => SetProperty(ref processing_, value); }
    public string Clear_Finished_ { get => clear_Finished_; private set => SetProperty(ref clear_Finished_, value); }
    public string Clear_finished_records_ { get => clear_finished_records_; private set => SetProperty(ref clear_finished_records_, value); }
    /// <summary>
    /// The getter returns the stored text unchanged and does no formatting. Any value combined with
    /// it has to be added by the code that reads it.
    /// </summary>
    public string Number_of_completed_and_failed_tasks_will_be_cleared_ { get => number_of_completed_and_failed_tasks_will_be_cleared_; private set => SetProperty(ref number_of_completed_and_failed_tasks_will_be_cleared_, value); }
    public string Clear_ { get => clear_; private set => SetProperty(ref clear_, value); }
    /// <summary>
    /// SetProperty raises its notification on whichever thread calls the setter, and WinUI bindings
    /// expect change notifications on the UI thread. Assignments to properties that views observe
    /// therefore belong on the UI thread.
    /// </summary>
    public string Number_of_in_progress_in_background_task_ { get => number_of_in_progress_in_background_task_; private set => SetProperty(ref number_of_in_progress_in_background_task_, value); }
    public string Number_of_total_in_background_task_ { get => number_of_total_in_background_task_; private set => SetProperty(ref number_of_total_in_background_task_, value); }
    public string View_Result_ { get => view_Result_; private set => SetProperty(ref view_Result_, value); }
    public string Display_Error_Message_ { get => display_Error_Message_; private set => SetProperty(ref display_Error_Message_, value); }
    public string Remove_ { get => remove_; private set => SetProperty(ref remove_, value); }
    public string View_Transcript_ { get => view_Transcript_; private set => SetProperty(ref view_Transcript_, value); }
    public string Delete_Selected_ { get => delete_Selected_; private set => SetProperty(ref delete_Selected_, value); }
    public string Create_Transcript_ { get => create_Transcript_; private set => SetProperty(ref create_Transcript_, value); }
    public string Restore_Transcript_ { get => restore_Transcript_; private set => SetProperty(ref restore_Transcript_, value); }
    public string Export_intermediate_audio_ { get => export_intermediate_audio_; private set => SetProperty(ref export_intermediate_audio_, value); }
    public string Export_Image_ { get => export_Image_; private set => SetProperty(ref export_Image_, value); }
    public string Export_Result_to_JSON_ { get => export_Result_to_JSON_; private set => SetProperty(ref export_Result_to_JSON_, value); }
    public string Display_Job_ID_ { get => display_Job_ID_; private set => SetProperty(ref display_Job_ID_, value); }
    public string Transcription_completed_ { get => transcription_completed_; private set => SetProperty(ref transcription_completed_, value); }
    /// <summary>
    /// The capital letters are part of the name as it stands. The backing field lowers only the
    /// first character, giving xXX_has_been_transcribed_, and the other XXX properties below follow
    /// the same rule.
    /// </summary>
    public string XXX_has_been_transcribed_ { get => xXX_has_been_transcribed_; private set => SetProperty(ref xXX_has_been_transcribed_, value); }
    public string Transcription_failed_ { get => transcription_failed_; private set => SetProperty(ref transcription_failed_, value); }
    public string XXX_failed_to_transcribe_ { get => xXX_failed_to_transcribe_; private set => SetProperty(ref xXX_failed_to_transcribe_, value); }
    public string Visual_summary_ready_ { get => visual_summary_ready_; private set => SetProperty(ref visual_summary_ready_, value); }
    public string This_visual_summary_for_XXX_is_ready_ { get => this_visual_summary_for_XXX_is_ready_; private set => SetProperty(ref this_visual_summary_for_XXX_is_ready_, value); }
    public string Visual_summary_failed_ { get => visual_summary_failed_; private set => SetProperty(ref visual_summary_failed_, value); }
    public string This_visual_summary_for_XXX_failed_ { get => this_visual_summary_for_XXX_failed_; private set => SetProperty(ref this_visual_summary_for_XXX_failed_, value); }
    public string View_Details_ { get => view_Details_; private set => SetProperty(ref view_Details_, value); }
    public string Source_record_not_found__the_visual_summary_could_not_be_saved_ { get => source_record_not_found__the_visual_summary_could_not_be_saved_; private set => SetProperty(ref source_record_not_found__the_visual_summary_could_not_be_saved_, value); }
    public string Duplicate_files_detected_ { get => duplicate_files_detected_; private set => SetProperty(ref duplicate_files_detected_, value); }
    public string Number_of_files_with_the_same_name_already_exist_in_the_background_tasks_ { get => number_of_files_with_the_same_name_already_exist_in_the_background_tasks_; private set => SetProperty(ref number_of_files_with_the_same_name_already_exist_in_the_background_tasks_, value); }
    public string Transcribe_them_again_ { get => transcribe_them_again_; private set => SetProperty(ref transcribe_them_again_, value); }
    public string Transcribe_All_ { get => transcribe_All_; private set => SetProperty(ref transcribe_All_, value); }
    public string Skip_Duplicates_ { get => skip_Duplicates_; private set => SetProperty(ref skip_Duplicates_, value); }
    public string No_background_transcription_tasks_ { get => no_background_transcription_tasks_; private set => SetProperty(ref no_background_transcription_tasks_, value); }
    /// <summary>
    /// Long names such as this one are cut short and end in an underscore, but they are still just
    /// identifiers. Renaming one changes the name sent with every notification, so each binding
    /// that uses it must be renamed at the same time.
    /// </summary>
    public string After_you_upload_audio_or_video__transcription_runs_in_the_backg_ { get => after_you_upload_audio_or_video__transcription_runs_in_the_backg_; private set => SetProperty(ref after_you_upload_audio_or_video__transcription_runs_in_the_backg_, value); }
    public string No_background_visual_summary_tasks_ { get => no_background_visual_summary_tasks_; private set => SetProperty(ref no_background_visual_summary_tasks_, value); }
    public string When_you_create_a_visual_summary__it_s_processed_in_the_backgrou_ { get => when_you_create_a_visual_summary__it_s_processed_in_the_backgrou_; private set => SetProperty(ref when_you_create_a_visual_summary__it_s_processed_in_the_backgrou_, value); }
    /// <summary>
    /// The license and account texts can also be written only from inside LanguageHelper. A page
    /// that wants different wording must use its own string rather than assign to these.
    /// </summary>
    public string License_ { get => license_; private set => SetProperty(ref license_, value); }
    public string License_Information_ { get => license_Information_; private set => SetProperty(ref license_Information_, value); }
    public string Current_Plan_ { get => current_Plan_; private set => SetProperty(ref current_Plan_, value); }
    /// <summary>
    /// This property and Subscription_ further down do not share storage. Each setter passes only
    /// its own field to SetProperty, which keeps every property's value and notification separate.
    /// </summary>
    public string Monthly_Subscription_ { get => monthly_Subscription_; private set => SetProperty(ref monthly_Subscription_, value); }
    public string Renewal_Date_ { get => renewal_Date_; private set => SetProperty(ref renewal_Date_, value); }
    public string License_Expiration_Date_ { get => license_Expiration_Date_; private set => SetProperty(ref license_Expiration_Date_, value); }
    public string Subscription_Expiration_Date_ { get => subscription_Expiration_Date_; private set => SetProperty(ref subscription_Expiration_Date_, value); }
    /// <summary>
    /// Expiry_date_, Expired_ and Expires_ are three distinct properties with separate fields. A
    /// misspelled path in a runtime {Binding} is not caught at compile time and simply shows
    /// nothing.
    /// </summary>
    public string Expiry_date_ { get => expiry_date_; private set => SetProperty(ref expiry_date_, value); }
    public string Expired_ { get => expired_; private set => SetProperty(ref expired_, value); }
    public string Extend_License_ { get => extend_License_; private set => SetProperty(ref extend_License_, value); }
    public string Plan_ { get => plan_; private set => SetProperty(ref plan_, value); }
    public string Hours_ { get => hours_; private set => SetProperty(ref hours_, value); }
    public string Credits_ { get => credits_; private set => SetProperty(ref credits_, value); }
    public string Purchased_ { get => purchased_; private set => SetProperty(ref purchased_, value); }
    public string Subscription_ { get => subscription_; private set => SetProperty(ref subscription_, value); }
    public string Next_grant_ { get => next_grant_; private set => SetProperty(ref next_grant_, value); }
    public string Auto_renewal_off_ { get => auto_renewal_off_; private set => SetProperty(ref auto_renewal_off_, value); }
    public string Expires_ { get => expires_; private set => SetProperty(ref expires_, value); }
    public string Bonus_ { get => bonus_; private set => SetProperty(ref bonus_, value); }
    public string Account_Management_ { get => account_Management_; private set => SetProperty(ref account_Management_, value); }
    public string Switch_Account_ { get => switch_Account_; private set => SetProperty(ref switch_Account_, value); }
    public string Add_Account_ { get => add_Account_; private set => SetProperty(ref add_Account_, value); }
    public string View_License_Details_ { get => view_License_Details_; private set => SetProperty(ref view_License_Details_, value); }
    public string Redeem_Code_ { get => redeem_Code_; private set => SetProperty(ref redeem_Code_, value); }
    /// <summary>
    /// Message texts like this one are returned exactly as stored. Any punctuation, line breaks or
    /// placeholders in them come from the assigned value, not from the getter.
    /// </summary>
    public string Invalid_activation_code__please_enter_again_ { get => invalid_activation_code__please_enter_again_; private set => SetProperty(ref invalid_activation_code__please_enter_again_, value); }
    public string Activation_succeeded_ { get => activation_succeeded_; private set => SetProperty(ref activation_succeeded_, value); }
    public string Next_ { get => next_; private set => SetProperty(ref next_, value); }
    public string Thank_you_for_using_Lanneno_ { get => thank_you_for_using_Lanneno_; private set => SetProperty(ref thank_you_for_using_Lanneno_, value); }
    public string Confirm_License_Redemption_ { get => confirm_License_Redemption_; private set => SetProperty(ref confirm_License_Redemption_, value); }
    public string License_Key_ { get => license_Key_; private set => SetProperty(ref license_Key_, value); }
    public string After_you_redeem_the_business_license__the_current_account_benef_ { get => after_you_redeem_the_business_license__the_current_account_benef_; private set => SetProperty(ref after_you_redeem_the_business_license__the_current_account_benef_, value); }
    public string Maybe_Later_ { get => maybe_Later_; private set => SetProperty(ref maybe_Later_, value); }
    public string Activate_Now_ { get => activate_Now_; private set => SetProperty(ref activate_Now_, value); }
    public string Please_choose_one_of_the_following_options_to_continue_ { get => please_choose_one_of_the_following_options_to_continue_; private set => SetProperty(ref please_choose_one_of_the_following_options_to_continue_, value); }
    /// <summary>
    /// Because every setter is private, reading is the only way XAML can use these properties. A
    /// TwoWay binding to any of them cannot write a value back through the setter.
    /// </summary>
    public string Experience_all_features_for_free_during_the_trial__then_revert_t_ { get => experience_all_features_for_free_during_the_trial__then_revert_t_; private set => SetProperty(ref experience_all_features_for_free_during_the_trial__then_revert_t_, value); }
    public string Activate_product_ { get => activate_product_; private set => SetProperty(ref activate_product_, value); }
    public string License_extension_successful_ { get => license_extension_successful_; private set => SetProperty(ref license_extension_successful_, value); }
    public string License_extension_failed_ { get => license_extension_failed_; private set => SetProperty(ref license_extension_failed_, value); }
    public string Your_license_has_been_used_or_is_invalid__and_the_information_ca_ { get => your_license_has_been_used_or_is_invalid__and_the_information_ca_; private set => SetProperty(ref your_license_has_been_used_or_is_invalid__and_the_information_ca_, value); }
    public string Close_ { get => close_; private set => SetProperty(ref close_, value); }
    public string License_Agreement_ { get => license_Agreement_; private set => SetProperty(ref license_Agreement_, value); }
    public string End_User_License_Agreement__EULA_ { get => end_User_License_Agreement__EULA_; private set => SetProperty(ref end_User_License_Agreement__EULA_, value); }
    /// <summary>
    /// This property has the same accessor shape as its neighbours. The getter neither alters nor
    /// validates its text; it returns whatever the class last assigned.
    /// </summary>
    public string Https___s3_us_west_1_amazonaws_com_files_dormetro_com_download_doc_ { get => https___s3_us_west_1_amazonaws_com_files_dormetro_com_download_doc_; private set => SetProperty(ref https___s3_us_west_1_amazonaws_com_files_dormetro_com_download_doc_, value); }
    public string Agree_ { get => agree_; private set => SetProperty(ref agree_, value); }
    public string Disagree_ { get => disagree_; private set => SetProperty(ref disagree_, value); }
    public string Plan_Change_Notification_ { get => plan_Change_Notification_; private set => SetProperty(ref plan_Change_Notification_, value); }
    /// <summary>
    /// Neighbouring properties are not linked. Assigning this one leaves the texts on either side
    /// unchanged, so a dialog built from several of them shows matching wording only after each one
    /// has been assigned.
    /// </summary>
    public string We_have_detected_that_the_newly_added_plan_differs_from_your_cur_ { get => we_have_detected_that_the_newly_added_plan_differs_from_your_cur_; private set => SetProperty(ref we_have_detected_that_the_newly_added_plan_differs_from_your_cur_, value); }
    public string Proceed_ { get => proceed_; private set => SetProperty(ref proceed_, value); }
    public string License_Change_Confirmation_ { get => license_Change_Confirmation_; private set => SetProperty(ref license_Change_Confirmation_, value); }
    public string You_are_currently_using_the_Advanced_plan__If_you_upgrade_to_the_ { get => you_are_currently_using_the_Advanced_plan__If_you_upgrade_to_the_; private set => SetProperty(ref you_are_currently_using_the_Advanced_plan__If_you_upgrade_to_the_, value); }
    public string Unable_to_extend_ { get => unable_to_extend_; private set => SetProperty(ref unable_to_extend_, value); }
    public string Sorry__it_s_not_possible_to_extend_with_a_code_of_a_different_le_ { get => sorry__it_s_not_possible_to_extend_with_a_code_of_a_different_le_; private set => SetProperty(ref sorry__it_s_not_possible_to_extend_with_a_code_of_a_different_le_, value); }
    /// <summary>
    /// Adding another text takes three matching pieces inside LanguageHelper: a string backing
    /// field, a property of this same shape whose setter passes that field to SetProperty, and code
    /// that assigns it. Without the assignment, the getter keeps returning the field's initial
    /// value.
    /// </summary>
    public string Sign_in_Expired_Notification_ { get => sign_in_Expired_Notification_; private set => SetProperty(ref sign_in_Expired_Notification_, value); }
    public string Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_ { get => your_sign_in_has_expired__Please_sign_in_again_to_continue_using_; private set => SetProperty(ref your_sign_in_has_expired__Please_sign_in_again_to_continue_using_, value); }
    public string Account_Duplication_Notice_ { get => account_Duplication_Notice_; private set => SetProperty(ref account_Duplication_Notice_, value); }
    public string Your_account_has_been_signed_in_on_another_device__Current_opera_ { get => your_account_has_been_signed_in_on_another_device__Current_opera_; private set => SetProperty(ref your_account_has_been_signed_in_on_another_device__Current_opera_, value); }
    public string Concurrent_Execution_Limit_ { get => concurrent_Execution_Limit_; private set => SetProperty(ref concurrent_Execution_Limit_, value); }
    public string This_account_is_currently_in_use_on_another_device__so_this_acti_ { get => this_account_is_currently_in_use_on_another_device__so_this_acti_; private set => SetProperty(ref this_account_is_currently_in_use_on_another_device__so_this_acti_, value); }
    /// <summary>
    /// These texts only carry what the class assigned. Nothing in the getters or setters checks
    /// connectivity or server state.
    /// </summary>
    public string No_internet_connection_available_ { get => no_internet_connection_available_; private set => SetProperty(ref no_internet_connection_available_, value); }
    public string Please_connect_to_the_internet_to_use_Lanneno_ { get => please_connect_to_the_internet_to_use_Lanneno_; private set => SetProperty(ref please_connect_to_the_internet_to_use_Lanneno_, value); }
    public string Server_Temporarily_Unresponsive_ { get => server_Temporarily_Unresponsive_; private set => SetProperty(ref server_Temporarily_Unresponsive_, value); }
    public string No_server_response_received_at_the_moment__and_the_task_has_been_ { get => no_server_response_received_at_the_moment__and_the_task_has_been_; private set => SetProperty(ref no_server_response_received_at_the_moment__and_the_task_has_been_, value); }
    public string Network_Disconnection_Notice_ { get => network_Disconnection_Notice_; private set => SetProperty(ref network_Disconnection_Notice_, value); }
    /// <summary>
    /// This property, like the others, raises a notification only on an actual change. Reassigning
    /// the same text during a repeated load costs one comparison and nothing more.
    /// </summary>
    public string Network_disconnection_detected__Current_operation_will_be_termin_ { get => network_disconnection_detected__Current_operation_will_be_termin_; private set => SetProperty(ref network_disconnection_detected__Current_operation_will_be_termin_, value); }

}
