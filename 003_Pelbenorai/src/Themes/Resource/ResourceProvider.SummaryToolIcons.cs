/*
 * Exposes a fixed set of SVG icon images on ResourceProvider as named properties, grouped into
 * summary note tools, summary visual images and a VocalTranscriber series. Each icon has a
 * nullable backing field that starts null, with a non-nullable property over it. Reading a
 * property before anything has assigned it throws InvalidOperationException with a message that
 * names that property, so every icon must be assigned before it is read. Every setter writes
 * through SetField instead of setting its field directly.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Pelbenor.ai.Themes.Resource;

public partial class ResourceProvider : INotifyPropertyChanged
{
    /// <summary>
    /// These backing fields are nullable because each stays null until its property setter runs,
    /// and the getters rely on that null to detect an icon that was never assigned.
    /// </summary>
    private SvgImageSource? _Transcription_Summary_Note_Tools_btn_edit;
    private SvgImageSource? _Transcription_Summary_Note_Tools_btn_regenerate;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Calendar;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Checkmark_Circle;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Copy_Content_to_Notes;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Copy;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Intelligent_Assistant;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Refresh;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Scroll_to_Latest_Message;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Search;
    private SvgImageSource? _Transcription_Summary_Note_Tools_Time;
    /// <summary>
    /// The Visual_Image fields start here: two icn_ entries, then nine visual_mode_ entries, one of
    /// which ends in off.
    /// </summary>
    private SvgImageSource? _Transcription_Summary_Visual_Image_icn_check;
    private SvgImageSource? _Transcription_Summary_Visual_Image_icn_glitter;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_comic;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_decision_tree;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_flowchart;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_info_graphic;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_key_card;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_mind_map;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_off;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_storyboard;
    private SvgImageSource? _Transcription_Summary_Visual_Image_visual_mode_timeline;
    /// <summary>
    /// There are eight numbered VocalTranscriber fields, vt01 through vt08, plus the vtbadge field
    /// below.
    /// </summary>
    private SvgImageSource? _VocalTranscriber_icn_vt01;
    private SvgImageSource? _VocalTranscriber_icn_vt02;
    private SvgImageSource? _VocalTranscriber_icn_vt03;
    private SvgImageSource? _VocalTranscriber_icn_vt04;
    private SvgImageSource? _VocalTranscriber_icn_vt05;
    private SvgImageSource? _VocalTranscriber_icn_vt06;
    private SvgImageSource? _VocalTranscriber_icn_vt07;
    private SvgImageSource? _VocalTranscriber_icn_vt08;
    private SvgImageSource? _VocalTranscriber_icn_vtbadge;

    /// <summary>
    /// Each property pairs a getter that unwraps its field with ?? and a setter that passes the
    /// field by ref to SetField, so the field is written there. The throw expression runs only when
    /// the field is null. Example: reading this property before any assignment throws
    /// InvalidOperationException with the message "Resource not initialized:
    /// Transcription_Summary_Note_Tools_btn_edit".
    /// </summary>
    public SvgImageSource Transcription_Summary_Note_Tools_btn_edit
    {
        // The message text is a string literal, not nameof, so renaming the property keeps the old
        // name in the error unless the string is edited too.
        get => _Transcription_Summary_Note_Tools_btn_edit ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_btn_edit");
        // The property is declared non-nullable, but if null were forced in and stored, the field
        // would be null again and the next read would throw.
        set => SetField(ref _Transcription_Summary_Note_Tools_btn_edit, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_btn_regenerate
    {
        get => _Transcription_Summary_Note_Tools_btn_regenerate ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_btn_regenerate");
        set => SetField(ref _Transcription_Summary_Note_Tools_btn_regenerate, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Calendar
    {
        get => _Transcription_Summary_Note_Tools_Calendar ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Calendar");
        set => SetField(ref _Transcription_Summary_Note_Tools_Calendar, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Checkmark_Circle
    {
        get => _Transcription_Summary_Note_Tools_Checkmark_Circle ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Checkmark_Circle");
        set => SetField(ref _Transcription_Summary_Note_Tools_Checkmark_Circle, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Copy_Content_to_Notes
    {
        // Copy_Content_to_Notes and Copy below are separate fields and properties, and neither
        // getter falls back to the other when one is unset.
        get => _Transcription_Summary_Note_Tools_Copy_Content_to_Notes ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Copy_Content_to_Notes");
        set => SetField(ref _Transcription_Summary_Note_Tools_Copy_Content_to_Notes, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Copy
    {
        get => _Transcription_Summary_Note_Tools_Copy ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Copy");
        set => SetField(ref _Transcription_Summary_Note_Tools_Copy, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Intelligent_Assistant
    {
        // No getter loads or creates an image on demand, so a missing icon only shows up as this
        // exception at the moment it is read.
        get => _Transcription_Summary_Note_Tools_Intelligent_Assistant ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Intelligent_Assistant");
        set => SetField(ref _Transcription_Summary_Note_Tools_Intelligent_Assistant, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Refresh
    {
        // Getters have no side effects apart from the throw, so reading the same assigned icon
        // repeatedly returns whatever instance was last stored.
        get => _Transcription_Summary_Note_Tools_Refresh ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Refresh");
        set => SetField(ref _Transcription_Summary_Note_Tools_Refresh, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Scroll_to_Latest_Message
    {
        // Any code that reads every property in turn, for example through reflection, hits this
        // exception on the first unset icon. All of them need values before such a pass.
        get => _Transcription_Summary_Note_Tools_Scroll_to_Latest_Message ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Scroll_to_Latest_Message");
        set => SetField(ref _Transcription_Summary_Note_Tools_Scroll_to_Latest_Message, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Search
    {
        get => _Transcription_Summary_Note_Tools_Search ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Search");
        set => SetField(ref _Transcription_Summary_Note_Tools_Search, value);
    }

    public SvgImageSource Transcription_Summary_Note_Tools_Time
    {
        // Time closes the Note_Tools group, which has eleven properties from btn_edit through
        // Time, each guarding only its own field.
        get => _Transcription_Summary_Note_Tools_Time ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Note_Tools_Time");
        set => SetField(ref _Transcription_Summary_Note_Tools_Time, value);
    }

    /// <summary>
    /// The Visual_Image group mixes two plain icons with the nine visual_mode_ entries that follow,
    /// and all of them are guarded the same way.
    /// </summary>
    public SvgImageSource Transcription_Summary_Visual_Image_icn_check
    {
        get => _Transcription_Summary_Visual_Image_icn_check ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_icn_check");
        set => SetField(ref _Transcription_Summary_Visual_Image_icn_check, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_icn_glitter
    {
        // icn_glitter and icn_check are independent, so assigning one has no effect on whether the
        // other can be read.
        get => _Transcription_Summary_Visual_Image_icn_glitter ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_icn_glitter");
        set => SetField(ref _Transcription_Summary_Visual_Image_icn_glitter, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_comic
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_comic ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_comic");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_comic, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_decision_tree
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_decision_tree ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_decision_tree");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_decision_tree, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_flowchart
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_flowchart ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_flowchart");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_flowchart, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_info_graphic
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_info_graphic ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_info_graphic");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_info_graphic, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_key_card
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_key_card ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_key_card");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_key_card, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_mind_map
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_mind_map ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_mind_map");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_mind_map, value);
    }

    /// <summary>
    /// visual_mode_off is an ordinary icon entry like the other modes, and its getter throws when
    /// unset just as theirs do.
    /// </summary>
    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_off
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_off ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_off");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_off, value);
    }

    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_storyboard
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_storyboard ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_storyboard");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_storyboard, value);
    }

    /// <summary>
    /// timeline is the last Visual_Image property, and the VocalTranscriber group begins right
    /// after it.
    /// </summary>
    public SvgImageSource Transcription_Summary_Visual_Image_visual_mode_timeline
    {
        get => _Transcription_Summary_Visual_Image_visual_mode_timeline ?? throw new System.InvalidOperationException("Resource not initialized: Transcription_Summary_Visual_Image_visual_mode_timeline");
        set => SetField(ref _Transcription_Summary_Visual_Image_visual_mode_timeline, value);
    }

    /// <summary>
    /// vt01 to vt08 are separate members, not an indexed collection, so code that picks one by
    /// number has to map that number to a property itself.
    /// </summary>
    public SvgImageSource VocalTranscriber_icn_vt01
    {
        get => _VocalTranscriber_icn_vt01 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt01");
        set => SetField(ref _VocalTranscriber_icn_vt01, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt02
    {
        get => _VocalTranscriber_icn_vt02 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt02");
        set => SetField(ref _VocalTranscriber_icn_vt02, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt03
    {
        // Each numbered getter checks only its own field, so after assigning vt01 and vt02,
        // reading vt03 still throws until vt03 is set.
        get => _VocalTranscriber_icn_vt03 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt03");
        set => SetField(ref _VocalTranscriber_icn_vt03, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt04
    {
        get => _VocalTranscriber_icn_vt04 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt04");
        set => SetField(ref _VocalTranscriber_icn_vt04, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt05
    {
        get => _VocalTranscriber_icn_vt05 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt05");
        set => SetField(ref _VocalTranscriber_icn_vt05, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt06
    {
        get => _VocalTranscriber_icn_vt06 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt06");
        set => SetField(ref _VocalTranscriber_icn_vt06, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt07
    {
        get => _VocalTranscriber_icn_vt07 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt07");
        set => SetField(ref _VocalTranscriber_icn_vt07, value);
    }

    public SvgImageSource VocalTranscriber_icn_vt08
    {
        get => _VocalTranscriber_icn_vt08 ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vt08");
        set => SetField(ref _VocalTranscriber_icn_vt08, value);
    }

    /// <summary>
    /// vtbadge sits outside the numbered series but behaves the same way: a null field at start, a
    /// throwing getter and a SetField setter.
    /// </summary>
    public SvgImageSource VocalTranscriber_icn_vtbadge
    {
        get => _VocalTranscriber_icn_vtbadge ?? throw new System.InvalidOperationException("Resource not initialized: VocalTranscriber_icn_vtbadge");
        // To add an icon, declare a nullable field, copy one of these property pairs, point both
        // accessors at the new field and change the name in the error message to match.
        set => SetField(ref _VocalTranscriber_icn_vtbadge, value);
    }

}
