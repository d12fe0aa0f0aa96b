using System.IO;
using System.Linq;

namespace App.Transforms
{
    /// <summary>
    /// Position (x, y, z) and two angles (pitch, roll) as int fields 1 to 5, all written on every
    /// encode.
    /// </summary>
    public class Transform3D : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Each setter sets it back to zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int x;
        private int y;
        private int z;
        private int pitch;
        private int roll;

        public int GetX()
        {
            return this.x;
        }

        public void SetX(int value)
        {
            this.x = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetY()
        {
            return this.y;
        }

        public void SetY(int value)
        {
            this.y = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetZ()
        {
            return this.z;
        }

        public void SetZ(int value)
        {
            this.z = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetPitch()
        {
            return this.pitch;
        }

        public void SetPitch(int value)
        {
            this.pitch = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetRoll()
        {
            return this.roll;
        }

        public void SetRoll(int value)
        {
            this.roll = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public Transform3D()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Transform3D(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Each field costs a 1-byte tag plus the varint size of its value. For example, x = 300
        /// takes 2 bytes for the value, so that field costs 3. The five fields together cost at
        /// least 10 bytes.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetX());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(16);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetY());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(24);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetZ());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(32);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetPitch());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(40);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetRoll());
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
        /// Tags 8 to 40 are field numbers 1 to 5 shifted left by three, with wire type 0.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetX());

            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetY());

            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetZ());

            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetPitch());

            Encoding.WireFormat.WriteVarint32(writer, 40);
            Encoding.WireFormat.WriteVarint32(writer, this.GetRoll());
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Reads until length bytes have been counted, overwriting the matching coordinate each
        /// time its field appears. Coordinates that do not appear keep their prior values.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length
        )
        {
            this.__ProtoBuf_inbhash = 0;
            while (length > 0)
            {
                int inbTag_;
                length -= Encoding.WireFormat.ReadVarint32(reader, out inbTag_);
                var inbFieldNumber_ = (byte) (inbTag_ >> 3);
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.x);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.y);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.z);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.pitch);
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.roll);
                        break;
                }
            }
        }
    }
}
