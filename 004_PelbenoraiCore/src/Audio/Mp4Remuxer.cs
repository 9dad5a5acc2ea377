/*
 * Turns a fragmented MP4 audio file into a flat MP4 that has one sample table, and writes the
 * result over the input. Inspect sorts the file by reading only box headers from a stream.
 * RemuxInPlace uses that verdict to skip flat or unreadable files. RemuxToFile then loads the
 * whole file, reads the first trak's track id, timescale, stsd and edts, and walks every top-level
 * moof to collect the offset, size and duration of each sample. The builder methods assemble a new
 * moov that puts all collected samples in one chunk. The result goes to a temporary file, which
 * replaces the input only when remuxing succeeds; all integers are big-endian.
 */
using System.Text;

namespace Pelbenor.ai.Core.Audio;

public static partial class Mp4Remuxer
{
    /// <summary>
    /// Inspect also returns Remuxed, meaning the file is fragmented and needs remuxing; RemuxToFile
    /// returns it after a successful rewrite.
    /// </summary>
    public enum RemuxStatus
    {
        Remuxed,
        AlreadyFlat,
        Unrecoverable,
    }

    /// <summary>
    /// SampleCount is the number of samples written, or the existing stsz count on RemuxToFile's
    /// AlreadyFlat path. DroppedTailSamples is set to 1 by CollectSamples when collection stopped
    /// at a run that overran the file, otherwise 0. Message holds a short diagnostic for
    /// Unrecoverable results and is empty otherwise.
    /// </summary>
    public readonly record struct RemuxResult(
        RemuxStatus Status,
        int SampleCount,
        int DroppedTailSamples,
        string Message);

    /// <summary>
    /// Only scans box headers and never reads sample data; errors from opening the file propagate.
    /// </summary>
    public static bool NeedsRemux(string inputFile) =>
        Inspect(inputFile) == RemuxStatus.Remuxed;

    public static RemuxResult RemuxInPlace(string inputFile)
    {
        // Classifying first means flat or unparseable files are never rewritten. RemuxToFile
        // parses more deeply and can still return a non-Remuxed status, which the branch below
        // handles.
        var pre = Inspect(inputFile);
        if (pre == RemuxStatus.AlreadyFlat)
        {
            return new RemuxResult(RemuxStatus.AlreadyFlat, 0, 0, string.Empty);
        }

        if (pre == RemuxStatus.Unrecoverable)
        {
            return new RemuxResult(RemuxStatus.Unrecoverable, 0, 0, "無法解析");
        }

        // Writing to a sibling path keeps the original intact until the new file is complete.
        var tempFile = inputFile + ".remux.tmp";
        RemuxResult result;
        try
        {
            result = RemuxToFile(inputFile, tempFile);
        }
        catch
        {
            // A partial temp file is removed before rethrowing, so a failed run leaves only the
            // original.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
            throw;
        }

        if (result.Status != RemuxStatus.Remuxed)
        {
            // RemuxToFile returns its non-Remuxed results before writing, so the temp file may not
            // exist; hence the existence check.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
            return result;
        }

        // overwrite: true is needed because inputFile still exists at this point.
        File.Move(tempFile, inputFile, overwrite: true);
        return result;
    }

    /// <summary>魔術位元組檢查：mvex = 分片(可還原)、僅 trak = 扁平；不解碼內容。</summary>
    internal static RemuxStatus Inspect(string inputFile)
    {
        using var fs = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
        var fileLength = fs.Length;
        var header = new byte[16];

        // Walks top-level boxes until the first moov. A malformed header ends the walk, and if no
        // moov was seen the result is Unrecoverable.
        var pos = 0L;
        // Holds moov's content range, from just past its header to its end; -1 means not found.
        var moov = (start: -1L, end: -1L);
        while (pos + 8 <= fileLength)
        {
            if (!TryReadHeader(fs, pos, fileLength, header, out var boxType, out var headerSize, out var boxEnd))
            {
                break;
            }

            if (boxType == "moov")
            {
                moov = (pos + headerSize, boxEnd);
                break;
            }

            pos = boxEnd;
        }

        if (moov.start < 0)
        {
            return RemuxStatus.Unrecoverable;
        }

        // Scans moov's direct children. mvex wins even when a trak is present, because fragmented
        // files carry both; a trak alone means flat, and neither means Unrecoverable.
        var hasMvex = false;
        var hasTrak = false;
        var mPos = moov.start;
        while (mPos + 8 <= moov.end)
        {
            if (!TryReadHeader(fs, mPos, moov.end, header, out var type, out _, out var next))
            {
                break;
            }
            if (type == "mvex") hasMvex = true;
            if (type == "trak") hasTrak = true;
            mPos = next;
        }

        if (hasMvex)
        {
            return RemuxStatus.Remuxed;
        }

        return hasTrak ? RemuxStatus.AlreadyFlat : RemuxStatus.Unrecoverable;
    }

