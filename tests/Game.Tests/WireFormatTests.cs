using System.IO;
using Encoding;
using Xunit;

namespace Game.Tests
{
    public class WireFormatTests
    {
        // Job "Wire protocol": varints (a negative int as 10 bytes) and length-prefixed UTF-8 strings read back as written.
        [Fact]
        public void VarintsAndStringsRoundTrip()
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            WireFormat.WriteVarint32(bw, 300);
            WireFormat.WriteVarint32(bw, -5);
            WireFormat.WriteString(bw, "hello");
            bw.Flush();
            Assert.Equal(2 + 10 + 6, ms.Length);

            ms.Position = 0;
            var br = new BinaryReader(ms);
            Assert.Equal(2, WireFormat.ReadVarint32(br, out int a));
            Assert.Equal(300, a);
            Assert.Equal(10, WireFormat.ReadVarint32(br, out int b));
            Assert.Equal(-5, b);
            WireFormat.ReadString(br, out string s);
            Assert.Equal("hello", s);
        }
    }
}
