/*
 * Encodes an inventory slot: a slot index under field 1 and a nested Point2D under field 2. The
 * Point2D is written as key 18, then its ComputeSize as a length, then its bytes. Deserialize
 * reads that length and lets a new Point2D merge exactly that many bytes.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace InventorySlots
{
public class ItemSlot2 : App.Protocol.MessageBase
{
	private int __cachedSize;
	
	private int _SlotIndex;
	public int GetSlotIndex() { return _SlotIndex; }
	public void SetSlotIndex(int value) { _SlotIndex = value; __cachedSize = 0; }
	
	/// <summary>
	/// Null until SetItem is called or field 2 is decoded. ComputeSize and Serialize both call into
	/// it.
	/// </summary>
	private Game.Geometry.Point2D _Item;
	public Game.Geometry.Point2D GetItem() { return _Item; }
	public void SetItem(Game.Geometry.Point2D value) { _Item = value; __cachedSize = 0; }
	
	public ItemSlot2() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}
	
	public ItemSlot2(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetSlotIndex());
			__cachedSize += WireFormat.ComputeVarint32Size(18);
			// Counts the key, the length prefix and the body. With a one-byte key and prefix, a
			// 4-byte item adds 1 + 1 + 4 = 6 bytes.
			__cachedSize += WireFormat.ComputeVarint32Size(GetItem().ComputeSize());
			__cachedSize += GetItem().ComputeSize();
		}
		return __cachedSize;
	}
	
	public byte[] Serialize() 
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		Serialize(writer);
		return stream.ToArray();
	}
	
	public void Serialize(BinaryWriter stream) 
	{
		WireFormat.WriteVarint32(stream, 8);
		WireFormat.WriteVarint32(stream, GetSlotIndex());
		WireFormat.WriteVarint32(stream, 18);
		WireFormat.WriteVarint32(stream, GetItem().ComputeSize());
		GetItem().Serialize(stream);
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	public void Deserialize(BinaryReader stream, int size) 
	{
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			int len;
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _SlotIndex);
				break;
			// Each field 2 replaces _Item with a fresh Point2D, so only the last occurrence stays.
			case 2:
				size -= WireFormat.ReadVarint32(stream, out len);
				_Item = new Game.Geometry.Point2D();
				_Item.MergeFrom(stream, len);
				size -= len;
				break;
			}
		}
	}
}
}