    /// <summary>
    /// Reads one box header at pos, bounded by limit (the file length or the parent's end). Size 1
    /// means a 64-bit largesize follows the type, giving a 16-byte header. Size 0 means the box
    /// runs to limit. It fails on a short read, or on a size below the header length or past limit.
    /// Example: size 0x18 and type mvex at pos 100 give headerSize 8 and boxEnd 124. header must
    /// hold at least 16 bytes.
    /// </summary>
    private static bool TryReadHeader(
        FileStream fs, long pos, long limit,
        byte[] header, out string type, out int headerSize, out long boxEnd)
    {
        type = string.Empty;
        headerSize = 0;
        boxEnd = 0;
        if (pos + 8 > limit)
        {
            return false;
        }

        fs.Position = pos;
        if (fs.Read(header, 0, 8) != 8)
        {
            return false;
        }

        long size = ReadU32(header, 0);
        type = Encoding.ASCII.GetString(header, 4, 4);
        headerSize = 8;
        if (size == 1)
        {
            if (pos + 16 > limit || fs.Read(header, 8, 8) != 8)
            {
                return false;
            }
            // A largesize above long.MaxValue turns negative after the cast, and the size check
            // below then rejects it.
            size = (long)ReadU64(header, 8);
            headerSize = 16;
        }
        else if (size == 0)
        {
            size = limit - pos;
        }

        if (size < headerSize || pos + size > limit)
        {
            return false;
        }

        boxEnd = pos + size;
        return true;
    }

    /// <summary>
    /// Runs RemuxToFile's parse on a buffer and writes nothing. It returns how many samples could
    /// be recovered, or 0 when moov or the track is missing. It skips the fragment test, so a flat
    /// file yields 0 because it has no moof boxes.
    /// </summary>
    internal static int ProbeRecoverableSampleCount(byte[] data)
    {
        var top = ReadBoxes(data, 0, data.Length);
        var moov = FindBox(top, "moov");
        if (moov is null)
        {
            return 0;
        }

        var moovChildren = ReadBoxes(data, moov.Value.ContentStart, moov.Value.End);
        if (!TryReadTrackInfo(data, moovChildren, out var track))
        {
            return 0;
        }

        var trex = ReadTrexDefaults(data, moovChildren, track.TrackId);
        return CollectSamples(data, top, track.TrackId, trex, out _).Count;
    }

