/*
 * Represents a notice with an integer kind, an integer code and a text body, encoded as three
 * tagged fields through VarintCodec. ComputeSize caches its total in cachedSize until a setter
 * clears it. WriteTo emits fields 1 to 3 in order, and MergeFrom reads them back by field number.
 */
namespace App.Notices {
    public class NoticeMessage : Runtime2.MessageBase {
        private int cachedSize;
        private int messageKind;
        private int messageCode;

        private string contentText;

		public int GetMessageKind() {
            return messageKind;
        }

		public void SetMessageKind(int value) {
			messageKind = value;
			cachedSize = 0;
		}

		public int GetMessageCode() {
            return messageCode;
        }

		public void SetMessageCode(int value) {
			messageCode = value;
			cachedSize = 0;
		}

		public string content
		{
			get { return contentText; }
			set {
				contentText = value;
				cachedSize = 0;
			}
		}

        public NoticeMessage() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// EnsureInitialized runs before MergeFrom, so setup is complete before any field is
        /// decoded.
        /// </summary>
        public NoticeMessage(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int ComputeSize() {
            if (cachedSize == 0) {
                // Tags 8 and 16 mark fields 1 and 2 as varints; 26 is field 3 (3 << 3 | 2) as a
                // length-delimited string.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMessageKind());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMessageCode());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
				cachedSize += App.Net.Codec.VarintCodec.StringSize(content);
            }
            return cachedSize;
        }

        public byte[] ToByteArray() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);
            WriteTo(writer);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// All three fields are written every time, including a zero kind or code.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetMessageKind());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetMessageCode());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
			App.Net.Codec.VarintCodec.WriteString(writer, content);
        }

        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Decoded values go into the backing fields directly rather than through the setters, and
        /// fields missing from the input keep their current values. The loop runs until the
        /// contentSize budget, reduced by every tag and value read, reaches zero or below.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int contentSize) {
            while (contentSize > 0) {
                int identity;
                int consumedBytes = App.Net.Codec.VarintCodec.ReadVarint32(reader, out identity);
                contentSize -= consumedBytes;
                // For example, tag 26 >> 3 = 3 selects the content string, while 8 and 16 give
                // fields 1 and 2.
                byte fieldNumber = (byte) (identity >> 3);
                switch (fieldNumber) {
                    case 1: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out messageKind);
                        break;
                    }
                    case 2: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out messageCode);
                        break;
                    }
                    case 3: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadString(reader, out contentText);
                        break;
                    }
                }
            }
        }

    }
}
