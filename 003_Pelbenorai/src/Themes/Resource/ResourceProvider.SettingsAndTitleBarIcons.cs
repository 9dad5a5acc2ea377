/*
 * Holds SvgImageSource images as properties of the ResourceProvider partial class, so that views
 * and bindings can reach each image by name through one shared provider instance. Each property
 * wraps its own backing field: reads return the stored image, and writes go through the class's
 * SetField helper with that field passed by reference. Nothing here creates, loads or caches an
 * image, so some other code must assign every property before anything reads it. A read that comes
 * first, or one that follows an assignment of null, throws an InvalidOperationException that names
 * the property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.ComponentModel;

namespace Pelbenor.ai.Themes.Resource
{
    public partial class ResourceProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// The getter uses the null-coalescing throw pattern, so it never returns null. If the
        /// field holds an image, that same instance comes back. If the field is still null, for
        /// example because a view binds before the images have been assigned, the read stops with
        /// InvalidOperationException and the message "Resource not initialized:
        /// QuickStartGuide_img_qsg_05". Every property below follows this pattern, and each message
        /// carries the same text as its property name, so the exception points straight at the
        /// missing assignment.
        /// </summary>
        public SvgImageSource QuickStartGuide_img_qsg_05 { get => _QuickStartGuide_img_qsg_05 ?? throw new InvalidOperationException("Resource not initialized: QuickStartGuide_img_qsg_05"); set => SetField(ref _QuickStartGuide_img_qsg_05, value); }
        /// <summary>
        /// The setter does no checks of its own and hands the field to SetField by reference, so
        /// SetField alone decides whether the write is stored and what follows it. A null written
        /// here is not rejected at write time. It only shows up on the next read, which throws.
        /// </summary>
        public SvgImageSource Record_And_Playback_Control_alert { get => _Record_And_Playback_Control_alert ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_alert"); set => SetField(ref _Record_And_Playback_Control_alert, value); }
        public SvgImageSource Record_And_Playback_Control_Cloud_Translation { get => _Record_And_Playback_Control_Cloud_Translation ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Cloud_Translation"); set => SetField(ref _Record_And_Playback_Control_Cloud_Translation, value); }
        /// <summary>
        /// Pause, Play, Resume and Stop are four separate properties with four separate fields.
        /// Nothing in this code ties them together or swaps one for another, so a control that
        /// changes state must read the property it needs each time.
        /// </summary>
        public SvgImageSource Record_And_Playback_Control_Pause { get => _Record_And_Playback_Control_Pause ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Pause"); set => SetField(ref _Record_And_Playback_Control_Pause, value); }
        public SvgImageSource Record_And_Playback_Control_Play { get => _Record_And_Playback_Control_Play ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Play"); set => SetField(ref _Record_And_Playback_Control_Play, value); }
        public SvgImageSource Record_And_Playback_Control_Resume { get => _Record_And_Playback_Control_Resume ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Resume"); set => SetField(ref _Record_And_Playback_Control_Resume, value); }
        public SvgImageSource Record_And_Playback_Control_Stop { get => _Record_And_Playback_Control_Stop ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Stop"); set => SetField(ref _Record_And_Playback_Control_Stop, value); }
        public SvgImageSource Record_And_Playback_Control_subtitle_window { get => _Record_And_Playback_Control_subtitle_window ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_subtitle_window"); set => SetField(ref _Record_And_Playback_Control_subtitle_window, value); }
        public SvgImageSource Record_And_Playback_Control_Transcrib_Options { get => _Record_And_Playback_Control_Transcrib_Options ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_Transcrib_Options"); set => SetField(ref _Record_And_Playback_Control_Transcrib_Options, value); }
        /// <summary>
        /// The Dark_Disabled and Light_Disabled images are stored apart, and this class does not
        /// pick one based on the current theme. The caller has to choose between them, and both
        /// must be assigned if either theme can show this control.
        /// </summary>
        public SvgImageSource Record_And_Playback_Control_TTS_Dark_Disabled { get => _Record_And_Playback_Control_TTS_Dark_Disabled ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_TTS_Dark_Disabled"); set => SetField(ref _Record_And_Playback_Control_TTS_Dark_Disabled, value); }
        public SvgImageSource Record_And_Playback_Control_TTS_Light_Disabled { get => _Record_And_Playback_Control_TTS_Light_Disabled ?? throw new InvalidOperationException("Resource not initialized: Record_And_Playback_Control_TTS_Light_Disabled"); set => SetField(ref _Record_And_Playback_Control_TTS_Light_Disabled, value); }
        /// <summary>
        /// The Settings_ properties follow the same rules as the rest: nothing is shared between
        /// them, and one that is assigned does not cover for another that is still null.
        /// </summary>
        public SvgImageSource Settings_ai { get => _Settings_ai ?? throw new InvalidOperationException("Resource not initialized: Settings_ai"); set => SetField(ref _Settings_ai, value); }
        public SvgImageSource Settings_appearance { get => _Settings_appearance ?? throw new InvalidOperationException("Resource not initialized: Settings_appearance"); set => SetField(ref _Settings_appearance, value); }
        public SvgImageSource Settings_btm { get => _Settings_btm ?? throw new InvalidOperationException("Resource not initialized: Settings_btm"); set => SetField(ref _Settings_btm, value); }
        public SvgImageSource Settings_export { get => _Settings_export ?? throw new InvalidOperationException("Resource not initialized: Settings_export"); set => SetField(ref _Settings_export, value); }
        public SvgImageSource Settings_general { get => _Settings_general ?? throw new InvalidOperationException("Resource not initialized: Settings_general"); set => SetField(ref _Settings_general, value); }
        public SvgImageSource Settings_meeting_notification { get => _Settings_meeting_notification ?? throw new InvalidOperationException("Resource not initialized: Settings_meeting_notification"); set => SetField(ref _Settings_meeting_notification, value); }
        public SvgImageSource SocialLogin_btn_login_apple { get => _SocialLogin_btn_login_apple ?? throw new InvalidOperationException("Resource not initialized: SocialLogin_btn_login_apple"); set => SetField(ref _SocialLogin_btn_login_apple, value); }
        public SvgImageSource SocialLogin_btn_login_google { get => _SocialLogin_btn_login_google ?? throw new InvalidOperationException("Resource not initialized: SocialLogin_btn_login_google"); set => SetField(ref _SocialLogin_btn_login_google, value); }
        public SvgImageSource Special_Function_Flags_icn_subtitles { get => _Special_Function_Flags_icn_subtitles ?? throw new InvalidOperationException("Resource not initialized: Special_Function_Flags_icn_subtitles"); set => SetField(ref _Special_Function_Flags_icn_subtitles, value); }
        public SvgImageSource Special_Function_Flags_icn_translate { get => _Special_Function_Flags_icn_translate ?? throw new InvalidOperationException("Resource not initialized: Special_Function_Flags_icn_translate"); set => SetField(ref _Special_Function_Flags_icn_translate, value); }
        /// <summary>
        /// Special_Function_Flags_icn_tts_2 and Special_Function_Flags_icn_tts on the next line are
        /// distinct members. Neither getter falls back to the other, so if one is null, reading it
        /// throws even when its sibling holds an image.
        /// </summary>
        public SvgImageSource Special_Function_Flags_icn_tts_2 { get => _Special_Function_Flags_icn_tts_2 ?? throw new InvalidOperationException("Resource not initialized: Special_Function_Flags_icn_tts_2"); set => SetField(ref _Special_Function_Flags_icn_tts_2, value); }
        public SvgImageSource Special_Function_Flags_icn_tts { get => _Special_Function_Flags_icn_tts ?? throw new InvalidOperationException("Resource not initialized: Special_Function_Flags_icn_tts"); set => SetField(ref _Special_Function_Flags_icn_tts, value); }
        /// <summary>
        /// The Title_Bar_ group is read through the same throwing getters. A title bar that binds
        /// to any of these before assignment fails at that binding rather than showing an empty
        /// image.
        /// </summary>
        public SvgImageSource Title_Bar_AI_Chat { get => _Title_Bar_AI_Chat ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_AI_Chat"); set => SetField(ref _Title_Bar_AI_Chat, value); }
        public SvgImageSource Title_Bar_alert { get => _Title_Bar_alert ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_alert"); set => SetField(ref _Title_Bar_alert, value); }
        public SvgImageSource Title_Bar_btm_list { get => _Title_Bar_btm_list ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_btm_list"); set => SetField(ref _Title_Bar_btm_list, value); }
        /// <summary>
        /// Title_Bar_Credit_icon and Title_Bar_Credit_icon_Golden are separate images. Switching
        /// between them is up to the caller, which reads whichever property it wants, and both
        /// fields must be set before either may be shown.
        /// </summary>
        public SvgImageSource Title_Bar_Credit_icon { get => _Title_Bar_Credit_icon ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Credit_icon"); set => SetField(ref _Title_Bar_Credit_icon, value); }
        public SvgImageSource Title_Bar_Credit_icon_Golden { get => _Title_Bar_Credit_icon_Golden ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Credit_icon_Golden"); set => SetField(ref _Title_Bar_Credit_icon_Golden, value); }
        public SvgImageSource Title_Bar_IncidentTriangle { get => _Title_Bar_IncidentTriangle ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_IncidentTriangle"); set => SetField(ref _Title_Bar_IncidentTriangle, value); }
        /// <summary>
        /// Pane_Close and Pane_Open are kept as two properties, not one property that changes
        /// value. Code that toggles a pane reads the other property, so assigning a new image to
        /// one of them never changes the other.
        /// </summary>
        public SvgImageSource Title_Bar_Pane_Close { get => _Title_Bar_Pane_Close ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Pane_Close"); set => SetField(ref _Title_Bar_Pane_Close, value); }
        public SvgImageSource Title_Bar_Pane_Open { get => _Title_Bar_Pane_Open ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Pane_Open"); set => SetField(ref _Title_Bar_Pane_Open, value); }
        public SvgImageSource Title_Bar_Text_Assistant { get => _Title_Bar_Text_Assistant ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Text_Assistant"); set => SetField(ref _Title_Bar_Text_Assistant, value); }
        /// <summary>
        /// Text_Larger and Text_Smaller are two independent images, each with its own null check on
        /// read.
        /// </summary>
        public SvgImageSource Title_Bar_Text_Larger { get => _Title_Bar_Text_Larger ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Text_Larger"); set => SetField(ref _Title_Bar_Text_Larger, value); }
        public SvgImageSource Title_Bar_Text_Smaller { get => _Title_Bar_Text_Smaller ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Text_Smaller"); set => SetField(ref _Title_Bar_Text_Smaller, value); }
        public SvgImageSource Title_Bar_Two_Way_Translation { get => _Title_Bar_Two_Way_Translation ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_Two_Way_Translation"); set => SetField(ref _Title_Bar_Two_Way_Translation, value); }
        public SvgImageSource Title_Bar_user { get => _Title_Bar_user ?? throw new InvalidOperationException("Resource not initialized: Title_Bar_user"); set => SetField(ref _Title_Bar_user, value); }
        /// <summary>
        /// The dark-mode and light-mode QR code images are stored separately, just like the
        /// disabled TTS pair. This class keeps no theme state, so it cannot pick between them.
        /// </summary>
        public SvgImageSource Transcription_Settings_channel_qrcode_dark_mode { get => _Transcription_Settings_channel_qrcode_dark_mode ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_channel_qrcode_dark_mode"); set => SetField(ref _Transcription_Settings_channel_qrcode_dark_mode, value); }
        public SvgImageSource Transcription_Settings_channel_qrcode_light_mode { get => _Transcription_Settings_channel_qrcode_light_mode ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_channel_qrcode_light_mode"); set => SetField(ref _Transcription_Settings_channel_qrcode_light_mode, value); }
        public SvgImageSource Transcription_Settings_dictionary { get => _Transcription_Settings_dictionary ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_dictionary"); set => SetField(ref _Transcription_Settings_dictionary, value); }
        public SvgImageSource Transcription_Settings_download { get => _Transcription_Settings_download ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_download"); set => SetField(ref _Transcription_Settings_download, value); }
        public SvgImageSource Transcription_Settings_Edit_Glossary_and_Dictionary { get => _Transcription_Settings_Edit_Glossary_and_Dictionary ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_Edit_Glossary_and_Dictionary"); set => SetField(ref _Transcription_Settings_Edit_Glossary_and_Dictionary, value); }
        /// <summary>
        /// Transcription_Settings_Error is an ordinary image property here. Reading it when it is
        /// unset throws the same InvalidOperationException as any other property, so it gives no
        /// special path for showing errors.
        /// </summary>
        public SvgImageSource Transcription_Settings_Error { get => _Transcription_Settings_Error ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_Error"); set => SetField(ref _Transcription_Settings_Error, value); }
        public SvgImageSource Transcription_Settings_icn_add { get => _Transcription_Settings_icn_add ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_add"); set => SetField(ref _Transcription_Settings_icn_add, value); }
        public SvgImageSource Transcription_Settings_icn_beta { get => _Transcription_Settings_icn_beta ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_beta"); set => SetField(ref _Transcription_Settings_icn_beta, value); }
        public SvgImageSource Transcription_Settings_icn_contextual_refinement { get => _Transcription_Settings_icn_contextual_refinement ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_contextual_refinement"); set => SetField(ref _Transcription_Settings_icn_contextual_refinement, value); }
        public SvgImageSource Transcription_Settings_icn_context { get => _Transcription_Settings_icn_context ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_context"); set => SetField(ref _Transcription_Settings_icn_context, value); }
        public SvgImageSource Transcription_Settings_icn_refinement_only { get => _Transcription_Settings_icn_refinement_only ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_refinement_only"); set => SetField(ref _Transcription_Settings_icn_refinement_only, value); }
        public SvgImageSource Transcription_Settings_icn_remove { get => _Transcription_Settings_icn_remove ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_icn_remove"); set => SetField(ref _Transcription_Settings_icn_remove, value); }
        public SvgImageSource Transcription_Settings_Import_Glossary_and_Dictionary { get => _Transcription_Settings_Import_Glossary_and_Dictionary ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_Import_Glossary_and_Dictionary"); set => SetField(ref _Transcription_Settings_Import_Glossary_and_Dictionary, value); }
        /// <summary>
        /// Transcription_Settings_microphone_1 and Transcription_Settings_microphone are different
        /// members with different fields. The suffix does not make either one a fallback for the
        /// other.
        /// </summary>
        public SvgImageSource Transcription_Settings_microphone_1 { get => _Transcription_Settings_microphone_1 ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_microphone_1"); set => SetField(ref _Transcription_Settings_microphone_1, value); }
        public SvgImageSource Transcription_Settings_microphone { get => _Transcription_Settings_microphone ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_microphone"); set => SetField(ref _Transcription_Settings_microphone, value); }
        public SvgImageSource Transcription_Settings_play_translated_result { get => _Transcription_Settings_play_translated_result ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_play_translated_result"); set => SetField(ref _Transcription_Settings_play_translated_result, value); }
        public SvgImageSource Transcription_Settings_profanity { get => _Transcription_Settings_profanity ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_profanity"); set => SetField(ref _Transcription_Settings_profanity, value); }
        public SvgImageSource Transcription_Settings_realtime_translation { get => _Transcription_Settings_realtime_translation ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_realtime_translation"); set => SetField(ref _Transcription_Settings_realtime_translation, value); }
        public SvgImageSource Transcription_Settings_sample_file { get => _Transcription_Settings_sample_file ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_sample_file"); set => SetField(ref _Transcription_Settings_sample_file, value); }
        /// <summary>
        /// The property name and its exception message both use this exact spelling, so a binding
        /// path or a lookup by name has to match it letter for letter to reach this image.
        /// </summary>
        public SvgImageSource Transcription_Settings_setttings02 { get => _Transcription_Settings_setttings02 ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_setttings02"); set => SetField(ref _Transcription_Settings_setttings02, value); }
        public SvgImageSource Transcription_Settings_speaker { get => _Transcription_Settings_speaker ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_speaker"); set => SetField(ref _Transcription_Settings_speaker, value); }
        public SvgImageSource Transcription_Settings_speech_speed { get => _Transcription_Settings_speech_speed ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_speech_speed"); set => SetField(ref _Transcription_Settings_speech_speed, value); }
        public SvgImageSource Transcription_Settings_subtitle_window { get => _Transcription_Settings_subtitle_window ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_subtitle_window"); set => SetField(ref _Transcription_Settings_subtitle_window, value); }
        public SvgImageSource Transcription_Settings_summary_template { get => _Transcription_Settings_summary_template ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_summary_template"); set => SetField(ref _Transcription_Settings_summary_template, value); }
        public SvgImageSource Transcription_Settings_transcribe { get => _Transcription_Settings_transcribe ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_transcribe"); set => SetField(ref _Transcription_Settings_transcribe, value); }
        public SvgImageSource Transcription_Settings_transcript { get => _Transcription_Settings_transcript ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_transcript"); set => SetField(ref _Transcription_Settings_transcript, value); }
        public SvgImageSource Transcription_Settings_translation { get => _Transcription_Settings_translation ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_translation"); set => SetField(ref _Transcription_Settings_translation, value); }
        public SvgImageSource Transcription_Settings_user { get => _Transcription_Settings_user ?? throw new InvalidOperationException("Resource not initialized: Transcription_Settings_user"); set => SetField(ref _Transcription_Settings_user, value); }
        /// <summary>
        /// The final property follows the same contract as every line above: it throws until
        /// something assigns it, and its writes go through SetField.
        /// </summary>
        public SvgImageSource Transcription_Summary_Note_Tools_btn_download { get => _Transcription_Summary_Note_Tools_btn_download ?? throw new InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_btn_download"); set => SetField(ref _Transcription_Summary_Note_Tools_btn_download, value); }
    }
}