    internal static RemuxResult RemuxToFile(string inputFile, string outputFile)
    {
        // The whole file is held in memory, because samples are later copied out by their offsets
        // in this buffer.
        var data = File.ReadAllBytes(inputFile);
        var top = ReadBoxes(data, 0, data.Length);
        var moov = FindBox(top, "moov");
        if (moov is null)
        {
            return new RemuxResult(RemuxStatus.Unrecoverable, 0, 0, "缺少 moov");
        }

        var moovChildren = ReadBoxes(data, moov.Value.ContentStart, moov.Value.End);
        // Counts the file as fragmented if moov has mvex or any top-level moof exists. This is
        // broader than Inspect, which only checks for mvex.
        var hasFragments = FindBox(moovChildren, "mvex") is not null || top.Any(b => b.Type == "moof");

        if (!TryReadTrackInfo(data, moovChildren, out var track))
        {
            return new RemuxResult(RemuxStatus.Unrecoverable, 0, 0, "無法解析音軌(trak/mdia/stbl)");
        }

        // A flat file is reported rather than rewritten, using the sample count from stsz.
        if (!hasFragments)
        {
            if (track.FlatSampleCount > 0)
            {
                return new RemuxResult(RemuxStatus.AlreadyFlat, track.FlatSampleCount, 0, string.Empty);
            }
            return new RemuxResult(RemuxStatus.Unrecoverable, 0, 0, "扁平 MP4 但無樣本");
        }

        // The defaults are looked up for the same track id that tfhd boxes must match in
        // CollectSamples.
        var trex = ReadTrexDefaults(data, moovChildren, track.TrackId);
        var samples = CollectSamples(data, top, track.TrackId, trex, out var dropped);
        if (samples.Count == 0)
        {
            return new RemuxResult(RemuxStatus.Unrecoverable, 0, dropped, "無可用 sample");
        }

        WriteFlatMp4(outputFile, data, track, samples);
        return new RemuxResult(RemuxStatus.Remuxed, samples.Count, dropped, string.Empty);
    }

    /// <summary>
    /// Start is the header offset, ContentStart follows the 8- or 16-byte header, and End is
    /// exclusive. All are int indices into the in-memory file.
    /// </summary>
    private readonly record struct Box(string Type, int Start, int ContentStart, int End);

    /// <summary>
    /// In-memory counterpart of TryReadHeader. It lists sibling boxes in [start, end) and stops
    /// quietly at the first invalid size, so a truncated trailing box is simply left out. Example:
    /// boxes of sizes 16 and 32 starting at 0 give (0,8,16) and (16,24,48).
    /// </summary>
    private static List<Box> ReadBoxes(byte[] data, int start, int end)
    {
        var boxes = new List<Box>();
        var pos = start;
        while (pos + 8 <= end)
        {
            long size = ReadU32(data, pos);
            var type = Encoding.ASCII.GetString(data, pos + 4, 4);
            var headerSize = 8;
            if (size == 1)
            {
                size = (long)ReadU64(data, pos + 8);
                headerSize = 16;
            }
            else if (size == 0)
            {
                size = end - pos;
            }

            if (size < headerSize || pos + size > end)
            {
                break;
            }

            boxes.Add(new Box(type, pos, pos + headerSize, (int)(pos + size)));
            pos += (int)size;
        }
        return boxes;
    }

    /// <summary>
    /// Returns only the first match, so later boxes of the same type, such as a second trak, are
    /// ignored.
    /// </summary>
    private static Box? FindBox(List<Box> boxes, string type)
    {
        foreach (var box in boxes)
        {
            if (box.Type == type)
            {
                return box;
            }
        }
        return null;
    }

    /// <summary>
    /// StsdBytes and EdtsBytes are whole boxes, headers included, and are copied verbatim into the
    /// new trak. FlatSampleCount is 0 when stsz is absent.
    /// </summary>
    private readonly record struct TrackInfo(
        uint TrackId,
        uint Timescale,
        byte[] StsdBytes,
        byte[]? EdtsBytes,
        int FlatSampleCount);

