/*
 * Bundles four integers (slot, uid, itemId and quantity) and encodes them as tagged varints
 * numbered 1 to 4. Serialize always writes all four in field order. ComputeSize adds up the same
 * eight varints and keeps the total until a setter clears it. MergeFrom consumes tag/value pairs
 * within a byte count and routes each value to its field by number. A field missing from the input
 * keeps its current value, which is zero on a fresh instance.
 */
using UnityEngine;
using System.Linq;
using System.IO;

namespace Protocol.ItemTransfer
{
	public class ItemTransferMessage: MessageBase {
		/// <summary>
		/// The cached encoded size. Zero tells ComputeSize to recount, and all four setters set it
		/// back to zero.
		/// </summary>
		private int _cachedSize;
		private int _slot;
		private int _uid;
		private int _itemId;
		private int _quantity;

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
		//属性2 uid
		public int uid {
			get {
				return this._uid;
			}

			set {
				this._uid = value;
				this._cachedSize = 0;
			}
		}
		//属性3 itemId
		public int itemId {
			get {
				return this._itemId;
			}

			set {
				this._itemId = value;
				this._cachedSize = 0;
			}
		}
		//属性4 quantity
		[System.Runtime.CompilerServices.SpecialName]
		public int GetQuantity ()
		{
			return this._quantity;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetQuantity (int value)
		{
			this._quantity = value;
			this._cachedSize = 0;
		}
		public ItemTransferMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
		}

		public ItemTransferMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				// Tags 8, 16, 24 and 32 are fields 1 to 4 shifted left by three with wire type 0.
				// For example, 24 >> 3 = 3 gives itemId. Every field is counted, including fields
				// whose value is zero.
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetSlot ());
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (this.uid);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (24);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (this.itemId);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (32);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetQuantity ());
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
			// The write order and tags must match ComputeSize and the field numbers checked in
			// MergeFrom below. Changing one without the others breaks round trips.
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetSlot ());
			Encoding.WireFormat.WriteVarint32 (bw, 16);
			Encoding.WireFormat.WriteVarint32 (bw, this.uid);
			Encoding.WireFormat.WriteVarint32 (bw, 24);
			Encoding.WireFormat.WriteVarint32 (bw, this.itemId);
			Encoding.WireFormat.WriteVarint32 (bw, 32);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetQuantity ());
		}

		public void MergeFrom (byte[] bytes)
		{
			// The reader wraps the given array, and its full length is passed as the budget for
			// the loop below.
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			// length counts the bytes left to read. Each ReadVarint32 result is subtracted from
			// it, so the loop stops when the budget reaches zero or below.
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				// The wire-type bits are dropped by the shift. A rawtag of 32 yields field 4
				// (quantity), and a repeated field keeps its last value.
				byte fieldNumber = (byte)(rawtag >> 3);
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _slot);
				} else if (fieldId == 2) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _uid);
				} else if (fieldId == 3) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _itemId);
				} else if (fieldId == 4) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _quantity);
				}
			}
		}


	}
}
