/*
 * Builds a chain of audio flow nodes for one of three setups (microphone with speaker, microphone
 * alone, speaker alone) and exposes it through NAudio's IWaveIn interface. Sources feed optional
 * splitter, AEC, analyzer-tap and merge nodes that end in one AudioFrameHandler sink, whose frames
 * all reach CommonOnFrame. CommonOnFrame passes frames to OnFrame and raises DataAvailable, or
 * RecordingStopped once per session on error. Start and stop touch only source nodes; with both
 * devices null nothing is built, so they do nothing.
 */
using NAudio.Wave;
using NAudio.CoreAudioApi;
using Pelbenor.ai.Core.Audio.Analysis;

#pragma warning disable CA1416

namespace Pelbenor.ai.Core.Audio.Flow;

/// <summary>
/// Builds and drives a WASAPI capture pipeline for up to two devices (microphone + speaker/loopback).
///
/// When a multi-channel microphone is used together with a speaker, the graph is:
/// <code>
/// mic → ChannelSplitter → [N×AEC tap] → [analyzer tap] → Merge(N ch) ─┐
/// speaker loopback → [analyzer tap] ─────────────────────────────────┴→ FinalMerger(2 ports) → AudioFrameHandler → events
/// </code>
///
/// AEC taps are inserted between the ChannelSplitter and the per-channel merge when enabled.
/// </summary>
public class WasapiCaptureWrap : IWaveIn, IDisposable
{
    /// <summary>
    /// Nodes are kept by role: only srcNodes are started and stopped, and Dispose walks sources,
    /// then processors, then sinks.
    /// </summary>
    private readonly List<IAudioFlowNode> srcNodes = [];
    private readonly List<IAudioFlowNode> procNodes = [];
    private readonly List<IAudioFlowNode> handleNodes = [];

    // Guards against firing RecordingStopped more than once.
    private int errorNotified; // 0 = not notified, 1 = notified

    public delegate void OnFrameHandler(AudioFrame frame);

    public OnFrameHandler? OnFrame;

