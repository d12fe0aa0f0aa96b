using System;
using System.IO;

namespace ah
{
    /// <summary>
    /// The decoder ResourceManager's .xbdl unpacking calls (unused by the rest of the program).
    /// It reads the five-byte LZMA properties header; the decoding itself is not part of this
    /// code, so a decode request fails with NotSupportedException.
    /// </summary>
    public class LzmaDecoder
    {
        private int literalContextBits;
        private int literalPositionBits;
        private int positionBits;
        private uint dictionarySize;

        /// <summary>Reads the properties header: lc/lp/pb in one byte, then the dictionary size.</summary>
        public void __n57803abdf1bb394f46ebb479(byte[] properties)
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
        }

        /// <summary>Would decode inSize bytes of input into outSize bytes of output.</summary>
        public void __n22340366f324da695d7e52f7(Stream input, Stream output, long inSize, long outSize, object progress)
        {
            throw new NotSupportedException("LZMA decoding is not available");
        }

        /// <summary>
        /// The stepwise form of the decode: would yield the number of bytes decoded so far after
        /// each step.
        /// </summary>
        public System.Collections.Generic.IEnumerator<ulong> ffe(Stream input, Stream output, long inSize, long outSize, object progress)
        {
            throw new NotSupportedException("LZMA decoding is not available");
        }
    }
}
