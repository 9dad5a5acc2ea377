using System;
using System.IO;

namespace Pelbenor.ai.Core.Audio
{
    /// Inspects the leading bytes of an audio file to identify its actual container,
    /// regardless of the (possibly misleading) file extension on disk.
    public static class AudioContainerSniffer
    {
        /// File extensions that belong to the ISO base media container family.
        private static readonly string[] IsoBaseMediaExtensions = { ".mp4", ".m4a", ".m4b", ".m4v", ".mov" };

        /// Bytes needed to read the longest header signature we recognise.
        private const int HeaderProbeLength = 16;

        /// ID3v2 tag header length in bytes ("ID3" + 2 version + 1 flags + 4 size).
        private const int Id3HeaderLength = 10;

        /// Number of bytes scanned after the ID3 tag when looking for the first MPEG frame sync.
        private const int FrameScanLength = 4096;

        /// First eight bytes of the ASF header object GUID (30 26 B2 75 8E 66 CF 11 A6 D9 00 AA 00 62 CE 6C).
        private static readonly byte[] AsfHeaderGuidPrefix =
        {
            0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11
        };

        /// Returns the actual container extension (e.g. ".m4a", ".wav") or null when it cannot be identified.
        public static string DetectContainerExtension(string path)
        {
            // A file that is missing, unreadable or shorter than the 16-byte probe yields null
            // rather than throwing.
            byte[] header = TryReadHeader(path);
            return header == null ? null : MapHeaderToExtension(header, path);
        }

        /// Returns the detected container extension, or the path's current extension when detection has no opinion.
        public static string ResolveExtension(string path)
        {
            // A null or empty path returns an empty string, not null, so callers can concatenate
            // the result without checking.
            if (string.IsNullOrEmpty(path)) return string.Empty;
            string fromName = Path.GetExtension(path);
            string detected = DetectContainerExtension(path);
            // With no detected container, the name's own extension is kept, even when that is
            // empty.
            if (string.IsNullOrEmpty(detected)) return fromName;
            // On a case-insensitive match the name's casing is kept, so ".M4A" on disk stays
            // ".M4A".
            if (string.Equals(detected, fromName, StringComparison.OrdinalIgnoreCase)) return fromName;
            return detected;
        }

        /// <summary>
        /// Order matters: fixed signatures are tested before the ID3 and bare frame-sync checks,
        /// because a first byte of 0xFF is a much looser match. ISO media puts "ftyp" at offset 4,
        /// after the box size.
        /// </summary>
        private static string MapHeaderToExtension(byte[] header, string path)
        {
            // ISO base media container: keep a family extension from the name, otherwise report .m4a.
            if (HasAscii(header, 4, "ftyp"))
            {
                string fromName = Path.GetExtension(path);
                // Any family extension already on the name is trusted and lowercased, because
                // "ftyp" alone does not separate audio from video.
                if (IsoBaseMediaExtensions.Contains(fromName, StringComparer.OrdinalIgnoreCase))
                    return fromName.ToLowerInvariant();
                return ".m4a";
            }

            // RIFF alone is not enough: "WAVE" at offset 8 separates WAV from other RIFF payloads.
            if (HasAscii(header, 0, "RIFF") && HasAscii(header, 8, "WAVE")) return ".wav";

            if (HasPrefix(header, AsfHeaderGuidPrefix)) return ".wma";

            if (HasAscii(header, 0, "fLaC")) return ".flac";

            if (HasAscii(header, 0, "OggS")) return ".ogg";

            // ID3v2 tags precede MP3 or ADTS AAC audio.
            if (HasAscii(header, 0, "ID3")) return ResolveId3TaggedExtension(path, header);

            // Untagged ADTS AAC or MPEG audio frame
            return ClassifyFrame(header[0], header[1], header[2]);
        }

        /// Identifies the audio behind an ID3v2 tag by locating its first frame sync.
        private static string ResolveId3TaggedExtension(string path, byte[] header)
        {
            // A malformed tag length gives up on scanning and assumes MP3.
            int tagLength = GetId3TagLength(header);
            if (tagLength <= 0) return ".mp3";

            string frameExtension = TryFindFrameKind(path, tagLength);
            return frameExtension ?? ".mp3";
        }

