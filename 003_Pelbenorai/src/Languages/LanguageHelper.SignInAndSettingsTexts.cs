/*
 * Keeps a large set of string properties on LanguageHelper, each pairing a public getter that
 * returns a private field with a private setter that hands the new value to SetProperty, inherited
 * from LocalizationHelperBase. The property names read as phrases of user-facing text about
 * welcome screens, plans and credits, updates, sign-in and settings, but the code only stores and
 * returns strings and attaches no meaning to them. Because every setter is private, values can be
 * assigned only by code inside LanguageHelper; everything outside the class can read them but
 * never write them.
 */
namespace Pelbenor.ai.Languages
{
    public partial class LanguageHelper : WinAppTools.MultiLanguage.LocalizationHelperBase
    {
        /// <summary>
        /// Each property here follows one shape: an expression-bodied getter that reads a field and
        /// an expression-bodied private setter that calls SetProperty with that field passed by
        /// ref. A change to one property must keep the name used in the getter and the ref argument
        /// identical, or reads and writes would target different fields.
        /// </summary>
        public string Welcome_to_Lanneno_
        {
            // Reading only returns the field and never calls SetProperty, so reading any of these
            // properties has no side effect and returns whatever was last stored.
            get => welcome_to_Lanneno_;
            // The field is passed with ref because C# cannot pass a property by reference;
            // SetProperty needs the storage location itself so it can replace the value.
            private set => SetProperty(ref welcome_to_Lanneno_, value);
        }

        /// <summary>
        /// Names in this file stop mid-word and end in an underscore, so a property cannot be found
        /// by searching for its full phrase. Use the identifier exactly as written.
        /// </summary>
        public string Lanneno_is_a_multifunctional_software_designed_to_enhance_the_e_
        {
            get => lanneno_is_a_multifunctional_software_designed_to_enhance_the_e_;
            private set => SetProperty(ref lanneno_is_a_multifunctional_software_designed_to_enhance_the_e_, value);
        }
        /// <summary>
        /// A feature-name property sits next to the longer descriptive one that follows it. The two
        /// are independent fields, so setting one never changes the other.
        /// </summary>
        public string Transcribe_
        {
            get => transcribe_;
            private set => SetProperty(ref transcribe_, value);
        }
        public string Convert_speech_into_real_time_transcripts_and_translations__enha_
        {
            get => convert_speech_into_real_time_transcripts_and_translations__enha_;
            private set => SetProperty(ref convert_speech_into_real_time_transcripts_and_translations__enha_, value);
        }
        public string Text_Assistant_
        {
            get => text_Assistant_;
            private set => SetProperty(ref text_Assistant_, value);
        }
        public string Combining_revising__full_text_translation__summarization__and_re_
        {
            get => combining_revising__full_text_translation__summarization__and_re_;
            private set => SetProperty(ref combining_revising__full_text_translation__summarization__and_re_, value);
        }
        public string Two_Way_Translation_
        {
            get => two_Way_Translation_;
            private set => SetProperty(ref two_Way_Translation_, value);
        }
        public string Real_time_multilingual_spoken_conversation_with_instant_translat_
        {
            get => real_time_multilingual_spoken_conversation_with_instant_translat_;
            private set => SetProperty(ref real_time_multilingual_spoken_conversation_with_instant_translat_, value);
        }
        public string AI_Chat_
        {
            get => aI_Chat_;
            private set => SetProperty(ref aI_Chat_, value);
        }
        public string Engage_in_voice_conversations_with_an_AI_assistant_to_instantly_
        {
            get => engage_in_voice_conversations_with_an_AI_assistant_to_instantly_;
            private set => SetProperty(ref engage_in_voice_conversations_with_an_AI_assistant_to_instantly_, value);
        }
        /// <summary>
        /// Skip_ and Start_ are separate properties with their own fields. Nothing in this class
        /// links them, so each has to be assigned on its own.
        /// </summary>
        public string Skip_
        {
            get => skip_;
            private set => SetProperty(ref skip_, value);
        }
        /// <summary>
        /// Start_ differs from Start_installation_ further down. They are unrelated members that
        /// only share a prefix, and renaming one leaves the other alone.
        /// </summary>
        public string Start_
        {
            get => start_;
            private set => SetProperty(ref start_, value);
        }

