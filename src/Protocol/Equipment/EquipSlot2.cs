/*
 * Encodes three integers, an equip index, an item id and a slot, as tag and varint pairs, and
 * decodes them back into the same instance. Each setter clears the cached size, and
 * GetSerializedSize rebuilds it in the same field order Serialize writes. MergeFrom dispatches on
 * tag >> 3, so input fields may come in any order.
 */
namespace Protocol.Equipment
{
	public class EquipSlot2 : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length, recomputed by GetSerializedSize whenever it is 0.
		/// </summary>
		private int __pbn__size;
		private int _equipIndex;
		private int _itemId;
		private int _slot;

		#endregion

		// Properties
		public  int equipIndex
		{
			get
			{
				return _equipIndex;
			}
			set
			{
				this._equipIndex = value;
				this.__pbn__size = 0;
			}
		}
		public  int itemId
		{
			get
			{
				return _itemId;
			}
			set
			{
				this._itemId = value;
				this.__pbn__size = 0;
			}
		}
		public  int slot
		{
			get
			{
				return _slot;
			}
			set
			{
				this._slot = value;
				this.__pbn__size = 0;
			}
		}
		public EquipSlot2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public EquipSlot2(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			// The six terms pair one-to-one with the six writes in Serialize; adding a field means
			// adding it to both, and to MergeFrom.
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( equipIndex );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( itemId );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( slot );
			}
			return this.__pbn__size;
		}
		public byte[] Serialize()
		{
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(output);
			this.Serialize(bw);
			return output.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, equipIndex );
			Encoding.WireFormat.WriteVarint32( bw, 16 );
			Encoding.WireFormat.WriteVarint32(bw, itemId );
			// Tag 24 is field 3 (24 >> 3 = 3), the id MergeFrom maps to _slot.
			Encoding.WireFormat.WriteVarint32( bw, 24 );
			Encoding.WireFormat.WriteVarint32(bw, slot );
		}
		public void MergeFrom(byte[] buffer)
		{
			// The whole buffer length becomes the read budget, so every byte of the buffer is
			// parsed as part of this message.
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				// A field seen twice keeps its last value; readSize counts down by the bytes each
				// read consumed.
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _equipIndex);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _itemId);
						break;
					case 3:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _slot);
						break;
				}
			}
		}
	}
}
