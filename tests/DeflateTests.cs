/*
 * Checks the stored-block encoder by inflating its output with DeflateStream and comparing the
 * result with the input.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using Xunit;

public class DeflateTests
{
    static byte[] Inflate(byte[] deflated)
    {
        using var s = new DeflateStream(new MemoryStream(deflated), CompressionMode.Decompress);
        var m = new MemoryStream();
        s.CopyTo(m);
        return m.ToArray();
    }

    [Fact]
    public void ANonFinalBlockThenAFinalOneInflateBack()
    {
        // i * 7 wraps at 256 (i = 40 gives 24), so the bytes are not a plain count.
        byte[] data = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        var input = new DeflateInput { Buffer = data, StartIndex = 0, Count = data.Length };
        var encoder = new CopyEncoder();
        var output = new OutputBuffer();
        // The first buffer has room for 100 bytes behind the header and LEN/NLEN.
        var first = new byte[105];
        output.UpdateBuffer(first);
        encoder.GetBlock(input, output, false);
        // 100 of the 300 bytes went into the non-final block, leaving 200 for the final one.
        Assert.Equal(200, input.Count);
        var second = new byte[1024];
        output.UpdateBuffer(second);
        encoder.GetBlock(input, output, true);
        Assert.Equal(0, input.Count);

        // All 105 bytes of the first buffer plus what the second received make up one stream.
        Assert.Equal(data, Inflate(first.Concat(second.Take(output.BytesWritten)).ToArray()));
    }

    [Fact]
    public void AnEmptyFinalBlockInflatesToNothing()
    {
        var output = new OutputBuffer();
        var buffer = new byte[16];
        output.UpdateBuffer(buffer);
        // With no input the final block is only its 5-byte header with length 0.
        new CopyEncoder().GetBlock(null, output, true);
        Assert.Equal(5, output.BytesWritten);
        Assert.Empty(Inflate(buffer.Take(5).ToArray()));
    }
}
