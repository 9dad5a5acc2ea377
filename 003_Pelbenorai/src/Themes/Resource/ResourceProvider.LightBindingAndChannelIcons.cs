/*
 * Copies light-theme SVG image sources out of the lightSvgList lookup into one public property per
 * icon, and wraps each property in a guarded getter and a setter that hands the value to SetField.
 * BindingThemeSvg_Light is the fill step: it reads every key and assigns the result through the
 * matching property setter, so each value reaches its backing field by way of SetField. The
 * getters never return null: until a property holds a non-null source, reading it throws
 * InvalidOperationException naming that property. The required order is therefore to fill
 * lightSvgList first, then call BindingThemeSvg_Light, and only then let anything read these
 * properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Diagnostics.CodeAnalysis;
using WinUIEx;

namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider
    {
        /// <summary>
        /// Each key string is spelled exactly like the property it fills, so adding an icon means
        /// adding the key to lightSvgList, a property with its backing field, and a line here, all
        /// under one name. Assignments run top to bottom. If a lookup or a setter throws partway,
        /// the properties above that line already hold their new sources while those below keep
        /// whatever they held before, so the set can be left partly switched.
        /// </summary>
        private void BindingThemeSvg_Light() {
            // Assigning through the property rather than writing
            // _Automatic_Export_Files_Auro_Export directly means every value passes through
            // SetField; writing the field here would skip that call.
            Automatic_Export_Files_Auro_Export = lightSvgList["Automatic_Export_Files_Auro_Export"];
            Automatic_Export_Files_Folder = lightSvgList["Automatic_Export_Files_Folder"];
            BackgroundTask_clear_finished = lightSvgList["BackgroundTask_clear_finished"];
            BackgroundTask_transcribe = lightSvgList["BackgroundTask_transcribe"];
            BackgroundTask_visual_summary = lightSvgList["BackgroundTask_visual_summary"];
            // The four chevron entries differ only in direction and share the 24x24 part twice in
            // their names. Each needs its own entry in lightSvgList under that exact string,
            // because nothing here derives one direction from another.
            Cheveron_24x24_Chevron_Down_24x24 = lightSvgList["Cheveron_24x24_Chevron_Down_24x24"];
            Cheveron_24x24_Chevron_Left_24x24 = lightSvgList["Cheveron_24x24_Chevron_Left_24x24"];
            Cheveron_24x24_Chevron_Right_24x24 = lightSvgList["Cheveron_24x24_Chevron_Right_24x24"];
            Cheveron_24x24_Chevron_Up_24x24 = lightSvgList["Cheveron_24x24_Chevron_Up_24x24"];
            // The CloudTranslation keys are plain string literals and are not checked against
            // anything at compile time, so a typo in a key only shows up when this line runs.
            CloudTranslation_Channel_Btn_Add = lightSvgList["CloudTranslation_Channel_Btn_Add"];
            CloudTranslation_Channel_Edit = lightSvgList["CloudTranslation_Channel_Edit"];
            CloudTranslation_Channel_Options = lightSvgList["CloudTranslation_Channel_Options"];
            CloudTranslation_Channel_Title = lightSvgList["CloudTranslation_Channel_Title"];
            CloudTranslation_Cloud_Link = lightSvgList["CloudTranslation_Cloud_Link"];
            CloudTranslation_CopyLink = lightSvgList["CloudTranslation_CopyLink"];
            CloudTranslation_Language = lightSvgList["CloudTranslation_Language"];
            CloudTranslation_On_Air = lightSvgList["CloudTranslation_On_Air"];
            CloudTranslation_OpenLink = lightSvgList["CloudTranslation_OpenLink"];
            CloudTranslation_People = lightSvgList["CloudTranslation_People"];
            CloudTranslation_QRCode = lightSvgList["CloudTranslation_QRCode"];
            // Key and property names must match character for character, including
            // Floating_Subtitle_Horizintal_Layout as written; changing the spelling on one side
            // only breaks the pairing.
            Floating_Subtitle_BackToBottom = lightSvgList["Floating_Subtitle_BackToBottom"];
            Floating_Subtitle_Color_Delete = lightSvgList["Floating_Subtitle_Color_Delete"];
            Floating_Subtitle_Erase = lightSvgList["Floating_Subtitle_Erase"];
            Floating_Subtitle_Horizintal_Layout = lightSvgList["Floating_Subtitle_Horizintal_Layout"];
            Floating_Subtitle_Pin = lightSvgList["Floating_Subtitle_Pin"];
            Floating_Subtitle_SettingsSolid = lightSvgList["Floating_Subtitle_SettingsSolid"];
            Floating_Subtitle_Settings = lightSvgList["Floating_Subtitle_Settings"];
            Floating_Subtitle_Unpin = lightSvgList["Floating_Subtitle_Unpin"];
            Floating_Subtitle_Vertical_Layout = lightSvgList["Floating_Subtitle_Vertical_Layout"];
            Floating_Subtitle_Window_resize_draging_pad_LB = lightSvgList["Floating_Subtitle_Window_resize_draging_pad_LB"];
            Floating_Subtitle_Window_resize_draging_pad_RB = lightSvgList["Floating_Subtitle_Window_resize_draging_pad_RB"];
            // History_Sort and History_Sorting_Options are separate keys and separate properties;
            // one does not fall back to the other.
            History_Recording = lightSvgList["History_Recording"];
            History_Sorting_Options = lightSvgList["History_Sorting_Options"];
            History_Sort = lightSvgList["History_Sort"];
            // Sized keys such as Legacy_AI_Toolbox_Play_32x32 are looked up by the full string
            // including the size suffix, with no fallback to a name without it.
            Legacy_AI_Toolbox_Chevron_Left = lightSvgList["Legacy_AI_Toolbox_Chevron_Left"];
            Legacy_AI_Toolbox_Delete = lightSvgList["Legacy_AI_Toolbox_Delete"];
            Legacy_AI_Toolbox_Export_Audio = lightSvgList["Legacy_AI_Toolbox_Export_Audio"];
            Legacy_AI_Toolbox_Import_File = lightSvgList["Legacy_AI_Toolbox_Import_File"];
            Legacy_AI_Toolbox_Mic_Activated = lightSvgList["Legacy_AI_Toolbox_Mic_Activated"];
            Legacy_AI_Toolbox_Mute = lightSvgList["Legacy_AI_Toolbox_Mute"];
            Legacy_AI_Toolbox_Paste = lightSvgList["Legacy_AI_Toolbox_Paste"];
            Legacy_AI_Toolbox_Play_32x32 = lightSvgList["Legacy_AI_Toolbox_Play_32x32"];
            Legacy_AI_Toolbox_Switch = lightSvgList["Legacy_AI_Toolbox_Switch"];
            Legacy_AI_Toolbox_TTS_Beta = lightSvgList["Legacy_AI_Toolbox_TTS_Beta"];
            Legacy_AI_Toolbox_TTS = lightSvgList["Legacy_AI_Toolbox_TTS"];
            Legacy_AI_Toolbox_Turn_MicOn = lightSvgList["Legacy_AI_Toolbox_Turn_MicOn"];
            // The Login_Logout keys include both a Hide and a View image, each stored in its own
            // property, so toggling between them is left to whatever reads the two properties.
            Login_Logout_CompletedSolid = lightSvgList["Login_Logout_CompletedSolid"];
            Login_Logout_Hide = lightSvgList["Login_Logout_Hide"];
            Login_Logout_IncidentTriangle = lightSvgList["Login_Logout_IncidentTriangle"];
            Login_Logout_Logout = lightSvgList["Login_Logout_Logout"];
            Login_Logout_View = lightSvgList["Login_Logout_View"];
            // Several logo layouts are stored side by side; each is an independent lookup, so a
            // missing horizontal logo does not affect the vertical or window-title ones that were
            // already assigned above it.
            Logos_logo_poweredby = lightSvgList["Logos_logo_poweredby"];
            Logos_logo = lightSvgList["Logos_logo"];
            Logos_logo_horizontal = lightSvgList["Logos_logo_horizontal"];
            Logos_logo_main = lightSvgList["Logos_logo_main"];
            Logos_logo_qrcode = lightSvgList["Logos_logo_qrcode"];
            Logos_logo_vertical = lightSvgList["Logos_logo_vertical"];
            Logos_logo_window_title = lightSvgList["Logos_logo_window_title"];
            // Preset icon keys carry an icn_ prefix while Preset_InfoSolid below does not; the
            // lookup uses each string exactly as written.
            Preset_icn_add = lightSvgList["Preset_icn_add"];
            Preset_icn_conversation = lightSvgList["Preset_icn_conversation"];
            Preset_icn_course = lightSvgList["Preset_icn_course"];
            Preset_icn_general = lightSvgList["Preset_icn_general"];
            Preset_icn_generate_summary = lightSvgList["Preset_icn_generate_summary"];
            Preset_icn_lecture = lightSvgList["Preset_icn_lecture"];
            Preset_icn_meeting = lightSvgList["Preset_icn_meeting"];
            Preset_icn_meeting_hybrid01 = lightSvgList["Preset_icn_meeting_hybrid01"];
            Preset_icn_meeting_hybrid02 = lightSvgList["Preset_icn_meeting_hybrid02"];
            Preset_icn_meeting_online = lightSvgList["Preset_icn_meeting_online"];
            Preset_icn_qr_code = lightSvgList["Preset_icn_qr_code"];
            Preset_icn_subtitle = lightSvgList["Preset_icn_subtitle"];
            Preset_icn_template = lightSvgList["Preset_icn_template"];
            Preset_icn_upload = lightSvgList["Preset_icn_upload"];
            Preset_icn_VocalTranscriber = lightSvgList["Preset_icn_VocalTranscriber"];
            Preset_icn_voice_recording = lightSvgList["Preset_icn_voice_recording"];
            Preset_icn_voice_recording_main = lightSvgList["Preset_icn_voice_recording_main"];
            Preset_icn_PelbenorCam4K = lightSvgList["Preset_icn_PelbenorCam4K"];
            Preset_icn_word_sets = lightSvgList["Preset_icn_word_sets"];
            Preset_InfoSolid = lightSvgList["Preset_InfoSolid"];
            // Entries with dark in their key, such as these guide images and the TTS and channel
            // QR code entries further down, are still read from lightSvgList, so that collection
            // has to contain them as well for this method to assign them.
            Preset_preset_guide_dark_01 = lightSvgList["Preset_preset_guide_dark_01"];
            Preset_preset_guide_dark_02 = lightSvgList["Preset_preset_guide_dark_02"];
            Preset_preset_guide_dark_03 = lightSvgList["Preset_preset_guide_dark_03"];
            Preset_preset_guide_dark_04 = lightSvgList["Preset_preset_guide_dark_04"];
            Preset_preset_guide_dark_05 = lightSvgList["Preset_preset_guide_dark_05"];
            // The light guide images follow the same numbering as the dark ones, 01 to 05; each
            // number is a separate key and property, not an index.
            Preset_preset_guide_light_01 = lightSvgList["Preset_preset_guide_light_01"];
            Preset_preset_guide_light_02 = lightSvgList["Preset_preset_guide_light_02"];
            Preset_preset_guide_light_03 = lightSvgList["Preset_preset_guide_light_03"];
            Preset_preset_guide_light_04 = lightSvgList["Preset_preset_guide_light_04"];
            Preset_preset_guide_light_05 = lightSvgList["Preset_preset_guide_light_05"];
            // The numbered quick-start images are listed one by one rather than built in a loop,
            // so a sixth image needs its own key, property and assignment line here.
            QuickStartGuide_img_qsg_01 = lightSvgList["QuickStartGuide_img_qsg_01"];
            QuickStartGuide_img_qsg_02 = lightSvgList["QuickStartGuide_img_qsg_02"];
            QuickStartGuide_img_qsg_03 = lightSvgList["QuickStartGuide_img_qsg_03"];
            QuickStartGuide_img_qsg_04 = lightSvgList["QuickStartGuide_img_qsg_04"];
            QuickStartGuide_img_qsg_05 = lightSvgList["QuickStartGuide_img_qsg_05"];
            // Record_And_Playback_Control_alert and Title_Bar_alert further down are different
            // keys, so the two alert images can differ even though they share a name ending.
            Record_And_Playback_Control_alert = lightSvgList["Record_And_Playback_Control_alert"];
            Record_And_Playback_Control_Cloud_Translation = lightSvgList["Record_And_Playback_Control_Cloud_Translation"];
            Record_And_Playback_Control_Pause = lightSvgList["Record_And_Playback_Control_Pause"];
            Record_And_Playback_Control_Play = lightSvgList["Record_And_Playback_Control_Play"];
            Record_And_Playback_Control_Resume = lightSvgList["Record_And_Playback_Control_Resume"];
            Record_And_Playback_Control_Stop = lightSvgList["Record_And_Playback_Control_Stop"];
            Record_And_Playback_Control_subtitle_window = lightSvgList["Record_And_Playback_Control_subtitle_window"];
            Record_And_Playback_Control_Transcrib_Options = lightSvgList["Record_And_Playback_Control_Transcrib_Options"];
            // Both the Dark_Disabled and Light_Disabled TTS images are taken from lightSvgList;
            // which one is shown is decided by whatever reads these two properties, not by this
            // method.
            Record_And_Playback_Control_TTS_Dark_Disabled = lightSvgList["Record_And_Playback_Control_TTS_Dark_Disabled"];
            Record_And_Playback_Control_TTS_Light_Disabled = lightSvgList["Record_And_Playback_Control_TTS_Light_Disabled"];
            // Settings keys are lowercase after the prefix, for example Settings_ai;
            // dictionary-style lookups on strings are case-sensitive by default, so the casing
            // must match the stored keys.
            Settings_ai = lightSvgList["Settings_ai"];
            Settings_appearance = lightSvgList["Settings_appearance"];
            Settings_btm = lightSvgList["Settings_btm"];
            Settings_export = lightSvgList["Settings_export"];
            Settings_general = lightSvgList["Settings_general"];
            Settings_meeting_notification = lightSvgList["Settings_meeting_notification"];
            // The social login buttons are treated as images like any other entry; nothing here
            // changes them per theme beyond reading them from the light list.
            SocialLogin_btn_login_apple = lightSvgList["SocialLogin_btn_login_apple"];
            SocialLogin_btn_login_google = lightSvgList["SocialLogin_btn_login_google"];
            Special_Function_Flags_icn_subtitles = lightSvgList["Special_Function_Flags_icn_subtitles"];
            Special_Function_Flags_icn_translate = lightSvgList["Special_Function_Flags_icn_translate"];
            Special_Function_Flags_icn_tts_2 = lightSvgList["Special_Function_Flags_icn_tts_2"];
            Special_Function_Flags_icn_tts = lightSvgList["Special_Function_Flags_icn_tts"];
            // Title_Bar_Credit_icon and Title_Bar_Credit_icon_Golden are separate entries, so
            // switching between them means reading a different property, not reloading this one.
            Title_Bar_AI_Chat = lightSvgList["Title_Bar_AI_Chat"];
            Title_Bar_alert = lightSvgList["Title_Bar_alert"];
            Title_Bar_btm_list = lightSvgList["Title_Bar_btm_list"];
            Title_Bar_Credit_icon = lightSvgList["Title_Bar_Credit_icon"];
            Title_Bar_Credit_icon_Golden = lightSvgList["Title_Bar_Credit_icon_Golden"];
            Title_Bar_IncidentTriangle = lightSvgList["Title_Bar_IncidentTriangle"];
            Title_Bar_Pane_Close = lightSvgList["Title_Bar_Pane_Close"];
            Title_Bar_Pane_Open = lightSvgList["Title_Bar_Pane_Open"];
            Title_Bar_Text_Assistant = lightSvgList["Title_Bar_Text_Assistant"];
            Title_Bar_Text_Larger = lightSvgList["Title_Bar_Text_Larger"];
            Title_Bar_Text_Smaller = lightSvgList["Title_Bar_Text_Smaller"];
            Title_Bar_Two_Way_Translation = lightSvgList["Title_Bar_Two_Way_Translation"];
            Title_Bar_user = lightSvgList["Title_Bar_user"];
            // As with the TTS pair, both the dark_mode and light_mode channel QR code images come
            // from lightSvgList, and both properties are filled on every call.
            Transcription_Settings_channel_qrcode_dark_mode = lightSvgList["Transcription_Settings_channel_qrcode_dark_mode"];
            Transcription_Settings_channel_qrcode_light_mode = lightSvgList["Transcription_Settings_channel_qrcode_light_mode"];
            Transcription_Settings_dictionary = lightSvgList["Transcription_Settings_dictionary"];
            Transcription_Settings_download = lightSvgList["Transcription_Settings_download"];
            Transcription_Settings_Edit_Glossary_and_Dictionary = lightSvgList["Transcription_Settings_Edit_Glossary_and_Dictionary"];
            Transcription_Settings_Error = lightSvgList["Transcription_Settings_Error"];
            Transcription_Settings_icn_add = lightSvgList["Transcription_Settings_icn_add"];
            Transcription_Settings_icn_beta = lightSvgList["Transcription_Settings_icn_beta"];
            Transcription_Settings_icn_contextual_refinement = lightSvgList["Transcription_Settings_icn_contextual_refinement"];
            Transcription_Settings_icn_context = lightSvgList["Transcription_Settings_icn_context"];
            Transcription_Settings_icn_refinement_only = lightSvgList["Transcription_Settings_icn_refinement_only"];
            Transcription_Settings_icn_remove = lightSvgList["Transcription_Settings_icn_remove"];
            Transcription_Settings_Import_Glossary_and_Dictionary = lightSvgList["Transcription_Settings_Import_Glossary_and_Dictionary"];
            Transcription_Settings_microphone_1 = lightSvgList["Transcription_Settings_microphone_1"];
            Transcription_Settings_microphone = lightSvgList["Transcription_Settings_microphone"];
            Transcription_Settings_play_translated_result = lightSvgList["Transcription_Settings_play_translated_result"];
            Transcription_Settings_profanity = lightSvgList["Transcription_Settings_profanity"];
            Transcription_Settings_realtime_translation = lightSvgList["Transcription_Settings_realtime_translation"];
            Transcription_Settings_sample_file = lightSvgList["Transcription_Settings_sample_file"];
            // Transcription_Settings_setttings02 keeps its spelling in both the key and the
            // property, so any rename has to touch both places and the backing field together.
            Transcription_Settings_setttings02 = lightSvgList["Transcription_Settings_setttings02"];
            Transcription_Settings_speaker = lightSvgList["Transcription_Settings_speaker"];
            Transcription_Settings_speech_speed = lightSvgList["Transcription_Settings_speech_speed"];
            Transcription_Settings_subtitle_window = lightSvgList["Transcription_Settings_subtitle_window"];
            Transcription_Settings_summary_template = lightSvgList["Transcription_Settings_summary_template"];
            Transcription_Settings_transcribe = lightSvgList["Transcription_Settings_transcribe"];
            Transcription_Settings_transcript = lightSvgList["Transcription_Settings_transcript"];
            Transcription_Settings_translation = lightSvgList["Transcription_Settings_translation"];
            Transcription_Settings_user = lightSvgList["Transcription_Settings_user"];
            // The Summary_Note_Tools entries mix btn_-prefixed and plain names; each is its own
            // key, and the prefix carries no meaning to this code.
            Transcription_Summary_Note_Tools_btn_download = lightSvgList["Transcription_Summary_Note_Tools_btn_download"];
            Transcription_Summary_Note_Tools_btn_edit = lightSvgList["Transcription_Summary_Note_Tools_btn_edit"];
            Transcription_Summary_Note_Tools_btn_regenerate = lightSvgList["Transcription_Summary_Note_Tools_btn_regenerate"];
            Transcription_Summary_Note_Tools_Calendar = lightSvgList["Transcription_Summary_Note_Tools_Calendar"];
            Transcription_Summary_Note_Tools_Checkmark_Circle = lightSvgList["Transcription_Summary_Note_Tools_Checkmark_Circle"];
            Transcription_Summary_Note_Tools_Copy_Content_to_Notes = lightSvgList["Transcription_Summary_Note_Tools_Copy_Content_to_Notes"];
            Transcription_Summary_Note_Tools_Copy = lightSvgList["Transcription_Summary_Note_Tools_Copy"];
            Transcription_Summary_Note_Tools_Intelligent_Assistant = lightSvgList["Transcription_Summary_Note_Tools_Intelligent_Assistant"];
            Transcription_Summary_Note_Tools_Refresh = lightSvgList["Transcription_Summary_Note_Tools_Refresh"];
            Transcription_Summary_Note_Tools_Scroll_to_Latest_Message = lightSvgList["Transcription_Summary_Note_Tools_Scroll_to_Latest_Message"];
            Transcription_Summary_Note_Tools_Search = lightSvgList["Transcription_Summary_Note_Tools_Search"];
            Transcription_Summary_Note_Tools_Time = lightSvgList["Transcription_Summary_Note_Tools_Time"];
            // The visual_mode entries include visual_mode_off, so even the off state has an image
            // that must be present in lightSvgList.
            Transcription_Summary_Visual_Image_icn_check = lightSvgList["Transcription_Summary_Visual_Image_icn_check"];
            Transcription_Summary_Visual_Image_icn_glitter = lightSvgList["Transcription_Summary_Visual_Image_icn_glitter"];
            Transcription_Summary_Visual_Image_visual_mode_comic = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_comic"];
            Transcription_Summary_Visual_Image_visual_mode_decision_tree = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_decision_tree"];
            Transcription_Summary_Visual_Image_visual_mode_flowchart = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_flowchart"];
            Transcription_Summary_Visual_Image_visual_mode_info_graphic = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_info_graphic"];
            Transcription_Summary_Visual_Image_visual_mode_key_card = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_key_card"];
            Transcription_Summary_Visual_Image_visual_mode_mind_map = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_mind_map"];
            Transcription_Summary_Visual_Image_visual_mode_off = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_off"];
            Transcription_Summary_Visual_Image_visual_mode_storyboard = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_storyboard"];
            Transcription_Summary_Visual_Image_visual_mode_timeline = lightSvgList["Transcription_Summary_Visual_Image_visual_mode_timeline"];
            // The VocalTranscriber images vt01 to vt08 are numbered keys, each assigned on its own
            // line.
            VocalTranscriber_icn_vt01 = lightSvgList["VocalTranscriber_icn_vt01"];
            VocalTranscriber_icn_vt02 = lightSvgList["VocalTranscriber_icn_vt02"];
            VocalTranscriber_icn_vt03 = lightSvgList["VocalTranscriber_icn_vt03"];
            VocalTranscriber_icn_vt04 = lightSvgList["VocalTranscriber_icn_vt04"];
            VocalTranscriber_icn_vt05 = lightSvgList["VocalTranscriber_icn_vt05"];
            VocalTranscriber_icn_vt06 = lightSvgList["VocalTranscriber_icn_vt06"];
            VocalTranscriber_icn_vt07 = lightSvgList["VocalTranscriber_icn_vt07"];
            VocalTranscriber_icn_vt08 = lightSvgList["VocalTranscriber_icn_vt08"];
            // This is the last assignment; once it completes without an exception, every property
            // listed in this method holds the source taken from lightSvgList.
            VocalTranscriber_icn_vtbadge = lightSvgList["VocalTranscriber_icn_vtbadge"];
        }

        /// <summary>
        /// Every property below follows this shape: the getter returns the backing field when it is
        /// non-null and throws otherwise, and the setter passes the field by reference to SetField
        /// together with the incoming value.
        /// </summary>
        public SvgImageSource Automatic_Export_Files_Auro_Export {
            // Example: reading Automatic_Export_Files_Auro_Export before BindingThemeSvg_Light has
            // run finds the field null, so the ?? throws InvalidOperationException with the text
            // "Resource not initialized: Automatic_Export_Files_Auro_Export", and the caller fails
            // at that read instead of receiving null.
            get =>
                _Automatic_Export_Files_Auro_Export ??
                  throw new System.InvalidOperationException("Resource not initialized: Automatic_Export_Files_Auro_Export");
            // The field goes by ref so SetField can write it in place; the getter sees the new
            // value on its next read. If the value stored is null, the next read throws exactly as
            // it did before initialisation.
            set =>
                SetField(ref _Automatic_Export_Files_Auro_Export, value);
        }

        /// <summary>
        /// The declared type is a non-nullable SvgImageSource, and the throwing getter backs that
        /// up: callers never get null from it, but they depend on the fill step having run first.
        /// </summary>
        public SvgImageSource Automatic_Export_Files_Folder {
            get =>
                _Automatic_Export_Files_Folder ??
                  throw new System.InvalidOperationException("Resource not initialized: Automatic_Export_Files_Folder");
            // The setter does no check of its own on value, so whatever SetField stores is what
            // the getter later tests against null.
            set =>
                SetField(ref _Automatic_Export_Files_Folder, value);
        }

        /// <summary>
        /// The error text is a string literal, not nameof, so renaming this property leaves the old
        /// name in the message unless the string is edited as well.
        /// </summary>
        public SvgImageSource BackgroundTask_clear_finished {
            get =>
                _BackgroundTask_clear_finished ??
                  throw new System.InvalidOperationException("Resource not initialized: BackgroundTask_clear_finished");
            // Each setter targets only its own backing field, so assigning
            // BackgroundTask_clear_finished never touches the other BackgroundTask images.
            set =>
                SetField(ref _BackgroundTask_clear_finished, value);
        }

        /// <summary>
        /// The getter does no lazy loading: a null field is never filled from lightSvgList on
        /// demand, so the fill method is the only path in this code that populates it.
        /// </summary>
        public SvgImageSource BackgroundTask_transcribe {
            get =>
                _BackgroundTask_transcribe ??
                  throw new System.InvalidOperationException("Resource not initialized: BackgroundTask_transcribe");
            set =>
                SetField(ref _BackgroundTask_transcribe, value);
        }

        /// <summary>
        /// The null test runs on every read, so a property set back to null after initialisation
        /// starts throwing again on its next read.
        /// </summary>
        public SvgImageSource BackgroundTask_visual_summary {
            get =>
                _BackgroundTask_visual_summary ??
                  throw new System.InvalidOperationException("Resource not initialized: BackgroundTask_visual_summary");
            set =>
                SetField(ref _BackgroundTask_visual_summary, value);
        }

        /// <summary>
        /// The exception message repeats the full name with both 24x24 parts, which lets the
        /// failing direction be told apart from its three sibling chevrons.
        /// </summary>
        public SvgImageSource Cheveron_24x24_Chevron_Down_24x24 {
            get =>
                _Cheveron_24x24_Chevron_Down_24x24 ??
                  throw new System.InvalidOperationException("Resource not initialized: Cheveron_24x24_Chevron_Down_24x24");
            // Setting this property directly, outside BindingThemeSvg_Light, works the same way
            // and is overwritten the next time the fill method runs.
            set =>
                SetField(ref _Cheveron_24x24_Chevron_Down_24x24, value);
        }

        public SvgImageSource Cheveron_24x24_Chevron_Left_24x24 {
            get =>
                _Cheveron_24x24_Chevron_Left_24x24 ??
                  throw new System.InvalidOperationException("Resource not initialized: Cheveron_24x24_Chevron_Left_24x24");
            set =>
                SetField(ref _Cheveron_24x24_Chevron_Left_24x24, value);
        }

        /// <summary>
        /// Left and Right use separate fields, so supplying only one of them still leaves the other
        /// throwing on read.
        /// </summary>
        public SvgImageSource Cheveron_24x24_Chevron_Right_24x24 {
            get =>
                _Cheveron_24x24_Chevron_Right_24x24 ??
                  throw new System.InvalidOperationException("Resource not initialized: Cheveron_24x24_Chevron_Right_24x24");
            set =>
                SetField(ref _Cheveron_24x24_Chevron_Right_24x24, value);
        }

        public SvgImageSource Cheveron_24x24_Chevron_Up_24x24 {
            get =>
                _Cheveron_24x24_Chevron_Up_24x24 ??
                  throw new System.InvalidOperationException("Resource not initialized: Cheveron_24x24_Chevron_Up_24x24");
            set =>
                SetField(ref _Cheveron_24x24_Chevron_Up_24x24, value);
        }

        /// <summary>
        /// The CloudTranslation properties each wrap their own field; a fill that assigns only some
        /// of them leaves the rest holding their previous images, or throwing if they were never
        /// set.
        /// </summary>
        public SvgImageSource CloudTranslation_Channel_Btn_Add {
            get =>
                _CloudTranslation_Channel_Btn_Add ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Channel_Btn_Add");
            set =>
                SetField(ref _CloudTranslation_Channel_Btn_Add, value);
        }

        public SvgImageSource CloudTranslation_Channel_Edit {
            get =>
                _CloudTranslation_Channel_Edit ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Channel_Edit");
            set =>
                SetField(ref _CloudTranslation_Channel_Edit, value);
        }

        /// <summary>
        /// The getter throws rather than returning a placeholder image, so a missing
        /// Channel_Options source surfaces as an exception at the first read.
        /// </summary>
        public SvgImageSource CloudTranslation_Channel_Options {
            get =>
                _CloudTranslation_Channel_Options ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Channel_Options");
            set =>
                SetField(ref _CloudTranslation_Channel_Options, value);
        }

        public SvgImageSource CloudTranslation_Channel_Title {
            get =>
                _CloudTranslation_Channel_Title ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Channel_Title");
            set =>
                SetField(ref _CloudTranslation_Channel_Title, value);
        }

        /// <summary>
        /// Cloud_Link and CopyLink are independent properties; filling one does not fill the other
        /// even though both are link-related names.
        /// </summary>
        public SvgImageSource CloudTranslation_Cloud_Link {
            get =>
                _CloudTranslation_Cloud_Link ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Cloud_Link");
            set =>
                SetField(ref _CloudTranslation_Cloud_Link, value);
        }

        public SvgImageSource CloudTranslation_CopyLink {
            get =>
                _CloudTranslation_CopyLink ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_CopyLink");
            set =>
                SetField(ref _CloudTranslation_CopyLink, value);
        }

        /// <summary>
        /// Like every getter in this group, this one reads the backing field once, so a value
        /// assigned from another path is returned as soon as the field is non-null.
        /// </summary>
        public SvgImageSource CloudTranslation_Language {
            get =>
                _CloudTranslation_Language ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_Language");
            set =>
                SetField(ref _CloudTranslation_Language, value);
        }

        public SvgImageSource CloudTranslation_On_Air {
            get =>
                _CloudTranslation_On_Air ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_On_Air");
            set =>
                SetField(ref _CloudTranslation_On_Air, value);
        }

        /// <summary>
        /// OpenLink is read from lightSvgList under the same name as the property, matching the
        /// assignment in the fill method.
        /// </summary>
        public SvgImageSource CloudTranslation_OpenLink {
            get =>
                _CloudTranslation_OpenLink ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_OpenLink");
            set =>
                SetField(ref _CloudTranslation_OpenLink, value);
        }

        public SvgImageSource CloudTranslation_People {
            get =>
                _CloudTranslation_People ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_People");
            set =>
                SetField(ref _CloudTranslation_People, value);
        }

        /// <summary>
        /// CloudTranslation_QRCode is separate from Preset_icn_qr_code and the channel QR code
        /// properties; each has its own key and backing field.
        /// </summary>
        public SvgImageSource CloudTranslation_QRCode {
            get =>
                _CloudTranslation_QRCode ??
                  throw new System.InvalidOperationException("Resource not initialized: CloudTranslation_QRCode");
            set =>
                SetField(ref _CloudTranslation_QRCode, value);
        }

        /// <summary>
        /// The Floating_Subtitle properties start here and keep the same guard: a subtitle view
        /// that reads BackToBottom before the fill step gets the named InvalidOperationException.
        /// </summary>
        public SvgImageSource Floating_Subtitle_BackToBottom {
            get =>
                _Floating_Subtitle_BackToBottom ??
                  throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_BackToBottom");
            set =>
                SetField(ref _Floating_Subtitle_BackToBottom, value);
        }

        public SvgImageSource Floating_Subtitle_Color_Delete {
            get =>
                _Floating_Subtitle_Color_Delete ??
                  throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Color_Delete");
            set =>
                SetField(ref _Floating_Subtitle_Color_Delete, value);
        }

        /// <summary>
        /// Floating_Subtitle_Erase and Floating_Subtitle_Color_Delete are separate entries; neither
        /// stands in for the other when one is missing.
        /// </summary>
        public SvgImageSource Floating_Subtitle_Erase {
            get =>
                _Floating_Subtitle_Erase ??
                  throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Erase");
            set =>
                SetField(ref _Floating_Subtitle_Erase, value);
        }

        /// <summary>
        /// The property name, the field name and the message text all keep the spelling Horizintal,
        /// which matches the key used in the fill method.
        /// </summary>
        public SvgImageSource Floating_Subtitle_Horizintal_Layout {
            get =>
                _Floating_Subtitle_Horizintal_Layout ??
                  throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Horizintal_Layout");
            set =>
                SetField(ref _Floating_Subtitle_Horizintal_Layout, value);
        }

        /// <summary>
        /// Floating_Subtitle_Pin pairs with Floating_Subtitle_Unpin, set in the fill method, and
        /// each must be assigned on its own for its getter to stop throwing.
        /// </summary>
        public SvgImageSource Floating_Subtitle_Pin {
            get =>
                _Floating_Subtitle_Pin ??
                  throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Pin");
            set =>
                SetField(ref _Floating_Subtitle_Pin, value);
        }
    }
}
