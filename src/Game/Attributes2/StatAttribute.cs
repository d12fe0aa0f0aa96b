/*
 * Holds one attribute entry, a kind from AttrType plus an integer value, and converts it to and
 * from a tagged varint byte form. The setters clear cachedSize, so ByteSize recomputes only after
 * a change. WriteTo emits field 1 and then field 2, and MergeFrom reads them back by field number
 * in whatever order they arrive.
 */
using System.IO;

namespace Game.Attributes2
{
    public class StatAttribute : App.Protocol.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ByteSize call. Zero means it has not been computed yet, and
        /// each setter puts it back to zero.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// The numbers are not contiguous. WriteTo sends the numeric value, not the member's
        /// position, so renumbering a member changes the bytes produced.
        /// </summary>
        public enum AttrType
        {
            STR = 0,
            INT = 1,
            DEX = 2,
            CON = 3,
            HP = 100,
            PATK = 111, // 物攻
            PDEF = 113, // 物防
            MATK = 112, // 魔攻
            MDEF = 114, // 魔防
            PDEF_ANTI = 115, // 物理抵抗
            MDEF_ANTI = 116, // 魔法抵抗
            HITP = 6,
            DODP = 7,
            CRIP = 4,
            RESP = 5,
            PENP = 8,
            PARP = 9,
            EDEF_MET = 106,
            EDEF_WOO = 107,
            EDEF_WAT = 108,
            EDEF_FIR = 109,
            EDEF_EAR = 110,
        }
        private AttrType attrType;
        public AttrType GetAttrType()
        {
            return this.attrType;
        }
        public void SetAttrType(AttrType newType)
        {
            this.attrType = newType;
            this.cachedSize = 0;
        }
        private int statValue;
        public int value
        {
            get
            {
                return this.statValue;
            }
            set
            {
                this.statValue = value;
                this.cachedSize = 0;
            }
        }

        public StatAttribute()
        {
            // Runs before any field is touched, in both constructors.
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public StatAttribute(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            // Tag 8 is field 1 with wire type 0 (1 << 3) and tag 16 is field 2 (2 << 3). With
            // one-byte varints, AttrType.DEX with value 50 sums to 1 + 1 + 1 + 1 = 4 bytes.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)this.GetAttrType());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(value);
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, (int)this.GetAttrType());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, value);
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // length counts down by the bytes each read reports it consumed, and the loop ends at
            // zero or below. An empty buffer leaves both fields at their defaults.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The low three bits of a tag hold the wire type. Shifting them off leaves the
                // field number, so tag 16 yields field 2.
                byte fieldNumber = (byte)(tag >> 3);
                int rawType;
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out rawType);
                        // The cast accepts any integer, so a number with no AttrType member is
                        // stored as is rather than rejected.
                        this.attrType = (AttrType)rawType;
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.statValue);
                        break;
                }
            }
        }

    }
}
