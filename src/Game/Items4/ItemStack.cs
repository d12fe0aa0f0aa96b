/*
 * Holds an item id and a count as two tagged varints that are always written, the id under field 1
 * and the count under field 2. Party2 embeds a list of these as length-delimited entries and uses
 * ComputeSize for each entry's length prefix, so the cached size has to stay in step with the
 * values. Each setter clears that cache, while Deserialize fills the backing fields directly.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Items4
{
	public class ItemStack : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means not computed; each setter resets it.
		/// </summary>
		private int size;
		//itemId
		private int itemIdValue;
		//num
		private int count;

		public int itemId
		{
			get { return itemIdValue; }
			set { itemIdValue = value; size = 0;}
		}

		public int GetCount()
		{
			return count;
		}
		public void SetCount(int value)
		{
			count = value;
			size = 0;
		}

		public ItemStack()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public ItemStack(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				// Each field is a tag byte plus its value. An item id of 5 with a count of 200
				// costs 1 + 1 + 1 + 2 = 5 bytes, since 200 needs two 7-bit groups.
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(itemId);
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size(GetCount());
			}
			return size;
		}

		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}

		public void Serialize(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, itemId);
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, GetCount());
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		public void Deserialize(BinaryReader reader, int length)
		{
			while(length > 0)
			{
				int tag;
				// The tag's byte count is subtracted so length always tracks the unread part of
				// this entry.
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out itemIdValue);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out count);
					break;
				}
			}
		}

	}

}
