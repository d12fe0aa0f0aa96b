/*
 * Holds one function record of seven fields and converts it to and from a protobuf-style tagged
 * byte stream through App.Net.Codec.VarintCodec. Every setter clears cachedSize, so
 * GetSerializedSize recomputes the encoded length only after a change. Serialize writes all seven
 * fields in field-number order, each preceded by a tag of (field number << 3) | wire type.
 * Deserialize walks tags until its byte budget runs out, storing known fields directly into the
 * backing fields and skipping unknown ones by wire type.
 */
using System.IO;

namespace App.Config.Functions
{
public class FunctionInfo : Runtime2.MessageBase
{

	/// <summary>
	/// Memo of the encoded length. Zero means it is not yet computed, which is why every setter and
	/// Deserialize write zero here instead of recomputing.
	/// </summary>
	private int cachedSize;

	private int functionId;
	public int FunctionId
	{
		get
		{
			return functionId;
		}
		set
		{
			functionId = value;
			cachedSize = 0;
		}
	}

	private string functionName;
	public string FunctionName
	{
		get
		{
			return functionName;
		}
		set
		{
			functionName = value;
			cachedSize = 0;
		}
	}

	/// <summary>
	/// Stored as the enum but encoded as its int value. Deserialize casts any int it reads back to
	/// the enum without checking it against the named members.
	/// </summary>
	private GameDefinitions.GameConstants2.FunctionUnlockType unlockType;
	[System.Runtime.CompilerServices.SpecialName]
	public GameDefinitions.GameConstants2.FunctionUnlockType GetUnlockType()
	{
		return unlockType;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetUnlockType(GameDefinitions.GameConstants2.FunctionUnlockType value)
	{
		unlockType = value;
		cachedSize = 0;
	}

	private int requiredLevel;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetRequiredLevel()
	{
		return requiredLevel;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetRequiredLevel(int value)
	{
		requiredLevel = value;
		cachedSize = 0;
	}

	private int category;
	public int Category
	{
		get
		{
			return category;
		}
		set
		{
			category = value;
			cachedSize = 0;
		}
	}

	private string icon;
	public string Icon
	{
		get
		{
			return icon;
		}
		set
		{
			icon = value;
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

	public FunctionInfo()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	/// <summary>
	/// EnsureInitialized runs first, as in the parameterless constructor, and then the whole array
	/// is decoded as one message.
	/// </summary>
	public FunctionInfo(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		// The sum is rebuilt only while the memo is zero. It adds the size of every tag and value
		// that Serialize writes, in the same order, so a change to one list must be mirrored in
		// the other or the size will not match the bytes.
		if (0 == cachedSize)
		{
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(FunctionId);
			// Tag 18 is (2 << 3) | 2: field 2 with wire type 2, the length-prefixed form used for
			// the three strings. Tags 50 and 58 are fields 6 and 7 in the same form.
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
			cachedSize += App.Net.Codec.VarintCodec.StringSize(FunctionName);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetUnlockType());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredLevel());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Category);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(50);
			cachedSize += App.Net.Codec.VarintCodec.StringSize(Icon);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(58);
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
		// Every field is written, zeros included, in field-number order. Integer tags such as 24 =
		// (3 << 3) | 0 mark varint fields.
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, FunctionId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 18);
		App.Net.Codec.VarintCodec.WriteString(writer, FunctionName);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, (int)GetUnlockType());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredLevel());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, Category);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 50);
		App.Net.Codec.VarintCodec.WriteString(writer, Icon);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 58);
		App.Net.Codec.VarintCodec.WriteString(writer, Description);
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	public void Deserialize(BinaryReader reader, int length)
	{
		// Clears the size memo because the fields below are assigned directly, bypassing the
		// setters that normally clear it.
		cachedSize = 0;
		while (length > 0)
		{
			// Each codec read returns the number of bytes it consumed. Subtracting that keeps
			// length equal to the bytes still left in this message, and the loop ends once it
			// reaches zero or below.
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// The low three bits of the tag are the wire type and the rest is the field number;
			// for example, tag 58 gives field 7 and wire type 2. The byte cast keeps only the low
			// eight bits of that number.
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			string text;
			switch (fieldNumber)
			{
			default:
				// Unknown fields are skipped by wire type. Type 0 reads and drops a varint, 1
				// skips eight bytes, 2 reads a length-prefixed string and 5 skips four bytes, and
				// each is charged against length.
				switch (tag & 7)
				{
				case 0:
					length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
					break;
				case 1:
					reader.ReadBytes(8);
					length -= 8;
					break;
				case 2:
					length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
					break;
				case 5:
					reader.ReadBytes(4);
					length -= 4;
					break;
				}
				continue;
			case 1:
				// The field number alone picks how each known field is decoded; the wire-type bits
				// are not checked here.
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				functionId = result;
				break;
			case 2:
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				functionName = text;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				unlockType = (GameDefinitions.GameConstants2.FunctionUnlockType)result;
				break;
			case 4:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				requiredLevel = result;
				break;
			case 5:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				category = result;
				break;
			case 6:
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				icon = text;
				break;
			case 7:
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				description = text;
				break;
			}
		}
	}
}

}
