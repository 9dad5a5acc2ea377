// Job: a live transcription session (Transcriber): a WAV file as the input, and capture buffers as
// SpeechAudioCapturer hands them on (the test stands where the sound device would be). The speech
// service's key sits behind the hidden string table, so the session runs behind that gate: it is
// reported as dropped and retried, while the recording, its duration and volume go on.
using NAudio.Wave;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Xunit;

namespace Pelbenorai.Tests.Transcription;

public sealed class TranscriberTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("transcriber-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private sealed class Listener : ITranscriberDelegate
    {
        public readonly List<double> Durations = [], Volumes = [];
        public readonly List<string> Converted = [];
        public int Stopped, Disconnected, Converting;

        public void OnTranscribeText(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId, bool isLastSegment = false, bool isFinish = false) { }
        public void OnDuration(double durationInSeconds) => Durations.Add(durationInSeconds);
        public void OnVolumeMeter(double volumeInDB) => Volumes.Add(volumeInDB);
        public void OnTranscriberStopped() => Interlocked.Increment(ref Stopped);
        public void OnAudioFileConverting() => Interlocked.Increment(ref Converting);
        public void OnAudioFileConverted(string newOutputFilename) => Converted.Add(newOutputFilename);
        public void OnSttDisconnectedUnexpectedly() => Interlocked.Increment(ref Disconnected);
        public void OnSttConnectedOver3seconds() { }
        public void OnSttLocalEngineFatalError(string message) { }
    }

    private static TranscriberConfig Config()
    {
        var config = new TranscriberConfig();
        config.SpeechAudioCapturerConfig.InputMicrophone = "";
        return config;
    }

    private static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(50);
        Assert.True(condition());
    }

    [Fact]
    public async Task FileSessionIsRetriedWhileTheSpeechServiceIsUnreachableAndStopEndsIt()
    {
        var wav = Path.Combine(_dir, "meeting.wav");
        using (var writer = new WaveFileWriter(wav, new WaveFormat(16000, 16, 1)))
            writer.Write(new byte[32000], 0, 32000);
        var config = Config();
        config.SpeechServiceConfig.AudioFilenamePath = wav;
        config.SpeechAudioCapturerConfig.OutputFolderPath = _dir;
        config.SpeechAudioCapturerConfig.OutputFileName = "recording";
        var listener = new Listener();
        var transcriber = new Transcriber(listener, config);

        var session = transcriber.StartAsync();
        await Until(() => listener.Disconnected >= 1);
        await transcriber.StopAsync();

        await session.WaitAsync(TimeSpan.FromSeconds(5));
        var reported = listener.Disconnected;
        await Task.Delay(1500);
        Assert.Equal(reported, listener.Disconnected);
        // No session result finishes the recording, so the stop itself does, and reports once.
        Assert.Equal(1, listener.Stopped);
        var recording = File.ReadAllBytes(Path.Combine(_dir, "recording.wav"));
        Assert.Equal(recording.Length - 8, BitConverter.ToInt32(recording, 4));
    }

    [Fact]
    public async Task PauseAndResumeWhileARetryWaitsKeepsOneSessionAndStopFinishesOnce()
    {
        var listener = new Listener();
        var transcriber = new Transcriber(listener, Config());

        var session = transcriber.StartAsync();
        await Until(() => listener.Disconnected >= 1);
        // Paused and resumed within the retry's one second wait: the resumed session is the live one.
        await transcriber.PauseAsync();
        var resumed = transcriber.ResumeAsync();
        await Task.Delay(2500);
        Assert.Equal(0, listener.Stopped);

        await transcriber.StopAsync();
        await session.WaitAsync(TimeSpan.FromSeconds(5));
        await resumed.WaitAsync(TimeSpan.FromSeconds(5));
        await Task.Delay(1500);
        Assert.Equal(1, listener.Stopped);
    }

    [Fact]
    public async Task CapturedAudioIsRecordedAcrossPauseAndResumeAndFinishedOnceWhenStoppedFromPause()
    {
        var config = Config();
        config.SpeechAudioCapturerConfig.OutputFolderPath = _dir;
        config.SpeechAudioCapturerConfig.OutputFileName = "recording";
        var listener = new Listener();
        var transcriber = new Transcriber(listener, config);
        var wav = Path.Combine(_dir, "recording.wav");

        var session = transcriber.StartAsync();
        // The file writer is in place before the speech service is first tried and dropped.
        await Until(() => listener.Disconnected >= 1);
        var chunk = new byte[9600]; // 0.1 s at 48 kHz, 16-bit mono
        for (var i = 0; i < chunk.Length; i += 2)
            BitConverter.TryWriteBytes(chunk.AsSpan(i), (short)(8000 * Math.Sin(i * Math.PI / 48)));
        void Capture(int chunks)
        {
            for (var i = 0; i < chunks; i++)
            {
                transcriber.OnVolumeMeter(-20);
                transcriber.OnBuffer(chunk, chunk.Length, 0.1);
            }
        }
        Capture(25);
        await transcriber.PauseAsync();
        await session.WaitAsync(TimeSpan.FromSeconds(5));
        Capture(5); // dropped while paused
        // Resuming continues the same recording and its running duration.
        var resumed = transcriber.ResumeAsync();
        Capture(10);
        await transcriber.PauseAsync();
        await resumed.WaitAsync(TimeSpan.FromSeconds(5));
        await transcriber.StopAsync();

        Assert.Equal([1, 2, 3], listener.Durations.Select(d => (int)d));
        Assert.Equal(40, listener.Volumes.Count);
        Assert.Equal(1, listener.Stopped);
        Assert.Equal(1, listener.Converting);
        // Without an AAC encoder (Media Foundation) the recording is written and kept as WAV.
        Assert.Equal([""], listener.Converted);
        using var reader = new WaveFileReader(wav);
        Assert.Equal(TimeSpan.FromSeconds(3.5), reader.TotalTime);
    }
}
