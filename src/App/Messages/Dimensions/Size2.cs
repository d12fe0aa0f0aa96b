/*
 * Stores a width and a height and encodes both as varints, width under tag 8 and height under tag
 * 16, always in that order. GetSerializedSize caches its count until a setter clears it. MergeFrom
 * reads fields until the given byte count is used up, overwriting whichever of the two it finds.
 */
using System.IO;
using System.Linq;
namespace App.Messages.Dimensions
{
    public class Size2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 stands for not yet computed, and both setters reset it.
        /// </summary>
        private int cachedSize;
        private int width;
        private int height;

        public int GetWidth()
        {
            return width;
        }

        public void SetWidth(int value)
        {
            width = value;
            cachedSize = 0;
        }

        public int GetHeight()
        {
            return height;
        }

        public void SetHeight(int value)
        {
            height = value;
            cachedSize = 0;
        }

        public Size2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Size2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Tags 8 and 16 are fields 1 and 2 with wire type 0. For width 3 and height 5,
                // each of the four varints is one byte, giving a total of 4.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetWidth());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetHeight());
            }
            return cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetWidth());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, GetHeight());
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Each read subtracts the bytes it consumed from length. A field present twice keeps the
        /// last value, and an absent field keeps its current value, so merging into a filled object
        /// changes only the fields found.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The field number is tag >> 3, so 16 >> 3 = 2 selects height.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out width);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out height);
                        break;
                }
            }
        }
    }
}
