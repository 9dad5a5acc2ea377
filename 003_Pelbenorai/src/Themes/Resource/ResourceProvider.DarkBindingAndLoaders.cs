/*
 * Supplies theme images, settings files and colors for the partial ResourceProvider class. One
 * method copies each dark-theme SVG out of darkSvgList into a property of the same name, so that
 * dictionary must be filled before it runs. Two LoadSvgFile overloads turn a file path into an
 * image. One wraps the path in an SvgImageSource for XAML and falls back to appSvgFolder; the
 * other renders the file through Svg.Skia and SkiaSharp and returns a System.Drawing Bitmap.
 * LoadFromFile and SaveToFile pair their Newtonsoft.Json settings so that defaults left out on
 * save are restored on load, and the two color helpers share one hex parser that maps any rejected
 * code to transparent black.
 */
using DevWinUI;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Newtonsoft.Json;
using Svg.Skia;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using Pelbenor.ai;
using Pelbenor.ai.UI.Base;
using Windows.UI;
namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider : INotifyPropertyChanged
    {
        #region Loading Backend Resource

        /// <summary>
        /// Each line copies one entry from darkSvgList into the property of the same name. The
        /// assignments run in the order written, so when a key is missing, the properties above it
        /// already hold their new value and those below keep whatever they held before. Keys whose
        /// names mention light, such as the light guide images and the light TTS icon, are also
        /// read from darkSvgList, so that dictionary has to carry them as well.
        /// </summary>
        private void BindingThemeSvg_Dark()
        {
            // Each lookup uses the dictionary indexer, which throws KeyNotFoundException for an
            // absent key. darkSvgList must hold every key named here before this runs, or binding
            // stops at the first missing one.
            Automatic_Export_Files_Auro_Export = darkSvgList["Automatic_Export_Files_Auro_Export"];
            Automatic_Export_Files_Folder = darkSvgList["Automatic_Export_Files_Folder"];
            BackgroundTask_clear_finished = darkSvgList["BackgroundTask_clear_finished"];
            BackgroundTask_transcribe = darkSvgList["BackgroundTask_transcribe"];
            BackgroundTask_visual_summary = darkSvgList["BackgroundTask_visual_summary"];
            Cheveron_24x24_Chevron_Down_24x24 = darkSvgList["Cheveron_24x24_Chevron_Down_24x24"];
            Cheveron_24x24_Chevron_Left_24x24 = darkSvgList["Cheveron_24x24_Chevron_Left_24x24"];
            Cheveron_24x24_Chevron_Right_24x24 = darkSvgList["Cheveron_24x24_Chevron_Right_24x24"];
            Cheveron_24x24_Chevron_Up_24x24 = darkSvgList["Cheveron_24x24_Chevron_Up_24x24"];
            CloudTranslation_Channel_Btn_Add = darkSvgList["CloudTranslation_Channel_Btn_Add"];
            CloudTranslation_Channel_Edit = darkSvgList["CloudTranslation_Channel_Edit"];
            CloudTranslation_Channel_Options = darkSvgList["CloudTranslation_Channel_Options"];
            CloudTranslation_Channel_Title = darkSvgList["CloudTranslation_Channel_Title"];
            CloudTranslation_Cloud_Link = darkSvgList["CloudTranslation_Cloud_Link"];
            CloudTranslation_CopyLink = darkSvgList["CloudTranslation_CopyLink"];
            CloudTranslation_Language = darkSvgList["CloudTranslation_Language"];
            CloudTranslation_On_Air = darkSvgList["CloudTranslation_On_Air"];
            CloudTranslation_OpenLink = darkSvgList["CloudTranslation_OpenLink"];
            CloudTranslation_People = darkSvgList["CloudTranslation_People"];
            CloudTranslation_QRCode = darkSvgList["CloudTranslation_QRCode"];
            Floating_Subtitle_BackToBottom = darkSvgList["Floating_Subtitle_BackToBottom"];
            Floating_Subtitle_Color_Delete = darkSvgList["Floating_Subtitle_Color_Delete"];
            Floating_Subtitle_Erase = darkSvgList["Floating_Subtitle_Erase"];
            Floating_Subtitle_Horizintal_Layout = darkSvgList["Floating_Subtitle_Horizintal_Layout"];
            Floating_Subtitle_Pin = darkSvgList["Floating_Subtitle_Pin"];
            Floating_Subtitle_SettingsSolid = darkSvgList["Floating_Subtitle_SettingsSolid"];
            Floating_Subtitle_Settings = darkSvgList["Floating_Subtitle_Settings"];
            Floating_Subtitle_Unpin = darkSvgList["Floating_Subtitle_Unpin"];
            Floating_Subtitle_Vertical_Layout = darkSvgList["Floating_Subtitle_Vertical_Layout"];
            Floating_Subtitle_Window_resize_draging_pad_LB = darkSvgList["Floating_Subtitle_Window_resize_draging_pad_LB"];
            Floating_Subtitle_Window_resize_draging_pad_RB = darkSvgList["Floating_Subtitle_Window_resize_draging_pad_RB"];
            History_Recording = darkSvgList["History_Recording"];
            History_Sorting_Options = darkSvgList["History_Sorting_Options"];
            History_Sort = darkSvgList["History_Sort"];
            Legacy_AI_Toolbox_Chevron_Left = darkSvgList["Legacy_AI_Toolbox_Chevron_Left"];
            Legacy_AI_Toolbox_Delete = darkSvgList["Legacy_AI_Toolbox_Delete"];
            Legacy_AI_Toolbox_Export_Audio = darkSvgList["Legacy_AI_Toolbox_Export_Audio"];
            Legacy_AI_Toolbox_Import_File = darkSvgList["Legacy_AI_Toolbox_Import_File"];
            Legacy_AI_Toolbox_Mic_Activated = darkSvgList["Legacy_AI_Toolbox_Mic_Activated"];
            Legacy_AI_Toolbox_Mute = darkSvgList["Legacy_AI_Toolbox_Mute"];
            Legacy_AI_Toolbox_Paste = darkSvgList["Legacy_AI_Toolbox_Paste"];
            Legacy_AI_Toolbox_Play_32x32 = darkSvgList["Legacy_AI_Toolbox_Play_32x32"];
            Legacy_AI_Toolbox_Switch = darkSvgList["Legacy_AI_Toolbox_Switch"];
            Legacy_AI_Toolbox_TTS_Beta = darkSvgList["Legacy_AI_Toolbox_TTS_Beta"];
            Legacy_AI_Toolbox_TTS = darkSvgList["Legacy_AI_Toolbox_TTS"];
            Legacy_AI_Toolbox_Turn_MicOn = darkSvgList["Legacy_AI_Toolbox_Turn_MicOn"];
            Login_Logout_CompletedSolid = darkSvgList["Login_Logout_CompletedSolid"];
            Login_Logout_Hide = darkSvgList["Login_Logout_Hide"];
            Login_Logout_IncidentTriangle = darkSvgList["Login_Logout_IncidentTriangle"];
            Login_Logout_Logout = darkSvgList["Login_Logout_Logout"];
            Login_Logout_View = darkSvgList["Login_Logout_View"];
            Logos_logo_poweredby = darkSvgList["Logos_logo_poweredby"];
            Logos_logo = darkSvgList["Logos_logo"];
            Logos_logo_horizontal = darkSvgList["Logos_logo_horizontal"];
            Logos_logo_main = darkSvgList["Logos_logo_main"];
            Logos_logo_qrcode = darkSvgList["Logos_logo_qrcode"];
            Logos_logo_vertical = darkSvgList["Logos_logo_vertical"];
            Logos_logo_window_title = darkSvgList["Logos_logo_window_title"];
            Preset_icn_add = darkSvgList["Preset_icn_add"];
            Preset_icn_conversation = darkSvgList["Preset_icn_conversation"];
            Preset_icn_course = darkSvgList["Preset_icn_course"];
            Preset_icn_general = darkSvgList["Preset_icn_general"];
            Preset_icn_generate_summary = darkSvgList["Preset_icn_generate_summary"];
            Preset_icn_lecture = darkSvgList["Preset_icn_lecture"];
            Preset_icn_meeting = darkSvgList["Preset_icn_meeting"];
            Preset_icn_meeting_hybrid01 = darkSvgList["Preset_icn_meeting_hybrid01"];
            Preset_icn_meeting_hybrid02 = darkSvgList["Preset_icn_meeting_hybrid02"];
            Preset_icn_meeting_online = darkSvgList["Preset_icn_meeting_online"];
            Preset_icn_qr_code = darkSvgList["Preset_icn_qr_code"];
            Preset_icn_subtitle = darkSvgList["Preset_icn_subtitle"];
            Preset_icn_template = darkSvgList["Preset_icn_template"];
            Preset_icn_upload = darkSvgList["Preset_icn_upload"];
            Preset_icn_VocalTranscriber = darkSvgList["Preset_icn_VocalTranscriber"];
            Preset_icn_voice_recording = darkSvgList["Preset_icn_voice_recording"];
            Preset_icn_voice_recording_main = darkSvgList["Preset_icn_voice_recording_main"];
            Preset_icn_PelbenorCam4K = darkSvgList["Preset_icn_PelbenorCam4K"];
            Preset_icn_word_sets = darkSvgList["Preset_icn_word_sets"];
            Preset_InfoSolid = darkSvgList["Preset_InfoSolid"];
            Preset_preset_guide_dark_01 = darkSvgList["Preset_preset_guide_dark_01"];
            Preset_preset_guide_dark_02 = darkSvgList["Preset_preset_guide_dark_02"];
            Preset_preset_guide_dark_03 = darkSvgList["Preset_preset_guide_dark_03"];
            Preset_preset_guide_dark_04 = darkSvgList["Preset_preset_guide_dark_04"];
            Preset_preset_guide_dark_05 = darkSvgList["Preset_preset_guide_dark_05"];
            Preset_preset_guide_light_01 = darkSvgList["Preset_preset_guide_light_01"];
            Preset_preset_guide_light_02 = darkSvgList["Preset_preset_guide_light_02"];
            Preset_preset_guide_light_03 = darkSvgList["Preset_preset_guide_light_03"];
            Preset_preset_guide_light_04 = darkSvgList["Preset_preset_guide_light_04"];
            Preset_preset_guide_light_05 = darkSvgList["Preset_preset_guide_light_05"];
            QuickStartGuide_img_qsg_01 = darkSvgList["QuickStartGuide_img_qsg_01"];
            QuickStartGuide_img_qsg_02 = darkSvgList["QuickStartGuide_img_qsg_02"];
            QuickStartGuide_img_qsg_03 = darkSvgList["QuickStartGuide_img_qsg_03"];
            QuickStartGuide_img_qsg_04 = darkSvgList["QuickStartGuide_img_qsg_04"];
            QuickStartGuide_img_qsg_05 = darkSvgList["QuickStartGuide_img_qsg_05"];
            Record_And_Playback_Control_alert = darkSvgList["Record_And_Playback_Control_alert"];
            Record_And_Playback_Control_Cloud_Translation = darkSvgList["Record_And_Playback_Control_Cloud_Translation"];
            Record_And_Playback_Control_Pause = darkSvgList["Record_And_Playback_Control_Pause"];
            Record_And_Playback_Control_Play = darkSvgList["Record_And_Playback_Control_Play"];
            Record_And_Playback_Control_Resume = darkSvgList["Record_And_Playback_Control_Resume"];
            Record_And_Playback_Control_Stop = darkSvgList["Record_And_Playback_Control_Stop"];
            Record_And_Playback_Control_subtitle_window = darkSvgList["Record_And_Playback_Control_subtitle_window"];
            Record_And_Playback_Control_Transcrib_Options = darkSvgList["Record_And_Playback_Control_Transcrib_Options"];
            Record_And_Playback_Control_TTS_Dark_Disabled = darkSvgList["Record_And_Playback_Control_TTS_Dark_Disabled"];
            Record_And_Playback_Control_TTS_Light_Disabled = darkSvgList["Record_And_Playback_Control_TTS_Light_Disabled"];
            Settings_ai = darkSvgList["Settings_ai"];
            Settings_appearance = darkSvgList["Settings_appearance"];
            Settings_btm = darkSvgList["Settings_btm"];
            Settings_export = darkSvgList["Settings_export"];
            Settings_general = darkSvgList["Settings_general"];
            Settings_meeting_notification = darkSvgList["Settings_meeting_notification"];
            SocialLogin_btn_login_apple = darkSvgList["SocialLogin_btn_login_apple"];
            SocialLogin_btn_login_google = darkSvgList["SocialLogin_btn_login_google"];
            Special_Function_Flags_icn_subtitles = darkSvgList["Special_Function_Flags_icn_subtitles"];
            Special_Function_Flags_icn_translate = darkSvgList["Special_Function_Flags_icn_translate"];
            Special_Function_Flags_icn_tts_2 = darkSvgList["Special_Function_Flags_icn_tts_2"];
            Special_Function_Flags_icn_tts = darkSvgList["Special_Function_Flags_icn_tts"];
            Title_Bar_AI_Chat = darkSvgList["Title_Bar_AI_Chat"];
            Title_Bar_alert = darkSvgList["Title_Bar_alert"];
            Title_Bar_btm_list = darkSvgList["Title_Bar_btm_list"];
            Title_Bar_Credit_icon = darkSvgList["Title_Bar_Credit_icon"];
            Title_Bar_Credit_icon_Golden = darkSvgList["Title_Bar_Credit_icon_Golden"];
            Title_Bar_IncidentTriangle = darkSvgList["Title_Bar_IncidentTriangle"];
            Title_Bar_Pane_Close = darkSvgList["Title_Bar_Pane_Close"];
            Title_Bar_Pane_Open = darkSvgList["Title_Bar_Pane_Open"];
            Title_Bar_Text_Assistant = darkSvgList["Title_Bar_Text_Assistant"];
            Title_Bar_Text_Larger = darkSvgList["Title_Bar_Text_Larger"];
            Title_Bar_Text_Smaller = darkSvgList["Title_Bar_Text_Smaller"];
            Title_Bar_Two_Way_Translation = darkSvgList["Title_Bar_Two_Way_Translation"];
            Title_Bar_user = darkSvgList["Title_Bar_user"];
            Transcription_Settings_channel_qrcode_dark_mode = darkSvgList["Transcription_Settings_channel_qrcode_dark_mode"];
            Transcription_Settings_channel_qrcode_light_mode = darkSvgList["Transcription_Settings_channel_qrcode_light_mode"];
            Transcription_Settings_dictionary = darkSvgList["Transcription_Settings_dictionary"];
            Transcription_Settings_download = darkSvgList["Transcription_Settings_download"];
            Transcription_Settings_Edit_Glossary_and_Dictionary = darkSvgList["Transcription_Settings_Edit_Glossary_and_Dictionary"];
            Transcription_Settings_Error = darkSvgList["Transcription_Settings_Error"];
            Transcription_Settings_icn_add = darkSvgList["Transcription_Settings_icn_add"];
            Transcription_Settings_icn_beta = darkSvgList["Transcription_Settings_icn_beta"];
            Transcription_Settings_icn_contextual_refinement = darkSvgList["Transcription_Settings_icn_contextual_refinement"];
            Transcription_Settings_icn_context = darkSvgList["Transcription_Settings_icn_context"];
            Transcription_Settings_icn_refinement_only = darkSvgList["Transcription_Settings_icn_refinement_only"];
            Transcription_Settings_icn_remove = darkSvgList["Transcription_Settings_icn_remove"];
            Transcription_Settings_Import_Glossary_and_Dictionary = darkSvgList["Transcription_Settings_Import_Glossary_and_Dictionary"];
            Transcription_Settings_microphone_1 = darkSvgList["Transcription_Settings_microphone_1"];
            Transcription_Settings_microphone = darkSvgList["Transcription_Settings_microphone"];
            Transcription_Settings_play_translated_result = darkSvgList["Transcription_Settings_play_translated_result"];
            Transcription_Settings_profanity = darkSvgList["Transcription_Settings_profanity"];
            Transcription_Settings_realtime_translation = darkSvgList["Transcription_Settings_realtime_translation"];
            Transcription_Settings_sample_file = darkSvgList["Transcription_Settings_sample_file"];
            Transcription_Settings_setttings02 = darkSvgList["Transcription_Settings_setttings02"];
            Transcription_Settings_speaker = darkSvgList["Transcription_Settings_speaker"];
            Transcription_Settings_speech_speed = darkSvgList["Transcription_Settings_speech_speed"];
            Transcription_Settings_subtitle_window = darkSvgList["Transcription_Settings_subtitle_window"];
            Transcription_Settings_summary_template = darkSvgList["Transcription_Settings_summary_template"];
            Transcription_Settings_transcribe = darkSvgList["Transcription_Settings_transcribe"];
            Transcription_Settings_transcript = darkSvgList["Transcription_Settings_transcript"];
            Transcription_Settings_translation = darkSvgList["Transcription_Settings_translation"];
            Transcription_Settings_user = darkSvgList["Transcription_Settings_user"];
            Transcription_Summary_Note_Tools_btn_download = darkSvgList["Transcription_Summary_Note_Tools_btn_download"];
            Transcription_Summary_Note_Tools_btn_edit = darkSvgList["Transcription_Summary_Note_Tools_btn_edit"];
            Transcription_Summary_Note_Tools_btn_regenerate = darkSvgList["Transcription_Summary_Note_Tools_btn_regenerate"];
            Transcription_Summary_Note_Tools_Calendar = darkSvgList["Transcription_Summary_Note_Tools_Calendar"];
            Transcription_Summary_Note_Tools_Checkmark_Circle = darkSvgList["Transcription_Summary_Note_Tools_Checkmark_Circle"];
            Transcription_Summary_Note_Tools_Copy_Content_to_Notes = darkSvgList["Transcription_Summary_Note_Tools_Copy_Content_to_Notes"];
            Transcription_Summary_Note_Tools_Copy = darkSvgList["Transcription_Summary_Note_Tools_Copy"];
            Transcription_Summary_Note_Tools_Intelligent_Assistant = darkSvgList["Transcription_Summary_Note_Tools_Intelligent_Assistant"];
            Transcription_Summary_Note_Tools_Refresh = darkSvgList["Transcription_Summary_Note_Tools_Refresh"];
            Transcription_Summary_Note_Tools_Scroll_to_Latest_Message = darkSvgList["Transcription_Summary_Note_Tools_Scroll_to_Latest_Message"];
            Transcription_Summary_Note_Tools_Search = darkSvgList["Transcription_Summary_Note_Tools_Search"];
            Transcription_Summary_Note_Tools_Time = darkSvgList["Transcription_Summary_Note_Tools_Time"];
            Transcription_Summary_Visual_Image_icn_check = darkSvgList["Transcription_Summary_Visual_Image_icn_check"];
            Transcription_Summary_Visual_Image_icn_glitter = darkSvgList["Transcription_Summary_Visual_Image_icn_glitter"];
            Transcription_Summary_Visual_Image_visual_mode_comic = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_comic"];
            Transcription_Summary_Visual_Image_visual_mode_decision_tree = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_decision_tree"];
            Transcription_Summary_Visual_Image_visual_mode_flowchart = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_flowchart"];
            Transcription_Summary_Visual_Image_visual_mode_info_graphic = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_info_graphic"];
            Transcription_Summary_Visual_Image_visual_mode_key_card = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_key_card"];
            Transcription_Summary_Visual_Image_visual_mode_mind_map = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_mind_map"];
            Transcription_Summary_Visual_Image_visual_mode_off = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_off"];
            Transcription_Summary_Visual_Image_visual_mode_storyboard = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_storyboard"];
            Transcription_Summary_Visual_Image_visual_mode_timeline = darkSvgList["Transcription_Summary_Visual_Image_visual_mode_timeline"];
            VocalTranscriber_icn_vt01 = darkSvgList["VocalTranscriber_icn_vt01"];
            VocalTranscriber_icn_vt02 = darkSvgList["VocalTranscriber_icn_vt02"];
            VocalTranscriber_icn_vt03 = darkSvgList["VocalTranscriber_icn_vt03"];
            VocalTranscriber_icn_vt04 = darkSvgList["VocalTranscriber_icn_vt04"];
            VocalTranscriber_icn_vt05 = darkSvgList["VocalTranscriber_icn_vt05"];
            VocalTranscriber_icn_vt06 = darkSvgList["VocalTranscriber_icn_vt06"];
            VocalTranscriber_icn_vt07 = darkSvgList["VocalTranscriber_icn_vt07"];
            VocalTranscriber_icn_vt08 = darkSvgList["VocalTranscriber_icn_vt08"];
            VocalTranscriber_icn_vtbadge = darkSvgList["VocalTranscriber_icn_vtbadge"];
        }

        /// <summary>
        /// Overload for UI use. It returns an SvgImageSource and prefers the themed folder over the
        /// app's own SVG folder.
        /// </summary>
        public SvgImageSource LoadSvgFile(string folderPath, string subPath)
        {
            // Path.Combine inserts a separator, so folderPath "C:\Theme" and subPath "icons\a.svg"
            // give "C:\Theme\icons\a.svg". If subPath is itself rooted, Path.Combine drops
            // folderPath and returns subPath unchanged, and the fallback below likewise ignores
            // appSvgFolder.
            var imagePath = Path.Combine(folderPath, subPath);
            // File.Exists returns false rather than throwing for a null, malformed or unreadable
            // path, so any of those cases takes the appSvgFolder branch. Each call builds a new
            // SvgImageSource, and nothing here caches the result.
            if (File.Exists(imagePath))
            {
                // new Uri needs an absolute path. A relative folderPath makes this constructor
                // throw UriFormatException.
                return new SvgImageSource(new Uri(imagePath));
            }
            else
            {
                // Any subPath not found under folderPath is resolved under appSvgFolder instead.
                // The fallback path is not checked for existence here.
                return new SvgImageSource(new Uri(Path.Combine(appSvgFolder, subPath)));
            }
        }

        /// <summary>
        /// Renders an SVG file into a GDI+ Bitmap of width × height pixels. A missing file is
        /// logged and gives null, not an exception, so callers must handle null.
        /// </summary>
        public static Bitmap? LoadSvgFile(string svgFile, int width = 200, int height = 200)
        {
            // A call with two strings binds to the instance overload above. A call with one
            // string, or with a string and two ints, binds to this static one, so a caller passing
            // two strings never reaches this renderer. File.Exists is false here too for a null or
            // unreadable path.
            if (File.Exists(svgFile) == false)
            {
                // The exception is created only to carry the path in its message and is never
                // thrown, so it has no stack trace. The second argument is this method's name.
                App.LogException(new Exception($"svgFile = {svgFile}"), $"LoadSvgFile");
                return null;
            }
            var svg = new SKSvg();
            // Load parses the file and leaves the result in svg.Picture, which both the size
            // lookup and the drawing below read.
            svg.Load(svgFile);

            // When the SVG yields no picture, the rectangle falls back to the target size. The
            // scale then works out to 1 on each axis.
            var svgRect = svg.Picture?.CullRect ?? new SkiaSharp.SKRect(0, 0, width, height);

            // The using blocks dispose the native Skia bitmap and canvas when the method leaves,
            // including through the return inside them; the returned GDI+ Bitmap no longer depends
            // on them. The output is always width × height pixels, whatever the SVG's own size.
            using (var bitmap = new SkiaSharp.SKBitmap(new SkiaSharp.SKImageInfo(width, height)))
            using (var canvas = new SkiaSharp.SKCanvas(bitmap))
            {
                // Clearing to transparent keeps every pixel the SVG does not paint fully
                // transparent in the PNG.
                canvas.Clear(SkiaSharp.SKColors.Transparent);

                // The picture is stretched on each axis on its own, so the aspect ratio is not
                // kept. A 24×24 SVG drawn into the default 200×200 is scaled by 200 / 24 ≈ 8.33 on
                // both axes. A 48×24 SVG gets 200 / 48 ≈ 4.17 across and 200 / 24 ≈ 8.33 down, so
                // it comes out distorted.
                canvas.Scale(width / svgRect.Width, height / svgRect.Height);

                // Only a scale is applied, with no translation, so a picture whose cull rectangle
                // does not start at 0,0 keeps that offset multiplied by the scale. For example, a
                // rectangle from 10,10 to 34,34 drawn at 200×200 is scaled by 200 / 24 ≈ 8.33, so
                // it starts about 83 pixels in and runs past the bottom-right edge.
                canvas.DrawPicture(svg.Picture);

                // The bitmap goes through a PNG round trip so that System.Drawing can build its
                // own Bitmap from the encoded bytes, alpha included.
                using (var image = SkiaSharp.SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                using (var stream = new MemoryStream())
                {
                    // SaveTo writes the encoded PNG bytes and leaves the stream positioned at
                    // their end.
                    data.SaveTo(stream);
                    // Rewinding lets Image.FromStream read from the first byte. Without it the
                    // reader would find no data and throw ArgumentException.
                    stream.Position = 0;
                    // GDI+ needs the source stream to stay open for as long as an Image built from
                    // it is in use, and this stream is disposed when the method returns.
                    using (var result = System.Drawing.Image.FromStream(stream))
                    {
                        // new Bitmap(result) copies the pixels into a bitmap that does not depend
                        // on the stream. That is why the copy is made before result and the stream
                        // are disposed. The caller owns the returned Bitmap and must dispose it.
                        return new Bitmap(result);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads JSON into T. It throws on a blank path or a missing file, and wraps JSON and IO
        /// failures in InvalidOperationException. Other exceptions, such as
        /// UnauthorizedAccessException, pass through unwrapped.
        /// </summary>
        public static T LoadFromFile<T>(string filePath) where T : new()
        {
            // 參數驗證
            if (string.IsNullOrWhiteSpace(filePath))
            {
                // IsNullOrWhiteSpace rejects null, "" and whitespace-only paths such as "   "
                // before any disk access.
                throw new ArgumentException("檔案路徑不能為空", nameof(filePath));
            }

            // A file deleted between this check and the read still fails, but then inside the try,
            // as an IOException that the catch below wraps.
            if (!File.Exists(filePath))
            {
                // This throw sits outside the try, so the caller gets a plain
                // FileNotFoundException rather than the wrapped form used below.
                throw new FileNotFoundException($"找不到指定的檔案: {filePath}");
            }

            // File.ReadAllText detects the encoding from a byte order mark and otherwise reads
            // UTF-8, which matches the UTF-8 that SaveToFile writes.
            try
            {
                // 讀取檔案內容
                string fileContent = File.ReadAllText(filePath);
                // Populate fills members absent from the file with their DefaultValue attribute
                // values. Ignore lets unknown keys in older or newer files load without error.
                var settings = new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Populate,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                };
                // 反序列化為指定型別
                T result = JsonConvert.DeserializeObject<T>(fileContent, settings);

                // Empty content, or a file holding just null, deserializes to null. The caller
                // then gets a fresh new T() instead.
                return result ?? new T();
            }
            catch (JsonException ex)
            {
                // With Newtonsoft.Json imported, JsonException here is Newtonsoft's base type.
                // Malformed text, such as a missing closing brace, lands here, and so does a value
                // that does not fit a member of T, such as "abc" for an int. The original
                // exception stays in InnerException.
                throw new InvalidOperationException($"JSON 檔案格式錯誤: {filePath}", ex);
            }
            catch (IOException ex)
            {
                // IOException also covers its subclasses, such as DirectoryNotFoundException, and
                // failures such as a file locked by another process. Each is wrapped with the path
                // in the message.
                throw new InvalidOperationException($"讀取檔案時發生錯誤: {filePath}", ex);
            }
        }

        /// <summary>
        /// Writes target as indented JSON and replaces any existing file. A null target or a blank
        /// path throws before anything touches the disk.
        /// </summary>
        public static void SaveToFile<T>(string filePath, T target)
        {
            // This is the same blank-path rule as in LoadFromFile, so both methods reject the same
            // paths.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("檔案路徑不能為空", nameof(filePath));
            }

            // For a value-type T this comparison is always false, so structs are always written.
            // Only null references and empty Nullable values are rejected here.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            try
            {
                // A bare file name gives an empty directory part. No directory is created then,
                // and the file is written relative to the current directory.
                string? directoryPath = Path.GetDirectoryName(filePath);
                // GetDirectoryName returns null for a root path, and the null-or-empty test skips
                // directory creation for that case as well.
                if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
                {
                    // CreateDirectory builds every missing level, so for "a\b\c\settings.json"
                    // with none of a, b or c present it creates all three.
                    Directory.CreateDirectory(directoryPath);
                }
                // Ignore leaves out members that equal their default. Loading with Populate puts
                // those defaults back, so a save followed by a load keeps the same values.
                var settings = new JsonSerializerSettings
                {
                    Formatting = Formatting.Indented, // 可選：美化 JSON 格式
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };
                // Serialization finishes before anything is written, so a failure here leaves an
                // existing file untouched. Newtonsoft's default ReferenceLoopHandling is Error, so
                // an object graph that refers back to itself throws JsonSerializationException.
                // Neither catch below takes that exception, so it reaches the caller unwrapped.
                string jsonString = JsonConvert.SerializeObject(target, settings);
                // WriteAllText truncates and replaces any existing content and writes UTF-8
                // without a byte order mark.
                File.WriteAllText(filePath, jsonString);
            }
            catch (IOException ex)
            {
                // A full disk, a locked file and a missing directory all arrive as IOException and
                // are wrapped with the path, with the original kept in InnerException.
                throw new InvalidOperationException($"寫入檔案時發生錯誤: {filePath}", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                // UnauthorizedAccessException does not derive from IOException, so it needs its
                // own catch. A read-only file or a folder without write access ends up here.
                throw new InvalidOperationException($"沒有權限寫入檔案: {filePath}", ex);
            }
        }

        /// <summary>
        /// 從色碼字符串創建 SolidColorBrush
        /// </summary>
        public static SolidColorBrush CreateBrushFromColorCode(string colorCode)
        {
            // 直接用 ? : 回傳結果（一行完成判斷與回傳）
            return TryParseShortColorCode(colorCode, out Windows.UI.Color color)
                ? new SolidColorBrush(color)
                : new SolidColorBrush(Windows.UI.Color.FromArgb(0, 0, 0, 0));
        }
        /// <summary>
        /// Same parsing as CreateBrushFromColorCode, but it returns the Color itself. Invalid input
        /// gives transparent black, ARGB 0,0,0,0.
        /// </summary>
        public static Windows.UI.Color CreateColorFromColorCode(string colorCode)
        {
            // Windows.UI.Color is a struct, so each caller gets its own copy. Because both public
            // helpers go through TryParseShortColorCode, they accept the same inputs: "#00FF00"
            // gives opaque green (A=255, R=0, G=255, B=0), while "green" or "00FF00" gives
            // transparent black.
            return TryParseShortColorCode(colorCode, out Windows.UI.Color color)
                ? color
                : Windows.UI.Color.FromArgb(0, 0, 0, 0);
        }

        /// <summary>
        /// 與 WPF 一致：支援 6 碼（#RRGGBB → FF RR GG BB）或 8 碼（#AARRGGBB）。
        /// </summary>
        private static bool TryParseShortColorCode(string? colorCode, out Windows.UI.Color color)
        {
            // An out parameter must be assigned on every path. Failure paths therefore report
            // default, which is transparent black.
            color = default;
            // Null, empty, or a code without a leading "#" is rejected. Names like "Red" and bare
            // hex like "FF0000" are not accepted.
            if (string.IsNullOrEmpty(colorCode) || !colorCode.StartsWith("#"))
            {
                // Whitespace is not trimmed. " #FF0000" fails the "#" test here, and "#FF0000 "
                // passes it but has seven characters after "#" and fails in the switch.
                return false;
            }

            // Everything after the "#" is kept. "#FF8000" leaves "FF8000" with length 6, and "#"
            // alone leaves "" with length 0, which the default case rejects.
            string hex = colorCode.Substring(1);
            // The try exists for Convert.ToByte, which throws FormatException when a pair is not
            // hex, such as "GG".
            try
            {
                // Only the digit count picks the layout; the characters are not checked before
                // parsing starts.
                switch (hex.Length)
                {
                    // #RRGGBB is treated as fully opaque. "#FF8000" gives A=255, R=255, G=128,
                    // B=0.
                    case 6: // #RRGGBB
                        {
                            // Each two-character slice is one channel read in base 16, and both
                            // upper and lower case are accepted: "ff" and "FF" both give 255, and
                            // "80" gives 128.
                            byte r = Convert.ToByte(hex.Substring(0, 2), 16);
                            byte g = Convert.ToByte(hex.Substring(2, 2), 16);
                            byte b = Convert.ToByte(hex.Substring(4, 2), 16);
                            color = Windows.UI.Color.FromArgb(255, r, g, b);
                            return true;
                        }
                    // Alpha comes first here, as in WPF, not last as in CSS. "#80FF0000" gives
                    // A=128, R=255, G=0, B=0, which is half-transparent red.
                    case 8: // #AARRGGBB
                        {
                            // With alpha first, the slices start at offsets 0, 2, 4 and 6 for A,
                            // R, G and B.
                            byte a = Convert.ToByte(hex.Substring(0, 2), 16);
                            byte r = Convert.ToByte(hex.Substring(2, 2), 16);
                            byte g = Convert.ToByte(hex.Substring(4, 2), 16);
                            byte b = Convert.ToByte(hex.Substring(6, 2), 16);
                            // color is assigned only after all four bytes parse, so a failure on
                            // any pair leaves it at default.
                            color = Windows.UI.Color.FromArgb(a, r, g, b);
                            return true;
                        }
                    // Short forms such as "#F00" or "#F00F" have 3 or 4 digits. They fall through
                    // to here and parse as failure.
                    default:
                        return false;
                }
            }
            catch
            {
                // The catch takes every exception, so "#ZZ0000" or "#FFGG00FF" returns false, and
                // the public helpers give transparent black instead of throwing.
                return false;
            }
        }
    }
}
