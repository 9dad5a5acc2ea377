/*
 * Maps transcriber configuration icon names to explicit integers 0 to 12, so reordering members
 * would not change their values.
 */
namespace Pelbenor.ai.UI;

public enum TranscriberConfigIcon
{
    icn_voice_recording = 0,
    icn_upload = 1,
    icn_meeting = 2,
    icn_meeting_online = 3,
    icn_meeting_hybrid01 = 4,
    icn_meeting_hybrid02 = 5,
    icn_conversation = 6,
    icn_lecture = 7,
    icn_general = 8,
    icn_course =9,
    icn_add = 10,
    icn_PelbenorCam4K = 11,
    icn_VocalTranscriber = 12,
}
