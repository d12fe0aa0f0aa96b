/*
 * Stores a low value and a high value as varint fields 1 and 2, with tags 8 and 16, and converts
 * them to and from bytes. Setters zero cachedSize, so CalculateSize recomputes lazily. WriteTo
 * always writes both fields in field order, and MergeFrom reads tags until its byte budget is
 * exhausted. The code does not check how low and high compare.
 */
namespace Game.Protocol.Ranges {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class LowHighRange:App.Protocol.MessageBase {
		/// <summary>
		/// Zero is the recount sentinel, reset whenever low or high changes.
		/// </summary>
		private int cachedSize = 0;
		private int low;
		private int high;
		public int GetLow() {
			return this.low;
		}

		public void SetLow(int value) {
			this.low = value;
			this.cachedSize = 0;
		}

		public int GetHigh() {
			return this.high;
		}

		public void SetHigh(int value) {
			this.high = value;
			this.cachedSize = 0;
		}

		public LowHighRange() {
			return;
		}

		public LowHighRange(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, low 0 and high 127 take 4 bytes, and high 128 takes 5.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLow());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHigh());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetLow());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetHigh());
			return;
		}

		/// <summary>
		/// Merges into the existing object; an empty array changes nothing.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Each varint read reports its byte count, which is subtracted from length.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 8 shifted right three is field 1, low; tag 16 is field 2, high.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.low);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.high);
						break;
				}
			}
			return;
		}
	}
}
