/*
 * Encodes a width and a height as varint fields 1 and 2, with tags 8 and 16, and decodes them.
 * Setters zero cachedSize so that the next CalculateSize call rebuilds the byte count. WriteTo
 * always writes both fields, and MergeFrom loops over tags until the input length is consumed.
 */
namespace Game.Protocol.Sizes {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class SizePair:App.Protocol.MessageBase {
		/// <summary>
		/// Zero means no valid cached size; each setter resets it.
		/// </summary>
		private int cachedSize = 0;
		private int width;
		private int height;
		public int GetWidth() {
			return this.width;
		}

		public void SetWidth(int value) {
			this.width = value;
			this.cachedSize = 0;
		}

		public int GetHeight() {
			return this.height;
		}

		public void SetHeight(int value) {
			this.height = value;
			this.cachedSize = 0;
		}

		public SizePair() {
			return;
		}

		public SizePair(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, width 640 and height 480 cost 1 + 2 + 1 + 2 = 6 bytes,
		/// because both values exceed 127.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWidth());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHeight());
			}
			return this.cachedSize;
		}

		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWidth());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetHeight());
			return;
		}

		/// <summary>
		/// Uses the array length as the budget; fields missing from data keep their prior values.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Takes each varint's byte count off length until nothing remains.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 16 shifted right three selects field 2, the height.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.width);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.height);
						break;
				}
			}
			return;
		}
	}
}
