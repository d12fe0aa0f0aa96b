/*
 * Stores a two-dimensional integer position as varint fields 1 (x) and 2 (y) and converts it to
 * and from bytes. Both fields are always written, even when zero. Each setter clears cachedSize,
 * so CalculateSize recomputes on its next call.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Player.Position {
    public class Position3 : App.Protocol.MessageBase {
        private int cachedSize;

        private int x;

        public int GetX() {
            return this.x;
        }

        public void SetX(int a) {
            this.x = a;
            this.cachedSize = 0;
        }

        private int y;

        public int GetY() {
            return this.y;
        }

        public void SetY(int a) {
            this.y = a;
            this.cachedSize = 0;
        }

        public Position3() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Position3(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.Deserialize(a);
        }

        /// <summary>
        /// Example with base-128 varints: x 1 and y 2 give four one-byte varints, 4 bytes in all.
        /// If x is 200, it takes two bytes, for 5 in all. The two tags alone take bytes, so the
        /// total is not zero and the cache is reused after the first call.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetX());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetY());
            }
            return cachedSize;
        }

        public byte[] ToBytes() {
            MemoryStream stream = new MemoryStream();
            BinaryWriter b = new BinaryWriter(stream);
            this.Serialize(b);
            return stream.ToArray();
        }

        public void Serialize(BinaryWriter a) {
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, GetX());
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, this.GetY());
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        /// <summary>
        /// Values go straight into x and y; the setters, and their cache reset, are not used here.
        /// </summary>
        public void Deserialize(BinaryReader a, int b) {
            while (b > 0) {
                int c;
                // Each loop step reads a tag and then its value; b falls by the bytes consumed
                // until the message length is used up.
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.x);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.y);
                            break;
                        }
                }
            }
        }
    }
}