        /// ID3v2 tag size is syncsafe (7 bits per byte); a trailing footer adds another header's worth.
        private static int GetId3TagLength(byte[] header)
        {
            // Needs the full 10-byte header; the 16-byte probe always supplies it.
            if (header.Length < Id3HeaderLength) return -1;

            for (int i = 6; i <= 9; i++)
            {
                // A set high bit means the size bytes are not syncsafe, so the length cannot be
                // trusted.
                if ((header[i] & 0x80) != 0) return -1;
            }

            // Example: size bytes 00 00 02 01 give 2<<7 | 1 = 257, so the tag spans 267 bytes, or
            // 277 with the footer flag. The maximum, 2^28 - 1, fits in an int.
            int size = (header[6] << 21) | (header[7] << 14) | (header[8] << 7) | header[9];
            bool hasFooter = (header[5] & 0x10) != 0;
            return Id3HeaderLength + size + (hasFooter ? Id3HeaderLength : 0);
        }

        /// Reads the bytes right after the ID3 tag and looks for an audio frame sync.
        private static string TryFindFrameKind(string path, int startOffset)
        {
            try
            {
                // FileShare.ReadWrite lets the probe open a file that another process still has
                // open for writing.
                using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // A tag claiming to run past the end of the file finds no frame.
                if (startOffset >= stream.Length) return null;

                stream.Seek(startOffset, SeekOrigin.Begin);
                var window = new byte[FrameScanLength];
                // Short files are fine: only the bytes actually read are scanned.
                int read = stream.ReadAtLeast(window, window.Length, throwOnEndOfStream: false);
                if (read < 3) return null;

                // i + 2 < read keeps all three bytes of a candidate inside the data read; the
                // first match wins.
                for (int i = 0; i + 2 < read; i++)
                {
                    string kind = ClassifyFrame(window[i], window[i + 1], window[i + 2]);
                    if (kind != null) return kind;
                }
            }
            catch
            {
                // Frame scanning is best-effort; the caller defaults to .mp3.
            }

            return null;
        }

        private static string ClassifyFrame(byte b0, byte b1, byte b2)
        {
            // Both ADTS and MPEG audio syncs start with a full 0xFF byte.
            if (b0 != 0xFF) return null;
            if (IsAdtsFrame(b1, b2)) return ".aac";
            if (IsMpegAudioFrame(b1, b2)) return ".mp3";
            return null;
        }

        /// Accepts MPEG-2 and MPEG-4 ADTS frames with a valid sampling-frequency index.
        private static bool IsAdtsFrame(byte b1, byte b2)
        {
            if ((b1 & 0xF0) != 0xF0) return false;   // 12-bit syncword is 0xFFF
            if ((b1 & 0x06) != 0) return false;      // Layer is always '00'
            return ((b2 & 0x3C) >> 2) <= 12;         // sampling-frequency indices 13..15 are reserved
        }

        /// Rejects reserved MPEG frame versions/layers and reserved bitrate/sample-rate indices before trusting a sync.
        private static bool IsMpegAudioFrame(byte b1, byte b2)
        {
            if ((b1 & 0xE0) != 0xE0) return false;   // 11-bit frame-sync must be all ones
            if ((b1 & 0x18) == 0x08) return false;   // MPEG version ID '01' is reserved
            if ((b1 & 0x06) == 0x00) return false;   // Layer '00' is reserved
            if ((b2 & 0xF0) == 0xF0) return false;   // Bitrate index '1111' is reserved
            if ((b2 & 0x0C) == 0x0C) return false;   // Sample-rate index '11' is reserved
            return true;
        }

        /// <summary>
        /// Files under 16 bytes return null even when a 4-byte signature would fit, so every later
        /// check can index the header freely.
        /// </summary>
        private static byte[] TryReadHeader(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;

                using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var header = new byte[HeaderProbeLength];
                int read = stream.ReadAtLeast(header, HeaderProbeLength, throwOnEndOfStream: false);
                if (read < HeaderProbeLength) return null;
                return header;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Compares raw bytes with chars, so only ASCII signatures match. A signature running past
        /// the buffer returns false.
        /// </summary>
        private static bool HasAscii(byte[] buffer, int offset, string ascii)
        {
            if (offset + ascii.Length > buffer.Length) return false;
            for (int i = 0; i < ascii.Length; i++)
            {
                if (buffer[offset + i] != ascii[i]) return false;
            }

            return true;
        }

        private static bool HasPrefix(byte[] buffer, byte[] prefix)
        {
            if (prefix.Length > buffer.Length) return false;
            for (int i = 0; i < prefix.Length; i++)
            {
                if (buffer[i] != prefix[i]) return false;
            }

            return true;
        }
    }
}
