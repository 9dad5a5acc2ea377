/*
 * Fills the lightSvgList map with SVG assets, one entry per file, by passing a caller-supplied
 * root folder and a fixed relative path to LoadSvgFile and storing whatever it returns under a
 * string key. Keys are built from the subfolder name, an underscore and the file stem, with a
 * trailing _Light or _light dropped and hyphens turned into underscores, so a caller can ask for
 * an asset without knowing its file name. lightSvgList must exist before InitThemeSvg_Light runs,
 * and the caller passes svgFolder in. The calls run one after another on the calling thread, so
 * the map is complete only once the method returns.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using System.Numerics;
using System.Runtime.CompilerServices;
using DevWinUI;
using NLog;
using Pelbenor.ai.Core;
using System.ComponentModel;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider : INotifyPropertyChanged
    {
        #region Init SVGs

        /// <summary>
        /// Stores every light asset in the shared lightSvgList map and returns nothing, so callers
        /// read the results from the map afterwards. Each line writes through the indexer rather
        /// than calling Add, which for a Dictionary means running this method a second time
        /// overwrites each key in place instead of throwing on a duplicate. If any LoadSvgFile call
        /// throws, the assignments after it never run, and the map is left holding only the entries
        /// set before the failure. Relative paths use backslash separators and are resolved against
        /// svgFolder inside LoadSvgFile, not here.
        /// </summary>
        private void InitThemeSvg_Light(string svgFolder)
        {
            // Key rule in action: "Automatic_Export_Files\Auro_Export_Light.svg" becomes folder
            // "Automatic_Export_Files" plus "_" plus stem "Auro_Export" once "_Light" is removed,
            // giving "Automatic_Export_Files_Auro_Export". Renaming a file means changing only the
            // path string, but renaming a key also means changing every lookup that uses it.
            lightSvgList["Automatic_Export_Files_Auro_Export"] = LoadSvgFile(svgFolder, @"Automatic_Export_Files\Auro_Export_Light.svg");
            lightSvgList["Automatic_Export_Files_Folder"] = LoadSvgFile(svgFolder, @"Automatic_Export_Files\Folder_Light.svg");
            // In this folder the suffix is lowercase "_light", and it is dropped the same way, so
            // "clear_finished_light.svg" is stored as "BackgroundTask_clear_finished".
            lightSvgList["BackgroundTask_clear_finished"] = LoadSvgFile(svgFolder, @"BackgroundTask\clear_finished_light.svg");
            lightSvgList["BackgroundTask_transcribe"] = LoadSvgFile(svgFolder, @"BackgroundTask\transcribe_light.svg");
            // Hyphens in file stems become underscores in keys: "visual-summary_light.svg" is
            // stored as "BackgroundTask_visual_summary", so a lookup must use the underscore form.
            lightSvgList["BackgroundTask_visual_summary"] = LoadSvgFile(svgFolder, @"BackgroundTask\visual-summary_light.svg");
            // The folder and key prefix are spelled "Cheveron" while the file stems say "Chevron",
            // and keys keep both spellings exactly as written here. The "_24x24" size tag stays in
            // the key; only the trailing "_Light" is dropped, giving for example
            // "Cheveron_24x24_Chevron_Down_24x24".
            lightSvgList["Cheveron_24x24_Chevron_Down_24x24"] = LoadSvgFile(svgFolder, @"Cheveron_24x24\Chevron_Down_24x24_Light.svg");
            lightSvgList["Cheveron_24x24_Chevron_Left_24x24"] = LoadSvgFile(svgFolder, @"Cheveron_24x24\Chevron_Left_24x24_Light.svg");
            lightSvgList["Cheveron_24x24_Chevron_Right_24x24"] = LoadSvgFile(svgFolder, @"Cheveron_24x24\Chevron_Right_24x24_Light.svg");
            lightSvgList["Cheveron_24x24_Chevron_Up_24x24"] = LoadSvgFile(svgFolder, @"Cheveron_24x24\Chevron_Up_24x24_Light.svg");
            // The CloudTranslation entries all follow the "_Light" suffix rule, so each key is
            // "CloudTranslation_" plus the stem without that suffix, such as
            // "CloudTranslation_Channel_Btn_Add".
            lightSvgList["CloudTranslation_Channel_Btn_Add"] = LoadSvgFile(svgFolder, @"CloudTranslation\Channel_Btn_Add_Light.svg");
            lightSvgList["CloudTranslation_Channel_Edit"] = LoadSvgFile(svgFolder, @"CloudTranslation\Channel_Edit_Light.svg");
            lightSvgList["CloudTranslation_Channel_Options"] = LoadSvgFile(svgFolder, @"CloudTranslation\Channel_Options_Light.svg");
            lightSvgList["CloudTranslation_Channel_Title"] = LoadSvgFile(svgFolder, @"CloudTranslation\Channel_Title_Light.svg");
            lightSvgList["CloudTranslation_Cloud_Link"] = LoadSvgFile(svgFolder, @"CloudTranslation\Cloud_Link_Light.svg");
            lightSvgList["CloudTranslation_CopyLink"] = LoadSvgFile(svgFolder, @"CloudTranslation\CopyLink_Light.svg");
            lightSvgList["CloudTranslation_Language"] = LoadSvgFile(svgFolder, @"CloudTranslation\Language_Light.svg");
            lightSvgList["CloudTranslation_On_Air"] = LoadSvgFile(svgFolder, @"CloudTranslation\On_Air_Light.svg");
            lightSvgList["CloudTranslation_OpenLink"] = LoadSvgFile(svgFolder, @"CloudTranslation\OpenLink_Light.svg");
            lightSvgList["CloudTranslation_People"] = LoadSvgFile(svgFolder, @"CloudTranslation\People_Light.svg");
            lightSvgList["CloudTranslation_QRCode"] = LoadSvgFile(svgFolder, @"CloudTranslation\QRCode_Light.svg");
            // Not every file carries a light suffix: "BackToBottom.svg" and "Color_Delete.svg"
            // keep their full stems, so their keys are the folder plus the unchanged stem.
            lightSvgList["Floating_Subtitle_BackToBottom"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\BackToBottom.svg");
            lightSvgList["Floating_Subtitle_Color_Delete"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Color_Delete.svg");
            // Stems that do end in "_Light" lose it, so "Erase_Light.svg" maps to
            // "Floating_Subtitle_Erase"; keys for suffixed and unsuffixed files look alike and
            // give no sign of which file kind sits behind them.
            lightSvgList["Floating_Subtitle_Erase"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Erase_Light.svg");
            // "Horizintal" is the spelling used in both the key and the file name, and a lookup
            // must match it exactly.
            lightSvgList["Floating_Subtitle_Horizintal_Layout"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Horizintal_Layout_Light.svg");
            lightSvgList["Floating_Subtitle_Pin"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Pin_Light.svg");
            lightSvgList["Floating_Subtitle_SettingsSolid"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\SettingsSolid_Light.svg");
            // Two separate keys, "Floating_Subtitle_SettingsSolid" above and
            // "Floating_Subtitle_Settings" here, come from two different files; the shorter key is
            // not a prefix match for the longer one.
            lightSvgList["Floating_Subtitle_Settings"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Settings_Light.svg");
            lightSvgList["Floating_Subtitle_Unpin"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Unpin_Light.svg");
            lightSvgList["Floating_Subtitle_Vertical_Layout"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Vertical_Layout_Light.svg");
            // The two resize pad files have no light suffix, and the "_LB" and "_RB" endings stay
            // in their keys, "Floating_Subtitle_Window_resize_draging_pad_LB" and "..._RB".
            lightSvgList["Floating_Subtitle_Window_resize_draging_pad_LB"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Window_resize_draging_pad_LB.svg");
            lightSvgList["Floating_Subtitle_Window_resize_draging_pad_RB"] = LoadSvgFile(svgFolder, @"Floating_Subtitle\Window_resize_draging_pad_RB.svg");
            // "History\Recording.svg" has no suffix, so its key is "History_Recording", built from
            // the folder name and the bare stem.
            lightSvgList["History_Recording"] = LoadSvgFile(svgFolder, @"History\Recording.svg");
            lightSvgList["History_Sorting_Options"] = LoadSvgFile(svgFolder, @"History\Sorting_Options_Light.svg");
            lightSvgList["History_Sort"] = LoadSvgFile(svgFolder, @"History\Sort_Light.svg");
            // Keys are unique only because of the folder prefix: this chevron is
            // "Legacy_AI_Toolbox_Chevron_Left", while the 24x24 one above is
            // "Cheveron_24x24_Chevron_Left_24x24", so the two never overwrite each other.
            lightSvgList["Legacy_AI_Toolbox_Chevron_Left"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Chevron_Left_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Delete"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Delete_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Export_Audio"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Export_Audio_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Import_File"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Import_File_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Mic_Activated"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Mic_Activated_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Mute"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Mute_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Paste"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Paste_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Play_32x32"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Play_32x32_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Switch"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Switch_Light.svg");
            // "TTS_Beta_Light.svg" and "TTS_Light.svg" give "Legacy_AI_Toolbox_TTS_Beta" and
            // "Legacy_AI_Toolbox_TTS", two separate entries.
            lightSvgList["Legacy_AI_Toolbox_TTS_Beta"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\TTS_Beta_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_TTS"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\TTS_Light.svg");
            lightSvgList["Legacy_AI_Toolbox_Turn_MicOn"] = LoadSvgFile(svgFolder, @"Legacy_AI_Toolbox\Turn_MicOn_Light.svg");
            // In Login_Logout, "CompletedSolid.svg" and "IncidentTriangle.svg" have no suffix,
            // while Hide, Logout and View drop "_Light".
            lightSvgList["Login_Logout_CompletedSolid"] = LoadSvgFile(svgFolder, @"Login_Logout\CompletedSolid.svg");
            lightSvgList["Login_Logout_Hide"] = LoadSvgFile(svgFolder, @"Login_Logout\Hide_Light.svg");
            // "IncidentTriangle.svg" is loaded here under the folder "Login_Logout" and again
            // later under "Title_Bar", and the differing prefixes keep the two entries apart in
            // the map.
            lightSvgList["Login_Logout_IncidentTriangle"] = LoadSvgFile(svgFolder, @"Login_Logout\IncidentTriangle.svg");
            lightSvgList["Login_Logout_Logout"] = LoadSvgFile(svgFolder, @"Login_Logout\Logout_Light.svg");
            lightSvgList["Login_Logout_View"] = LoadSvgFile(svgFolder, @"Login_Logout\View_Light.svg");
            // "logo-poweredby.svg" has its hyphen turned into an underscore, giving
            // "Logos_logo_poweredby", and "logo.svg" next gives the plain key "Logos_logo".
            lightSvgList["Logos_logo_poweredby"] = LoadSvgFile(svgFolder, @"Logos\logo-poweredby.svg");
            lightSvgList["Logos_logo"] = LoadSvgFile(svgFolder, @"Logos\logo.svg");
            // Lowercase "_light" endings are dropped from the logo variants, so
            // "logo_horizontal_light.svg" is stored as "Logos_logo_horizontal".
            lightSvgList["Logos_logo_horizontal"] = LoadSvgFile(svgFolder, @"Logos\logo_horizontal_light.svg");
            lightSvgList["Logos_logo_main"] = LoadSvgFile(svgFolder, @"Logos\logo_main_light.svg");
            // "logo_qrcode.svg" has no suffix to drop, so its key is "Logos_logo_qrcode".
            lightSvgList["Logos_logo_qrcode"] = LoadSvgFile(svgFolder, @"Logos\logo_qrcode.svg");
            lightSvgList["Logos_logo_vertical"] = LoadSvgFile(svgFolder, @"Logos\logo_vertical_light.svg");
            lightSvgList["Logos_logo_window_title"] = LoadSvgFile(svgFolder, @"Logos\logo_window_title_light.svg");
            // Same stem in two folders: "icn_add_light.svg" here gives "Preset_icn_add", and the
            // one under Transcription_Settings gives "Transcription_Settings_icn_add", so both
            // survive side by side.
            lightSvgList["Preset_icn_add"] = LoadSvgFile(svgFolder, @"Preset\icn_add_light.svg");
            lightSvgList["Preset_icn_conversation"] = LoadSvgFile(svgFolder, @"Preset\icn_conversation_light.svg");
            lightSvgList["Preset_icn_course"] = LoadSvgFile(svgFolder, @"Preset\icn_course_light.svg");
            lightSvgList["Preset_icn_general"] = LoadSvgFile(svgFolder, @"Preset\icn_general_light.svg");
            lightSvgList["Preset_icn_generate_summary"] = LoadSvgFile(svgFolder, @"Preset\icn_generate_summary_light.svg");
            lightSvgList["Preset_icn_lecture"] = LoadSvgFile(svgFolder, @"Preset\icn_lecture_light.svg");
            lightSvgList["Preset_icn_meeting"] = LoadSvgFile(svgFolder, @"Preset\icn_meeting_light.svg");
            lightSvgList["Preset_icn_meeting_hybrid01"] = LoadSvgFile(svgFolder, @"Preset\icn_meeting_hybrid01_light.svg");
            lightSvgList["Preset_icn_meeting_hybrid02"] = LoadSvgFile(svgFolder, @"Preset\icn_meeting_hybrid02_light.svg");
            lightSvgList["Preset_icn_meeting_online"] = LoadSvgFile(svgFolder, @"Preset\icn_meeting_online_light.svg");
            // A hyphen inside the stem, as in "icn_qr-code_light.svg", becomes
            // "Preset_icn_qr_code", following the same hyphen-to-underscore rule as the other
            // keys.
            lightSvgList["Preset_icn_qr_code"] = LoadSvgFile(svgFolder, @"Preset\icn_qr-code_light.svg");
            lightSvgList["Preset_icn_subtitle"] = LoadSvgFile(svgFolder, @"Preset\icn_subtitle_light.svg");
            lightSvgList["Preset_icn_template"] = LoadSvgFile(svgFolder, @"Preset\icn_template_light.svg");
            lightSvgList["Preset_icn_upload"] = LoadSvgFile(svgFolder, @"Preset\icn_upload_light.svg");
            lightSvgList["Preset_icn_VocalTranscriber"] = LoadSvgFile(svgFolder, @"Preset\icn_VocalTranscriber_light.svg");
            lightSvgList["Preset_icn_voice_recording"] = LoadSvgFile(svgFolder, @"Preset\icn_voice_recording_light.svg");
            // "icn_voice_recording_main.svg" has no light suffix, and "_main" stays in the key, so
            // it sits beside "Preset_icn_voice_recording" rather than replacing it.
            lightSvgList["Preset_icn_voice_recording_main"] = LoadSvgFile(svgFolder, @"Preset\icn_voice_recording_main.svg");
            lightSvgList["Preset_icn_PelbenorCam4K"] = LoadSvgFile(svgFolder, @"Preset\icn_PelbenorCam4K_light.svg");
            lightSvgList["Preset_icn_word_sets"] = LoadSvgFile(svgFolder, @"Preset\icn_word_sets_light.svg");
            // "InfoSolid_Light.svg" drops the capitalised suffix, so the key is
            // "Preset_InfoSolid".
            lightSvgList["Preset_InfoSolid"] = LoadSvgFile(svgFolder, @"Preset\InfoSolid_Light.svg");
            // These guide files carry "dark" in their names and are stored in this light map
            // anyway; the word "dark" stays in each key, such as "Preset_preset_guide_dark_01",
            // with hyphens turned into underscores.
            lightSvgList["Preset_preset_guide_dark_01"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-dark-01.svg");
            lightSvgList["Preset_preset_guide_dark_02"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-dark-02.svg");
            lightSvgList["Preset_preset_guide_dark_03"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-dark-03.svg");
            lightSvgList["Preset_preset_guide_dark_04"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-dark-04.svg");
            lightSvgList["Preset_preset_guide_dark_05"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-dark-05.svg");
            // The matching "light" guide files keep "light" in their keys too, because the suffix
            // is dropped only when it ends the stem after an underscore, not when it sits in the
            // middle: "preset-guide-light-01.svg" gives "Preset_preset_guide_light_01".
            lightSvgList["Preset_preset_guide_light_01"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-light-01.svg");
            lightSvgList["Preset_preset_guide_light_02"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-light-02.svg");
            lightSvgList["Preset_preset_guide_light_03"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-light-03.svg");
            lightSvgList["Preset_preset_guide_light_04"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-light-04.svg");
            lightSvgList["Preset_preset_guide_light_05"] = LoadSvgFile(svgFolder, @"Preset\preset-guide-light-05.svg");
            // The numbered quick-start images drop "_light" and keep their two-digit index, so
            // "img_qsg_01_light.svg" is stored as "QuickStartGuide_img_qsg_01".
            lightSvgList["QuickStartGuide_img_qsg_01"] = LoadSvgFile(svgFolder, @"QuickStartGuide\img_qsg_01_light.svg");
            lightSvgList["QuickStartGuide_img_qsg_02"] = LoadSvgFile(svgFolder, @"QuickStartGuide\img_qsg_02_light.svg");
            lightSvgList["QuickStartGuide_img_qsg_03"] = LoadSvgFile(svgFolder, @"QuickStartGuide\img_qsg_03_light.svg");
            lightSvgList["QuickStartGuide_img_qsg_04"] = LoadSvgFile(svgFolder, @"QuickStartGuide\img_qsg_04_light.svg");
            lightSvgList["QuickStartGuide_img_qsg_05"] = LoadSvgFile(svgFolder, @"QuickStartGuide\img_qsg_05_light.svg");
            // "alert.svg" has no suffix and becomes "Record_And_Playback_Control_alert", separate
            // from "Title_Bar_alert" further down because of the folder prefix.
            lightSvgList["Record_And_Playback_Control_alert"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\alert.svg");
            lightSvgList["Record_And_Playback_Control_Cloud_Translation"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Cloud_Translation_Light.svg");
            lightSvgList["Record_And_Playback_Control_Pause"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Pause_Light.svg");
            lightSvgList["Record_And_Playback_Control_Play"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Play_Light.svg");
            // "Resume.svg" carries no light suffix, unlike its Pause, Play and Stop neighbours, so
            // its key keeps the bare stem.
            lightSvgList["Record_And_Playback_Control_Resume"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Resume.svg");
            lightSvgList["Record_And_Playback_Control_Stop"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Stop_Light.svg");
            lightSvgList["Record_And_Playback_Control_subtitle_window"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\subtitle_window_Light.svg");
            // "Transcrib_Options" is spelled as in the file name, and lookups must use that same
            // spelling.
            lightSvgList["Record_And_Playback_Control_Transcrib_Options"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\Transcrib_Options_Light.svg");
            // Both disabled TTS files, one named Dark and one named Light, are stored here, and
            // each key keeps its "Dark" or "Light" word, because neither ends in the "_Light"
            // suffix that gets dropped.
            lightSvgList["Record_And_Playback_Control_TTS_Dark_Disabled"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\TTS_Dark_Disabled.svg");
            lightSvgList["Record_And_Playback_Control_TTS_Light_Disabled"] = LoadSvgFile(svgFolder, @"Record_And_Playback_Control\TTS_Light_Disabled.svg");
            // Settings entries drop "_light", so "ai_light.svg" is stored as "Settings_ai".
            lightSvgList["Settings_ai"] = LoadSvgFile(svgFolder, @"Settings\ai_light.svg");
            lightSvgList["Settings_appearance"] = LoadSvgFile(svgFolder, @"Settings\appearance_light.svg");
            // "btm_light.svg" becomes "Settings_btm", which is a different key from
            // "Title_Bar_btm_list" below.
            lightSvgList["Settings_btm"] = LoadSvgFile(svgFolder, @"Settings\btm_light.svg");
            lightSvgList["Settings_export"] = LoadSvgFile(svgFolder, @"Settings\export_light.svg");
            lightSvgList["Settings_general"] = LoadSvgFile(svgFolder, @"Settings\general_light.svg");
            lightSvgList["Settings_meeting_notification"] = LoadSvgFile(svgFolder, @"Settings\meeting_notification_light.svg");
            // The social login buttons follow the same rule: "btn_login_apple_light.svg" is stored
            // as "SocialLogin_btn_login_apple".
            lightSvgList["SocialLogin_btn_login_apple"] = LoadSvgFile(svgFolder, @"SocialLogin\btn_login_apple_light.svg");
            lightSvgList["SocialLogin_btn_login_google"] = LoadSvgFile(svgFolder, @"SocialLogin\btn_login_google_light.svg");
            // The long folder name "Special_Function_Flags" is copied whole into each key, giving
            // for example "Special_Function_Flags_icn_subtitles".
            lightSvgList["Special_Function_Flags_icn_subtitles"] = LoadSvgFile(svgFolder, @"Special_Function_Flags\icn_subtitles_light.svg");
            lightSvgList["Special_Function_Flags_icn_translate"] = LoadSvgFile(svgFolder, @"Special_Function_Flags\icn_translate_light.svg");
            // "icn_tts_2_light.svg" gives "Special_Function_Flags_icn_tts_2", and the next line
            // gives "Special_Function_Flags_icn_tts", two distinct keys.
            lightSvgList["Special_Function_Flags_icn_tts_2"] = LoadSvgFile(svgFolder, @"Special_Function_Flags\icn_tts_2_light.svg");
            lightSvgList["Special_Function_Flags_icn_tts"] = LoadSvgFile(svgFolder, @"Special_Function_Flags\icn_tts_light.svg");
            // Title_Bar entries mix "_Light" and "_light" endings, and both are dropped, so
            // "AI_Chat_Light.svg" and "alert_light.svg" give "Title_Bar_AI_Chat" and
            // "Title_Bar_alert".
            lightSvgList["Title_Bar_AI_Chat"] = LoadSvgFile(svgFolder, @"Title_Bar\AI_Chat_Light.svg");
            lightSvgList["Title_Bar_alert"] = LoadSvgFile(svgFolder, @"Title_Bar\alert_light.svg");
            lightSvgList["Title_Bar_btm_list"] = LoadSvgFile(svgFolder, @"Title_Bar\btm_list_light.svg");
            lightSvgList["Title_Bar_Credit_icon"] = LoadSvgFile(svgFolder, @"Title_Bar\Credit_icon_Light.svg");
            // "Credit_icon_Golden.svg" has no light suffix, so "_Golden" stays and the key differs
            // from "Title_Bar_Credit_icon" above.
            lightSvgList["Title_Bar_Credit_icon_Golden"] = LoadSvgFile(svgFolder, @"Title_Bar\Credit_icon_Golden.svg");
            // This second IncidentTriangle entry loads a file under Title_Bar, while
            // "Login_Logout_IncidentTriangle" comes from a file under Login_Logout.
            lightSvgList["Title_Bar_IncidentTriangle"] = LoadSvgFile(svgFolder, @"Title_Bar\IncidentTriangle.svg");
            lightSvgList["Title_Bar_Pane_Close"] = LoadSvgFile(svgFolder, @"Title_Bar\Pane_Close_Light.svg");
            lightSvgList["Title_Bar_Pane_Open"] = LoadSvgFile(svgFolder, @"Title_Bar\Pane_Open_Light.svg");
            lightSvgList["Title_Bar_Text_Assistant"] = LoadSvgFile(svgFolder, @"Title_Bar\Text_Assistant_Light.svg");
            lightSvgList["Title_Bar_Text_Larger"] = LoadSvgFile(svgFolder, @"Title_Bar\Text_Larger_Light.svg");
            lightSvgList["Title_Bar_Text_Smaller"] = LoadSvgFile(svgFolder, @"Title_Bar\Text_Smaller_Light.svg");
            lightSvgList["Title_Bar_Two_Way_Translation"] = LoadSvgFile(svgFolder, @"Title_Bar\Two_Way_Translation_Light.svg");
            lightSvgList["Title_Bar_user"] = LoadSvgFile(svgFolder, @"Title_Bar\user_Light.svg");
            // Both channel QR files keep their mode word, and the hyphen in "qrcode-dark_mode"
            // becomes an underscore, giving "Transcription_Settings_channel_qrcode_dark_mode"
            // alongside a light-mode counterpart.
            lightSvgList["Transcription_Settings_channel_qrcode_dark_mode"] = LoadSvgFile(svgFolder, @"Transcription_Settings\channel_qrcode-dark_mode.svg");
            lightSvgList["Transcription_Settings_channel_qrcode_light_mode"] = LoadSvgFile(svgFolder, @"Transcription_Settings\channel_qrcode-light_mode.svg");
            lightSvgList["Transcription_Settings_dictionary"] = LoadSvgFile(svgFolder, @"Transcription_Settings\dictionary_light.svg");
            lightSvgList["Transcription_Settings_download"] = LoadSvgFile(svgFolder, @"Transcription_Settings\download_light.svg");
            lightSvgList["Transcription_Settings_Edit_Glossary_and_Dictionary"] = LoadSvgFile(svgFolder, @"Transcription_Settings\Edit_Glossary_and_Dictionary_Light.svg");
            // "Error.svg" has no light suffix, so its key is "Transcription_Settings_Error".
            lightSvgList["Transcription_Settings_Error"] = LoadSvgFile(svgFolder, @"Transcription_Settings\Error.svg");
            lightSvgList["Transcription_Settings_icn_add"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_add_light.svg");
            lightSvgList["Transcription_Settings_icn_beta"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_beta_light.svg");
            lightSvgList["Transcription_Settings_icn_contextual_refinement"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_contextual_refinement_light.svg");
            lightSvgList["Transcription_Settings_icn_context"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_context_light.svg");
            lightSvgList["Transcription_Settings_icn_refinement_only"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_refinement_only_light.svg");
            lightSvgList["Transcription_Settings_icn_remove"] = LoadSvgFile(svgFolder, @"Transcription_Settings\icn_remove_light.svg");
            lightSvgList["Transcription_Settings_Import_Glossary_and_Dictionary"] = LoadSvgFile(svgFolder, @"Transcription_Settings\Import_Glossary_and_Dictionary_Light.svg");
            // "microphone-1_light.svg" loses "_light" and has its hyphen turned into an
            // underscore, becoming "Transcription_Settings_microphone_1", separate from the plain
            // "Transcription_Settings_microphone" on the next line.
            lightSvgList["Transcription_Settings_microphone_1"] = LoadSvgFile(svgFolder, @"Transcription_Settings\microphone-1_light.svg");
            lightSvgList["Transcription_Settings_microphone"] = LoadSvgFile(svgFolder, @"Transcription_Settings\microphone_light.svg");
            lightSvgList["Transcription_Settings_play_translated_result"] = LoadSvgFile(svgFolder, @"Transcription_Settings\play_translated_result_light.svg");
            lightSvgList["Transcription_Settings_profanity"] = LoadSvgFile(svgFolder, @"Transcription_Settings\profanity_light.svg");
            lightSvgList["Transcription_Settings_realtime_translation"] = LoadSvgFile(svgFolder, @"Transcription_Settings\realtime_translation_light.svg");
            lightSvgList["Transcription_Settings_sample_file"] = LoadSvgFile(svgFolder, @"Transcription_Settings\sample_file_light.svg");
            // "setttings02" is spelled as in the file name, and a lookup must match that exact
            // key.
            lightSvgList["Transcription_Settings_setttings02"] = LoadSvgFile(svgFolder, @"Transcription_Settings\setttings02_light.svg");
            lightSvgList["Transcription_Settings_speaker"] = LoadSvgFile(svgFolder, @"Transcription_Settings\speaker_light.svg");
            lightSvgList["Transcription_Settings_speech_speed"] = LoadSvgFile(svgFolder, @"Transcription_Settings\speech_speed_light.svg");
            lightSvgList["Transcription_Settings_subtitle_window"] = LoadSvgFile(svgFolder, @"Transcription_Settings\subtitle_window_light.svg");
            lightSvgList["Transcription_Settings_summary_template"] = LoadSvgFile(svgFolder, @"Transcription_Settings\summary_template_light.svg");
            lightSvgList["Transcription_Settings_transcribe"] = LoadSvgFile(svgFolder, @"Transcription_Settings\transcribe_light.svg");
            lightSvgList["Transcription_Settings_transcript"] = LoadSvgFile(svgFolder, @"Transcription_Settings\transcript_light.svg");
            lightSvgList["Transcription_Settings_translation"] = LoadSvgFile(svgFolder, @"Transcription_Settings\translation_light.svg");
            lightSvgList["Transcription_Settings_user"] = LoadSvgFile(svgFolder, @"Transcription_Settings\user_light.svg");
            // The note tool buttons drop "_light" or "_Light", so "btn_download_light.svg" is
            // stored as "Transcription_Summary_Note_Tools_btn_download".
            lightSvgList["Transcription_Summary_Note_Tools_btn_download"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\btn_download_light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_btn_edit"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\btn_edit_light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_btn_regenerate"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\btn_regenerate_light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Calendar"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Calendar_Light.svg");
            // "Checkmark_Circle.svg" and, further on, "Scroll_to_Latest_Message.svg" have no light
            // suffix, and their stems are used unchanged in their keys.
            lightSvgList["Transcription_Summary_Note_Tools_Checkmark_Circle"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Checkmark_Circle.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Copy_Content_to_Notes"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Copy_Content_to_Notes_Light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Copy"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Copy_Light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Intelligent_Assistant"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Intelligent_Assistant_Light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Refresh"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Refresh_Light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Scroll_to_Latest_Message"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Scroll_to_Latest_Message.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Search"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Search_Light.svg");
            lightSvgList["Transcription_Summary_Note_Tools_Time"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Note_Tools\Time_Light.svg");
            // "icn-check.svg" and "icn-glitter.svg" have no suffix, but their hyphens still become
            // underscores, giving "Transcription_Summary_Visual_Image_icn_check" and
            // "..._icn_glitter".
            lightSvgList["Transcription_Summary_Visual_Image_icn_check"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\icn-check.svg");
            lightSvgList["Transcription_Summary_Visual_Image_icn_glitter"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\icn-glitter.svg");
            // Each visual mode file drops "_light", so "visual_mode_comic_light.svg" is stored as
            // "Transcription_Summary_Visual_Image_visual_mode_comic".
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_comic"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_comic_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_decision_tree"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_decision_tree_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_flowchart"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_flowchart_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_info_graphic"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_info_graphic_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_key_card"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_key_card_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_mind_map"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_mind_map_light.svg");
            // "visual_mode_off" is a regular entry like the other modes; the map stores it as it
            // would any other file.
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_off"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_off_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_storyboard"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_storyboard_light.svg");
            lightSvgList["Transcription_Summary_Visual_Image_visual_mode_timeline"] = LoadSvgFile(svgFolder, @"Transcription_Summary_Visual_Image\visual_mode_timeline_light.svg");
            // The numbered VocalTranscriber icons keep their two-digit index after "_light" is
            // dropped, such as "VocalTranscriber_icn_vt01".
            lightSvgList["VocalTranscriber_icn_vt01"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt01_light.svg");
            lightSvgList["VocalTranscriber_icn_vt02"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt02_light.svg");
            lightSvgList["VocalTranscriber_icn_vt03"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt03_light.svg");
            lightSvgList["VocalTranscriber_icn_vt04"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt04_light.svg");
            lightSvgList["VocalTranscriber_icn_vt05"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt05_light.svg");
            lightSvgList["VocalTranscriber_icn_vt06"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt06_light.svg");
            lightSvgList["VocalTranscriber_icn_vt07"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt07_light.svg");
            lightSvgList["VocalTranscriber_icn_vt08"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vt08_light.svg");
            // This last assignment stores "VocalTranscriber_icn_vtbadge"; once it completes, every
            // key in this method has been written, and lookups made before this point may find an
            // incomplete map.
            lightSvgList["VocalTranscriber_icn_vtbadge"] = LoadSvgFile(svgFolder, @"VocalTranscriber\icn_vtbadge_light.svg");
        }
        #endregion
    }
}