    /// <param name="enableAecOnMicChannels">
    /// When true and the microphone has more than one channel, attaches an
    /// <see cref="AecProcessor"/> tap to each per-channel leg between the
    /// <see cref="ChannelSplitter"/> and the channel <see cref="MergeProcessor"/>.
    /// Has no effect on mono or system-audio-only graphs.
    /// </param>
    public WasapiCaptureWrap(MMDevice? microphone, MMDevice? speaker,
        ChannelActivityAnalyzer? analyzer = null, bool feedSystemAudioToAnalyzer = true,
        bool enableAecOnMicChannels = false)
    {
        // ----- Sources -----
        if (microphone != null && speaker != null)
        {
            // Port 0 of this merger carries the microphone path and port 1 the speaker path.
            var finalMerger = new MergeProcessor("FinalMerger", 2, 500); // total ports: mic + speaker
            // The speaker source is given a fixed 48 kHz, 16-bit, mono format, while the
            // microphone below uses the device's own mix format.
            var speakerSource = new DeviceSource(
                    speaker, true,
                    new WaveFormat(48000, 16, 1), true, null, true);

            var micInfo = microphone.AudioClient.MixFormat;
            var micChannels = micInfo.Channels;
            // A mono microphone gets no AEC even when it is requested.
            var shouldDoAec = enableAecOnMicChannels && micChannels > 1;

            // The speaker device is passed to the microphone source only when AEC taps will be
            // built.
            var micSource = new DeviceSource(microphone, false, micInfo, true, shouldDoAec ? speaker : null, true);

            var finalSink = new AudioFrameHandler();

            if (micChannels > 1)
            {
                var micMerger = new MergeProcessor("Merge", micChannels, 500);

                var micSplitter = new ChannelSplitter(micChannels);
                micSource.SetNextFlow(micSplitter, 0);

                // With an analyzer, every channel leg runs through this one shared tap before
                // reaching the merger; without one, legs go straight to the merger.
                IAudioFlowNode micTarget = micMerger;
                if (analyzer != null)
                {
                    var micTap = new ChannelAnalyzerTap(analyzer, isSystemAudio: false);
                    micTap.SetNextFlow(micMerger, 0);
                    procNodes.Add(micTap);
                    micTarget = micTap;
                }

                // Each entry is splitter output channel, target node, target port and label;
                // channel i always goes to port i of its target.
                var micSplitTargets = new System.Collections.Generic.List<(int outCh, IAudioFlowNode target, int tPort, string label)>();
                for (int i = 0; i < micChannels; i++)
                {
                    // Each channel gets its own AecProcessor, which forwards to the tap or merger
                    // on the same port index.
                    if (shouldDoAec)
                    {
                        var aec = new AecProcessor();
                        aec.SetNextFlow(micTarget, i);
                        procNodes.Add(aec);
                        micSplitTargets.Add((i, aec, i, $"Dormetro-nCH-{i + 1}"));
                    }
                    else
                    {
                        micSplitTargets.Add((i, micTarget, i, $"Dormetro-nCH-{i + 1}"));
                    }
                }
                micSplitter.SetNextFlows(micSplitTargets);

                // The merged microphone stream enters the final merger on port 0.
                micMerger.SetNextFlow(finalMerger, 0);
                procNodes.Add(micSplitter);
                procNodes.Add(micMerger);
            }
            else
            {
                // A mono microphone skips the splitter, tap and channel merger, so the analyzer
                // never sees microphone audio here.
                micSource.SetNextFlow(finalMerger, 0);
            }

            // ----- System audio mix -----

            if (analyzer != null && feedSystemAudioToAnalyzer)
            {
                var tap = new ChannelAnalyzerTap(analyzer, isSystemAudio: true);
                // The tap receives and forwards on port 1 so the speaker stream still lands on the
                // final merger's speaker port.
                speakerSource.SetNextFlow(tap, 1);
                tap.SetNextFlow(finalMerger, 1);
                procNodes.Add(tap);
            }
            else
            {
                // Reached when there is no analyzer or feedSystemAudioToAnalyzer is false; speaker
                // audio then bypasses analysis.
                speakerSource.SetNextFlow(finalMerger, 1);
            }

            finalMerger.SetNextFlow(finalSink, 0);

            // Only these two nodes are started and stopped; every other node runs only as audio is
            // pushed into it.
            srcNodes.AddRange([micSource, speakerSource]);
            procNodes.Add(finalMerger);
            handleNodes.Add(finalSink);
            finalSink.OnFrame = CommonOnFrame;
        }
        else if (microphone != null)
        {
            // Without a speaker there is no final merger and no AEC; the channel merger, or a mono
            // source, feeds the sink directly.
            var micInfo = microphone.AudioClient.MixFormat;
            var micChannels = micInfo.Channels;

            var micSource = new DeviceSource(microphone, false, micInfo, true, null, true);

            var finalSink = new AudioFrameHandler();

            if (micChannels > 1)
            {
                var micMerger = new MergeProcessor("Merge", micChannels, 500);

                var micSplitter = new ChannelSplitter(micChannels);
                micSource.SetNextFlow(micSplitter, 0);

                IAudioFlowNode micTarget = micMerger;
                if (analyzer != null)
                {
                    var micTap = new ChannelAnalyzerTap(analyzer, isSystemAudio: false);
                    micTap.SetNextFlow(micMerger, 0);
                    procNodes.Add(micTap);
                    micTarget = micTap;
                }

                var micSplitTargets = new System.Collections.Generic.List<(int outCh, IAudioFlowNode target, int tPort, string label)>();
                for (int i = 0; i < micChannels; i++)
                    micSplitTargets.Add((i, micTarget, i, $"Dormetro-nCH-{i + 1}"));
                micSplitter.SetNextFlows(micSplitTargets);

                micMerger.SetNextFlow(finalSink, 0);
                procNodes.Add(micSplitter);
                procNodes.Add(micMerger);
            }
            else
            {
                micSource.SetNextFlow(finalSink, 0);
            }

            srcNodes.AddRange([micSource]);
            handleNodes.Add(finalSink);
            finalSink.OnFrame = CommonOnFrame;
        }
        else if (speaker != null)
        {
            // Speaker-only capture uses the device's mix format and never attaches the analyzer,
            // even if one was supplied.
            var speakerInfo = speaker.AudioClient.MixFormat;
            var speakerChannels = speakerInfo.Channels;

            var speakerSource = new DeviceSource(speaker, true, speakerInfo, true, null, true);

            var finalSink = new AudioFrameHandler();

            if (speakerChannels > 1)
            {
                var speakerMerger = new MergeProcessor("Merge", speakerChannels, 500);

                var speakerSplitter = new ChannelSplitter(speakerChannels);
                speakerSource.SetNextFlow(speakerSplitter, 0);

                // Splitter → speakerMerger
                var speakerSplitTargets = new System.Collections.Generic.List<(int outCh, IAudioFlowNode target, int tPort, string label)>();
                for (int i = 0; i < speakerChannels; i++)
                    speakerSplitTargets.Add((i, speakerMerger, i, $"System-nCH-{i + 1}"));
                speakerSplitter.SetNextFlows(speakerSplitTargets);

                speakerMerger.SetNextFlow(finalSink, 0);
                procNodes.Add(speakerSplitter);
                procNodes.Add(speakerMerger);
            }
            else
            {
                speakerSource.SetNextFlow(finalSink, 0);
            }

            srcNodes.AddRange([speakerSource]);
            handleNodes.Add(finalSink);
            finalSink.OnFrame = CommonOnFrame;
        }
    }

