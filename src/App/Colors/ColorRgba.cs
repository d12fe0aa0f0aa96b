using System.IO;
using System.Linq;

namespace App.Colors
{
    /// <summary>
    /// Four colour channels as fields 1 to 4, always written. Each is a full int, and no range is
    /// enforced here.
    /// </summary>
    public class ColorRgba : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Each setter sets it back to zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int red;
        private int green;
        private int blue;
        private int alpha;

        public int GetRed()
        {
            return this.red;
        }

        public void SetRed(int value)
        {
            this.red = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetGreen()
        {
            return this.green;
        }

        public void SetGreen(int value)
        {
            this.green = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetBlue()
        {
            return this.blue;
        }

        public void SetBlue(int value)
        {
            this.blue = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetAlpha()
        {
            return this.alpha;
        }

        public void SetAlpha(int value)
        {
            this.alpha = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public ColorRgba()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ColorRgba(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Tags 8, 16, 24 and 32 each take 1 byte. A channel value from 0 to 127 takes 1 byte, and
        /// from 128 to 255 takes 2. So opaque white (255, 255, 255, 255) costs 4 × (1 + 2) = 12
        /// bytes, and all zeros costs 8.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetRed());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(16);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetGreen());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(24);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetBlue());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(32);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetAlpha());
            }
            return this.__ProtoBuf_inbhash;
        }

        public byte[] ToBytes()
        {
            var __ProtoBuf_inbBA_ = new MemoryStream();
            var __ProtoBuf_inbBW_ = new BinaryWriter(__ProtoBuf_inbBA_);
            this.WriteTo(__ProtoBuf_inbBW_);

            return __ProtoBuf_inbBA_.ToArray();
        }

        /// <summary>
        /// The order and tags match CalculateSize exactly. Since every field is always written, a
        /// decoded colour re-encodes to the same field set.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetRed());

            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetGreen());

            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetBlue());

            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetAlpha());
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Fields that appear later overwrite earlier ones. A channel that never appears keeps its
        /// current value, which is 0 on a new object.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length
        )
        {
            while (length > 0)
            {
                int inbTag_;
                length -= Encoding.WireFormat.ReadVarint32(reader, out inbTag_);
                // The field number is taken from the upper bits of the tag. The wire type in the
                // low three bits is ignored.
                var inbFieldNumber_ = (byte) (inbTag_ >> 3);
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.red);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.green);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.blue);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.alpha);
                        break;
                }
            }
        }
    }
}
