/*
 * Holds a base level and a level as varint fields 1 and 2 in a tag-prefixed binary form. The
 * base-level setter and the Level property both clear cachedSize, which makes ComputeSize recount
 * the tag and value bytes. WriteFields emits both fields in order. MergeFrom uses tag >> 3 to
 * overwrite them from input bytes.
 */
using System.IO;

namespace GameData.Levels2
{
    public class LevelInfo : MessageBase
    {
        /// <summary>
        /// Stores the cached encoded length, where 0 forces a recount. A real size is never 0
        /// because each of the two fields has a tag byte.
        /// </summary>
        private int cachedSize;

        private int baseLevel;
        private int level;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetBaseLevel()
        {
            return this.baseLevel;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetBaseLevel(int a)
        {
            this.baseLevel = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 2 on the wire, with tag 16.
        /// </summary>
        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
                this.cachedSize = 0;
            }
        }

        public LevelInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// The chained constructor runs initialization before MergeFrom fills the fields.
        /// </summary>
        public LevelInfo(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: base level 1 and level 150 give 1 + 1 + 1 + 2 =
            // 5, since 150 exceeds 127 and needs two bytes.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetBaseLevel());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.Level);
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
            // The tag values 8 and 16 follow (field << 3) | 0 and must stay aligned with the
            // switch cases in MergeFrom.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetBaseLevel());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.Level);
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Reads until the byte budget is spent, subtracting each varint's size as it goes. A
            // zero-length input leaves the fields unchanged.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // For example, tag 8 >> 3 = 1 selects baseLevel.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.baseLevel);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.level);
                        length -= num;
                        break;
                }
            }
        }
    }
}
