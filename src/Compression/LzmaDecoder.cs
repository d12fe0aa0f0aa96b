using System;
using System.IO;

namespace Compression
{
    /// <summary>
    /// The decoder ResourceManager's .xbdl unpacking calls (unused by the rest of the program).
    /// It reads the five-byte LZMA properties header and hands the decoding on to SharpCompress's
    /// LZMA decoder.
    /// </summary>
    public class LzmaDecoder
    {
        private int literalContextBits;
        private int literalPositionBits;
        private int positionBits;
        private uint dictionarySize;
        private byte[] properties;

        /// <summary>Reads the properties header: lc/lp/pb in one byte, then the dictionary size.</summary>
        public void SetDecoderProperties(byte[] properties)
        {
            if (properties == null || properties.Length < 5)
            {
                throw new ArgumentException("LZMA properties need 5 bytes");
            }
            int d = properties[0];
            if (d >= 9 * 5 * 5)
            {
                throw new ArgumentException("invalid LZMA properties");
            }
            literalContextBits = d % 9;
            literalPositionBits = (d / 9) % 5;
            positionBits = d / 45;
            dictionarySize = BitConverter.ToUInt32(properties, 1);
            this.properties = new byte[5];
            Array.Copy(properties, this.properties, 5);
        }

        /// <summary>Decodes inSize bytes of input into outSize bytes of output.</summary>
        public void Code(Stream input, Stream output, long inSize, long outSize, object progress)
        {
            using (SharpCompress.Compressors.LZMA.Decoder decoder = new SharpCompress.Compressors.LZMA.Decoder())
            {
                decoder.SetDecoderProperties(properties);
                decoder.Code(input, output, inSize, outSize, progress as SharpCompress.Compressors.LZMA.ICodeProgress);
            }
        }

        /// <summary>
        /// The stepwise form of the decode: yields the number of bytes decoded so far after each
        /// step.
        /// </summary>
        public System.Collections.Generic.IEnumerator<ulong> ffe(Stream input, Stream output, long inSize, long outSize, object progress)
        {
            using (Stream lzma = SharpCompress.Compressors.LZMA.LzmaStream.Create(properties, input, inSize, outSize, true))
            {
                // The step is chosen: 64 KB of output.
                byte[] buffer = new byte[65536];
                ulong decoded = 0;
                int read;
                while ((read = lzma.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    decoded += (ulong)read;
                    yield return decoded;
                }
            }
        }
    }
}
