/*
 * Encodes key and type as always-present varint fields 1 and 2. It adds field 3 only once a value
 * has been assigned or decoded, which the hasValue flag tracks. Setters zero cachedSize, so
 * CalculateSize recounts, and it includes field 3 only under the same flag that WriteTo checks.
 * MergeFrom sets the flag whenever it sees tag 24.
 */
namespace Game.Protocol.Optionals {
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;

	public class OptionalValue:App.Protocol.MessageBase {
		private int cachedSize = 0;
		private int key;
		private int type;
		/// <summary>
		/// Both the value setter and a decoded field 3 set this flag, and nothing in the class
		/// clears it.
		/// </summary>
		private bool hasValue = false;
		private int storedValue;
		public int GetKey() {
			return this.key;
		}

		public void SetKey(int value) {
			this.key = value;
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

		public int value {
			get {
				return this.storedValue;
			}
			set {
				this.storedValue = value;
				// Assigning even zero marks the value present, so a zero is then sent explicitly.
				this.hasValue = true;
				this.cachedSize = 0;
			}
		}

		public OptionalValue() {
			return;
		}

		public OptionalValue(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, key 1 and Type 2 with no value give 4 bytes. After value = 0
		/// the total becomes 6, because tag 24 and a one-byte zero are added.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetKey());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.Type);
				if(this.hasValue) {
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.value);
				}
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
		/// The if here must mirror the one in CalculateSize, or the counted size and the written
		/// bytes differ.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetKey());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.Type);
			if(this.hasValue) {
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, this.value);
			}
			return;
		}

		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Consumes varints against the byte budget until it runs out; fields not present keep
		/// their values.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.key);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.type);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.storedValue);
						// Presence comes from the tag arriving, so a received zero still counts as
						// set.
						this.hasValue = true;
						break;
				}
			}
			return;
		}
	}
}
