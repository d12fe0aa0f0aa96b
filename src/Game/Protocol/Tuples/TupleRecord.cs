/*
 * Serialises three integers as varint fields 1 to 3, with tags 8, 16 and 24, and reads them back.
 * Setters zero cachedSize so that CalculateSize recounts lazily. WriteTo writes all three fields
 * in field order, zeros included. MergeFrom walks the input tag by tag until its byte budget runs
 * out, updating only the fields that appear.
 */
namespace Game.Protocol.Tuples {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class TupleRecord:App.Protocol.MessageBase {
		/// <summary>
		/// Zero means the size is stale; each setter resets it.
		/// </summary>
		private int cachedSize = 0;
		private int primary;
		private int secondary;
		private int tertiary;
		public int GetPrimary() {
			return this.primary;
		}

		public void SetPrimary(int value) {
			this.primary = value;
			this.cachedSize = 0;
		}

		public int GetSecondary() {
			return this.secondary;
		}

		public void SetSecondary(int value) {
			this.secondary = value;
			this.cachedSize = 0;
		}

		public int GetTertiary() {
			return this.tertiary;
		}

		public void SetTertiary(int value) {
			this.tertiary = value;
			this.cachedSize = 0;
		}

		public TupleRecord() {
			return;
		}

		public TupleRecord(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// Three one-byte tags plus three varints. With standard varint sizes, primary 1, secondary
		/// 200 and tertiary 70000 cost 1 + 1 + 1 + 2 + 1 + 3 = 9 bytes.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPrimary());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSecondary());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTertiary());
			}
			return this.cachedSize;
		}

		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		/// <summary>
		/// Field order matches CalculateSize; MergeFrom does not depend on this order.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetPrimary());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSecondary());
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetTertiary());
			return;
		}

		/// <summary>
		/// The whole array is the byte budget; empty input leaves the fields untouched.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Each ReadVarint32 call returns the bytes it read, and the loop ends when length reaches
		/// zero or below.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 24 shifted right three selects field 3, the tertiary value.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.primary);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.secondary);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.tertiary);
						break;
				}
			}
			return;
		}
	}
}