        /// <summary>
        /// This and the next two properties begin a group whose names concern billing. Like every
        /// member here, they hold plain strings with no formatting or placeholder handling in this
        /// class.
        /// </summary>
        public string Billing_Adjustment_Notice__Time_based_to_Credit_based_System_
        {
            get => billing_Adjustment_Notice__Time_based_to_Credit_based_System_;
            private set => SetProperty(ref billing_Adjustment_Notice__Time_based_to_Credit_based_System_, value);
        }
        /// <summary>
        /// Long descriptive text is stored as one string here. Any line wrapping or truncation for
        /// display is left to whatever reads the property, because the getter returns the value
        /// unchanged.
        /// </summary>
        public string To_provide_more_complete_and_flexible_services__the_current_time_
        {
            get => to_provide_more_complete_and_flexible_services__the_current_time_;
            private set => SetProperty(ref to_provide_more_complete_and_flexible_services__the_current_time_, value);
        }
        public string More_Details_
        {
            get => more_Details_;
            private set => SetProperty(ref more_Details_, value);
        }
        /// <summary>
        /// Show_Side_Bar_ and Hide_Side_Bar_ are two independent strings. The class keeps no
        /// visibility state of its own, so any switch between them is decided by code that reads
        /// these properties.
        /// </summary>
        public string Show_Side_Bar_
        {
            get => show_Side_Bar_;
            private set => SetProperty(ref show_Side_Bar_, value);
        }
        public string Hide_Side_Bar_
        {
            get => hide_Side_Bar_;
            private set => SetProperty(ref hide_Side_Bar_, value);
        }
        /// <summary>
        /// Enlarge_font_size_ and Reduce_font_size_ store only text. No font size value is held or
        /// changed here.
        /// </summary>
        public string Enlarge_font_size_
        {
            get => enlarge_font_size_;
            private set => SetProperty(ref enlarge_font_size_, value);
        }
        /// <summary>
        /// Reduce_font_size_ has its own field; setting it has no effect on Enlarge_font_size_ or
        /// Font_Size_.
        /// </summary>
        public string Reduce_font_size_
        {
            get => reduce_font_size_;
            private set => SetProperty(ref reduce_font_size_, value);
        }
        public string Account_
        {
            get => account_;
            private set => SetProperty(ref account_, value);
        }
        public string View_My_Account_
        {
            get => view_My_Account_;
            private set => SetProperty(ref view_My_Account_, value);
        }
        /// <summary>
        /// Sign_Out_ holds only a string and starts no sign-out action. The private setter keeps
        /// callers from overwriting it with a different label.
        /// </summary>
        public string Sign_Out_
        {
            get => sign_Out_;
            private set => SetProperty(ref sign_Out_, value);
        }
        public string Settings_and_other_
        {
            get => settings_and_other_;
            private set => SetProperty(ref settings_and_other_, value);
        }
        public string About_
        {
            get => about_;
            private set => SetProperty(ref about_, value);
        }
        public string Software_version_
        {
            get => software_version_;
            private set => SetProperty(ref software_version_, value);
        }
        public string Copyright___2024_DORMETRO_Corp_
        {
            get => copyright___2024_DORMETRO_Corp_;
            private set => SetProperty(ref copyright___2024_DORMETRO_Corp_, value);
        }
        public string User_Guide_
        {
            get => user_Guide_;
            private set => SetProperty(ref user_Guide_, value);
        }
        public string Release_Notes_
        {
            get => release_Notes_;
            private set => SetProperty(ref release_Notes_, value);
        }
        public string Contact_Support_
        {
            get => contact_Support_;
            private set => SetProperty(ref contact_Support_, value);
        }
        public string Diagnostic_Tool_
        {
            get => diagnostic_Tool_;
            private set => SetProperty(ref diagnostic_Tool_, value);
        }
        public string Support_
        {
            get => support_;
            private set => SetProperty(ref support_, value);
        }
        public string Quick_Start_
        {
            get => quick_Start_;
            private set => SetProperty(ref quick_Start_, value);
        }
        public string Quit_
        {
            get => quit_;
            private set => SetProperty(ref quit_, value);
        }

