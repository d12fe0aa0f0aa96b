/*
 * Packs three integers as fields 1 to 3, using varint tags 8, 16 and 24 each followed by a varint
 * value, and unpacks them. Setters clear cachedSize so that CalculateSize recomputes lazily.
 * WriteTo always writes all three in field order, even when a value is zero. MergeFrom dispatches
 * on each tag's field number, so it accepts the fields in any order.
 */
namespace Game.Protocol.Colors {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class ColorTriple:App.Protocol.MessageBase {
		/// <summary>
		/// Cached byte count; zero forces a recount on the next CalculateSize call.
		/// </summary>
		private int cachedSize = 0;
		private int firstValue;
		private int secondValue;
		private int thirdValue;
		public int GetFirstValue() {
			return this.firstValue;
		}

		public void SetFirstValue(int value) {
			this.firstValue = value;
			this.cachedSize = 0;
		}

		public int GetSecondValue() {
			return this.secondValue;
		}

		public void SetSecondValue(int value) {
			this.secondValue = value;
			this.cachedSize = 0;
		}

		public int GetThirdValue() {
			return this.thirdValue;
		}

		public void SetThirdValue(int value) {
			this.thirdValue = value;
			this.cachedSize = 0;
		}

		public ColorTriple() {
			return;
		}

		public ColorTriple(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// Three tag bytes plus three value varints. With standard varint sizes, values 1, 2 and 3
		/// total 6 bytes, and raising the third value to 200 makes it 7.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFirstValue());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSecondValue());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetThirdValue());
			}
			return this.cachedSize;
		}

		/// <summary>
		/// Builds its output independently of CalculateSize, letting the stream size itself.
		/// </summary>
		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetFirstValue());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSecondValue());
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetThirdValue());
			return;
		}

		/// <summary>
		/// The whole array is the budget; an empty array leaves the current values in place.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Each varint read returns its byte count, which is taken off length. If a field number
		/// repeats, the last value read wins.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 24 becomes field 3 once the three wire-type bits are shifted off.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.firstValue);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.secondValue);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.thirdValue);
						break;
				}
			}
			return;
		}
	}
}
