/*
 * Holds one achievement record (an integer id, three strings and a rank) and converts it to and
 * from a protobuf-style tagged byte stream using the shared VarintCodec helpers. Every setter
 * zeroes cachedSize so that ComputeSize recounts on its next call. WriteTo and MergeFrom walk the
 * same five fields in field-number order. MergeFrom picks a field by the number in each tag and
 * writes straight into the backing fields, so decoded values bypass the setters.
 */
namespace App.Achievements2 {
    public class AchievementInfo : Runtime2.MessageBase {
        /// <summary>
        /// Zero means no size has been computed yet. Any nonzero value is reused by ComputeSize
        /// until a setter or MergeFrom clears it.
        /// </summary>
        private int cachedSize;
        private int identifier;

        private string displayName;
        private string iconName;
        private string description;
        private int itemRank;


		public int id 
		{
			get { return identifier; }
			set {
				identifier = value;
				cachedSize = 0;
			}
		}

		public string name 
		{
			get { return displayName; }
			set {
				displayName = value;
				cachedSize = 0;
			}
		}

		public string icon 
		{
			get { return iconName; }
			set {
				iconName = value;
				cachedSize = 0;
			}
		}

		public string Des 
		{
			get { return description; }
			set {
				description = value;
				cachedSize = 0;
			}
		}

		public int GetItemRank() {
            return itemRank;
        }

		public void SetItemRank(int value) {
			itemRank = value;
			cachedSize = 0;
		}

        public AchievementInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public AchievementInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int ComputeSize() {
            // Each tag constant packs field number and wire type as (field << 3) | type: 8 is
            // field 1 as a varint, 18, 26 and 34 are fields 2 to 4 as length-delimited strings,
            // and 40 is field 5 as a varint. Every tag costs at least one byte, so a computed
            // total is never zero and the zero check stays a valid "not cached" marker.
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
				cachedSize += App.Net.Codec.VarintCodec.StringSize(name);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
				cachedSize += App.Net.Codec.VarintCodec.StringSize(icon);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34);
				cachedSize += App.Net.Codec.VarintCodec.StringSize(Des);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetItemRank());
            }
            return cachedSize;
        }

        public byte[] ToByteArray() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);
            // Every field is written, including zero values and empty strings, in the same order
            // that ComputeSize counts them.
            WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 18);
			App.Net.Codec.VarintCodec.WriteString(writer, name);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
			App.Net.Codec.VarintCodec.WriteString(writer, icon);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 34);
			App.Net.Codec.VarintCodec.WriteString(writer, Des);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetItemRank());
        }

        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// contentSize is the byte budget for this message; each tag and value read subtracts the
        /// bytes it consumed, and the loop ends once the budget reaches zero or below. Fields
        /// absent from the input keep their current values, and a field number that appears twice
        /// leaves the last value read.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int contentSize) {
            cachedSize = 0;
            while (contentSize > 0) {
                int identity;
                int consumedBytes = App.Net.Codec.VarintCodec.ReadVarint32(reader, out identity);
                contentSize -= consumedBytes;
                // Shifting right by 3 drops the wire-type bits; for tag 18, 18 >> 3 = 2, so the
                // string read lands in displayName.
                byte fieldNumber = (byte) (identity >> 3);
                switch (fieldNumber) {
                    case 1: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out identifier);
                        break;
                    }
                    case 2: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadString(reader, out displayName);
                        break;
                    }
                    case 3: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadString(reader, out iconName);
                        break;
                    }
                    case 4: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadString(reader, out description);
                        break;
                    }
                    case 5: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out itemRank);
                        break;
                    }
                }
            }
        }

    }
}