    /// <summary>
    /// Descends trak, mdia, minf and stbl of the first trak only. It fails if tkhd, mdia, mdhd,
    /// minf, stbl or stsd is missing; edts and stsz are optional.
    /// </summary>
    private static bool TryReadTrackInfo(byte[] data, List<Box> moovChildren, out TrackInfo track)
    {
        track = default;
        var trak = FindBox(moovChildren, "trak");
        if (trak is null)
        {
            return false;
        }

        var trakChildren = ReadBoxes(data, trak.Value.ContentStart, trak.Value.End);
        var tkhd = FindBox(trakChildren, "tkhd");
        if (tkhd is null)
        {
            return false;
        }
        var trackId = ReadTkhdTrackId(data, tkhd.Value);
        var edts = FindBox(trakChildren, "edts");
        var edtsBytes = edts is null ? null : data[edts.Value.Start..edts.Value.End];

        var mdia = FindBox(trakChildren, "mdia");
        if (mdia is null)
        {
            return false;
        }
        var mdiaChildren = ReadBoxes(data, mdia.Value.ContentStart, mdia.Value.End);
        var mdhd = FindBox(mdiaChildren, "mdhd");
        if (mdhd is null)
        {
            return false;
        }
        var timescale = ReadMdhdTimescale(data, mdhd.Value);

        var minf = FindBox(mdiaChildren, "minf");
        if (minf is null)
        {
            return false;
        }
        var minfChildren = ReadBoxes(data, minf.Value.ContentStart, minf.Value.End);
        var stbl = FindBox(minfChildren, "stbl");
        if (stbl is null)
        {
            return false;
        }
        var stblChildren = ReadBoxes(data, stbl.Value.ContentStart, stbl.Value.End);

        var stsd = FindBox(stblChildren, "stsd");
        if (stsd is null)
        {
            return false;
        }

        int flatCount = 0;
        var stsz = FindBox(stblChildren, "stsz");
        if (stsz is not null)
        {
            // The stsz content is 4 bytes of version/flags and 4 bytes of sample_size, followed by
            // sample_count at +8.
            flatCount = (int)ReadU32(data, stsz.Value.ContentStart + 8);
        }

        var stsdBytes = data[stsd.Value.Start..stsd.Value.End];

        track = new TrackInfo(trackId, timescale, stsdBytes, edtsBytes, flatCount);
        return true;
    }

    private static uint ReadTkhdTrackId(byte[] data, Box tkhd)
    {
        var p = tkhd.ContentStart;
        // After the 4 version/flags bytes, version 1 stores 64-bit creation and modification times
        // and version 0 stores 32-bit ones; track_ID follows them.
        var version = data[p];
        return version == 1
            ? ReadU32(data, p + 4 + 8 + 8)
            : ReadU32(data, p + 4 + 4 + 4);
    }

    private static uint ReadMdhdTimescale(byte[] data, Box mdhd)
    {
        var p = mdhd.ContentStart;
        // Uses the same layout as tkhd up to the third field, where mdhd keeps its timescale.
        var version = data[p];
        return version == 1
            ? ReadU32(data, p + 4 + 8 + 8)
            : ReadU32(data, p + 4 + 4 + 4);
    }

    /// <summary>
    /// Track-wide default sample duration and size; both are 0 when mvex or a matching trex is
    /// missing.
    /// </summary>
    private readonly record struct TrexDefaults(uint DefaultDuration, uint DefaultSize);

    private static TrexDefaults ReadTrexDefaults(byte[] data, List<Box> moovChildren, uint trackId)
    {
        var mvex = FindBox(moovChildren, "mvex");
        if (mvex is null)
        {
            return default;
        }

        foreach (var child in ReadBoxes(data, mvex.Value.ContentStart, mvex.Value.End))
        {
            if (child.Type != "trex")
            {
                continue;
            }
            // Within the trex content, track_ID sits at +4, the default sample description index
            // at +8, the default duration at +12 and the default size at +16.
            var p = child.ContentStart;
            if (ReadU32(data, p + 4) == trackId)
            {
                return new TrexDefaults(ReadU32(data, p + 12), ReadU32(data, p + 16));
            }
        }

        return default;
    }

    /// <summary>
    /// Offset indexes the input buffer; Duration is in the media timescale.
    /// </summary>
    private readonly record struct Sample(int Offset, uint Size, uint Duration);

    private static List<Sample> CollectSamples(
        byte[] data, List<Box> topBoxes, uint trackId, TrexDefaults trex, out int droppedTail)
    {
        var samples = new List<Sample>();
        droppedTail = 0;
        // Visits moofs in file order and stops at the first one whose run overruns the buffer.
        // Samples that run had already added stay in the list, and later moofs are not read.
        foreach (var moof in topBoxes)
        {
            if (moof.Type != "moof")
            {
                continue;
            }
            if (ParseMoof(data, moof, trackId, trex, samples))
            {
                // run 撞 EOF(末尾截斷的殘檔):捨棄該片段的尾巴
                droppedTail = 1;
                break;
            }
        }
        return samples;
    }

