/*
 * Builds a minimal fragmented MP4 in memory: ftyp, a moov with an empty sample table and mvex, one
 * moof, and one mdat. It then checks three things about Mp4Remuxer: that it flattens this file in
 * place, that it leaves an already flat file alone, and that it drops a sample cut short at the
 * end of the file.
 */
using System.Buffers.Binary;
using System.Text;
using Pelbenor.ai.Core.Audio;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

public class Mp4RemuxTests
{
    /// <summary>
    /// MP4 box sizes and fields are big-endian 32-bit values.
    /// </summary>
    private static byte[] U32(uint v) { var b = new byte[4]; BinaryPrimitives.WriteUInt32BigEndian(b, v); return b; }

    /// <summary>
    /// A box is a 4-byte size that counts its own 8-byte header, then the 4-character type, then
    /// its content.
    /// </summary>
    private static byte[] Box(string type, params byte[][] content) =>
        [.. U32((uint)(8 + content.Sum(c => c.Length))), .. Encoding.ASCII.GetBytes(type), .. content.SelectMany(c => c)];

    /// <summary>A fragmented MP4 as the AAC writer leaves it: an empty trak template, mvex, one moof and its mdat.</summary>
    private static (byte[] File, byte[] Payload) Fragmented(params int[] sampleSizes)
    {
        // Sample i is filled with byte i+1. Sizes 5, 6 and 7 give 18 payload bytes whose samples
        // can still be told apart after remuxing.
        var payload = sampleSizes.SelectMany((size, i) => Enumerable.Repeat((byte)(i + 1), size)).ToArray();
        var stbl = Box("stbl", Box("stsd", U32(0), U32(0)), Box("stsz", U32(0), U32(0), U32(0)));
        var trak = Box("trak", Box("tkhd", U32(0), U32(0), U32(0), U32(1), new byte[68]),
            Box("mdia", Box("mdhd", U32(0), U32(0), U32(0), U32(48000), U32(0), U32(0)), Box("minf", stbl)));
        var moov = Box("moov", Box("mvhd", new byte[100]), trak, Box("mvex", Box("trex", U32(0), U32(1), U32(1), U32(1024), U32(0), U32(0))));
        // The trun flags 0x201 mark a data offset and a per-sample size as present, which is why
        // the offset and the size list follow the sample count.
        byte[] Moof(uint dataOffset) => Box("moof", Box("mfhd", U32(0), U32(1)), Box("traf", Box("tfhd", U32(0x020000), U32(1)),
            Box("trun", [U32(0x201), U32((uint)sampleSizes.Length), U32(dataOffset), .. sampleSizes.Select(s => U32((uint)s))])));
        // The data offset runs from the start of moof to the first payload byte. It is the moof's
        // own length, measured with a zero offset (same size), plus the 8-byte mdat header.
        var moof = Moof((uint)Moof(0).Length + 8);
        return ([.. Box("ftyp", Encoding.ASCII.GetBytes("iso6"), U32(0)), .. moov, .. moof, .. Box("mdat", payload)], payload);
    }

    [Fact]
    public void FragmentedRecordingIsFlattenedInPlaceAndTruncatedTailIsDropped()
    {
        var path = Path.Combine(Path.GetTempPath(), $"remux-{Guid.NewGuid():N}.m4a");
        try
        {
            var (file, payload) = Fragmented(5, 6, 7);
            File.WriteAllBytes(path, file);
            Assert.True(Mp4Remuxer.NeedsRemux(path));

            var result = Mp4Remuxer.RemuxInPlace(path);

            // All three samples are kept and none dropped, and the payload ends the flattened file
            // unchanged.
            Assert.Equal((Mp4Remuxer.RemuxStatus.Remuxed, 3, 0), (result.Status, result.SampleCount, result.DroppedTailSamples));
            Assert.False(Mp4Remuxer.NeedsRemux(path));
            Assert.Equal(payload, File.ReadAllBytes(path)[^payload.Length..]);
            Assert.Equal(Mp4Remuxer.RemuxStatus.AlreadyFlat, Mp4Remuxer.RemuxInPlace(path).Status);

            // A recording cut inside its last sample keeps the samples before the cut.
            File.WriteAllBytes(path, file[..^3]);
            // Cutting 3 bytes removes part of the 7-byte third sample. Two samples stay (5 + 6 =
            // 11 bytes) and one is reported as dropped.
            result = Mp4Remuxer.RemuxInPlace(path);
            Assert.Equal((Mp4Remuxer.RemuxStatus.Remuxed, 2, 1), (result.Status, result.SampleCount, result.DroppedTailSamples));
            Assert.Equal(payload[..11], File.ReadAllBytes(path)[^11..]);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
