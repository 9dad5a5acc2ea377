/*
 * Fills the dark-theme SVG table `darkSvgList` by calling `LoadSvgFile` once per icon. Every call
 * gets the same `svgFolder` plus a backslash-separated path relative to it. Each result is stored
 * under a hand-written key built from the subfolder and file name. Entries are grouped by
 * subfolder, with a blank line between groups. The method only writes into `darkSvgList`, so the
 * caller must supply the asset root folder. Whatever reads the table can then ask for an icon by
 * key without knowing the file name on disk.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NAudio.CoreAudioApi;
using Windows.ApplicationModel.DataTransfer;

namespace Pelbenor.ai.Themes.Resource;

public partial class ResourceProvider : System.ComponentModel.INotifyPropertyChanged
{
    #region  ThemeSvgPath
        /// <summary>
        /// Takes the root folder of the SVG assets and assigns one `darkSvgList` entry per icon. It
        /// returns nothing, and the only outside state it touches is that table. Every statement
        /// below has the same shape, so adding an icon means adding one line with a new key and the
        /// file's path under `svgFolder`. The `$` prefix on the keys has no placeholders, so each
        /// key is a fixed literal. Statements run top to bottom. If a `LoadSvgFile` call throws,
        /// the exception leaves this method and the entries after it are never assigned.
        /// </summary>
        private void InitThemeSvg_Dark(string svgFolder)
        {
            // Key rule used throughout: subfolder name, an underscore, then the file name with
            // ".svg" and a trailing theme suffix ("_Dark" or "_dark") dropped. So
            // "Automatic_Export_Files\Auro_Export_Dark.svg" is stored as
            // "Automatic_Export_Files_Auro_Export". The key names the icon, while the path picks
            // the dark file.
            darkSvgList[$"Automatic_Export_Files_Auro_Export"] = LoadSvgFile(svgFolder, "Automatic_Export_Files\\Auro_Export_Dark.svg");
            darkSvgList[$"Automatic_Export_Files_Folder"] = LoadSvgFile(svgFolder, "Automatic_Export_Files\\Folder_Dark.svg");

            // Lowercase "_dark" is dropped the same way as "_Dark": "clear_finished_dark.svg"
            // gives the key "BackgroundTask_clear_finished".
            darkSvgList[$"BackgroundTask_clear_finished"] = LoadSvgFile(svgFolder, "BackgroundTask\\clear_finished_dark.svg");
            darkSvgList[$"BackgroundTask_transcribe"] = LoadSvgFile(svgFolder, "BackgroundTask\\transcribe_dark.svg");
            // Hyphens in file names become underscores in keys. For example,
            // "visual-summary_dark.svg" is stored as "BackgroundTask_visual_summary", so keys
            // contain only letters, digits and underscores.
            darkSvgList[$"BackgroundTask_visual_summary"] = LoadSvgFile(svgFolder, "BackgroundTask\\visual-summary_dark.svg");

            // The size segment "24x24" is part of the base file name, not the theme suffix, so it
            // stays in the key. The four entries differ only in their direction word.
            darkSvgList[$"Cheveron_24x24_Chevron_Down_24x24"] = LoadSvgFile(svgFolder, "Cheveron_24x24\\Chevron_Down_24x24_Dark.svg");
            darkSvgList[$"Cheveron_24x24_Chevron_Left_24x24"] = LoadSvgFile(svgFolder, "Cheveron_24x24\\Chevron_Left_24x24_Dark.svg");
            darkSvgList[$"Cheveron_24x24_Chevron_Right_24x24"] = LoadSvgFile(svgFolder, "Cheveron_24x24\\Chevron_Right_24x24_Dark.svg");
            darkSvgList[$"Cheveron_24x24_Chevron_Up_24x24"] = LoadSvgFile(svgFolder, "Cheveron_24x24\\Chevron_Up_24x24_Dark.svg");

            // Every file in this group ends in "_Dark", so each key is the folder plus the file
            // name up to that suffix. For example, "Channel_Btn_Add_Dark.svg" gives
            // "CloudTranslation_Channel_Btn_Add". All keys in this method are distinct, so none of
            // these assignments replaces another.
            darkSvgList[$"CloudTranslation_Channel_Btn_Add"] = LoadSvgFile(svgFolder, "CloudTranslation\\Channel_Btn_Add_Dark.svg");
            darkSvgList[$"CloudTranslation_Channel_Edit"] = LoadSvgFile(svgFolder, "CloudTranslation\\Channel_Edit_Dark.svg");
            darkSvgList[$"CloudTranslation_Channel_Options"] = LoadSvgFile(svgFolder, "CloudTranslation\\Channel_Options_Dark.svg");
            darkSvgList[$"CloudTranslation_Channel_Title"] = LoadSvgFile(svgFolder, "CloudTranslation\\Channel_Title_Dark.svg");
            darkSvgList[$"CloudTranslation_Cloud_Link"] = LoadSvgFile(svgFolder, "CloudTranslation\\Cloud_Link_Dark.svg");
            darkSvgList[$"CloudTranslation_CopyLink"] = LoadSvgFile(svgFolder, "CloudTranslation\\CopyLink_Dark.svg");
            darkSvgList[$"CloudTranslation_Language"] = LoadSvgFile(svgFolder, "CloudTranslation\\Language_Dark.svg");
            darkSvgList[$"CloudTranslation_On_Air"] = LoadSvgFile(svgFolder, "CloudTranslation\\On_Air_Dark.svg");
            darkSvgList[$"CloudTranslation_OpenLink"] = LoadSvgFile(svgFolder, "CloudTranslation\\OpenLink_Dark.svg");
            darkSvgList[$"CloudTranslation_People"] = LoadSvgFile(svgFolder, "CloudTranslation\\People_Dark.svg");
            darkSvgList[$"CloudTranslation_QRCode"] = LoadSvgFile(svgFolder, "CloudTranslation\\QRCode_Dark.svg");

            // "BackToBottom.svg" and "Color_Delete.svg" carry no theme suffix, so only ".svg" is
            // removed to form their keys. The path still points at that exact file.
            darkSvgList[$"Floating_Subtitle_BackToBottom"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\BackToBottom.svg");
            darkSvgList[$"Floating_Subtitle_Color_Delete"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Color_Delete.svg");
            // From here the group returns to "_Dark" files, and the suffix is stripped as usual.
            darkSvgList[$"Floating_Subtitle_Erase"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Erase_Dark.svg");
            // The key repeats the file name's spelling exactly, and a lookup must use the same
            // spelling to find this entry.
            darkSvgList[$"Floating_Subtitle_Horizintal_Layout"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Horizintal_Layout_Dark.svg");
            darkSvgList[$"Floating_Subtitle_Pin"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Pin_Dark.svg");
            // "Floating_Subtitle_SettingsSolid" and "Floating_Subtitle_Settings" are separate
            // keys. Keys are matched whole, so one being a prefix of the other causes no clash.
            darkSvgList[$"Floating_Subtitle_SettingsSolid"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\SettingsSolid_Dark.svg");
            darkSvgList[$"Floating_Subtitle_Settings"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Settings_Dark.svg");
            // Pin and Unpin come from separate files under separate keys. The table holds no state
            // about which one is showing.
            darkSvgList[$"Floating_Subtitle_Unpin"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Unpin_Dark.svg");
            darkSvgList[$"Floating_Subtitle_Vertical_Layout"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Vertical_Layout_Dark.svg");
            // The two resize-pad files have no theme suffix. Their keys end in "LB" and "RB"
            // exactly as the file names do.
            darkSvgList[$"Floating_Subtitle_Window_resize_draging_pad_LB"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Window_resize_draging_pad_LB.svg");
            darkSvgList[$"Floating_Subtitle_Window_resize_draging_pad_RB"] = LoadSvgFile(svgFolder, "Floating_Subtitle\\Window_resize_draging_pad_RB.svg");

            // "Recording.svg" has no theme suffix, so its key is simply "History_Recording". The
            // next two keys differ ("Sorting_Options" versus "Sort"), so both entries are kept.
            darkSvgList[$"History_Recording"] = LoadSvgFile(svgFolder, "History\\Recording.svg");
            darkSvgList[$"History_Sorting_Options"] = LoadSvgFile(svgFolder, "History\\Sorting_Options_Dark.svg");
            darkSvgList[$"History_Sort"] = LoadSvgFile(svgFolder, "History\\Sort_Dark.svg");

            // The folder prefix stops files with the same name in different subfolders from
            // colliding. "Legacy_AI_Toolbox_Chevron_Left" and "Cheveron_24x24_Chevron_Left_24x24"
            // are distinct keys loaded from distinct paths.
            darkSvgList[$"Legacy_AI_Toolbox_Chevron_Left"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Chevron_Left_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Delete"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Delete_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Export_Audio"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Export_Audio_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Import_File"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Import_File_Dark.svg");
            // The key keeps "Activated" because only a trailing theme word is removed.
            // "Mic_Activated_Dark.svg" becomes "Legacy_AI_Toolbox_Mic_Activated".
            darkSvgList[$"Legacy_AI_Toolbox_Mic_Activated"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Mic_Activated_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Mute"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Mute_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Paste"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Paste_Dark.svg");
            // As with the chevrons, the size segment "32x32" belongs to the base name and stays in
            // the key "Legacy_AI_Toolbox_Play_32x32".
            darkSvgList[$"Legacy_AI_Toolbox_Play_32x32"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Play_32x32_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Switch"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Switch_Dark.svg");
            // "TTS_Beta" and "TTS" are separate keys for separate files. Removing the "_Dark"
            // suffix from "TTS_Beta_Dark.svg" leaves "Beta", so the two do not merge.
            darkSvgList[$"Legacy_AI_Toolbox_TTS_Beta"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\TTS_Beta_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_TTS"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\TTS_Dark.svg");
            darkSvgList[$"Legacy_AI_Toolbox_Turn_MicOn"] = LoadSvgFile(svgFolder, "Legacy_AI_Toolbox\\Turn_MicOn_Dark.svg");

            // "CompletedSolid.svg" and "IncidentTriangle.svg" have no theme suffix. An
            // IncidentTriangle file is also loaded from the Title_Bar folder under the key
            // "Title_Bar_IncidentTriangle", so the table holds two entries, one for each path.
            darkSvgList[$"Login_Logout_CompletedSolid"] = LoadSvgFile(svgFolder, "Login_Logout\\CompletedSolid.svg");
            darkSvgList[$"Login_Logout_Hide"] = LoadSvgFile(svgFolder, "Login_Logout\\Hide_Dark.svg");
            darkSvgList[$"Login_Logout_IncidentTriangle"] = LoadSvgFile(svgFolder, "Login_Logout\\IncidentTriangle.svg");
            darkSvgList[$"Login_Logout_Logout"] = LoadSvgFile(svgFolder, "Login_Logout\\Logout_Dark.svg");
            darkSvgList[$"Login_Logout_View"] = LoadSvgFile(svgFolder, "Login_Logout\\View_Dark.svg");

            // The Logos group mixes files with and without a theme suffix. "logo-poweredby.svg"
            // becomes "Logos_logo_poweredby" by swapping the hyphen. "logo.svg" becomes plain
            // "Logos_logo", which is a prefix of the other keys here but never matches them, since
            // keys compare whole.
            darkSvgList[$"Logos_logo_poweredby"] = LoadSvgFile(svgFolder, "Logos\\logo-poweredby.svg");
            darkSvgList[$"Logos_logo"] = LoadSvgFile(svgFolder, "Logos\\logo.svg");
            // "logo_horizontal_dark.svg" loses its "_dark", giving "Logos_logo_horizontal". The
            // vertical, main and window-title variants below follow the same rule.
            darkSvgList[$"Logos_logo_horizontal"] = LoadSvgFile(svgFolder, "Logos\\logo_horizontal_dark.svg");
            darkSvgList[$"Logos_logo_main"] = LoadSvgFile(svgFolder, "Logos\\logo_main_dark.svg");
            // "logo_qrcode.svg" has no theme suffix, so its key is just the folder plus the file
            // name.
            darkSvgList[$"Logos_logo_qrcode"] = LoadSvgFile(svgFolder, "Logos\\logo_qrcode.svg");
            darkSvgList[$"Logos_logo_vertical"] = LoadSvgFile(svgFolder, "Logos\\logo_vertical_dark.svg");
            darkSvgList[$"Logos_logo_window_title"] = LoadSvgFile(svgFolder, "Logos\\logo_window_title_dark.svg");

            // Most Preset icons share the "icn_" prefix and the "_dark" suffix, so
            // "icn_meeting_online_dark.svg" becomes "Preset_icn_meeting_online".
            darkSvgList[$"Preset_icn_add"] = LoadSvgFile(svgFolder, "Preset\\icn_add_dark.svg");
            darkSvgList[$"Preset_icn_conversation"] = LoadSvgFile(svgFolder, "Preset\\icn_conversation_dark.svg");
            darkSvgList[$"Preset_icn_course"] = LoadSvgFile(svgFolder, "Preset\\icn_course_dark.svg");
            darkSvgList[$"Preset_icn_general"] = LoadSvgFile(svgFolder, "Preset\\icn_general_dark.svg");
            darkSvgList[$"Preset_icn_generate_summary"] = LoadSvgFile(svgFolder, "Preset\\icn_generate_summary_dark.svg");
            darkSvgList[$"Preset_icn_lecture"] = LoadSvgFile(svgFolder, "Preset\\icn_lecture_dark.svg");
            darkSvgList[$"Preset_icn_meeting"] = LoadSvgFile(svgFolder, "Preset\\icn_meeting_dark.svg");
            // "hybrid01" and "hybrid02" keep their digits, which keeps the two keys distinct.
            darkSvgList[$"Preset_icn_meeting_hybrid01"] = LoadSvgFile(svgFolder, "Preset\\icn_meeting_hybrid01_dark.svg");
            darkSvgList[$"Preset_icn_meeting_hybrid02"] = LoadSvgFile(svgFolder, "Preset\\icn_meeting_hybrid02_dark.svg");
            darkSvgList[$"Preset_icn_meeting_online"] = LoadSvgFile(svgFolder, "Preset\\icn_meeting_online_dark.svg");
            // The hyphen in "icn_qr-code_dark.svg" becomes an underscore, giving
            // "Preset_icn_qr_code".
            darkSvgList[$"Preset_icn_qr_code"] = LoadSvgFile(svgFolder, "Preset\\icn_qr-code_dark.svg");
            darkSvgList[$"Preset_icn_subtitle"] = LoadSvgFile(svgFolder, "Preset\\icn_subtitle_dark.svg");
            darkSvgList[$"Preset_icn_template"] = LoadSvgFile(svgFolder, "Preset\\icn_template_dark.svg");
            darkSvgList[$"Preset_icn_upload"] = LoadSvgFile(svgFolder, "Preset\\icn_upload_dark.svg");
            darkSvgList[$"Preset_icn_VocalTranscriber"] = LoadSvgFile(svgFolder, "Preset\\icn_VocalTranscriber_dark.svg");
            darkSvgList[$"Preset_icn_voice_recording"] = LoadSvgFile(svgFolder, "Preset\\icn_voice_recording_dark.svg");
            // "icn_voice_recording_main.svg" has no theme suffix. Its key,
            // "Preset_icn_voice_recording_main", stays distinct from "Preset_icn_voice_recording"
            // on the line above.
            darkSvgList[$"Preset_icn_voice_recording_main"] = LoadSvgFile(svgFolder, "Preset\\icn_voice_recording_main.svg");
            darkSvgList[$"Preset_icn_PelbenorCam4K"] = LoadSvgFile(svgFolder, "Preset\\icn_PelbenorCam4K_dark.svg");
            darkSvgList[$"Preset_icn_word_sets"] = LoadSvgFile(svgFolder, "Preset\\icn_word_sets_dark.svg");
            // This key has no "icn_" prefix because the file name has none. Keys copy file names
            // rather than follow one naming pattern.
            darkSvgList[$"Preset_InfoSolid"] = LoadSvgFile(svgFolder, "Preset\\InfoSolid_Dark.svg");
            // In "preset-guide-dark-01.svg" the theme word sits inside the name rather than as a
            // trailing suffix, so it is kept. With hyphens turned into underscores the key is
            // "Preset_preset_guide_dark_01".
            darkSvgList[$"Preset_preset_guide_dark_01"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-dark-01.svg");
            darkSvgList[$"Preset_preset_guide_dark_02"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-dark-02.svg");
            darkSvgList[$"Preset_preset_guide_dark_03"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-dark-03.svg");
            darkSvgList[$"Preset_preset_guide_dark_04"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-dark-04.svg");
            darkSvgList[$"Preset_preset_guide_dark_05"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-dark-05.svg");
            // The "light" guide series is also stored in this dark table, under keys containing
            // "light". Both series can therefore be fetched from here by key.
            darkSvgList[$"Preset_preset_guide_light_01"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-light-01.svg");
            darkSvgList[$"Preset_preset_guide_light_02"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-light-02.svg");
            darkSvgList[$"Preset_preset_guide_light_03"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-light-03.svg");
            darkSvgList[$"Preset_preset_guide_light_04"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-light-04.svg");
            darkSvgList[$"Preset_preset_guide_light_05"] = LoadSvgFile(svgFolder, "Preset\\preset-guide-light-05.svg");

            // The numbered QuickStartGuide images keep their number and drop "_dark". For example,
            // "img_qsg_03_dark.svg" gives "QuickStartGuide_img_qsg_03".
            darkSvgList[$"QuickStartGuide_img_qsg_01"] = LoadSvgFile(svgFolder, "QuickStartGuide\\img_qsg_01_dark.svg");
            darkSvgList[$"QuickStartGuide_img_qsg_02"] = LoadSvgFile(svgFolder, "QuickStartGuide\\img_qsg_02_dark.svg");
            darkSvgList[$"QuickStartGuide_img_qsg_03"] = LoadSvgFile(svgFolder, "QuickStartGuide\\img_qsg_03_dark.svg");
            darkSvgList[$"QuickStartGuide_img_qsg_04"] = LoadSvgFile(svgFolder, "QuickStartGuide\\img_qsg_04_dark.svg");
            darkSvgList[$"QuickStartGuide_img_qsg_05"] = LoadSvgFile(svgFolder, "QuickStartGuide\\img_qsg_05_dark.svg");

            // "alert.svg" has no theme suffix. A separate "Title_Bar_alert" entry is loaded from
            // "alert_dark.svg" in another folder, and the folder prefixes keep the two apart.
            darkSvgList[$"Record_And_Playback_Control_alert"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\alert.svg");
            darkSvgList[$"Record_And_Playback_Control_Cloud_Translation"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Cloud_Translation_Dark.svg");
            darkSvgList[$"Record_And_Playback_Control_Pause"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Pause_Dark.svg");
            darkSvgList[$"Record_And_Playback_Control_Play"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Play_Dark.svg");
            // "Resume.svg" has no theme suffix, unlike Pause, Play and Stop around it, so only
            // ".svg" is removed.
            darkSvgList[$"Record_And_Playback_Control_Resume"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Resume.svg");
            darkSvgList[$"Record_And_Playback_Control_Stop"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Stop_Dark.svg");
            darkSvgList[$"Record_And_Playback_Control_subtitle_window"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\subtitle_window_Dark.svg");
            darkSvgList[$"Record_And_Playback_Control_Transcrib_Options"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\Transcrib_Options_Dark.svg");
            // In these two file names "Dark" and "Light" sit before "Disabled", so they are part
            // of the base name. Both stay in the keys, and both variants are held in this table.
            darkSvgList[$"Record_And_Playback_Control_TTS_Dark_Disabled"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\TTS_Dark_Disabled.svg");
            darkSvgList[$"Record_And_Playback_Control_TTS_Light_Disabled"] = LoadSvgFile(svgFolder, "Record_And_Playback_Control\\TTS_Light_Disabled.svg");

            // Settings files are lowercase with "_dark", so "ai_dark.svg" becomes "Settings_ai".
            // The keys keep the files' lowercase, and lookups must match that case.
            darkSvgList[$"Settings_ai"] = LoadSvgFile(svgFolder, "Settings\\ai_dark.svg");
            darkSvgList[$"Settings_appearance"] = LoadSvgFile(svgFolder, "Settings\\appearance_dark.svg");
            darkSvgList[$"Settings_btm"] = LoadSvgFile(svgFolder, "Settings\\btm_dark.svg");
            darkSvgList[$"Settings_export"] = LoadSvgFile(svgFolder, "Settings\\export_dark.svg");
            darkSvgList[$"Settings_general"] = LoadSvgFile(svgFolder, "Settings\\general_dark.svg");
            darkSvgList[$"Settings_meeting_notification"] = LoadSvgFile(svgFolder, "Settings\\meeting_notification_dark.svg");

            // Each sign-in button image is its own key, built by the usual rule from
            // "btn_login_apple_dark.svg" and "btn_login_google_dark.svg".
            darkSvgList[$"SocialLogin_btn_login_apple"] = LoadSvgFile(svgFolder, "SocialLogin\\btn_login_apple_dark.svg");
            darkSvgList[$"SocialLogin_btn_login_google"] = LoadSvgFile(svgFolder, "SocialLogin\\btn_login_google_dark.svg");

            // "icn_tts_2" and "icn_tts" are distinct keys. The "_2" is kept because it comes
            // before the theme suffix.
            darkSvgList[$"Special_Function_Flags_icn_subtitles"] = LoadSvgFile(svgFolder, "Special_Function_Flags\\icn_subtitles_dark.svg");
            darkSvgList[$"Special_Function_Flags_icn_translate"] = LoadSvgFile(svgFolder, "Special_Function_Flags\\icn_translate_dark.svg");
            darkSvgList[$"Special_Function_Flags_icn_tts_2"] = LoadSvgFile(svgFolder, "Special_Function_Flags\\icn_tts_2_dark.svg");
            darkSvgList[$"Special_Function_Flags_icn_tts"] = LoadSvgFile(svgFolder, "Special_Function_Flags\\icn_tts_dark.svg");
            
            // The Title_Bar keys follow the same folder-plus-name rule. "AI_Chat_Dark.svg" gives
            // "Title_Bar_AI_Chat".
            darkSvgList[$"Title_Bar_AI_Chat"] = LoadSvgFile(svgFolder, "Title_Bar\\AI_Chat_Dark.svg");
            darkSvgList[$"Title_Bar_alert"] = LoadSvgFile(svgFolder, "Title_Bar\\alert_dark.svg");
            darkSvgList[$"Title_Bar_btm_list"] = LoadSvgFile(svgFolder, "Title_Bar\\btm_list_dark.svg");
            // "Credit_icon" and "Credit_icon_Golden" are separate entries.
            // "Credit_icon_Golden.svg" has no theme suffix, so "Golden" remains at the end of its
            // key.
            darkSvgList[$"Title_Bar_Credit_icon"] = LoadSvgFile(svgFolder, "Title_Bar\\Credit_icon_Dark.svg");
            darkSvgList[$"Title_Bar_Credit_icon_Golden"] = LoadSvgFile(svgFolder, "Title_Bar\\Credit_icon_Golden.svg");
            darkSvgList[$"Title_Bar_IncidentTriangle"] = LoadSvgFile(svgFolder, "Title_Bar\\IncidentTriangle.svg");
            // Pane_Close and Pane_Open are separate icons under separate keys. The table has no
            // notion of a toggle.
            darkSvgList[$"Title_Bar_Pane_Close"] = LoadSvgFile(svgFolder, "Title_Bar\\Pane_Close_Dark.svg");
            darkSvgList[$"Title_Bar_Pane_Open"] = LoadSvgFile(svgFolder, "Title_Bar\\Pane_Open_Dark.svg");
            darkSvgList[$"Title_Bar_Text_Assistant"] = LoadSvgFile(svgFolder, "Title_Bar\\Text_Assistant_Dark.svg");
            // The larger and smaller text icons are paired entries that differ only in their last
            // word.
            darkSvgList[$"Title_Bar_Text_Larger"] = LoadSvgFile(svgFolder, "Title_Bar\\Text_Larger_Dark.svg");
            darkSvgList[$"Title_Bar_Text_Smaller"] = LoadSvgFile(svgFolder, "Title_Bar\\Text_Smaller_Dark.svg");
            darkSvgList[$"Title_Bar_Two_Way_Translation"] = LoadSvgFile(svgFolder, "Title_Bar\\Two_Way_Translation_Dark.svg");
            darkSvgList[$"Title_Bar_user"] = LoadSvgFile(svgFolder, "Title_Bar\\user_Light.svg");

            // "channel_qrcode-dark_mode.svg" and "channel_qrcode-light_mode.svg" turn their hyphen
            // into an underscore and keep the theme word, which sits inside the name. That gives
            // two distinct keys, both held in the dark table.
            darkSvgList[$"Transcription_Settings_channel_qrcode_dark_mode"] = LoadSvgFile(svgFolder, "Transcription_Settings\\channel_qrcode-dark_mode.svg");
            darkSvgList[$"Transcription_Settings_channel_qrcode_light_mode"] = LoadSvgFile(svgFolder, "Transcription_Settings\\channel_qrcode-light_mode.svg");
            darkSvgList[$"Transcription_Settings_dictionary"] = LoadSvgFile(svgFolder, "Transcription_Settings\\dictionary_dark.svg");
            darkSvgList[$"Transcription_Settings_download"] = LoadSvgFile(svgFolder, "Transcription_Settings\\download_dark.svg");
            // Long multi-word names carry over whole. "Edit_Glossary_and_Dictionary_Dark.svg"
            // gives "Transcription_Settings_Edit_Glossary_and_Dictionary".
            darkSvgList[$"Transcription_Settings_Edit_Glossary_and_Dictionary"] = LoadSvgFile(svgFolder, "Transcription_Settings\\Edit_Glossary_and_Dictionary_Dark.svg");
            // "Error.svg" has no theme suffix, so its key is "Transcription_Settings_Error".
            darkSvgList[$"Transcription_Settings_Error"] = LoadSvgFile(svgFolder, "Transcription_Settings\\Error.svg");
            // "Transcription_Settings_icn_add" and "Preset_icn_add" come from different folders.
            // The prefix keeps them as separate entries.
            darkSvgList[$"Transcription_Settings_icn_add"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_add_dark.svg");
            darkSvgList[$"Transcription_Settings_icn_beta"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_beta_dark.svg");
            // "icn_contextual_refinement" and "icn_context" are distinct keys even though one
            // begins with the other.
            darkSvgList[$"Transcription_Settings_icn_contextual_refinement"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_contextual_refinement_dark.svg");
            darkSvgList[$"Transcription_Settings_icn_context"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_context_dark.svg");
            darkSvgList[$"Transcription_Settings_icn_refinement_only"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_refinement_only_dark.svg");
            darkSvgList[$"Transcription_Settings_icn_remove"] = LoadSvgFile(svgFolder, "Transcription_Settings\\icn_remove_dark.svg");
            darkSvgList[$"Transcription_Settings_Import_Glossary_and_Dictionary"] = LoadSvgFile(svgFolder, "Transcription_Settings\\Import_Glossary_and_Dictionary_Dark.svg");
            // The hyphen in "microphone-1_dark.svg" becomes an underscore. The resulting
            // "Transcription_Settings_microphone_1" is distinct from
            // "Transcription_Settings_microphone" on the next line.
            darkSvgList[$"Transcription_Settings_microphone_1"] = LoadSvgFile(svgFolder, "Transcription_Settings\\microphone-1_dark.svg");
            darkSvgList[$"Transcription_Settings_microphone"] = LoadSvgFile(svgFolder, "Transcription_Settings\\microphone_dark.svg");
            darkSvgList[$"Transcription_Settings_play_translated_result"] = LoadSvgFile(svgFolder, "Transcription_Settings\\play_translated_result_dark.svg");
            darkSvgList[$"Transcription_Settings_profanity"] = LoadSvgFile(svgFolder, "Transcription_Settings\\profanity_dark.svg");
            darkSvgList[$"Transcription_Settings_realtime_translation"] = LoadSvgFile(svgFolder, "Transcription_Settings\\realtime_translation_dark.svg");
            darkSvgList[$"Transcription_Settings_sample_file"] = LoadSvgFile(svgFolder, "Transcription_Settings\\sample_file_dark.svg");
            darkSvgList[$"Transcription_Settings_setttings02"] = LoadSvgFile(svgFolder, "Transcription_Settings\\setttings02_dark.svg");
            darkSvgList[$"Transcription_Settings_speaker"] = LoadSvgFile(svgFolder, "Transcription_Settings\\speaker_dark.svg");
            darkSvgList[$"Transcription_Settings_speech_speed"] = LoadSvgFile(svgFolder, "Transcription_Settings\\speech_speed_dark.svg");
            // This key parallels "Record_And_Playback_Control_subtitle_window" but loads a file
            // from this folder.
            darkSvgList[$"Transcription_Settings_subtitle_window"] = LoadSvgFile(svgFolder, "Transcription_Settings\\subtitle_window_dark.svg");
            darkSvgList[$"Transcription_Settings_summary_template"] = LoadSvgFile(svgFolder, "Transcription_Settings\\summary_template_dark.svg");
            darkSvgList[$"Transcription_Settings_transcribe"] = LoadSvgFile(svgFolder, "Transcription_Settings\\transcribe_dark.svg");
            darkSvgList[$"Transcription_Settings_transcript"] = LoadSvgFile(svgFolder, "Transcription_Settings\\transcript_dark.svg");
            darkSvgList[$"Transcription_Settings_translation"] = LoadSvgFile(svgFolder, "Transcription_Settings\\translation_dark.svg");
            darkSvgList[$"Transcription_Settings_user"] = LoadSvgFile(svgFolder, "Transcription_Settings\\user_dark.svg");

            // The note-tool icons follow the usual rule. For example, "btn_regenerate_dark.svg"
            // gives "Transcription_Summary_Note_Tools_btn_regenerate".
            darkSvgList[$"Transcription_Summary_Note_Tools_btn_download"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\btn_download_dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_btn_edit"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\btn_edit_dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_btn_regenerate"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\btn_regenerate_dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Calendar"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Calendar_Dark.svg");
            // "Checkmark_Circle.svg" has no theme suffix. Only ".svg" is dropped.
            darkSvgList[$"Transcription_Summary_Note_Tools_Checkmark_Circle"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Checkmark_Circle.svg");
            // "Copy_Content_to_Notes" and "Copy" are separate keys for separate files.
            darkSvgList[$"Transcription_Summary_Note_Tools_Copy_Content_to_Notes"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Copy_Content_to_Notes_Dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Copy"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Copy_Dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Intelligent_Assistant"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Intelligent_Assistant_Dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Refresh"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Refresh_Dark.svg");
            // "Scroll_to_Latest_Message.svg" has no theme suffix, so its key ends with the full
            // file name minus ".svg".
            darkSvgList[$"Transcription_Summary_Note_Tools_Scroll_to_Latest_Message"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Scroll_to_Latest_Message.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Search"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Search_Dark.svg");
            darkSvgList[$"Transcription_Summary_Note_Tools_Time"] = LoadSvgFile(svgFolder, "Transcription_Summary_Note_Tools\\Time_Dark.svg");

            // "icn-check.svg" and "icn-glitter.svg" have no theme suffix, and their hyphens become
            // underscores. That gives "Transcription_Summary_Visual_Image_icn_check" and
            // "Transcription_Summary_Visual_Image_icn_glitter".
            darkSvgList[$"Transcription_Summary_Visual_Image_icn_check"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\icn-check.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_icn_glitter"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\icn-glitter.svg");
            // The nine visual-mode entries from here through "timeline" share the "visual_mode_"
            // prefix. "visual_mode_off" is stored like the others, as its own icon file.
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_comic"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_comic_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_decision_tree"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_decision_tree_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_flowchart"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_flowchart_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_info_graphic"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_info_graphic_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_key_card"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_key_card_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_mind_map"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_mind_map_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_off"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_off_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_storyboard"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_storyboard_dark.svg");
            darkSvgList[$"Transcription_Summary_Visual_Image_visual_mode_timeline"] = LoadSvgFile(svgFolder, "Transcription_Summary_Visual_Image\\visual_mode_timeline_dark.svg");

            // The eight numbered VocalTranscriber icons keep their two-digit number. For example,
            // "icn_vt05_dark.svg" gives "VocalTranscriber_icn_vt05".
            darkSvgList[$"VocalTranscriber_icn_vt01"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt01_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt02"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt02_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt03"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt03_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt04"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt04_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt05"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt05_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt06"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt06_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt07"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt07_dark.svg");
            darkSvgList[$"VocalTranscriber_icn_vt08"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vt08_dark.svg");
            // The badge entry is the last assignment. It follows the same rule, so
            // "icn_vtbadge_dark.svg" becomes "VocalTranscriber_icn_vtbadge".
            darkSvgList[$"VocalTranscriber_icn_vtbadge"] = LoadSvgFile(svgFolder, "VocalTranscriber\\icn_vtbadge_dark.svg");
        }
    #endregion
}
