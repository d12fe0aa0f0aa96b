/*
 * Holds a three-field record (two integers and a string) and converts it to and from a
 * protobuf-style tagged byte stream through App.Net.Codec.VarintCodec. Setters clear the
 * cachedSize memo, which GetSerializedSize rebuilds whenever it is zero.
 */
using System.IO;

namespace App.Config.Milestones
{
public class Milestone : Runtime2.MessageBase
{

	private int cachedSize;

	/// <summary>
	/// Backing field of the lower-case level property, field 1 on the wire.
	/// </summary>
	private int levelValue;
	public int level
	{
		get
		{
			return levelValue;
		}
		set
		{
			levelValue = value;
			cachedSize = 0;
		}
	}

	private int amount;
	public int Amount
	{
		get
		{
			return amount;
		}
		set
		{
			amount = value;
			cachedSize = 0;
		}
	}

	private string description;
	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
			cachedSize = 0;
		}
	}

	public Milestone()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	public Milestone(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		if (0 == cachedSize)
		{
			// Mirrors Serialize tag for tag. Tag 26 is (3 << 3) | 2, which is field 3 as a
			// length-prefixed string.
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(level);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Amount);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
			cachedSize += App.Net.Codec.VarintCodec.StringSize(Description);
		}
		return cachedSize;
	}

	public byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(memoryStream);
		Serialize(writer);
		return memoryStream.ToArray();
	}

	public void Serialize(BinaryWriter writer)
	{
		// Writes all three fields in field order, even when they are zero.
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, level);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, Amount);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
		App.Net.Codec.VarintCodec.WriteString(writer, Description);
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	/// <summary>
	/// length counts the message bytes still unread. Each codec read returns the bytes it consumed
	/// and that count is subtracted, so the loop stops at zero.
	/// </summary>
	public void Deserialize(BinaryReader reader, int length)
	{
		while (length > 0)
		{
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// Shifting off the three wire-type bits leaves the field number; for example, tag 16
			// gives field 2.
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			string text;
			switch (fieldNumber)
			{
			default:
				continue;
			case 1:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				levelValue = result;
				break;
			case 2:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				amount = result;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				description = text;
				break;
			}
		}
	}
}

}