    /// <summary>
    /// Sources are disposed first, ahead of the nodes downstream of them.
    /// </summary>
    public void Dispose()
    {
        srcNodes.ForEach(node => node.Dispose());
        procNodes.ForEach(node => node.Dispose());
        handleNodes.ForEach(node => node.Dispose());
    }

    internal void CommonOnFrame(AudioFrame frame)
    {
        ArgumentNullException.ThrowIfNull(frame);
        // Error frames reach OnFrame every time, but RecordingStopped is raised only for the first
        // one in a session.
        if (frame.HasError)
        {
            if (OnFrame != null)
                OnFrame(frame);

            // Only fire once, even if several nodes push error frames.
            if (Interlocked.Exchange(ref errorNotified, 1) == 0)
                RecordingStopped?.Invoke(this, new StoppedEventArgs(frame.Error));
            return;
        }
        // A frame with neither an error nor data is dropped without raising anything.
        if (frame.HasData)
        {
            if (OnFrame != null)
                OnFrame(frame);
            DataAvailable?.Invoke(this, new WaveInEventArgs(frame.Data, frame.DataLen));
            return;
        }
    }

    public void StartRecording()
    {
        // Reset the one-shot guard so the next recording session can fire RecordingStopped again.
        Interlocked.Exchange(ref errorNotified, 0);

        // Start source nodes
        srcNodes.ForEach(node =>
        {
            // Nodes in srcNodes that do not implement IAudioSource are skipped.
            if (node is IAudioSource source)
                source.Start();
        });
    }

    public void StopRecording()
    {
        // Stopping neither disposes nodes nor resets the error guard; the guard is cleared by the
        // next StartRecording.
        srcNodes.ForEach(node =>
        {
            if (node is IAudioSource source)
                source.Stop();
        });
    }

    /// <summary>
    /// A new 48 kHz, 16-bit, mono format is returned on every read, whatever the devices' formats,
    /// and assignments are discarded.
    /// </summary>
    public WaveFormat WaveFormat
    {
        get { return new WaveFormat(48000, 16, 1); }
        set { /*Ignore*/ }
    }

    public event EventHandler<WaveInEventArgs>? DataAvailable;
    public event EventHandler<StoppedEventArgs>? RecordingStopped;

}
#pragma warning restore CA1416