        /// <summary>
        /// The names Trial_, Basic_, Adv_, Pro_ and Permanent_ start a group of separate string
        /// properties. The class does not order them or map them to any value, so code that picks
        /// one is outside these accessors.
        /// </summary>
        public string Trial_
        {
            get => trial_;
            private set => SetProperty(ref trial_, value);
        }
        public string Basic_
        {
            get => basic_;
            private set => SetProperty(ref basic_, value);
        }
        public string Adv_
        {
            get => adv_;
            private set => SetProperty(ref adv_, value);
        }
        public string Pro_
        {
            get => pro_;
            private set => SetProperty(ref pro_, value);
        }
        /// <summary>
        /// Permanent_ follows the same getter and setter pattern as its neighbours. Its private
        /// setter means only LanguageHelper can assign it.
        /// </summary>
        public string Permanent_
        {
            get => permanent_;
            private set => SetProperty(ref permanent_, value);
        }
        /// <summary>
        /// A heading-style property precedes the message property below it. The two are stored
        /// apart and must each be assigned.
        /// </summary>
        public string Remaining_Available_Time_Reminder_
        {
            get => remaining_Available_Time_Reminder_;
            private set => SetProperty(ref remaining_Available_Time_Reminder_, value);
        }
        /// <summary>
        /// The digits in this identifier belong to the name only. The getter returns whatever
        /// string was last stored, so nothing here ties the shown text to that number or updates it
        /// from a real remaining time.
        /// </summary>
        public string You_have_30_minutes_of_transcription_time_remaining_
        {
            get => you_have_30_minutes_of_transcription_time_remaining_;
            private set => SetProperty(ref you_have_30_minutes_of_transcription_time_remaining_, value);
        }
        /// <summary>
        /// OK_ is a general button-style string with no tie to any one dialog in this class.
        /// Changing its value changes it for every reader.
        /// </summary>
        public string OK_
        {
            get => oK_;
            private set => SetProperty(ref oK_, value);
        }

        /// <summary>
        /// Min_ and Mins_ are held as two separate strings, and there is no count logic in this
        /// class. Any choice between them, for example by a quantity of 1 versus 5, has to be made
        /// by the code that reads them.
        /// </summary>
        public string Min_
        {
            get => min_;
            private set => SetProperty(ref min_, value);
        }
        /// <summary>
        /// Mins_ has its own field, so assigning Min_ leaves it unchanged. Both must be set for
        /// both forms to be available.
        /// </summary>
        public string Mins_
        {
            get => mins_;
            private set => SetProperty(ref mins_, value);
        }
        /// <summary>
        /// This property stores only a label. No remaining-time value is computed or kept here, so
        /// a number shown beside it comes from elsewhere.
        /// </summary>
        public string Remaining_transcription_time_
        {
            get => remaining_transcription_time_;
            private set => SetProperty(ref remaining_transcription_time_, value);
        }
        /// <summary>
        /// Day_ and Days_ form another pair kept as separate strings, with the same rule as Min_
        /// and Mins_: the reader decides which one applies.
        /// </summary>
        public string Day_
        {
            get => day_;
            private set => SetProperty(ref day_, value);
        }
        public string Days_
        {
            get => days_;
            private set => SetProperty(ref days_, value);
        }
        public string Remaining_days_
        {
            get => remaining_days_;
            private set => SetProperty(ref remaining_days_, value);
        }
        /// <summary>
        /// Less_than_1_day_ is stored as its own text. The class has no threshold check, so any
        /// code showing it instead of a day count decides when that happens.
        /// </summary>
        public string Less_than_1_day_
        {
            get => less_than_1_day_;
            private set => SetProperty(ref less_than_1_day_, value);
        }
        /// <summary>
        /// The long sentence-like name refers to a single string property. It performs no plan or
        /// countdown logic.
        /// </summary>
        public string Your_new_plan_will_automatically_start_and_the_countdown_will_be_
        {
            get => your_new_plan_will_automatically_start_and_the_countdown_will_be_;
            private set => SetProperty(ref your_new_plan_will_automatically_start_and_the_countdown_will_be_, value);
        }
        /// <summary>
        /// Remaining_Credits_ is only a label string; the credit balance itself is not held in this
        /// class.
        /// </summary>
        public string Remaining_Credits_
        {
            get => remaining_Credits_;
            private set => SetProperty(ref remaining_Credits_, value);
        }
        /// <summary>
        /// The number inside this name is part of the identifier. Neither this class nor its setter
        /// checks or enforces any credit amount, and the stored text can differ from what the name
        /// suggests.
        /// </summary>
        public string Under_the_basic_plan__credits_will_reset_to_300_on_the_1st_of_ea_
        {
            get => under_the_basic_plan__credits_will_reset_to_300_on_the_1st_of_ea_;
            private set => SetProperty(ref under_the_basic_plan__credits_will_reset_to_300_on_the_1st_of_ea_, value);
        }
        /// <summary>
        /// This second credits-reset string is independent of the one above. Both exist side by
        /// side and may each be read.
        /// </summary>
        public string Under_the_basic_plan__credits_are_reset_monthly_
        {
            get => under_the_basic_plan__credits_are_reset_monthly_;
            private set => SetProperty(ref under_the_basic_plan__credits_are_reset_monthly_, value);
        }

