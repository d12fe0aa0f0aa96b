/*
 * Holds a six-field record of integers and converts it to and from a protobuf-style tagged byte
 * stream through App.Net.Codec.VarintCodec. Setters clear cachedSize so that GetSerializedSize
 * recomputes the length on its next call. Serialize writes all six fields as varints in
 * field-number order. Deserialize reads tags against a byte budget and assigns fields 1 to 6 to
 * the backing fields.
 */
using System.IO;

namespace App.Config.Items2
{
public class ItemSlot2 : Runtime2.MessageBase
{

	/// <summary>
	/// Memo of the encoded length. Zero means it is stale, and the sum is rebuilt on the next
	/// GetSerializedSize call.
	/// </summary>
	private int cachedSize;

	private int slotId;
	public int SlotId
	{
		get
		{
			return slotId;
		}
		set
		{
			slotId = value;
			cachedSize = 0;
		}
	}

	/// <summary>
	/// Backing field of the lower-case itemId property, encoded as field 2 with tag 16.
	/// </summary>
	private int itemIdValue;
	public int itemId
	{
		get
		{
			return itemIdValue;
		}
		set
		{
			itemIdValue = value;
			cachedSize = 0;
		}
	}

	private int quantity;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetQuantity()
	{
		return quantity;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetQuantity(int value)
	{
		quantity = value;
		cachedSize = 0;
	}

	private int stackLimit;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStackLimit()
	{
		return stackLimit;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStackLimit(int value)
	{
		stackLimit = value;
		cachedSize = 0;
	}

	private int position;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetPosition()
	{
		return position;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetPosition(int value)
	{
		position = value;
		cachedSize = 0;
	}

	private int flags;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetFlags()
	{
		return flags;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetFlags(int value)
	{
		flags = value;
		cachedSize = 0;
	}

	public ItemSlot2()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	/// <summary>
	/// Runs EnsureInitialized before decoding, the same first step as the parameterless
	/// constructor, and then decodes the whole array as one message.
	/// </summary>
	public ItemSlot2(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		// Tags 8 to 48 step by 8 because each is the field number << 3 with wire type 0, so fields
		// 1 to 6 are all varints. This sum must list the same tags and values, in the same order,
		// as Serialize.
		if (0 == cachedSize)
		{
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(SlotId);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(itemId);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetQuantity());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStackLimit());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetPosition());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFlags());
		}
		return cachedSize;
	}

	public byte[] Serialize()
	{
		// ToArray copies only the written bytes of the stream into a new array, not its spare
		// capacity.
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(memoryStream);
		Serialize(writer);
		return memoryStream.ToArray();
	}

	public void Serialize(BinaryWriter writer)
	{
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, SlotId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, itemId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetQuantity());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStackLimit());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetPosition());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetFlags());
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	public void Deserialize(BinaryReader reader, int length)
	{
		// Fields are assigned directly below, bypassing the setters, so the memo is cleared here
		// instead.
		cachedSize = 0;
		while (length > 0)
		{
			// Each read returns its byte count, which is subtracted so that length tracks the
			// bytes still unread in this message.
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// Tag 40, for example, gives field 5 (40 >> 3) and wire type 0 (40 & 7). The cast
			// keeps only the low eight bits of the field number.
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			switch (fieldNumber)
			{
			default:
				continue;
			case 1:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				slotId = result;
				break;
			case 2:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				itemIdValue = result;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				quantity = result;
				break;
			case 4:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stackLimit = result;
				break;
			case 5:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				position = result;
				break;
			case 6:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				flags = result;
				break;
			}
		}
	}
}

}
