/*
 * Carries three integers, exposed through GetKind/SetKind and the Type and value properties, as
 * varint fields 1 to 3, and encodes and decodes them. Every mutator zeroes cachedSize so that
 * CalculateSize sums the tags and values again. WriteTo emits the three fields in the same order
 * CalculateSize sums them. MergeFrom reads tags until the byte budget runs out.
 */
namespace Game.Protocol.Core {
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;

	public class ValueEntry:App.Protocol.MessageBase {
		/// <summary>
		/// Zero stands for an uncomputed size and is reset by every setter.
		/// </summary>
		private int cachedSize = 0;
		private int kind;
		private int type;
		private int entryValue;
		public int GetKind() {
			return this.kind;
		}

		public void SetKind(int value) {
			this.kind = value;
			this.cachedSize = 0;
		}

		public int Type {
			get {
				return this.type;
			}
			set {
				this.type = value;
				this.cachedSize = 0;
			}
		}

		/// <summary>
		/// The property is named value, so this.value elsewhere reads this property and not the
		/// setter keyword; the setter stores into entryValue.
		/// </summary>
		public int value {
			get {
				return this.entryValue;
			}
			set {
				this.entryValue = value;
				this.cachedSize = 0;
			}
		}

		public ValueEntry() {
			return;
		}

		public ValueEntry(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// Fields 1 to 3 use tags 8, 16 and 24, each one byte. With standard varint sizes, kind 1,
		/// Type 0 and value 128 cost 1 + 1 + 1 + 1 + 1 + 2 = 7 bytes.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetKind());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.Type);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.value);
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
		/// Zero values are still written with their tags; no field is ever omitted.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetKind());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.Type);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.value);
			return;
		}

		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Subtracts the bytes each varint read consumed from length, until the budget reaches zero
		/// or below.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Shifting off the wire-type bits maps tag 16 to field 2 and tag 24 to field 3.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.kind);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.type);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.entryValue);
						break;
				}
			}
			return;
		}
	}
}