        /// <summary>
        /// Estimating_remaining_time_ and Estimated_time_remaining_ are different members with
        /// similar names. Mixing them up compiles fine, so check the exact identifier when binding
        /// or reading.
        /// </summary>
        public string Estimating_remaining_time_
        {
            get => estimating_remaining_time_;
            private set => SetProperty(ref estimating_remaining_time_, value);
        }
        public string Estimated_time_remaining_
        {
            get => estimated_time_remaining_;
            private set => SetProperty(ref estimated_time_remaining_, value);
        }
        /// <summary>
        /// H_ is an ordinary string property with the same private-setter pattern.
        /// </summary>
        public string H_
        {
            get => h_;
            private set => SetProperty(ref h_, value);
        }
        /// <summary>
        /// M_ is an ordinary string property with the same private-setter pattern. It is a separate
        /// member from Min_ and Mins_.
        /// </summary>
        public string M_
        {
            get => m_;
            private set => SetProperty(ref m_, value);
        }

        /// <summary>
        /// This begins a group of update-related strings. All of it is stored text; no version
        /// check or download happens in these accessors.
        /// </summary>
        public string Check_for_updates_
        {
            get => check_for_updates_;
            private set => SetProperty(ref check_for_updates_, value);
        }
        /// <summary>
        /// A title string pairs with the longer message string below it. Each has its own field and
        /// setter.
        /// </summary>
        public string Latest_version_installed_
        {
            get => latest_version_installed_;
            private set => SetProperty(ref latest_version_installed_, value);
        }
        public string You_already_have_the_latest_version__No_update_is_needed__Stay_t_
        {
            get => you_already_have_the_latest_version__No_update_is_needed__Stay_t_;
            private set => SetProperty(ref you_already_have_the_latest_version__No_update_is_needed__Stay_t_, value);
        }
        /// <summary>
        /// Important_update_required_ and Critical_Update_Required_ differ in more than letter
        /// case. They are separate properties and neither falls back to the other.
        /// </summary>
        public string Important_update_required_
        {
            get => important_update_required_;
            private set => SetProperty(ref important_update_required_, value);
        }
        /// <summary>
        /// Capitalization in these identifiers varies from member to member, and C# names are
        /// case-sensitive, so references must match each name exactly.
        /// </summary>
        public string Critical_Update_Required_
        {
            get => critical_Update_Required_;
            private set => SetProperty(ref critical_Update_Required_, value);
        }
        public string Please_update_now_to_continue_using_this_software__unlock_the_la_
        {
            get => please_update_now_to_continue_using_this_software__unlock_the_la_;
            private set => SetProperty(ref please_update_now_to_continue_using_this_software__unlock_the_la_, value);
        }
        /// <summary>
        /// Update_Now_ and Exit_ are plain strings. Choosing what either button does is not handled
        /// here.
        /// </summary>
        public string Update_Now_
        {
            get => update_Now_;
            private set => SetProperty(ref update_Now_, value);
        }
        /// <summary>
        /// Exit_ is separate from Quit_ earlier in the file. They share no field, so setting one
        /// does not set the other.
        /// </summary>
        public string Exit_
        {
            get => exit_;
            private set => SetProperty(ref exit_, value);
        }
        public string Software_update_available_
        {
            get => software_update_available_;
            private set => SetProperty(ref software_update_available_, value);
        }
        public string A_new_software_update_is_available__We_recommend_downloading_it_
        {
            get => a_new_software_update_is_available__We_recommend_downloading_it_;
            private set => SetProperty(ref a_new_software_update_is_available__We_recommend_downloading_it_, value);
        }
        public string Update_downloading_
        {
            get => update_downloading_;
            private set => SetProperty(ref update_downloading_, value);
        }
        public string Downloading_the_latest_update__please_wait_
        {
            get => downloading_the_latest_update__please_wait_;
            private set => SetProperty(ref downloading_the_latest_update__please_wait_, value);
        }
        /// <summary>
        /// A failure title precedes its message and the Retry_ and Back_ strings. Each value must
        /// be assigned on its own.
        /// </summary>
        public string Update_download_failed_
        {
            get => update_download_failed_;
            private set => SetProperty(ref update_download_failed_, value);
        }
        public string An_error_occurred_while_downloading_the_update__Please_check_you_
        {
            get => an_error_occurred_while_downloading_the_update__Please_check_you_;
            private set => SetProperty(ref an_error_occurred_while_downloading_the_update__Please_check_you_, value);
        }
        /// <summary>
        /// Retry_ holds text only. No retry counting or repeat attempt is done in this class.
        /// </summary>
        public string Retry_
        {
            get => retry_;
            private set => SetProperty(ref retry_, value);
        }
        /// <summary>
        /// Back_ is a reusable string, so any reader shares the same stored value.
        /// </summary>
        public string Back_
        {
            get => back_;
            private set => SetProperty(ref back_, value);
        }
        public string Download_complete_
        {
            get => download_complete_;
            private set => SetProperty(ref download_complete_, value);
        }
        public string The_software_update_has_been_successfully_downloaded__Please_ins_
        {
            get => the_software_update_has_been_successfully_downloaded__Please_ins_;
            private set => SetProperty(ref the_software_update_has_been_successfully_downloaded__Please_ins_, value);
        }
        /// <summary>
        /// Start_installation_ only stores text and launches nothing.
        /// </summary>
        public string Start_installation_
        {
            get => start_installation_;
            private set => SetProperty(ref start_installation_, value);
        }

