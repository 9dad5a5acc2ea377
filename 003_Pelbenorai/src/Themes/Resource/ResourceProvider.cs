/*
 * Loads a WinUI app's theme resources: SVG icons for a Light or Dark theme, a localization helper
 * built from a language folder, and optional color files. The constructor resolves each source,
 * falling back to folders under the app base directory when an argument is blank. It validates
 * every source before running PrepareSvg, PrepareLanguage, PrepareSystemColors and
 * PrepareCustomColors in that order. Each Change method swaps one source and reruns only its
 * matching Prepare step, and ChangeTheme reloads the icons and remaps custom colors. Locale and
 * CustomColors go through SetField, so bindings are notified when either is replaced.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media;
using Svg;
using Windows.UI;
using System.IO;
using WinAppTools.MultiLanguage;
using System.Reflection;
using System.ComponentModel;
using CommunityToolkit.WinUI;
using System.Drawing;
using System.Text.Json.Serialization;
using System.Drawing.Imaging;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// Default icon folder, &lt;base&gt;\Assets\Svgs; it becomes the active folder whenever the
        /// constructor gets a blank SVG folder argument.
        /// </summary>
        private readonly string appSvgFolder;
        private readonly string appLanguageFolder;

        /// <summary>
        /// Active icon and language folders; blank constructor arguments make them equal the app
        /// defaults, and ChangeSvgFolder or ChangeLanguage replace them later.
        /// </summary>
        private string customSvgFolder;
        private string customLanguageFolder;

        /// <summary>
        /// Optional color file paths; an empty or whitespace value means no file, and the Prepare
        /// methods then skip that step.
        /// </summary>
        private string customColorFile;
        private string systemColorFile;

        /// <summary>
        /// Holds only Light or Dark, because both the constructor and ChangeTheme throw on Default;
        /// PrepareSvg and MappingCustomColorByTheme switch on it.
        /// </summary>
        private ElementTheme currentTheme;

        /// <summary>
        /// One SvgImageSource field per icon, typed for use as XAML image sources; LogoForQrCode
        /// reads the QR-code logo through its property.
        /// </summary>
        private SvgImageSource _Automatic_Export_Files_Auro_Export;
        private SvgImageSource _Automatic_Export_Files_Folder;
        private SvgImageSource _BackgroundTask_clear_finished;
        private SvgImageSource _BackgroundTask_transcribe;
        private SvgImageSource _BackgroundTask_visual_summary;
        private SvgImageSource _Cheveron_24x24_Chevron_Down_24x24;
        private SvgImageSource _Cheveron_24x24_Chevron_Left_24x24;
        private SvgImageSource _Cheveron_24x24_Chevron_Right_24x24;
        private SvgImageSource _Cheveron_24x24_Chevron_Up_24x24;
        private SvgImageSource _CloudTranslation_Channel_Btn_Add;
        private SvgImageSource _CloudTranslation_Channel_Edit;
        private SvgImageSource _CloudTranslation_Channel_Options;
        private SvgImageSource _CloudTranslation_Channel_Title;
        private SvgImageSource _CloudTranslation_Cloud_Link;
        private SvgImageSource _CloudTranslation_CopyLink;
        private SvgImageSource _CloudTranslation_Language;
        private SvgImageSource _CloudTranslation_On_Air;
        private SvgImageSource _CloudTranslation_OpenLink;
        private SvgImageSource _CloudTranslation_People;
        private SvgImageSource _CloudTranslation_QRCode;
        private SvgImageSource _Floating_Subtitle_BackToBottom;
        private SvgImageSource _Floating_Subtitle_Color_Delete;
        private SvgImageSource _Floating_Subtitle_Erase;
        private SvgImageSource _Floating_Subtitle_Horizintal_Layout;
        private SvgImageSource _Floating_Subtitle_Pin;
        private SvgImageSource _Floating_Subtitle_SettingsSolid;
        private SvgImageSource _Floating_Subtitle_Settings;
        private SvgImageSource _Floating_Subtitle_Unpin;
        private SvgImageSource _Floating_Subtitle_Vertical_Layout;
        private SvgImageSource _Floating_Subtitle_Window_resize_draging_pad_LB;
        private SvgImageSource _Floating_Subtitle_Window_resize_draging_pad_RB;
        private SvgImageSource _History_Recording;
        private SvgImageSource _History_Sorting_Options;
        private SvgImageSource _History_Sort;
        private SvgImageSource _Legacy_AI_Toolbox_Chevron_Left;
        private SvgImageSource _Legacy_AI_Toolbox_Delete;
        private SvgImageSource _Legacy_AI_Toolbox_Export_Audio;
        private SvgImageSource _Legacy_AI_Toolbox_Import_File;
        private SvgImageSource _Legacy_AI_Toolbox_Mic_Activated;
        private SvgImageSource _Legacy_AI_Toolbox_Mute;
        private SvgImageSource _Legacy_AI_Toolbox_Paste;
        private SvgImageSource _Legacy_AI_Toolbox_Play_32x32;
        private SvgImageSource _Legacy_AI_Toolbox_Switch;
        private SvgImageSource _Legacy_AI_Toolbox_TTS_Beta;
        private SvgImageSource _Legacy_AI_Toolbox_TTS;
        private SvgImageSource _Legacy_AI_Toolbox_Turn_MicOn;
        private SvgImageSource _Login_Logout_CompletedSolid;
        private SvgImageSource _Login_Logout_Hide;
        private SvgImageSource _Login_Logout_IncidentTriangle;
        private SvgImageSource _Login_Logout_Logout;
        private SvgImageSource _Login_Logout_View;
        private SvgImageSource _Logos_logo_poweredby;
        private SvgImageSource _Logos_logo;
        private SvgImageSource _Logos_logo_horizontal;
        private SvgImageSource _Logos_logo_main;
        private SvgImageSource _Logos_logo_qrcode;
        private SvgImageSource _Logos_logo_vertical;
        private SvgImageSource _Logos_logo_window_title;
        private SvgImageSource _Preset_icn_add;
        private SvgImageSource _Preset_icn_conversation;
        private SvgImageSource _Preset_icn_course;
        private SvgImageSource _Preset_icn_general;
        private SvgImageSource _Preset_icn_generate_summary;
        private SvgImageSource _Preset_icn_lecture;
        private SvgImageSource _Preset_icn_meeting;
        private SvgImageSource _Preset_icn_meeting_hybrid01;
        private SvgImageSource _Preset_icn_meeting_hybrid02;
        private SvgImageSource _Preset_icn_meeting_online;
        private SvgImageSource _Preset_icn_qr_code;
        private SvgImageSource _Preset_icn_subtitle;
        private SvgImageSource _Preset_icn_template;
        private SvgImageSource _Preset_icn_upload;
        private SvgImageSource _Preset_icn_VocalTranscriber;
        private SvgImageSource _Preset_icn_voice_recording;
        private SvgImageSource _Preset_icn_voice_recording_main;
        private SvgImageSource _Preset_icn_PelbenorCam4K;
        private SvgImageSource _Preset_icn_word_sets;
        private SvgImageSource _Preset_InfoSolid;
        private SvgImageSource _Preset_preset_guide_dark_01;
        private SvgImageSource _Preset_preset_guide_dark_02;
        private SvgImageSource _Preset_preset_guide_dark_03;
        private SvgImageSource _Preset_preset_guide_dark_04;
        private SvgImageSource _Preset_preset_guide_dark_05;
        private SvgImageSource _Preset_preset_guide_light_01;
        private SvgImageSource _Preset_preset_guide_light_02;
        private SvgImageSource _Preset_preset_guide_light_03;
        private SvgImageSource _Preset_preset_guide_light_04;
        private SvgImageSource _Preset_preset_guide_light_05;
        private SvgImageSource _QuickStartGuide_img_qsg_01;
        private SvgImageSource _QuickStartGuide_img_qsg_02;
        private SvgImageSource _QuickStartGuide_img_qsg_03;
        private SvgImageSource _QuickStartGuide_img_qsg_04;
        private SvgImageSource _QuickStartGuide_img_qsg_05;
        private SvgImageSource _Record_And_Playback_Control_alert;
        private SvgImageSource _Record_And_Playback_Control_Cloud_Translation;
        private SvgImageSource _Record_And_Playback_Control_Pause;
        private SvgImageSource _Record_And_Playback_Control_Play;
        private SvgImageSource _Record_And_Playback_Control_Resume;
        private SvgImageSource _Record_And_Playback_Control_Stop;
        private SvgImageSource _Record_And_Playback_Control_subtitle_window;
        private SvgImageSource _Record_And_Playback_Control_Transcrib_Options;
        private SvgImageSource _Record_And_Playback_Control_TTS_Dark_Disabled;
        private SvgImageSource _Record_And_Playback_Control_TTS_Light_Disabled;
        private SvgImageSource _Settings_ai;
        private SvgImageSource _Settings_appearance;
        private SvgImageSource _Settings_btm;
        private SvgImageSource _Settings_export;
        private SvgImageSource _Settings_general;
        private SvgImageSource _Settings_meeting_notification;
        private SvgImageSource _SocialLogin_btn_login_apple;
        private SvgImageSource _SocialLogin_btn_login_google;
        private SvgImageSource _Special_Function_Flags_icn_subtitles;
        private SvgImageSource _Special_Function_Flags_icn_translate;
        private SvgImageSource _Special_Function_Flags_icn_tts_2;
        private SvgImageSource _Special_Function_Flags_icn_tts;
        private SvgImageSource _Title_Bar_AI_Chat;
        private SvgImageSource _Title_Bar_alert;
        private SvgImageSource _Title_Bar_btm_list;
        private SvgImageSource _Title_Bar_Credit_icon;
        private SvgImageSource _Title_Bar_Credit_icon_Golden;
        private SvgImageSource _Title_Bar_IncidentTriangle;
        private SvgImageSource _Title_Bar_Pane_Close;
        private SvgImageSource _Title_Bar_Pane_Open;
        private SvgImageSource _Title_Bar_Text_Assistant;
        private SvgImageSource _Title_Bar_Text_Larger;
        private SvgImageSource _Title_Bar_Text_Smaller;
        private SvgImageSource _Title_Bar_Two_Way_Translation;
        private SvgImageSource _Title_Bar_user;
        private SvgImageSource _Transcription_Settings_channel_qrcode_dark_mode;
        private SvgImageSource _Transcription_Settings_channel_qrcode_light_mode;
        private SvgImageSource _Transcription_Settings_dictionary;
        private SvgImageSource _Transcription_Settings_download;
        private SvgImageSource _Transcription_Settings_Edit_Glossary_and_Dictionary;
        private SvgImageSource _Transcription_Settings_Error;
        private SvgImageSource _Transcription_Settings_icn_add;
        private SvgImageSource _Transcription_Settings_icn_beta;
        private SvgImageSource _Transcription_Settings_icn_contextual_refinement;
        private SvgImageSource _Transcription_Settings_icn_context;
        private SvgImageSource _Transcription_Settings_icn_refinement_only;
        private SvgImageSource _Transcription_Settings_icn_remove;
        private SvgImageSource _Transcription_Settings_Import_Glossary_and_Dictionary;
        private SvgImageSource _Transcription_Settings_microphone_1;
        private SvgImageSource _Transcription_Settings_microphone;
        private SvgImageSource _Transcription_Settings_play_translated_result;
        private SvgImageSource _Transcription_Settings_profanity;
        private SvgImageSource _Transcription_Settings_realtime_translation;
        private SvgImageSource _Transcription_Settings_sample_file;
        private SvgImageSource _Transcription_Settings_setttings02;
        private SvgImageSource _Transcription_Settings_speaker;
        private SvgImageSource _Transcription_Settings_speech_speed;
        private SvgImageSource _Transcription_Settings_subtitle_window;
        private SvgImageSource _Transcription_Settings_summary_template;
        private SvgImageSource _Transcription_Settings_transcribe;
        private SvgImageSource _Transcription_Settings_transcript;
        private SvgImageSource _Transcription_Settings_translation;
        private SvgImageSource _Transcription_Settings_user;
        private SvgImageSource _Transcription_Summary_Note_Tools_btn_download;

        /// <summary>
        /// Per-theme maps of image sources keyed by string; they are readonly, so the same
        /// dictionary instances stay in place across theme and folder reloads.
        /// </summary>
        private readonly Dictionary<string, SvgImageSource> darkSvgList = new Dictionary<string, SvgImageSource>();
        private readonly Dictionary<string, SvgImageSource> lightSvgList = new Dictionary<string, SvgImageSource>();

        public ResourceProvider(string customSvgFolder = "", string customLanguageFolder = "", 
            string customColorFile = "", string systemColorFile = "", ElementTheme theme = ElementTheme.Light)
        {
            // Both defaults are built from AppContext.BaseDirectory, so they follow wherever the
            // app is installed rather than the working directory.
            appSvgFolder = Path.Combine(AppContext.BaseDirectory, "Assets", "Svgs");
            appLanguageFolder = Path.Combine(AppContext.BaseDirectory, "Languages");

            // A null, empty or whitespace argument falls back to the app folder, so the existence
            // checks below also cover the default folders.
            this.customSvgFolder = string.IsNullOrWhiteSpace(customSvgFolder) ? appSvgFolder : customSvgFolder;
            this.customLanguageFolder = string.IsNullOrWhiteSpace(customLanguageFolder) ? appLanguageFolder : customLanguageFolder;

            // The exception carries the argument as passed, so it is empty when the fallback
            // folder was the one that did not exist.
            if (!Directory.Exists(this.customSvgFolder))
            {
                throw new System.IO.DirectoryNotFoundException(customSvgFolder);
            }

            if(!Directory.Exists(this.customLanguageFolder))
            {
                throw new System.IO.DirectoryNotFoundException(customLanguageFolder);
            }

            // Color files are optional: a blank path skips the check, while a non-blank path must
            // point to an existing file or construction fails.
            this.customColorFile = customColorFile;

            if (!string.IsNullOrWhiteSpace(this.customColorFile))
            {
                if (!File.Exists(this.customColorFile))
                    throw new FileNotFoundException(this.customColorFile); 
            }

            this.systemColorFile = systemColorFile;

            if (!string.IsNullOrWhiteSpace(this.systemColorFile))
            {
                if (!File.Exists(this.systemColorFile))
                    throw new FileNotFoundException(this.systemColorFile);
            }

            // The theme is stored before it is checked, but a Default value throws, so no instance
            // is ever built with the Default theme.
            this.currentTheme = theme;

            if (this.currentTheme == ElementTheme.Default)
            {
                throw new ArgumentOutOfRangeException(nameof(theme), "Theme cannot be Default. Please specify Light or Dark theme.");
            }

            // Icons load first, then the locale; system colors are written into
            // Application.Current.Resources, so an application must be running before this
            // constructor is called.
            PrepareSvg();
            PrepareLanguage();
            PrepareSystemColors();
            PrepareCustomColors();
        }

        /// <summary>
        /// Backing field for Locale; it is replaced as a whole by PrepareLanguage and never changed
        /// in place here.
        /// </summary>
        private LanguageHelper locale;

        public LanguageHelper Locale
        {
            get { return locale; }
            set { SetField(ref locale, value); }
        }
        /// <summary>
        /// Re-renders the QR-code logo at 200 by 200 on every read, using the local path of its
        /// UriSource, so that icon must have come from a file URI.
        /// </summary>
        public Bitmap LogoForQrCode
        {
            get
            {
                return LoadSvgFile(Logos_logo_qrcode.UriSource.LocalPath, 200, 200);
            }
        }

        /// <summary>
        /// Runs the init and binding pair for the current theme against the active folder;
        /// ChangeSvgFolder and ChangeTheme both call it again.
        /// </summary>
        private void PrepareSvg()
        {
            switch (currentTheme)
            {
                case ElementTheme.Light:
                    InitThemeSvg_Light(customSvgFolder);
                    BindingThemeSvg_Light();
                    break;
                case ElementTheme.Dark:
                    InitThemeSvg_Dark(customSvgFolder);
                    BindingThemeSvg_Dark();
                    break;
                case ElementTheme.Default:
                // The Default branch is a guard only, since every path that sets currentTheme
                // already rejects Default.
                default:
                    throw new ArgumentOutOfRangeException(nameof(currentTheme), currentTheme, null);
            }
        }

        /// <summary>
        /// Builds a fresh LanguageHelper from the active folder and assigns it through Locale,
        /// which raises PropertyChanged when the instance differs from the old one.
        /// </summary>
        private void PrepareLanguage()
        {
            Locale = LocalizationHelperBase.CreateInstance<LanguageHelper>(customLanguageFolder);
        }

        /// <summary>
        /// Skips silently on a blank or missing file, unlike ChangeSystemColors, which throws
        /// before it gets here.
        /// </summary>
        private void PrepareSystemColors()
        {
            if(string.IsNullOrWhiteSpace(systemColorFile))
                return;

            if(!File.Exists(systemColorFile))
                return;

            MappingToUiResource(systemColorFile);    
        }

        /// <summary>
        /// Loads the file into CustomColors, which raises PropertyChanged, and then maps it for the
        /// current theme; a blank or missing file leaves the previous CustomColors in place.
        /// </summary>
        private void PrepareCustomColors()
        {
            if(string.IsNullOrWhiteSpace(customColorFile))
                return;

            if (!File.Exists(customColorFile))
                return;

            CustomColors = LoadFromFile<ResourceProviderCustomColors>(customColorFile);

            MappingCustomColorByTheme(currentTheme);
        }

        /// <summary>
        /// Replaces the icon folder and reloads the icons for the current theme.
        /// </summary>
        public void ChangeSvgFolder(string svgFolder)
        {
            // Existence is checked before the equality test, so even an unchanged path must still
            // exist to avoid the exception.
            if(!Directory.Exists(svgFolder))
            {
                throw new System.IO.DirectoryNotFoundException(svgFolder);
            }

            // This is an ordinal, case-sensitive comparison, so the same folder written with
            // different case or a trailing separator still reloads the icons.
            if(customSvgFolder.Equals(svgFolder))
            {
                return; //no change
            }

            customSvgFolder = svgFolder;
            PrepareSvg();
        }

        /// <summary>
        /// Has no no-change shortcut: every call builds a new Locale, even when the folder is the
        /// same.
        /// </summary>
        public void ChangeLanguage(string languageFolder)
        {
            if(!Directory.Exists(languageFolder))
            {
                throw new System.IO.DirectoryNotFoundException(languageFolder);
            }

            customLanguageFolder = languageFolder;

            PrepareLanguage();
        }

        /// <summary>
        /// A null or empty path fails File.Exists and throws, so this method cannot clear the
        /// system colors.
        /// </summary>
        public void ChangeSystemColors(string colorFile)
        {
            if (!File.Exists(colorFile))
            {
                throw new System.IO.FileNotFoundException(colorFile);
            }

            systemColorFile = colorFile;

            // Only non-empty string properties are written, so resource keys set by an earlier
            // file stay in place when the new file leaves them empty.
            PrepareSystemColors();
        }

        /// <summary>
        /// Like ChangeSystemColors, it requires an existing file, then replaces CustomColors and
        /// remaps it for the current theme.
        /// </summary>
        public void ChangeCustomColors(string colorFile)
        {
            if (!File.Exists(colorFile))
            {
                throw new System.IO.FileNotFoundException(colorFile);
            }

            customColorFile = colorFile;

            PrepareCustomColors();
        }

        /// <summary>
        /// Order matters: reject Default, return early on the same theme, store the new theme,
        /// reload the icons, then remap the custom colors. System colors are not reapplied.
        /// </summary>
        public void ChangeTheme(ElementTheme theme)
        {
            if (theme == ElementTheme.Default)
            {
                throw new ArgumentOutOfRangeException(nameof(theme), "Theme cannot be Default. Please specify Light or Dark theme.");
            }

            if(currentTheme == theme)
            {
                return; //no change
            }

            currentTheme = theme;

            PrepareSvg();

            MappingCustomColorByTheme(theme);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so SetField calls from Locale and
        /// CustomColors raise events with those names.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Returns false and raises nothing when the values compare equal under
        /// EqualityComparer&lt;T&gt;.Default; for classes without an Equals override that means the
        /// same reference.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Starts as an empty instance, so CustomColors is non-null before any custom color file is
        /// loaded.
        /// </summary>
        private ResourceProviderCustomColors customColors = new ResourceProviderCustomColors();

        public ResourceProviderCustomColors CustomColors
        {
            get { return customColors; }
            set { SetField(ref customColors, value); }
        }

        /// <summary>
        /// Accepts Light and Dark and throws for Default or any undefined enum value; ChangeTheme
        /// calls it only after it has already rejected Default.
        /// </summary>
        private void MappingCustomColorByTheme(ElementTheme theme)
        {
            switch (theme)
            {
                case ElementTheme.Light:
                    break;
                case ElementTheme.Dark:
                    break;
                case ElementTheme.Default:
                default:
                    throw new ArgumentOutOfRangeException(nameof(theme), theme, null);
            }
        }

        /// <summary>
        /// Static, so it can be called without an instance; it reflects over the public instance
        /// properties of ResourceProviderSystemColors and uses each property name as a resource
        /// key. For example, a property Foo holding a color code is stored as Resources["Foo"].
        /// </summary>
        public static void MappingToUiResource(string filePath)
        {
            ResourceProviderSystemColors settings = LoadFromFile<ResourceProviderSystemColors>(filePath);

            foreach (var prop in typeof(ResourceProviderSystemColors).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips properties that are not strings or cannot be read; a null or empty value
                // leaves any existing resource under that name untouched.
                if (prop.PropertyType != typeof(string) || !prop.CanRead)
                {
                    continue;
                }

                string? value = prop.GetValue(settings) as string;
                if (!string.IsNullOrEmpty(value))
                {
                    // The indexer adds a missing key or overwrites an existing one, so a later
                    // file replaces colors set by an earlier one.
                    Application.Current.Resources[prop.Name] = CreateColorFromColorCode(value);
                }
            }
        }
    }
}
