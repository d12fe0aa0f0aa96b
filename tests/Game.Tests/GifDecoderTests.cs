using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Gif.GifDecoder is internal to the game assembly; ResourceManager is its only caller, so it is
    /// reached here by reflection.
    /// </summary>
    public class GifDecoderTests
    {
        private static readonly Type Decoder = typeof(App.Settings.SettingsNode).Assembly.GetType("Gif.GifDecoder", true);

        private static readonly byte[][] Palette = { new byte[] { 255, 0, 0 }, new byte[] { 0, 255, 0 }, new byte[] { 0, 0, 255 }, new byte[] { 9, 9, 9 } };

        /// <summary>A one-frame GIF89a with a 4-colour global table, a graphic control extension and a standard LZW body.</summary>
        private static byte[] Gif(int width, int height, byte[] pixels, List<int> codes = null)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write("GIF89a".ToCharArray());
            w.Write((ushort)width);
            w.Write((ushort)height);
            w.Write(new byte[] { 0x81, 0, 0 });
            foreach (byte[] c in Palette) w.Write(c);
            w.Write(new byte[] { 0x21, 0xF9, 4, 0, 0, 0, 0, 0 });
            w.Write((byte)0x2C);
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)width); w.Write((ushort)height);
            w.Write((byte)0);
            w.Write((byte)2);
            byte[] lzw = Lzw(pixels, 2, codes);
            for (int i = 0; i < lzw.Length; i += 255)
            {
                int n = Math.Min(255, lzw.Length - i);
                w.Write((byte)n);
                w.Write(lzw, i, n);
            }
            w.Write((byte)0);
            w.Write((byte)0x3B);
            return ms.ToArray();
        }

        /// <summary>Textbook GIF LZW: clear first, codes grow a bit once the table reaches 2^bits, end code last; a full
        /// table (code 4095) is kept without a clear code. The codes sent are added to codes when given.</summary>
        private static byte[] Lzw(byte[] pixels, int minCodeSize, List<int> codes = null)
        {
            int clear = 1 << minCodeSize, bits = minCodeSize + 1, next = clear + 2;
            var table = new Dictionary<(int, byte), int>();
            var output = new List<byte>();
            int buffer = 0, count = 0;
            void Emit(int code)
            {
                codes?.Add(code);
                buffer |= code << count;
                for (count += bits; count >= 8; count -= 8, buffer >>= 8) output.Add((byte)buffer);
            }
            Emit(clear);
            int prefix = pixels[0];
            for (int i = 1; i < pixels.Length; i++)
            {
                if (table.TryGetValue((prefix, pixels[i]), out int code)) { prefix = code; continue; }
                Emit(prefix);
                if (next < 4096)
                {
                    table[(prefix, pixels[i])] = next++;
                    if (next > (1 << bits) && bits < 12) bits++;
                }
                prefix = pixels[i];
            }
            Emit(prefix);
            Emit(clear + 1);
            if (count > 0) output.Add((byte)buffer);
            return output.ToArray();
        }

        // Job "Assets: web/GIF textures" (ResourceManager loads a GIF URL into a texture): size and RGBA pixels of the first frame.
        [Fact]
        public void DecodesFirstFrameToRgba()
        {
            const int width = 24, height = 8;
            var pixels = new byte[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                // Long runs (the code-equals-next-entry case), repeats and every colour, enough codes to widen from 3 to 7 bits.
                pixels[i] = (byte)(i < 40 ? 0 : (i * 7 / 5 + i / 24) % 4);
            }
            object gif = Activator.CreateInstance(Decoder, Gif(width, height, pixels));

            Assert.Equal((ushort)width, Decoder.GetProperty("Width").GetValue(gif));
            Assert.Equal((ushort)height, Decoder.GetProperty("Height").GetValue(gif));
            var rgba = (byte[])Decoder.GetMethod("GetFramePixels").Invoke(gif, new object[] { 0 });
            Assert.Equal(width * height * 4, rgba.Length);
            for (int i = 0; i < pixels.Length; i++)
            {
                byte[] c = Palette[pixels[i]];
                Assert.True(rgba[i * 4] == c[0] && rgba[i * 4 + 1] == c[1] && rgba[i * 4 + 2] == c[2] && rgba[i * 4 + 3] == 255, "pixel " + i);
            }
        }

        // A large GIF whose LZW table fills up to code 4095 with no clear code (as encoders that keep a full table write it):
        // the pixels that code 4095 stands for come out right, like every other pixel.
        [Fact]
        public void DecodesAFullCodeTableWithoutAClearCode()
        {
            const int width = 250, height = 250;
            var pixels = new byte[width * height];
            uint seed = 12345;
            for (int i = 0; i < pixels.Length; i++)
            {
                seed = seed * 1103515245 + 12345;
                pixels[i] = (byte)((seed >> 16) % 4);
            }
            var codes = new List<int>();
            object gif = Activator.CreateInstance(Decoder, Gif(width, height, pixels, codes));
            Assert.Contains(4095, codes);

            var rgba = (byte[])Decoder.GetMethod("GetFramePixels").Invoke(gif, new object[] { 0 });
            for (int i = 0; i < pixels.Length; i++)
            {
                byte[] c = Palette[pixels[i]];
                Assert.True(rgba[i * 4] == c[0] && rgba[i * 4 + 1] == c[1] && rgba[i * 4 + 2] == c[2], "pixel " + i);
            }
        }

        // Rule: a download that is not a GIF is refused with NotSupportedException (ResourceManager catches it and keeps no texture).
        [Fact]
        public void RejectsNonGif()
        {
            var e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(Decoder, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0, 0, 0, 0 }));
            Assert.IsType<NotSupportedException>(e.InnerException);
        }
    }
}
