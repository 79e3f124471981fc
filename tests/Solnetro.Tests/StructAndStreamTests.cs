/*
 * Checks converting structs to bytes and back, and reading structs from streams. It covers short
 * and byte-by-byte reads and the stream position helpers. It also tests duplicate-free array
 * concatenation, hex digit values and byte order swapping.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace Solnetro.Tests;

public class StructAndStreamTests
{
    /// <summary>
    /// Pack = 1 removes padding, so the struct takes 2 + 4 + 1 = 7 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct Header
    {
        public ushort Id;
        public int Length;
        public byte Flag;
    }

    [Fact]
    public void StructGoesToBytesAndThroughAStreamAndBack()
    {
        var header = new Header { Id = 0x0102, Length = -5, Flag = 7 };

        var bytes = Serializing.Serialize(header);
        // On a little-endian machine Id 0x0102 gives 02 01, and -5 in two's complement gives FB FF
        // FF FF.
        Assert.Equal(new byte[] { 2, 1, 0xFB, 0xFF, 0xFF, 0xFF, 7 }, bytes);
        Assert.Equal(header, bytes.GetStructure<Header>());
        Assert.Equal(header, Serializing.Deserialize<Header>(bytes));

        using var stream = new MemoryStream();
        stream.WriteStruct(header);
        stream.WriteStruct(new Header { Id = 9 });
        // Both structs were written, so the position returns to the start before reading them.
        stream.Rewind();
        Assert.Equal(header, stream.ReadStruct<Header>());
        Assert.Equal(9, stream.ReadStruct<Header>().Id);
    }

    // Hands out one byte per read, as a network or pipe stream may.
    private sealed class TrickleStream(byte[] data) : MemoryStream(data)
    {
        /// <summary>
        /// Each read returns at most one byte, so a reader must loop to fill a struct.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
        public override int Read(Span<byte> buffer) => base.Read(buffer[..Math.Min(buffer.Length, 1)]);
    }

    [Fact]
    public void TooFewBytesAreRefusedAndShortReadsAreCompleted()
    {
        // Six bytes are one short of the seven the struct needs.
        Assert.Throws<ArgumentOutOfRangeException>(() => new byte[6].GetStructure<Header>());

        // A stream that ends early gives no half-filled struct.
        using var stream = new MemoryStream(new byte[] { 2, 1, 5 });
        // Only 3 of 7 bytes exist, so the result is default rather than partly filled.
        Assert.Equal(default, stream.ReadStruct<Header>());

        var header = new Header { Id = 0x0102, Length = -5, Flag = 7 };
        using var trickle = new TrickleStream(Serializing.Serialize(header));
        // Seven one-byte reads must be combined into the full struct.
        Assert.Equal(header, trickle.ReadStruct<Header>());
    }

    [Fact]
    public void StreamPositionHelpers()
    {
        using var stream = new MemoryStream(new byte[10]);
        stream.Position = 4;

        // Remain is Length minus Position: 10 - 4 = 6.
        Assert.Equal(6, stream.Remain());
        // Rewind returns the position it left, here 4.
        Assert.Equal(4, stream.Rewind());
        Assert.Equal(0, stream.Position);

        stream.Position = 3;
        // Reset empties the stream as well as moving to its start.
        stream.Reset();
        Assert.Equal(0, stream.Length);
        Assert.Equal(0, stream.Position);
    }

    [Fact]
    public void SafeConcatJoinsWithoutDuplicates()
    {
        // Duplicates within and across both arrays are dropped, keeping first-seen order.
        Assert.Equal(new[] { 1, 2, 3 }, ArrayEx.SafeConcat(new[] { 1, 2, 2 }, new[] { 3, 2 }));

        // With one side null the other comes back as it is, its own duplicates included.
        var y = new[] { 4, 4 };
        // Same checks that the very array comes back, not a copy.
        Assert.Same(y, ArrayEx.SafeConcat(null, y));
        Assert.Same(y, ArrayEx.SafeConcat(y, null));
        Assert.Null(ArrayEx.SafeConcat<int>(null, null));
    }

    [Fact]
    public void HexDigitsGiveTheirValueAndOthersMinusOne()
    {
        Assert.Equal(0, '0'.ToNibble());
        Assert.Equal(9, '9'.ToNibble());
        Assert.Equal(10, 'a'.ToNibble());
        Assert.Equal(15, 'F'.ToNibble());
        // These characters sit just outside the digit and letter ranges, plus one non-ASCII
        // letter.
        foreach (var c in "gG:@/`\u00C1")
            Assert.Equal(-1, c.ToNibble());
    }

    [Fact]
    public void ChangeEndianesSwapsTheByteOrder()
    {
        Assert.Equal(0x0807060504030201UL, EndianConverter.ChangeEndianes(0x0102030405060708UL));
        Assert.Equal(0x78563412U, EndianConverter.ChangeEndianes(0x12345678U));
        Assert.Equal((ushort)0x0201, EndianConverter.ChangeEndianes((ushort)0x0102));
        // 1 is 0x00000001, which swapped becomes 0x01000000 = 16777216.
        Assert.Equal(16777216, EndianConverter.ChangeEndianes(1));
        // All four bytes are 0xFF, so swapping changes nothing.
        Assert.Equal(-1, EndianConverter.ChangeEndianes(-1));
        Assert.Equal(0x1234L, EndianConverter.ChangeEndianes(EndianConverter.ChangeEndianes(0x1234L)));
        Assert.Equal((short)0x0100, EndianConverter.ChangeEndianes((short)1));
    }
}
