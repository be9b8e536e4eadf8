/*
 * Checks that StreamUtils.ReadAllBytes keeps reading across short reads without closing the
 * stream, and that ReadAllLines splits on both CRLF and LF.
 */
using System.IO;
using System.Linq;
using System.Text;
using Drarodex.Selrilia.External.If.Talbezo.Utility;
using Xunit;

public class ExternalIfTests
{
    /// <summary>A stream that hands back at most 1000 bytes per Read.</summary>
    class TrickleStream : MemoryStream
    {
        public TrickleStream(byte[] data) : base(data) { }
        /// <summary>
        /// Each Read is capped at 1000 bytes, so the 10000-byte input needs at least ten reads.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, System.Math.Min(count, 1000));
    }

    [Fact]
    public void StreamUtilsReadsShortReadsWholeAndSplitsMixedLineEnds()
    {
        byte[] data = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
        var stream = new TrickleStream(data);
        Assert.Equal(data, StreamUtils.ReadAllBytes(stream));
        // The stream is still readable, so ReadAllBytes did not dispose it.
        Assert.True(stream.CanRead);

        var text = new MemoryStream(Encoding.UTF8.GetBytes("名刺\r\nsecond\nthird"));
        Assert.Equal(new[] { "名刺", "second", "third" }, StreamUtils.ReadAllLines(text, Encoding.UTF8));
        // An empty stream gives no lines.
        Assert.Empty(StreamUtils.ReadAllLines(new MemoryStream(), Encoding.UTF8));
    }
}
