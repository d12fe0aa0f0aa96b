/*
 * Carries a slot number and an item id, encoded as two tagged varints: slot under tag 8 (field 1)
 * and itemId under tag 16 (field 2). Serialize and ComputeSize walk the fields in the same order,
 * and ComputeSize caches its sum until a setter clears it. MergeFrom decodes tag/value pairs from
 * a byte budget and overwrites whichever field each tag names.
 */
using UnityEngine;
using System.Linq;
using System.IO;

namespace Protocol.ItemSlot
{
	public class ItemSlotMessage: MessageBase {
		/// <summary>
		/// A value of zero means the size must be recomputed. The SetSlot method and the itemId
		/// setter reset it.
		/// </summary>
		private int _cachedSize;
		private int _slot;
		private int _itemId;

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
		//属性2 itemId
		public int itemId {
			get {
				return this._itemId;
			}

			set {
				this._itemId = value;
				this._cachedSize = 0;
			}
		}
		public ItemSlotMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
		}

		public ItemSlotMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				// The size is accumulated only when the cache is zero, so a repeated call returns
				// the stored sum without recounting.
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetSlot ());
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (this.itemId);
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
			// Each value follows its tag with no length prefix, because both fields use wire type
			// 0 (the low bits of 8 and 16 are zero).
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetSlot ());
			Encoding.WireFormat.WriteVarint32 (bw, 16);
			Encoding.WireFormat.WriteVarint32 (bw, this.itemId);
		}

		public void MergeFrom (byte[] bytes)
		{
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			// Each pass reads one tag and, for field 1 or 2, its value. The return of each read is
			// taken off length until nothing remains.
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				// Field number is rawtag >> 3, so a tag of 16 selects _itemId. A repeated field
				// simply overwrites the earlier value.
				byte fieldNumber = (byte)(rawtag >> 3);
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _slot);
				} else if (fieldId == 2) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _itemId);
				}
			}
		}
	}
}
