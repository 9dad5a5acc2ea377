/*
 * Holds a set of named SVG images for the themed interface, each exposed as a read/write property
 * of the partial ResourceProvider class. Every property here follows one pattern: the getter
 * returns its backing field, or throws InvalidOperationException naming the property when that
 * field is null, and the setter passes the field by reference to SetField along with the new
 * value. Something must assign each image before anything reads it, because a read of an
 * unassigned image fails at once instead of yielding null. All writes go through SetField rather
 * than writing fields directly, and the class declares INotifyPropertyChanged.
 */
namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Before any assignment, reading Floating_Subtitle_SettingsSolid finds a null field, so
        /// the ?? operator evaluates its right side and throws with the message "Resource not
        /// initialized: Floating_Subtitle_SettingsSolid". Once the setter has stored an
        /// SvgImageSource, the same read returns that exact instance and nothing is thrown. The
        /// getter never builds or loads an image itself.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_SettingsSolid { get => _Floating_Subtitle_SettingsSolid ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_SettingsSolid"); set => this.SetField(ref _Floating_Subtitle_SettingsSolid, value); }
        /// <summary>
        /// Floating_Subtitle_Settings sits beside the Solid variant above but has its own backing
        /// field, so assigning one leaves the other unset and still throwing on read; each of the
        /// pair must be set separately.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_Settings { get => _Floating_Subtitle_Settings ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Settings"); set => this.SetField(ref _Floating_Subtitle_Settings, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_Unpin { get => _Floating_Subtitle_Unpin ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Unpin"); set => this.SetField(ref _Floating_Subtitle_Unpin, value); }
        /// <summary>
        /// The exception message is a string literal that repeats the property name rather than
        /// using nameof. If this property is renamed and the literal is not edited to match, the
        /// error text will name the old identifier.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_Vertical_Layout { get => _Floating_Subtitle_Vertical_Layout ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Vertical_Layout"); set => this.SetField(ref _Floating_Subtitle_Vertical_Layout, value); }
        /// <summary>
        /// LB here and RB on the next line are two independent properties. The setter forwards any
        /// value, null included as far as this code goes, so if SetField stores a null, the next
        /// read throws exactly as it did before initialization.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_Window_resize_draging_pad_LB { get => _Floating_Subtitle_Window_resize_draging_pad_LB ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Window_resize_draging_pad_LB"); set => this.SetField(ref _Floating_Subtitle_Window_resize_draging_pad_LB, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Floating_Subtitle_Window_resize_draging_pad_RB { get => _Floating_Subtitle_Window_resize_draging_pad_RB ?? throw new System.InvalidOperationException("Resource not initialized: Floating_Subtitle_Window_resize_draging_pad_RB"); set => this.SetField(ref _Floating_Subtitle_Window_resize_draging_pad_RB, value); }
        /// <summary>
        /// The three History_ properties begin the next prefix group. As with every getter in this
        /// class, the instance read back is the one last passed to the setter, and no default image
        /// is substituted when none was given.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource History_Recording { get => _History_Recording ?? throw new System.InvalidOperationException("Resource not initialized: History_Recording"); set => this.SetField(ref _History_Recording, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource History_Sorting_Options { get => _History_Sorting_Options ?? throw new System.InvalidOperationException("Resource not initialized: History_Sorting_Options"); set => this.SetField(ref _History_Sorting_Options, value); }
        /// <summary>
        /// History_Sort and History_Sorting_Options share a stem but are distinct members with
        /// distinct fields. A binding path or lookup by name must use the full identifier, and the
        /// exception text carries the full name, so a failure shows which of the two was unset.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource History_Sort { get => _History_Sort ?? throw new System.InvalidOperationException("Resource not initialized: History_Sort"); set => this.SetField(ref _History_Sort, value); }
        /// <summary>
        /// The twelve Legacy_AI_Toolbox_ properties run through the Turn_MicOn entry. Because a
        /// read throws rather than returning a placeholder, code that reads all twelve in sequence
        /// stops at the first unassigned one. A partial initialization therefore surfaces at the
        /// first gap.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Chevron_Left { get => _Legacy_AI_Toolbox_Chevron_Left ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Chevron_Left"); set => this.SetField(ref _Legacy_AI_Toolbox_Chevron_Left, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Delete { get => _Legacy_AI_Toolbox_Delete ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Delete"); set => this.SetField(ref _Legacy_AI_Toolbox_Delete, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Export_Audio { get => _Legacy_AI_Toolbox_Export_Audio ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Export_Audio"); set => this.SetField(ref _Legacy_AI_Toolbox_Export_Audio, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Import_File { get => _Legacy_AI_Toolbox_Import_File ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Import_File"); set => this.SetField(ref _Legacy_AI_Toolbox_Import_File, value); }
        /// <summary>
        /// Mic_Activated and Turn_MicOn further down are unrelated fields as far as this class is
        /// concerned. Setting one does not supply the other, and reading the unset one still
        /// throws.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Mic_Activated { get => _Legacy_AI_Toolbox_Mic_Activated ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Mic_Activated"); set => this.SetField(ref _Legacy_AI_Toolbox_Mic_Activated, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Mute { get => _Legacy_AI_Toolbox_Mute ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Mute"); set => this.SetField(ref _Legacy_AI_Toolbox_Mute, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Paste { get => _Legacy_AI_Toolbox_Paste ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Paste"); set => this.SetField(ref _Legacy_AI_Toolbox_Paste, value); }
        /// <summary>
        /// The 32x32 is only part of the identifier. The property stores whatever SvgImageSource it
        /// is given and applies no size or other change to it.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Play_32x32 { get => _Legacy_AI_Toolbox_Play_32x32 ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Play_32x32"); set => this.SetField(ref _Legacy_AI_Toolbox_Play_32x32, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Switch { get => _Legacy_AI_Toolbox_Switch ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Switch"); set => this.SetField(ref _Legacy_AI_Toolbox_Switch, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_TTS_Beta { get => _Legacy_AI_Toolbox_TTS_Beta ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_TTS_Beta"); set => this.SetField(ref _Legacy_AI_Toolbox_TTS_Beta, value); }
        /// <summary>
        /// TTS and TTS_Beta on the line above are separate entries. Code that switches between them
        /// must have assigned both before either might be read, since the getter of the unassigned
        /// one throws.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_TTS { get => _Legacy_AI_Toolbox_TTS ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_TTS"); set => this.SetField(ref _Legacy_AI_Toolbox_TTS, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Legacy_AI_Toolbox_Turn_MicOn { get => _Legacy_AI_Toolbox_Turn_MicOn ?? throw new System.InvalidOperationException("Resource not initialized: Legacy_AI_Toolbox_Turn_MicOn"); set => this.SetField(ref _Legacy_AI_Toolbox_Turn_MicOn, value); }
        /// <summary>
        /// The five Login_Logout_ properties start here. Because the getter throws, a caller cannot
        /// test whether this image is ready just by reading it and comparing with null. It has to
        /// catch the exception or track the assignment itself.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Login_Logout_CompletedSolid { get => _Login_Logout_CompletedSolid ?? throw new System.InvalidOperationException("Resource not initialized: Login_Logout_CompletedSolid"); set => this.SetField(ref _Login_Logout_CompletedSolid, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Login_Logout_Hide { get => _Login_Logout_Hide ?? throw new System.InvalidOperationException("Resource not initialized: Login_Logout_Hide"); set => this.SetField(ref _Login_Logout_Hide, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Login_Logout_IncidentTriangle { get => _Login_Logout_IncidentTriangle ?? throw new System.InvalidOperationException("Resource not initialized: Login_Logout_IncidentTriangle"); set => this.SetField(ref _Login_Logout_IncidentTriangle, value); }
        /// <summary>
        /// Like every setter here, this one does not compare the new value with the current one
        /// itself. Any decision about whether an assignment changes the field is left to SetField,
        /// which receives the field by reference.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Login_Logout_Logout { get => _Login_Logout_Logout ?? throw new System.InvalidOperationException("Resource not initialized: Login_Logout_Logout"); set => this.SetField(ref _Login_Logout_Logout, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Login_Logout_View { get => _Login_Logout_View ?? throw new System.InvalidOperationException("Resource not initialized: Login_Logout_View"); set => this.SetField(ref _Login_Logout_View, value); }
        /// <summary>
        /// The seven Logos_ properties run through Logos_logo_window_title. Logos_logo_poweredby is
        /// declared before Logos_logo, and the order of declaration has no effect on behavior
        /// because each property touches only its own field.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_poweredby { get => _Logos_logo_poweredby ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_poweredby"); set => this.SetField(ref _Logos_logo_poweredby, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo { get => _Logos_logo ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo"); set => this.SetField(ref _Logos_logo, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_horizontal { get => _Logos_logo_horizontal ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_horizontal"); set => this.SetField(ref _Logos_logo_horizontal, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_main { get => _Logos_logo_main ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_main"); set => this.SetField(ref _Logos_logo_main, value); }
        /// <summary>
        /// Logos_logo_qrcode and Preset_icn_qr_code further down are separate members with separate
        /// backing fields. Assigning the QR image for one group leaves the other unset.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_qrcode { get => _Logos_logo_qrcode ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_qrcode"); set => this.SetField(ref _Logos_logo_qrcode, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_vertical { get => _Logos_logo_vertical ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_vertical"); set => this.SetField(ref _Logos_logo_vertical, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Logos_logo_window_title { get => _Logos_logo_window_title ?? throw new System.InvalidOperationException("Resource not initialized: Logos_logo_window_title"); set => this.SetField(ref _Logos_logo_window_title, value); }
        /// <summary>
        /// The nineteen Preset_icn_ properties run from here through Preset_icn_word_sets. Each
        /// getter still throws on a null field, so an icon list that reads every entry needs all
        /// nineteen assigned first.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_add { get => _Preset_icn_add ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_add"); set => this.SetField(ref _Preset_icn_add, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_conversation { get => _Preset_icn_conversation ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_conversation"); set => this.SetField(ref _Preset_icn_conversation, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_course { get => _Preset_icn_course ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_course"); set => this.SetField(ref _Preset_icn_course, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_general { get => _Preset_icn_general ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_general"); set => this.SetField(ref _Preset_icn_general, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_generate_summary { get => _Preset_icn_generate_summary ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_generate_summary"); set => this.SetField(ref _Preset_icn_generate_summary, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_lecture { get => _Preset_icn_lecture ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_lecture"); set => this.SetField(ref _Preset_icn_lecture, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_meeting { get => _Preset_icn_meeting ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_meeting"); set => this.SetField(ref _Preset_icn_meeting, value); }
        /// <summary>
        /// hybrid01 and hybrid02 form a numbered pair with no link between them in this class. A
        /// caller that picks one by index must build the name itself, and any name not matching a
        /// declared property has nothing here to resolve it.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_meeting_hybrid01 { get => _Preset_icn_meeting_hybrid01 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_meeting_hybrid01"); set => this.SetField(ref _Preset_icn_meeting_hybrid01, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_meeting_hybrid02 { get => _Preset_icn_meeting_hybrid02 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_meeting_hybrid02"); set => this.SetField(ref _Preset_icn_meeting_hybrid02, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_meeting_online { get => _Preset_icn_meeting_online ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_meeting_online"); set => this.SetField(ref _Preset_icn_meeting_online, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_qr_code { get => _Preset_icn_qr_code ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_qr_code"); set => this.SetField(ref _Preset_icn_qr_code, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_subtitle { get => _Preset_icn_subtitle ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_subtitle"); set => this.SetField(ref _Preset_icn_subtitle, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_template { get => _Preset_icn_template ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_template"); set => this.SetField(ref _Preset_icn_template, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_upload { get => _Preset_icn_upload ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_upload"); set => this.SetField(ref _Preset_icn_upload, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_VocalTranscriber { get => _Preset_icn_VocalTranscriber ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_VocalTranscriber"); set => this.SetField(ref _Preset_icn_VocalTranscriber, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_voice_recording { get => _Preset_icn_voice_recording ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_voice_recording"); set => this.SetField(ref _Preset_icn_voice_recording, value); }
        /// <summary>
        /// Preset_icn_voice_recording_main and Preset_icn_voice_recording on the line above are
        /// independent. Setting the main variant does not fill the plain one, and the reverse also
        /// holds.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_voice_recording_main { get => _Preset_icn_voice_recording_main ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_voice_recording_main"); set => this.SetField(ref _Preset_icn_voice_recording_main, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_PelbenorCam4K { get => _Preset_icn_PelbenorCam4K ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_PelbenorCam4K"); set => this.SetField(ref _Preset_icn_PelbenorCam4K, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_icn_word_sets { get => _Preset_icn_word_sets ?? throw new System.InvalidOperationException("Resource not initialized: Preset_icn_word_sets"); set => this.SetField(ref _Preset_icn_word_sets, value); }
        /// <summary>
        /// Preset_InfoSolid shares the Preset_ prefix but not the icn_ infix. Code that gathers
        /// icons by the Preset_icn_ prefix would not match it.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_InfoSolid { get => _Preset_InfoSolid ?? throw new System.InvalidOperationException("Resource not initialized: Preset_InfoSolid"); set => this.SetField(ref _Preset_InfoSolid, value); }
        /// <summary>
        /// The guide images come in a dark series, 01 to 05 starting here, and a parallel light
        /// series, 01 to 05 below. Nothing in this class chooses between the series, so whichever
        /// series is read must have all five of its entries assigned.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_dark_01 { get => _Preset_preset_guide_dark_01 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_dark_01"); set => this.SetField(ref _Preset_preset_guide_dark_01, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_dark_02 { get => _Preset_preset_guide_dark_02 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_dark_02"); set => this.SetField(ref _Preset_preset_guide_dark_02, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_dark_03 { get => _Preset_preset_guide_dark_03 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_dark_03"); set => this.SetField(ref _Preset_preset_guide_dark_03, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_dark_04 { get => _Preset_preset_guide_dark_04 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_dark_04"); set => this.SetField(ref _Preset_preset_guide_dark_04, value); }
        /// <summary>
        /// Dark 05 ends the dark series. A read of a sixth number has no property to reach, so a
        /// pager stepping through these images has to stop at 05.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_dark_05 { get => _Preset_preset_guide_dark_05 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_dark_05"); set => this.SetField(ref _Preset_preset_guide_dark_05, value); }
        /// <summary>
        /// The light series mirrors the dark one name for name, apart from dark or light. Each of
        /// these five has its own field and its own exception message, so assigning the dark images
        /// gives the light ones nothing.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_light_01 { get => _Preset_preset_guide_light_01 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_light_01"); set => this.SetField(ref _Preset_preset_guide_light_01, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_light_02 { get => _Preset_preset_guide_light_02 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_light_02"); set => this.SetField(ref _Preset_preset_guide_light_02, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_light_03 { get => _Preset_preset_guide_light_03 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_light_03"); set => this.SetField(ref _Preset_preset_guide_light_03, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_light_04 { get => _Preset_preset_guide_light_04 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_light_04"); set => this.SetField(ref _Preset_preset_guide_light_04, value); }
        /// <summary>
        /// Light 05 closes the guide images. With both series set, the ten reads return ten
        /// separately assigned instances, and if one instance object is assigned to two of these
        /// properties, the same object is returned from both.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource Preset_preset_guide_light_05 { get => _Preset_preset_guide_light_05 ?? throw new System.InvalidOperationException("Resource not initialized: Preset_preset_guide_light_05"); set => this.SetField(ref _Preset_preset_guide_light_05, value); }
        /// <summary>
        /// The four QuickStartGuide_img_qsg_ properties, 01 to 04, are the last members of this
        /// part. They are numbered like the guide series, but they do not split into dark and light
        /// variants.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource QuickStartGuide_img_qsg_01 { get => _QuickStartGuide_img_qsg_01 ?? throw new System.InvalidOperationException("Resource not initialized: QuickStartGuide_img_qsg_01"); set => this.SetField(ref _QuickStartGuide_img_qsg_01, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource QuickStartGuide_img_qsg_02 { get => _QuickStartGuide_img_qsg_02 ?? throw new System.InvalidOperationException("Resource not initialized: QuickStartGuide_img_qsg_02"); set => this.SetField(ref _QuickStartGuide_img_qsg_02, value); }
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource QuickStartGuide_img_qsg_03 { get => _QuickStartGuide_img_qsg_03 ?? throw new System.InvalidOperationException("Resource not initialized: QuickStartGuide_img_qsg_03"); set => this.SetField(ref _QuickStartGuide_img_qsg_03, value); }
        /// <summary>
        /// QuickStartGuide_img_qsg_04 is the final property. It follows the same rule as the rest:
        /// assign it through the setter before any read, or the read throws
        /// InvalidOperationException with its name in the message.
        /// </summary>
        public global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource QuickStartGuide_img_qsg_04 { get => _QuickStartGuide_img_qsg_04 ?? throw new System.InvalidOperationException("Resource not initialized: QuickStartGuide_img_qsg_04"); set => this.SetField(ref _QuickStartGuide_img_qsg_04, value); }
    }
}
