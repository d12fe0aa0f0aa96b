/*
 * Carries one owner id and a list of item ids as tagged varints. The owner id is written once as
 * field 1 (tag 8), and each list element is written as its own field 2 (tag 16) pair. Both
 * constructors create the list before anything else touches it, and every method that changes the
 * list clears _cachedSize. MergeFrom appends each field 2 value it reads, so list entries
 * accumulate across merges while the owner id is overwritten.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace Protocol.OwnerIdList
{
	public class OwnerIdListMessage: MessageBase {
		private int _cachedSize;
		private int _ownerId;
		/// <summary>
		/// The list is created in both constructors and becomes whatever SetItemIds is given. It
		/// must not be null, because the count, indexed, add, size and serialize members all
		/// dereference it.
		/// </summary>
		private List<int> _itemIds;

		//属性1 ownerId
		[System.Runtime.CompilerServices.SpecialName]
		public int GetOwnerId ()
		{
			return this._ownerId;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetOwnerId (int value)
		{
			this._ownerId = value;
			this._cachedSize = 0;
		}

		//属性2 itemIds
		[System.Runtime.CompilerServices.SpecialName]
		public List<int> GetItemIds ()
		{
			// ToList returns a new list, so changing the result leaves the message unchanged.
			return this._itemIds.ToList ();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetItemIds (List<int> value)
		{
			// The caller's list is kept itself, not a copy. Later changes made through that
			// reference do not reset _cachedSize.
			this._itemIds = value;
			this._cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetItemIdsCount ()
		{
			return this._itemIds.Count;
		}

		public int GetItemId(int index)
		{
			// The index must be within 0 to Count - 1, or List<int> throws
			// ArgumentOutOfRangeException. The same applies to SetItemId and RemoveItemIdAt.
			return this._itemIds[index];
		}

		public void SetItemId(int index, int value)
		{
			this._itemIds[index] = value;
			this._cachedSize = 0;
		}

		public void RemoveItemIdAt(int index)
		{
			this._itemIds.RemoveAt(index);
			this._cachedSize = 0;
		}

		public void AddItemId(int val)
		{
			this._itemIds.Add(val);
			this._cachedSize = 0;
		}

		public OwnerIdListMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this._itemIds = new List<int> ();
		}

		public OwnerIdListMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this._itemIds = new List<int> ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetOwnerId ());
				// Each element adds its own tag and value. For example, ownerId 7 with items [1,
				// 2] counts the varints 8, 7, 16, 1, 16, 2. An empty list counts only field 1.
				foreach (int elem in this._itemIds) {
					this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
					this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (elem);
				}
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
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetOwnerId ());
			// Elements are written in list order, each preceded by tag 16, so the order survives a
			// round trip through MergeFrom.
			foreach (int element in this._itemIds) {
				Encoding.WireFormat.WriteVarint32 (bw, 16);
				Encoding.WireFormat.WriteVarint32 (bw, element);
			}
		}

		public void MergeFrom (byte[] bytes)
		{
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				byte fieldNumber = (byte)(rawtag >> 3);
				int item;
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _ownerId);
				} else if (fieldId == 2) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out item);
					// Each occurrence of field 2 appends a value, so merging into a non-empty
					// instance extends the existing list instead of replacing it.
					this._itemIds.Add (item);
				}
			}
		}
	}
}
