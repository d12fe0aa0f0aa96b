/*
 * Carries two integers as varint fields 1 and 2, with tags 8 and 16, and round-trips them through
 * bytes. Setting either value zeroes cachedSize, so CalculateSize sums the tag and value sizes
 * again. WriteTo always emits both fields in field order. MergeFrom dispatches on each tag's field
 * number until the byte budget is spent.
 */
namespace Game.Protocol.Stats2 {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class RangePair:App.Protocol.MessageBase {
		/// <summary>
		/// Zero acts as the recompute marker, cleared by both setters.
		/// </summary>
		private int cachedSize = 0;
		private int firstNumber;
		private int secondNumber;
		public int GetFirstNumber() {
			return this.firstNumber;
		}

		public void SetFirstNumber(int value) {
			this.firstNumber = value;
			this.cachedSize = 0;
		}

		public int GetSecondNumber() {
			return this.secondNumber;
		}

		public void SetSecondNumber(int value) {
			this.secondNumber = value;
			this.cachedSize = 0;
		}

		public RangePair() {
			return;
		}

		public RangePair(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, first 10 and second 20 give 4 bytes, and second 20000 raises
		/// that to 6, because 20000 needs three varint bytes.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFirstNumber());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSecondNumber());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetFirstNumber());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSecondNumber());
			return;
		}

		/// <summary>
		/// Merges rather than replaces; an empty array leaves both numbers as they were.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Subtracts each read's byte count from length; a repeated field keeps the last value.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// The byte cast keeps the low eight bits of the field number left after the shift.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.firstNumber);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.secondNumber);
						break;
				}
			}
			return;
		}
	}
}