    /// <summary>回傳 true = 此 moof 中的 run 撞到檔案結尾(截斷)。</summary>
    private static bool ParseMoof(byte[] data, Box moof, uint trackId, TrexDefaults trex, List<Sample> samples)
    {
        // Each traf whose tfhd matches the track contributes all of its trun boxes in order; trafs
        // for other tracks are skipped.
        foreach (var traf in ReadBoxes(data, moof.ContentStart, moof.End))
        {
            if (traf.Type != "traf")
            {
                continue;
            }

            var trafChildren = ReadBoxes(data, traf.ContentStart, traf.End);
            var tfhd = FindBox(trafChildren, "tfhd");
            if (tfhd is null || !TryParseTfhd(data, tfhd.Value, moof.Start, trex,
                    out var tfhdTrackId, out var baseOffset, out var defaultDuration, out var defaultSize))
            {
                continue;
            }
            if (tfhdTrackId != trackId)
            {
                continue;
            }

            foreach (var trun in trafChildren)
            {
                if (trun.Type != "trun")
                {
                    continue;
                }
                if (!AppendTrunSamples(data, trun, baseOffset, defaultDuration, defaultSize, samples))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static bool TryParseTfhd(
        byte[] data, Box tfhd, int moofStart, TrexDefaults trex,
        out uint trackId, out long baseOffset, out uint defaultDuration, out uint defaultSize)
    {
        // tfhd flags select optional fields in a fixed order: 0x1 base offset (64-bit), 0x2 sample
        // description index, 0x8 default duration, 0x10 default size. Example: with flags 0x18 the
        // duration is read at p+8 and the size at p+12, and the base is moofStart.
        var p = tfhd.ContentStart;
        var flags = ReadU24(data, p + 1);
        trackId = ReadU32(data, p + 4);
        var offset = p + 8;

        if ((flags & 1u) != 0)
        {
            baseOffset = (long)ReadU64(data, offset);
            offset += 8;
        }
        else
        {
            // Without an explicit base, data offsets count from the first byte of the enclosing
            // moof.
            baseOffset = moofStart;
        }

        if ((flags & 2u) != 0)
        {
            offset += 4;
        }

        // Values absent from tfhd fall back to the trex defaults.
        defaultDuration = trex.DefaultDuration;
        if ((flags & 8u) != 0)
        {
            defaultDuration = ReadU32(data, offset);
            offset += 4;
        }

        defaultSize = trex.DefaultSize;
        if ((flags & 16u) != 0)
        {
            defaultSize = ReadU32(data, offset);
        }

        return true;
    }

    /// <summary>回傳 false = 本 run 撞到檔案結尾(截斷),由呼叫端停止並捨棄受影響的尾段。</summary>
    private static bool AppendTrunSamples(
        byte[] data, Box trun, long baseOffset, uint defaultDuration, uint defaultSize, List<Sample> samples)
    {
        var p = trun.ContentStart;
        // trun flags: 0x1 adds a signed data offset and 0x4 adds first_sample_flags. Per sample,
        // 0x100 adds a duration, 0x200 a size, 0x400 flags and 0x800 a composition offset, 4 bytes
        // each, in that order.
        var flags = ReadU24(data, p + 1);
        var sampleCount = ReadU32(data, p + 4);
        var offset = p + 8;

        long dataPos;
        if ((flags & 1u) != 0)
        {
            // The data offset is signed, so the uint is reinterpreted as int before it is added to
            // the base.
            var dataOffset = unchecked((int)ReadU32(data, offset));
            dataPos = baseOffset + dataOffset;
            offset += 4;
        }
        else
        {
            dataPos = baseOffset;
        }

        if ((flags & 4u) != 0)
        {
            offset += 4;
        }

        var hasDuration = (flags & 0x100) != 0;
        var hasSize = (flags & 0x200) != 0;
        var hasFlags = (flags & 0x400) != 0;
        var hasCto = (flags & 0x800) != 0;

        // Samples in a run are contiguous. Example: dataPos 1000 with sizes 200 and 300 gives
        // offsets 1000 and 1200 and leaves dataPos at 1500.
        for (uint i = 0; i < sampleCount; i++)
        {
            var duration = defaultDuration;
            if (hasDuration)
            {
                duration = ReadU32(data, offset);
                offset += 4;
            }

            var size = defaultSize;
            if (hasSize)
            {
                size = ReadU32(data, offset);
                offset += 4;
            }

            if (hasFlags)
            {
                offset += 4;
            }
            if (hasCto)
            {
                offset += 4;
            }

            // A sample reaching past the buffer signals truncation; samples already added from
            // this run are kept.
            if (dataPos < 0 || dataPos + size > data.Length)
            {
                return false;
            }

            samples.Add(new Sample((int)dataPos, size, duration));
            dataPos += size;
        }

        return true;
    }

    // ── 扁平 MP4 寫出 ─────────────────────────────────────────────

    private static byte[] BuildFtyp()
    {
        // ftyp content is the major brand, a 4-byte minor version, then the compatible brands.
        var brand = new List<byte>();
        brand.AddRange("isom"u8.ToArray());
        WriteU32(brand, 0x200);
        brand.AddRange("isom"u8.ToArray());
        brand.AddRange("iso2"u8.ToArray());
        brand.AddRange("mp41"u8.ToArray());
        return MakeBox("ftyp", brand.ToArray());
    }

    private static byte[] BuildMoov(TrackInfo track, List<Sample> samples, ulong totalDuration, ulong chunkOffset, bool forceCo64 = false)
    {
        // moov holds mvhd and then one trak. chunkOffset is where the single chunk starts in the
        // output, and forceCo64 picks a 64-bit offset table.
        var mvhd = BuildMvhd(track.Timescale, totalDuration);
        var trak = BuildTrak(track, samples, totalDuration, chunkOffset, forceCo64);
        var content = new List<byte>();
        content.AddRange(mvhd);
        content.AddRange(trak);
        return MakeBox("moov", content.ToArray());
    }

    /// <summary>
    /// Version 0 mvhd. It writes zero times, the timescale and duration, rate 1.0 in 16.16, volume
    /// 1.0 in 8.8, an identity matrix and six zero pre_defined words. next_track_ID is 2 because
    /// the only track is 1. The uint cast keeps only the low 32 bits of duration.
    /// </summary>
    private static byte[] BuildMvhd(uint timescale, ulong duration)
    {
        var c = new List<byte>();
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, timescale);
        WriteU32(c, (uint)duration);
        WriteU32(c, 0x00010000);
        WriteU16(c, 0x0100);
        WriteU16(c, 0);
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteMatrix(c);
        for (var i = 0; i < 6; i++)
        {
            WriteU32(c, 0);
        }
        WriteU32(c, 2);
        return MakeBox("mvhd", c.ToArray());
    }

    private static byte[] BuildTrak(TrackInfo track, List<Sample> samples, ulong totalDuration, ulong chunkOffset, bool forceCo64)
    {
        var c = new List<byte>();
        c.AddRange(BuildTkhd(totalDuration));
        // The source edts is copied unchanged between tkhd and mdia.
        if (track.EdtsBytes is not null)
        {
            c.AddRange(track.EdtsBytes);
        }
        c.AddRange(BuildMdia(track, samples, totalDuration, chunkOffset, forceCo64));
        return MakeBox("trak", c.ToArray());
    }

    /// <summary>
    /// Always writes track_ID 1, whatever the source id was. mvhd uses the media timescale, so the
    /// same duration value fits mvhd, tkhd and mdhd.
    /// </summary>
    private static byte[] BuildTkhd(ulong duration)
    {
        var c = new List<byte>();
        // version 0, flags: enabled | in movie | in preview
        WriteU32(c, 0x00000007);
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, 1);
        WriteU32(c, 0);
        WriteU32(c, (uint)duration);
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU16(c, 0);
        WriteU16(c, 0);
        WriteU16(c, 0x0100);
        WriteU16(c, 0);
        WriteMatrix(c);
        WriteU32(c, 0);
        WriteU32(c, 0);
        return MakeBox("tkhd", c.ToArray());
    }

    private static byte[] BuildMdia(TrackInfo track, List<Sample> samples, ulong totalDuration, ulong chunkOffset, bool forceCo64)
    {
        var c = new List<byte>();
        c.AddRange(BuildMdhd(track.Timescale, totalDuration));
        c.AddRange(BuildSoundHdlr());
        c.AddRange(BuildMinf(track, samples, chunkOffset, forceCo64));
        return MakeBox("mdia", c.ToArray());
    }

    private static byte[] BuildMdhd(uint timescale, ulong duration)
    {
        var c = new List<byte>();
        // Version 0 with zero creation and modification times.
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, timescale);
        WriteU32(c, (uint)duration);
        WriteU16(c, 0x55C4); // und
        WriteU16(c, 0);
        return MakeBox("mdhd", c.ToArray());
    }

