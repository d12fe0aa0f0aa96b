/*
 * Serialises two integers as fields 1 and 2, each written as a varint tag followed by a varint
 * value, and reads them back. Setters zero cachedSize so that CalculateSize recounts. WriteTo
 * always emits both fields, zeros included, in the order CalculateSize sums them. MergeFrom
 * consumes tags until its byte budget is used up.
 */
namespace Game.Protocol.Bounds {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class BoundsPair:App.Protocol.MessageBase {
		/// <summary>
		/// Zero marks a stale or uncomputed size; both setters reset it.
		/// </summary>
		private int cachedSize = 0;
		private int leftNumber;
		private int rightNumber;
		public int GetLeftNumber() {
			return this.leftNumber;
		}

		public void SetLeftNumber(int value) {
			this.leftNumber = value;
			this.cachedSize = 0;
		}

		public int GetRightNumber() {
			return this.rightNumber;
		}

		public void SetRightNumber(int value) {
			this.rightNumber = value;
			this.cachedSize = 0;
		}

		public BoundsPair() {
			return;
		}

		public BoundsPair(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, left 5 and right 300 give 1 + 1 + 1 + 2 = 5 bytes. The total
		/// is never zero, so the sentinel cannot be mistaken for a real size.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLeftNumber());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRightNumber());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetLeftNumber());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetRightNumber());
			return;
		}

		/// <summary>
		/// Merges rather than resets: fields absent from data keep their current values, and an
		/// empty array changes nothing.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Loops while budget remains, subtracting the bytes each varint read reports.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 16 shifted right by three gives field 2.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.leftNumber);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.rightNumber);
						break;
				}
			}
			return;
		}
	}
}