        public string Thank_you_for_choosing_DORMETRO_
        {
            get => thank_you_for_choosing_DORMETRO_;
            private set => SetProperty(ref thank_you_for_choosing_DORMETRO_, value);
        }
        public string Complete_DORMETRO_ID_registration_and_sign_in_to_the_software_to_st_
        {
            get => complete_DORMETRO_ID_registration_and_sign_in_to_the_software_to_st_;
            private set => SetProperty(ref complete_DORMETRO_ID_registration_and_sign_in_to_the_software_to_st_, value);
        }
        public string The_trial_period_is_only_applicable_to_new_software_users_
        {
            get => the_trial_period_is_only_applicable_to_new_software_users_;
            private set => SetProperty(ref the_trial_period_is_only_applicable_to_new_software_users_, value);
        }
        /// <summary>
        /// This begins a group of sign-in strings. They hold no credentials or account state, only
        /// text.
        /// </summary>
        public string Sign_In_
        {
            get => sign_In_;
            private set => SetProperty(ref sign_In_, value);
        }
        public string Don_t_have_an_account_
        {
            get => don_t_have_an_account_;
            private set => SetProperty(ref don_t_have_an_account_, value);
        }
        public string Create_an_account_
        {
            get => create_an_account_;
            private set => SetProperty(ref create_an_account_, value);
        }
        /// <summary>
        /// Email_address_ is a label string. No address is stored or checked here.
        /// </summary>
        public string Email_address_
        {
            get => email_address_;
            private set => SetProperty(ref email_address_, value);
        }
        /// <summary>
        /// Incorrect_email_format_ is only message text. The class does no format checking, so
        /// whatever validates input decides when it is shown.
        /// </summary>
        public string Incorrect_email_format_
        {
            get => incorrect_email_format_;
            private set => SetProperty(ref incorrect_email_format_, value);
        }
        public string Continue_
        {
            get => continue_;
            private set => SetProperty(ref continue_, value);
        }
        public string Sign_in_with_a_different_account_
        {
            get => sign_in_with_a_different_account_;
            private set => SetProperty(ref sign_in_with_a_different_account_, value);
        }
        /// <summary>
        /// Password_ stores the text of a label, not a password; no user secret passes through this
        /// property.
        /// </summary>
        public string Password_
        {
            get => password_;
            private set => SetProperty(ref password_, value);
        }
        /// <summary>
        /// Sign_in_failed_ is stored text with no link to any sign-in result inside this class.
        /// </summary>
        public string Sign_in_failed_
        {
            get => sign_in_failed_;
            private set => SetProperty(ref sign_in_failed_, value);
        }
        public string Forgot_your_password_
        {
            get => forgot_your_password_;
            private set => SetProperty(ref forgot_your_password_, value);
        }
        public string Or_sign_in_with_
        {
            get => or_sign_in_with_;
            private set => SetProperty(ref or_sign_in_with_, value);
        }
        /// <summary>
        /// A title string precedes the longer explanation below it; the two are independent.
        /// </summary>
        public string Account_Binding_Failed_
        {
            get => account_Binding_Failed_;
            private set => SetProperty(ref account_Binding_Failed_, value);
        }
        public string The_email_address_you_provided_is_already_associated_with_anothe_
        {
            get => the_email_address_you_provided_is_already_associated_with_anothe_;
            private set => SetProperty(ref the_email_address_you_provided_is_already_associated_with_anothe_, value);
        }
        public string Sign_in_with_other_methods_
        {
            get => sign_in_with_other_methods_;
            private set => SetProperty(ref sign_in_with_other_methods_, value);
        }
        /// <summary>
        /// Unbind_Account_ holds a label only and changes no account data.
        /// </summary>
        public string Unbind_Account_
        {
            get => unbind_Account_;
            private set => SetProperty(ref unbind_Account_, value);
        }
        public string Account_Not_Activated_
        {
            get => account_Not_Activated_;
            private set => SetProperty(ref account_Not_Activated_, value);
        }
        public string Your_account_has_not_been_verified_and_cannot_be_accessed__Pleas_
        {
            get => your_account_has_not_been_verified_and_cannot_be_accessed__Pleas_;
            private set => SetProperty(ref your_account_has_not_been_verified_and_cannot_be_accessed__Pleas_, value);
        }
        /// <summary>
        /// Enterprise_Sign_In_ and Individual_Sign_In_ are two strings. The class has no mode flag
        /// choosing between them.
        /// </summary>
        public string Enterprise_Sign_In_
        {
            get => enterprise_Sign_In_;
            private set => SetProperty(ref enterprise_Sign_In_, value);
        }
        public string Individual_Sign_In_
        {
            get => individual_Sign_In_;
            private set => SetProperty(ref individual_Sign_In_, value);
        }
        /// <summary>
        /// Enterprise_ID_ and the property after it are plain strings with the same pattern as the
        /// rest.
        /// </summary>
        public string Enterprise_ID_
        {
            get => enterprise_ID_;
            private set => SetProperty(ref enterprise_ID_, value);
        }
        public string Microsoft_Entra_ID_
        {
            get => microsoft_Entra_ID_;
            private set => SetProperty(ref microsoft_Entra_ID_, value);
        }
        /// <summary>
        /// The word Optional in this name is not enforced anywhere in this class. It is only part
        /// of the identifier of a string property.
        /// </summary>
        public string Enterprise_code__Optional_
        {
            get => enterprise_code__Optional_;
            private set => SetProperty(ref enterprise_code__Optional_, value);
        }
        /// <summary>
        /// Six_digit_code_ stores text only. No length or digit rule is applied here.
        /// </summary>
        public string Six_digit_code_
        {
            get => six_digit_code_;
            private set => SetProperty(ref six_digit_code_, value);
        }
        /// <summary>
        /// This begins a group of settings strings. Section titles and option labels are stored as
        /// separate independent properties.
        /// </summary>
        public string Settings_
        {
            get => settings_;
            private set => SetProperty(ref settings_, value);
        }
        public string General_
        {
            get => general_;
            private set => SetProperty(ref general_, value);
        }
        public string System_
        {
            get => system_;
            private set => SetProperty(ref system_, value);
        }
        public string Open_at_Login_
        {
            get => open_at_Login_;
            private set => SetProperty(ref open_at_Login_, value);
        }
        public string Appearance_
        {
            get => appearance_;
            private set => SetProperty(ref appearance_, value);
        }
        public string Display_
        {
            get => display_;
            private set => SetProperty(ref display_, value);
        }
        public string Interface_Language_
        {
            get => interface_Language_;
            private set => SetProperty(ref interface_Language_, value);
        }
        public string Font_Size_
        {
            get => font_Size_;
            private set => SetProperty(ref font_Size_, value);
        }
        public string This_previews_the_transcript_font_size_
        {
            get => this_previews_the_transcript_font_size_;
            private set => SetProperty(ref this_previews_the_transcript_font_size_, value);
        }
        /// <summary>
        /// Theme_, Default_, Light_ and Dark_ are separate label strings. No theme is applied or
        /// remembered in this class.
        /// </summary>
        public string Theme_
        {
            get => theme_;
            private set => SetProperty(ref theme_, value);
        }
        /// <summary>
        /// Default_ is a generic string, and any setting screen reading it shares the same stored
        /// value.
        /// </summary>
        public string Default_
        {
            get => default_;
            private set => SetProperty(ref default_, value);
        }
        public string Light_
        {
            get => light_;
            private set => SetProperty(ref light_, value);
        }
        public string Dark_
        {
            get => dark_;
            private set => SetProperty(ref dark_, value);
        }
        public string AI_Features_
        {
            get => aI_Features_;
            private set => SetProperty(ref aI_Features_, value);
        }
        public string Translation_
        {
            get => translation_;
            private set => SetProperty(ref translation_, value);
        }
        public string AI_model_
        {
            get => aI_model_;
            private set => SetProperty(ref aI_model_, value);
        }
        public string Text_to_Speech_
        {
            get => text_to_Speech_;
            private set => SetProperty(ref text_to_Speech_, value);
        }
        public string Speech_Voice_
        {
            get => speech_Voice_;
            private set => SetProperty(ref speech_Voice_, value);
        }
        /// <summary>
        /// Auto_, Male_ and Female_ are three independent strings with no voice selection logic
        /// behind them.
        /// </summary>
        public string Auto_
        {
            get => auto_;
            private set => SetProperty(ref auto_, value);
        }
        public string Male_
        {
            get => male_;
            private set => SetProperty(ref male_, value);
        }
        public string Female_
        {
            get => female_;
            private set => SetProperty(ref female_, value);
        }
        /// <summary>
        /// The triple underscore in Title___Summary_ is part of the identifier and has to be
        /// written exactly to refer to this member.
        /// </summary>
        public string Title___Summary_
        {
            get => title___Summary_;
            private set => SetProperty(ref title___Summary_, value);
        }
        public string Default_Language_for_Auto_Generation_
        {
            get => default_Language_for_Auto_Generation_;
            private set => SetProperty(ref default_Language_for_Auto_Generation_, value);
        }
        public string Transcript_Language_
        {
            get => transcript_Language_;
            private set => SetProperty(ref transcript_Language_, value);
        }
        public string Meeting_Reminders_
        {
            get => meeting_Reminders_;
            private set => SetProperty(ref meeting_Reminders_, value);
        }
        /// <summary>
        /// A descriptive setting string with no meeting detection behind it. It only returns stored
        /// text.
        /// </summary>
        public string Detect_when_online_meetings_start_and_end__and_prompt_you_to_sta_
        {
            get => detect_when_online_meetings_start_and_end__and_prompt_you_to_sta_;
            private set => SetProperty(ref detect_when_online_meetings_start_and_end__and_prompt_you_to_sta_, value);
        }
        public string Reminder_Timing_
        {
            get => reminder_Timing_;
            private set => SetProperty(ref reminder_Timing_, value);
        }
        public string Remind_me_when_an_online_meeting_starts_
        {
            get => remind_me_when_an_online_meeting_starts_;
            private set => SetProperty(ref remind_me_when_an_online_meeting_starts_, value);
        }
        public string Remind_me_when_an_online_meeting_ends_
        {
            get => remind_me_when_an_online_meeting_ends_;
            private set => SetProperty(ref remind_me_when_an_online_meeting_ends_, value);
        }
        public string Monitored_Meeting_Apps_
        {
            get => monitored_Meeting_Apps_;
            private set => SetProperty(ref monitored_Meeting_Apps_, value);
        }
        public string Background_Tasks_
        {
            get => background_Tasks_;
            private set => SetProperty(ref background_Tasks_, value);
        }
        /// <summary>
        /// Records_ begins a group of record-retention strings. Retention itself, including any
        /// deletion, does not happen in these accessors.
        /// </summary>
        public string Records_
        {
            get => records_;
            private set => SetProperty(ref records_, value);
        }
        public string Record_Retention_
        {
            get => record_Retention_;
            private set => SetProperty(ref record_Retention_, value);
        }
        public string Record_retention_days_
        {
            get => record_retention_days_;
            private set => SetProperty(ref record_retention_days_, value);
        }
        /// <summary>
        /// Forever_ is a label string; the class holds no retention period value.
        /// </summary>
        public string Forever_
        {
            get => forever_;
            private set => SetProperty(ref forever_, value);
        }
        public string Shorten_retention_period_
        {
            get => shorten_retention_period_;
            private set => SetProperty(ref shorten_retention_period_, value);
        }
        /// <summary>
        /// This message string is returned as stored. Any count inserted into it is not computed
        /// here.
        /// </summary>
        public string Number_of_exceeding_the_new_retention_period_will_be_removed_
        {
            get => number_of_exceeding_the_new_retention_period_will_be_removed_;
            private set => SetProperty(ref number_of_exceeding_the_new_retention_period_will_be_removed_, value);
        }
        /// <summary>
        /// Clear_and_apply_ and Cancel_ are button text only; neither one clears or reverts
        /// anything.
        /// </summary>
        public string Clear_and_apply_
        {
            get => clear_and_apply_;
            private set => SetProperty(ref clear_and_apply_, value);
        }
        public string Cancel_
        {
            get => cancel_;
            private set => SetProperty(ref cancel_, value);
        }
        public string Transcription_
        {
            get => transcription_;
            private set => SetProperty(ref transcription_, value);
        }
        /// <summary>
        /// Record_naming_ and the two properties after it share a prefix but have distinct fields,
        /// so each must be set separately.
        /// </summary>
        public string Record_naming_
        {
            get => record_naming_;
            private set => SetProperty(ref record_naming_, value);
        }
        public string Record_naming_use_file_name_
        {
            get => record_naming_use_file_name_;
            private set => SetProperty(ref record_naming_use_file_name_, value);
        }
        public string Record_naming_use_auto_generate_
        {
            get => record_naming_use_auto_generate_;
            private set => SetProperty(ref record_naming_use_auto_generate_, value);
        }
        /// <summary>
        /// Notifications_ and the two properties after it are labels; no notification is raised by
        /// this class.
        /// </summary>
        public string Notifications_
        {
            get => notifications_;
            private set => SetProperty(ref notifications_, value);
        }
        public string When_a_task_completes_
        {
            get => when_a_task_completes_;
            private set => SetProperty(ref when_a_task_completes_, value);
        }
        public string When_a_task_fails_
        {
            get => when_a_task_fails_;
            private set => SetProperty(ref when_a_task_fails_, value);
        }
        /// <summary>
        /// Export_ stores text only and performs no export.
        /// </summary>
        public string Export_
        {
            get => export_;
            private set => SetProperty(ref export_, value);
        }
        /// <summary>
        /// This field has no initializer, so it holds null until the setter below first assigns it;
        /// a read before that returns null.
        /// </summary>
        private string saved_to_;
        /// <summary>
        /// Saved_to_ reads and writes the field declared just above it through the same ref pattern
        /// used for every other property.
        /// </summary>
        public string Saved_to_
        {
            get => saved_to_;
            private set => SetProperty(ref saved_to_, value);
        }
        /// <summary>
        /// This field has no initializer either, so it stays null until its property's private
        /// setter is called from within LanguageHelper.
        /// </summary>
        private string the_channel_history_has_been_cleared_;
        /// <summary>
        /// The property name differs from its field only by the case of the first letter. Keeping
        /// them paired by that rule lets the getter and the SetProperty ref argument both target
        /// this one field.
        /// </summary>
        public string The_channel_history_has_been_cleared_
        {
            get => the_channel_history_has_been_cleared_;
            // As with every setter here, assignment goes only through SetProperty with the field
            // by ref, so bypassing it by writing the field directly would skip whatever
            // SetProperty does.
            private set => SetProperty(ref the_channel_history_has_been_cleared_, value);
        }
    }
}
