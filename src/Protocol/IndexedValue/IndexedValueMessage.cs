/*
 * Stores a slot and an index and converts them to and from tagged varint bytes. The encoding is
 * field 1 (tag 8) followed by field 2 (tag 16). Decoding walks tag/value pairs within a byte count
 * and assigns each value by its field number. Setters clear the cached size so that ComputeSize
 * stays in step with the current values.
 */
using UnityEngine;
using System.Linq;
using System.IO;

namespace Protocol.IndexedValue
{
	public class IndexedValueMessage: MessageBase {
		/// <summary>
		/// Holds the encoded size between ComputeSize calls. Zero forces a recount, and each setter
		/// resets it to zero.
		/// </summary>
		private int _cachedSize;
		private int _slot;
		private int _index;

		//属性1 slot
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSlot ()
		{
			return this._slot;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSlot (int value)
		{
			this._slot = value;
			this._cachedSize = 0;
		}

		//属性2 index
		public int index {
			get {
				return this._index;
			}

			set {
				this._index = value;
				this._cachedSize = 0;
			}
		}
		public IndexedValueMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
		}

		public IndexedValueMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				// The sum mirrors Serialize term by term, with one tag and one value per field, so
				// the two must change together if a field is added.
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetSlot ());
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (this.index);
			}
			return this._cachedSize;
		}

		public byte[] Serialize ()
		{
			MemoryStream ms = new MemoryStream ();
			BinaryWriter writer = new BinaryWriter (ms);
			this.Serialize (writer);
			return ms.ToArray ();
		}

		public void Serialize (BinaryWriter bw)
		{
			// Fields are written in number order and unconditionally, so a default instance still
			// produces four varints.
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetSlot ());
			Encoding.WireFormat.WriteVarint32 (bw, 16);
			Encoding.WireFormat.WriteVarint32 (bw, this.index);
		}

		public void MergeFrom (byte[] bytes)
		{
			// The whole array is the byte budget, so every byte is treated as part of this
			// message.
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				// The low three bits of the tag carry the wire type and are ignored here. For
				// example, a rawtag of 8 gives field 1, and its value goes into _slot.
				byte fieldNumber = (byte)(rawtag >> 3);
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _slot);
				} else if (fieldId == 2) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _index);
				}
			}
		}
	}
}
