/*
 * Encodes attack, defense, speed and an equip index as varint fields 1 to 4, each preceded by its
 * tag. Every setter and the equipIndex property clear cachedSize, so ComputeSize totals the eight
 * tag and value parts again. WriteFields writes the fields in number order. MergeFrom first clears
 * the cached size, because it writes the backing fields directly rather than through the setters.
 * It then overwrites each field found in the input and leaves the others as they were.
 */
using System.IO;

namespace GameData.Stats
{
    public class EquipmentStats : MessageBase
    {
        /// <summary>
        /// Holds the memoized encoded length, with 0 meaning not yet computed. A real value is at
        /// least 8 bytes: four one-byte tags plus at least one byte per value.
        /// </summary>
        private int cachedSize;

        private int attack;
        private int defense;
        private int speed;
        private int equipIndexValue;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetAttack()
        {
            return this.attack;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetAttack(int a)
        {
            this.attack = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetDefense()
        {
            return this.defense;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetDefense(int a)
        {
            this.defense = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetSpeed()
        {
            return this.speed;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetSpeed(int a)
        {
            this.speed = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 4 on the wire, with tag 32 = 4 &lt;&lt; 3.
        /// </summary>
        public int equipIndex
        {
            get
            {
                return this.equipIndexValue;
            }
            set
            {
                this.equipIndexValue = value;
                this.cachedSize = 0;
            }
        }

        public EquipmentStats()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to this() so that initialization runs before the stats are merged.
        /// </summary>
        public EquipmentStats(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: attack 150 (two bytes), defense 40, speed 12
            // and equip index 3 give 1 + 2 + 1 + 1 + 1 + 1 + 1 + 1 = 9.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetAttack());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDefense());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSpeed());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.equipIndex);
            }
            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream byteArrayStream = new MemoryStream();
            BinaryWriter lineWriteStream = new BinaryWriter(byteArrayStream);
            WriteFields(lineWriteStream);
            return byteArrayStream.ToArray();
        }
        public void WriteFields(BinaryWriter stream)
        {
            // Tags 8, 16, 24 and 32 are fields 1 to 4 shifted left by 3 with wire type 0. The
            // switch in MergeFrom uses the same numbers, so the two must change together.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetAttack());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetDefense());
            Encoding.WireFormat.WriteVarint32(stream, 24);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSpeed());
            Encoding.WireFormat.WriteVarint32(stream, 32);
            Encoding.WireFormat.WriteVarint32(stream, this.equipIndex);
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Cleared up front because the cases below assign attack, defense, speed and
            // equipIndexValue directly. Without this reset, ComputeSize could keep returning the
            // length from before the merge.
            this.cachedSize = 0;
            // length is the remaining byte budget and drops by each varint's consumed size. An
            // empty input changes only the cache.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // The three low bits hold the wire type, so tag 32 >> 3 = 4 selects
                // equipIndexValue and tag 24 selects speed.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num4 = Encoding.WireFormat.ReadVarint32(stream, out this.attack);
                        length -= num4;
                        break;

                    case 2:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.defense);
                        length -= num3;
                        break;

                    case 3:
                        int num5 = Encoding.WireFormat.ReadVarint32(stream, out this.speed);
                        length -= num5;
                        break;

                    case 4:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.equipIndexValue);
                        length -= num;
                        break;
                }
            }
        }
    }
}