    /// <summary>
    /// Writes pre_defined 0, handler type soun, three reserved words, then a null-terminated name.
    /// </summary>
    private static byte[] BuildSoundHdlr()
    {
        var c = new List<byte>();
        WriteU32(c, 0);
        WriteU32(c, 0);
        c.AddRange("soun"u8.ToArray());
        WriteU32(c, 0);
        WriteU32(c, 0);
        WriteU32(c, 0);
        c.AddRange("SoundHandler"u8.ToArray());
        c.Add(0);
        return MakeBox("hdlr", c.ToArray());
    }

    private static byte[] BuildMinf(TrackInfo track, List<Sample> samples, ulong chunkOffset, bool forceCo64)
    {
        var c = new List<byte>();
        c.AddRange(BuildSmhd());
        c.AddRange(BuildDinf());
        c.AddRange(BuildStbl(track, samples, chunkOffset, forceCo64));
        return MakeBox("minf", c.ToArray());
    }

    private static byte[] BuildSmhd()
    {
        // Writes version/flags, then balance 0 (centre) and a reserved field.
        var c = new List<byte>();
        WriteU32(c, 0);
        WriteU16(c, 0);
        WriteU16(c, 0);
        return MakeBox("smhd", c.ToArray());
    }

    private static byte[] BuildDinf()
    {
        var url = new List<byte>();
        // flags = self contained
        WriteU32(url, 1);
        // A single url entry in dref tells readers the sample data is in this same file.
        var urlBox = MakeBox("url ", url.ToArray());
        var dref = new List<byte>();
        WriteU32(dref, 0);
        WriteU32(dref, 1);
        dref.AddRange(urlBox);
        return MakeBox("dinf", MakeBox("dref", dref.ToArray()));
    }

