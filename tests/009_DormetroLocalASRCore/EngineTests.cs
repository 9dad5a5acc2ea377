/*
 * Runs the local speech engines end to end on synthetic tone-and-silence audio and on the model
 * files in the Models folder. The Nemotron engine reads a chunked stream, WavTranscriber reads
 * hand-built WAV files with extra RIFF chunks, and the Whisper engine's segmentation is reached
 * through reflection. The Cyberon factory is given an empty licence file and must fail. Each
 * Nemotron test creates its engine from NemotronDir, disposes it after use, and expects the text
 * "hi" for a tone run.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Dormetro.LocalASR.Core;
using Dormetro.LocalASR.Core.Cyberon;
using Dormetro.LocalASR.Core.Nemotron;
using Dormetro.LocalASR.Core.Vad;
using Dormetro.LocalASR.Core.Whisper;
using Xunit;

namespace Pelbenorai.Tests.LocalAsrTests;

public class EngineTests
{
    private static readonly string NemotronDir = Path.Combine(TestAudio.Models(), "nemotron");

    [Fact]
    public async Task NemotronTranscribesGeneratedModelsEndToEnd()
    {
        using var engine = NemotronEngineFactory.Create(NemotronDir);
        // A 1 s tone, 1.2 s of silence, then a 0.5 s tone gives two phrases separated by silence.
        var pcm = TestAudio.Pcm(TestAudio.ToneThenSilence(1.0, 1.2, 0.5));

        var results = new List<AsrResult>();
        await foreach (var r in engine.TranscribeAsync(TestAudio.Chunks(pcm)))
            results.Add(r);

        var finals = results.Where(r => r.IsFinal).ToList();
        // Exactly two finals are expected: the first carries a period and the second does not.
        Assert.Equal(["hi.", "hi"], finals.Select(r => r.Text));
        Assert.Contains(results, r => !r.IsFinal && r.Text == "hi");
        Assert.Equal(TimeSpan.Zero, finals[0].Start);
        Assert.Equal("hi", finals[0].Acoustics[0].EmittedPiece.Trim());
        // The second tone begins at 2.2 s (1.0 + 1.2), so a start of at least 2.0 s shows that
        // timestamps follow the position in the audio.
        Assert.True(finals[1].Start >= TimeSpan.FromSeconds(2.0), $"second phrase starts at {finals[1].Start}");
    }

    [Fact]
    public async Task WavTranscriberFindsTheDataChunkAfterAnOddSizedChunk()
    {
        var pcm = TestAudio.Pcm(TestAudio.ToneThenSilence(0.5, 1.0));
        using var wav = new MemoryStream();
        using (var w = new BinaryWriter(wav, System.Text.Encoding.ASCII, leaveOpen: true))
        {
            // The RIFF size counts everything after the size field: 4 for "WAVE", 24 for the fmt
            // chunk with its header, 12 for the LIST chunk (8 header bytes, 3 declared bytes and
            // the pad byte) and 8 plus the samples for data.
            w.Write("RIFF"u8); w.Write(4 + 24 + 12 + 8 + pcm.Length); w.Write("WAVE"u8);
            // The fmt fields are PCM format 1, mono, 16000 Hz, a byte rate of 32000, a block align
            // of 2 and 16 bits per sample.
            w.Write("fmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16);
            // The chunk declares a size of 3 but four bytes follow, so a reader that skips only
            // the declared size lands one byte short of the "data" header.
            w.Write("LIST"u8); w.Write(3); w.Write("abc\0"u8); // an odd-sized chunk and its pad byte
            w.Write("data"u8); w.Write(pcm.Length); w.Write(pcm);
        }
        // The stream is rewound so that the transcriber starts reading at the RIFF header.
        wav.Position = 0;
        using var engine = NemotronEngineFactory.Create(NemotronDir);

        var results = new List<AsrResult>();
        await foreach (var r in WavTranscriber.TranscribeAsync(wav, engine))
            results.Add(r);

        Assert.Equal(["hi."], results.Where(r => r.IsFinal).Select(r => r.Text));
    }

    [Fact]
    public async Task WavTranscriberFeedsOnlyTheDataChunk()
    {
        var pcm = TestAudio.Pcm(TestAudio.ToneThenSilence(0.5, 1.0));
        // 16000 random bytes would be half a second of 16-bit samples if they were read as audio.
        var junk = new byte[16000];
        new Random(1).NextBytes(junk); // a trailing LIST chunk that is no audio
        using var wav = new MemoryStream();
        using (var w = new BinaryWriter(wav, System.Text.Encoding.ASCII, leaveOpen: true))
        {
            // Here the data chunk comes before the LIST chunk, so the reader has to stop at the
            // data chunk's declared length.
            w.Write("RIFF"u8); w.Write(4 + 24 + 8 + pcm.Length + 8 + junk.Length); w.Write("WAVE"u8);
            w.Write("fmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16);
            w.Write("data"u8); w.Write(pcm.Length); w.Write(pcm);
            w.Write("LIST"u8); w.Write(junk.Length); w.Write(junk);
        }
        wav.Position = 0;
        using var engine = NemotronEngineFactory.Create(NemotronDir);

        var results = new List<AsrResult>();
        await foreach (var r in WavTranscriber.TranscribeAsync(wav, engine))
            results.Add(r);

        Assert.Equal(["hi."], results.Where(r => r.IsFinal).Select(r => r.Text));
        // The real audio lasts 1.5 s, so any result ending later could only come from the trailing
        // bytes.
        Assert.All(results, r => Assert.True(r.End <= TimeSpan.FromSeconds(1.5)));
    }

    [Fact]
    public async Task WhisperVadSegmentHoldsPaddingAndSpeechOnce()
    {
        // No ggml model is served, so the engine's VAD segmentation runs without the Whisper factory.
        var engine = (WhisperEngine)RuntimeHelpers.GetUninitializedObject(typeof(WhisperEngine));
        // The engine is created without running its constructor, and only the options and vad
        // fields are set by name. DetectSegmentsAsync must therefore need no other state, and
        // renaming either field breaks this test.
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(WhisperEngine).GetField("options", flags).SetValue(engine, new WhisperEngineOptions());
        typeof(WhisperEngine).GetField("vad", flags).SetValue(engine, new SileroVadEngine(Path.Combine(TestAudio.Models(), "silero_vad.onnx")));
        // One second of silence, 2 s of tone and 1 s of silence give 64000 samples, with the tone
        // starting at sample 16000.
        var audio = TestAudio.Pcm(new float[16000].Concat(TestAudio.ToneThenSilence(2.0, 1.0)).ToArray());

        var segments = new List<(List<short> Samples, long Start)>();
        var sequence = typeof(WhisperEngine).GetMethod("DetectSegmentsAsync", flags).Invoke(engine, [TestAudio.Chunks(audio)]);
        // The segment's element type is read from the IAsyncEnumerable interface that the returned
        // sequence implements, so the enumerator can be driven without naming that type.
        var type = sequence.GetType().GetInterfaces().First(i => i.Name.StartsWith("IAsyncEnumerable")).GetGenericArguments()[0];
        var enumerator = typeof(IAsyncEnumerable<>).MakeGenericType(type).GetMethod("GetAsyncEnumerator").Invoke(sequence, [CancellationToken.None]);
        var enumeratorType = typeof(IAsyncEnumerator<>).MakeGenericType(type);
        while (await (ValueTask<bool>)enumeratorType.GetMethod("MoveNextAsync").Invoke(enumerator, null))
        {
            var segment = enumeratorType.GetProperty("Current").GetValue(enumerator);
            // Samples is copied before the next MoveNextAsync, so later changes to the list the
            // engine returned cannot alter what was recorded.
            segments.Add((new List<short>((List<short>)type.GetProperty("Samples").GetValue(segment)), (long)type.GetProperty("StartSample").GetValue(segment)));
        }

        // Onset in the window ending at sample 16384; 200 ms of padding before it, ending with it.
        var (samples, start) = Assert.Single(segments);
        // 3200 samples at 16 kHz is 200 ms, which puts the start at 13184, before the tone's onset
        // at 16000.
        Assert.Equal(16384 - 3200, start);
        // The expected samples run from the start to sample 64000, the end of the audio. Equality
        // shows that every sample appears once, with no gaps or repeats.
        var expected = Enumerable.Range((int)start, 64000 - (int)start).Select(i => BitConverter.ToInt16(audio, i * 2));
        Assert.Equal(expected, samples);
    }

    [Fact]
    public void CyberonStandInRefusesTheLicence()
    {
        var runtime = Path.Combine(AppContext.BaseDirectory, "Cyberon");
        // CeasrHL.dll must be present in the Cyberon folder beside the test binaries.
        Assert.True(File.Exists(Path.Combine(runtime, "CeasrHL.dll")));
        // WriteAllBytes overwrites any licence file already there with an empty one before the
        // factory is called.
        File.WriteAllBytes(Path.Combine(runtime, "Cyb_CeasrHL_License.bin"), []);

        var ex = Assert.Throws<InvalidOperationException>(() => CyberonEngineFactory.Create(NemotronDir));

        Assert.Contains("-10009", ex.Message); // ErrLicenseFailed
    }
}
