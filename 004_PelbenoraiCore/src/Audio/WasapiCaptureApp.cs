using NAudio.CoreAudioApi;
using System.Runtime.InteropServices;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Captures what one process plays, over the process-loopback client that
/// WasapiCaptureAppHelper.CreateForProcessCaptureAsync activates. Capture runs as in
/// WasapiCaptureSingle, in loopback mode, in the format the helper sets.
/// </summary>
public class WasapiCaptureApp : WasapiCaptureSingle
{
    public WasapiCaptureApp(AudioClient audioClient, bool useEventSync, int audioBufferMillisecondsLength)
        : base(audioClient, useEventSync, audioBufferMillisecondsLength)
    {
    }
}

/// <summary>
/// Marks a COM callback as callable from any apartment (NAudio keeps its own copy internal).
/// </summary>
[ComImport]
[Guid("94ea2b94-e9cc-49e0-c0ff-ee64ca8f5b90")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IAgileObject
{
}