    /// <summary>
    /// The source stsd is reused so codec configuration survives; the other tables are rebuilt from
    /// samples. All samples sit in one chunk, so stsc and stco each have one entry.
    /// </summary>
    private static byte[] BuildStbl(TrackInfo track, List<Sample> samples, ulong chunkOffset, bool forceCo64)
    {
        var c = new List<byte>();
        c.AddRange(track.StsdBytes);
        c.AddRange(BuildStts(samples));
        c.AddRange(BuildStsc(samples.Count));
        c.AddRange(BuildStsz(samples));
        c.AddRange(BuildStco(chunkOffset, forceCo64));
        return MakeBox("stbl", c.ToArray());
    }

    private static byte[] BuildStts(List<Sample> samples)
    {
        // Run-length encodes consecutive equal durations. Example: durations 1024, 1024, 1024, 960
        // give entries (3,1024) and (1,960).
        var entries = new List<(uint count, uint delta)>();
        foreach (var sample in samples)
        {
            if (entries.Count > 0 && entries[^1].delta == sample.Duration)
            {
                entries[^1] = (entries[^1].count + 1, sample.Duration);
            }
            else
            {
                entries.Add((1, sample.Duration));
            }
        }

        var c = new List<byte>();
        WriteU32(c, 0);
        WriteU32(c, (uint)entries.Count);
        foreach (var (count, delta) in entries)
        {
            WriteU32(c, count);
            WriteU32(c, delta);
        }
        return MakeBox("stts", c.ToArray());
    }

