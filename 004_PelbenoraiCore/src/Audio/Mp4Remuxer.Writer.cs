namespace Pelbenor.ai.Core.Audio;

public static partial class Mp4Remuxer
{
    /// <summary>
    /// Writes ftyp, moov, then one mdat holding every sample back to back in list order, which is
    /// the single chunk that BuildStbl describes. The moov size does not depend on the chunk
    /// offset value, so it is built once to measure and once with the real offset.
    /// </summary>
    private static void WriteFlatMp4(string outputFile, byte[] data, TrackInfo track, List<Sample> samples)
    {
        ulong totalDuration = 0;
        ulong mdatSize = 8;
        foreach (var sample in samples)
        {
            totalDuration += sample.Duration;
            mdatSize += sample.Size;
        }

        var ftyp = BuildFtyp();
        var moovLength = BuildMoov(track, samples, totalDuration, 0).Length;
        var chunkOffset = (ulong)(ftyp.Length + moovLength + 8);
        // co64 is 4 bytes longer than stco, which moves the data by the same amount.
        var forceCo64 = chunkOffset + mdatSize > uint.MaxValue;
        if (forceCo64)
        {
            chunkOffset += 4;
        }
        var moov = BuildMoov(track, samples, totalDuration, chunkOffset, forceCo64);

        using var output = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
        output.Write(ftyp);
        output.Write(moov);
        var mdatHeader = new byte[8];
        WriteU32(mdatHeader, 0, (uint)mdatSize);
        "mdat"u8.CopyTo(mdatHeader.AsSpan(4));
        output.Write(mdatHeader);
        foreach (var sample in samples)
        {
            output.Write(data, sample.Offset, (int)sample.Size);
        }
    }
}
