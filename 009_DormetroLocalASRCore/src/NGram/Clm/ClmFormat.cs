/*
 * Defines the .clm binary layout constants and the primitives that both the converter and the
 * loader use to move that layout through a stream. Scalar header fields go through
 * BinaryPrimitives, so their byte order is fixed. Bulk arrays are reinterpreted as raw bytes with
 * MemoryMarshal and moved in a single read or write. The Pack helpers put each 16-bit id in a
 * fixed slot, first token most significant, so numeric key order equals lexicographic id order.
 * For example, PackBigram(1, 2) is 0x0001_0002; sorting and binary search over packed keys depend
 * on this.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.InteropServices;

namespace Dormetro.LocalASR.Core.NGram.Clm;

/// <summary>
/// .clm 二進位 N-gram 的格式常數與共用讀寫工具。
/// <para>header 與陣列主體皆 little-endian。header 由應用層以單元件讀取寫成（確定性、平台無關）；
/// 數值陣列以 unmanaged 範圍直讀寫位元組。</para>
/// </summary>
internal static class ClmFormat
{
    /// <summary>檔頭魔數，LE 寫出即為 <c>'C','L','M','1'</c>。</summary>
    public const uint Magic = 0x314D_4C43;

    /// <summary>格式版本；讀版本不符即拒收。</summary>
    public const int Version = 1;

    /// <summary>支援的最大階數。</summary>
    public const int MaxOrder = 4;

    /// <summary>詞表數上限；id 以 <c>uint16</c> 存放。</summary>
    public const int MaxVocab = 65536;

    /// <summary>雙詞 key（兩個 <c>uint16</c> id）。</summary>
    public static uint PackBigram(int w0, int w1) => ((uint)(ushort)w0 << 16) | (ushort)w1;

    /// <summary>三詞 key（三個 <c>uint16</c> id）。</summary>
    public static ulong PackTrigram(int w0, int w1, int w2) =>
        ((ulong)(ushort)w0 << 32) | ((ulong)(ushort)w1 << 16) | (ushort)w2;

    /// <summary>四詞 key（四個 <c>uint16</c> id）。</summary>
    public static ulong PackQuadgram(int w0, int w1, int w2, int w3) =>
        ((ulong)(ushort)w0 << 48) | ((ulong)(ushort)w1 << 32) | ((ulong)(ushort)w2 << 16) | (ushort)w3;

    // ---- 小端定寬量之讀寫（恆寫固定寬度——header 各量跨平台位元相同）----

    internal static void WriteU32(Stream stream, uint value)
    {
        // A stackalloc buffer keeps each fixed-width write free of heap allocation. Every writer
        // emits exactly the width of its type.
        Span<byte> bytes = stackalloc byte[4];
        BinaryPrimitives.WriteUInt32LittleEndian(bytes, value);
        stream.Write(bytes);
    }

    internal static void WriteI32(Stream stream, int value)
    {
        Span<byte> bytes = stackalloc byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
        stream.Write(bytes);
    }

    internal static void WriteI64(Stream stream, long value)
    {
        Span<byte> bytes = stackalloc byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(bytes, value);
        stream.Write(bytes);
    }

    internal static void WriteF32(Stream stream, float value)
    {
        Span<byte> bytes = stackalloc byte[4];
        BinaryPrimitives.WriteSingleLittleEndian(bytes, value);
        stream.Write(bytes);
    }

    internal static uint ReadU32(Stream stream)
    {
        Span<byte> bytes = stackalloc byte[4];
        // ReadExactly throws EndOfStreamException on a truncated file instead of returning a
        // partial value.
        stream.ReadExactly(bytes);
        return BinaryPrimitives.ReadUInt32LittleEndian(bytes);
    }

    internal static int ReadI32(Stream stream)
    {
        Span<byte> bytes = stackalloc byte[4];
        stream.ReadExactly(bytes);
        return BinaryPrimitives.ReadInt32LittleEndian(bytes);
    }

    internal static long ReadI64(Stream stream)
    {
        Span<byte> bytes = stackalloc byte[8];
        stream.ReadExactly(bytes);
        return BinaryPrimitives.ReadInt64LittleEndian(bytes);
    }

    internal static float ReadF32(Stream stream)
    {
        Span<byte> bytes = stackalloc byte[4];
        stream.ReadExactly(bytes);
        return BinaryPrimitives.ReadSingleLittleEndian(bytes);
    }

    // ---- 數值陣列（host LE = 檔內容語義，範圍直讀寫）----

    internal static void WriteArray<T>(Stream stream, T[] array) where T : unmanaged =>
        stream.Write(MemoryMarshal.AsBytes(array.AsSpan()));

    /// <summary>
    /// Allocates count elements and fills their bytes straight from the stream, count times the
    /// element size in total. A count of 0 yields an empty array and reads nothing.
    /// </summary>
    internal static T[] ReadArray<T>(Stream stream, int count) where T : unmanaged
    {
        var array = new T[count];
        stream.ReadExactly(MemoryMarshal.AsBytes(array.AsSpan()));
        return array;
    }
}