    private static byte[] BuildStsc(int sampleCount)
    {
        var c = new List<byte>();
        WriteU32(c, 0);
        // Writes one entry: first_chunk 1, samples_per_chunk equal to sampleCount, and description
        // index 1.
        WriteU32(c, 1);
        WriteU32(c, 1);
        WriteU32(c, (uint)sampleCount);
        WriteU32(c, 1);
        return MakeBox("stsc", c.ToArray());
    }

    private static byte[] BuildStsz(List<Sample> samples)
    {
        var c = new List<byte>();
        WriteU32(c, 0);
        // sample_size 0 means each sample's size is listed explicitly after the count.
        WriteU32(c, 0);
        WriteU32(c, (uint)samples.Count);
        foreach (var sample in samples)
        {
            WriteU32(c, sample.Size);
        }
        return MakeBox("stsz", c.ToArray());
    }

    private static byte[] BuildStco(ulong chunkOffset, bool forceCo64)
    {
        // co64 stores the offset in 64 bits; stco's uint cast keeps only the low 32 bits.
        if (forceCo64)
        {
            var c64 = new List<byte>();
            WriteU32(c64, 0);
            WriteU32(c64, 1);
            WriteU64(c64, chunkOffset);
            return MakeBox("co64", c64.ToArray());
        }

        var c = new List<byte>();
        WriteU32(c, 0);
        WriteU32(c, 1);
        WriteU32(c, (uint)chunkOffset);
        return MakeBox("stco", c.ToArray());
    }

    /// <summary>
    /// Always writes a compact 8-byte header whose size includes the header. type must be four
    /// characters, each narrowed to one byte. Example: 12 bytes of content give a 20-byte box.
    /// </summary>
    private static byte[] MakeBox(string type, byte[] content)
    {
        var box = new byte[8 + content.Length];
        WriteU32(box, 0, (uint)box.Length);
        box[4] = (byte)type[0];
        box[5] = (byte)type[1];
        box[6] = (byte)type[2];
        box[7] = (byte)type[3];
        content.CopyTo(box, 8);
        return box;
    }

    /// <summary>
    /// Identity transform: 1.0 in 16.16 for a and d, and 1.0 in 2.30 for w.
    /// </summary>
    private static void WriteMatrix(List<byte> buffer)
    {
        WriteU32(buffer, 0x00010000);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0x00010000);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0);
        WriteU32(buffer, 0x40000000);
    }

    // ── 二進位工具 ────────────────────────────────────────────────

    private static uint ReadU24(byte[] data, int offset) =>
        (uint)data[offset] << 16 | (uint)data[offset + 1] << 8 | data[offset + 2];

    /// <summary>
    /// Reads big-endian, as MP4 requires, without bounds checks, so a short buffer throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static uint ReadU32(byte[] data, int offset) =>
        (uint)data[offset] << 24 | (uint)data[offset + 1] << 16 | (uint)data[offset + 2] << 8 | data[offset + 3];

    /// <summary>
    /// Shifts in the most significant byte first.
    /// </summary>
    private static ulong ReadU64(byte[] data, int offset)
    {
        ulong value = 0;
        for (var i = 0; i < 8; i++)
        {
            value = value << 8 | data[offset + i];
        }
        return value;
    }

    private static void WriteU32(byte[] buffer, int offset, uint value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    private static void WriteU16(List<byte> buffer, ushort value)
    {
        buffer.Add((byte)(value >> 8));
        buffer.Add((byte)value);
    }

    private static void WriteU32(List<byte> buffer, uint value)
    {
        buffer.Add((byte)(value >> 24));
        buffer.Add((byte)(value >> 16));
        buffer.Add((byte)(value >> 8));
        buffer.Add((byte)value);
    }

    /// <summary>
    /// Writes the most significant byte first, matching ReadU64.
    /// </summary>
    private static void WriteU64(List<byte> buffer, ulong value)
    {
        for (var shift = 56; shift >= 0; shift -= 8)
        {
            buffer.Add((byte)(value >> shift));
        }
    }
}
