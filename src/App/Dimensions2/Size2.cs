/*
 * Encodes a width and a height as two varint fields of a protobuf-style message, and decodes them
 * back. The setters zero cachedSize so that CalculateSize recomputes lazily. Serialize emits width
 * and then height, in the same order that CalculateSize counts them, and both are written even
 * when zero.
 */
namespace App.Dimensions2
{
    using App.Protocol;
    using Encoding;
    using System.IO;

    public class Size2 : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means not computed. Any computed size is at least four
        /// bytes, so 0 is free to act as the marker.
        /// </summary>
        private int cachedSize;
        private int width;
        private int height;

        public int GetWidth()
        {
            return this.width;
        }

        public void SetWidth(int value)
        {
            this.width = value;
            this.cachedSize = 0;
        }

        public int GetHeight()
        {
            return this.height;
        }

        public void SetHeight(int value)
        {
            this.height = value;
            this.cachedSize = 0;
        }

        public Size2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Size2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tag 8 is field 1 and tag 0x10 is field 2, both with varint wire type. A width of
                // 3 and a height of 300 encode as 08 03 10 AC 02, which comes to 1 + 1 + 1 + 2 = 5
                // bytes.
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetWidth());
                this.cachedSize += WireFormat.ComputeVarint32Size(0x10);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetHeight());
            }
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            this.Serialize(writer);
            return output.ToArray();
        }

        public void Serialize(BinaryWriter writer)
        {
            // The tag bytes written here must match the ones counted in CalculateSize, or the size
            // reported for this message would disagree with its bytes.
            WireFormat.WriteVarint32(writer, 8);
            WireFormat.WriteVarint32(writer, this.GetWidth());
            WireFormat.WriteVarint32(writer, 0x10);
            WireFormat.WriteVarint32(writer, this.GetHeight());
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            while (remaining > 0)
            {
                // The number of tag bytes is taken off the budget before the value is read, so
                // remaining tracks the stream position exactly.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                // The field number picks width (1) or height (2). If a field appears twice, the
                // later value overwrites the earlier one.
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.width);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out this.height);
                        break;
                }
            }
        }
    }
}
