/*
 * Holds a seven-field scene record (two strings and five integers) and converts it to and from a
 * protobuf-style tagged byte stream through App.Net.Codec.VarintCodec. Setters clear cachedSize so
 * that GetSerializedSize recomputes the length on demand. Serialize writes every field in
 * field-number order. Deserialize reads tags against a byte budget, stores fields 1 to 7 and skips
 * other fields by wire type.
 */
using System.IO;

namespace App.Config.Scenes
{
public class SceneInfo : Runtime2.MessageBase
{

	/// <summary>
	/// Encoded-length memo; zero marks it stale.
	/// </summary>
	private int cachedSize;

	private int entryId;
	public int EntryId
	{
		get
		{
			return entryId;
		}
		set
		{
			entryId = value;
			cachedSize = 0;
		}
	}

	private string sceneName;
	public string SceneName
	{
		get
		{
			return sceneName;
		}
		set
		{
			sceneName = value;
			cachedSize = 0;
		}
	}

	private int tier;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetTier()
	{
		return tier;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetTier(int value)
	{
		tier = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Backing field of the lower-case sceneId property, a string encoded as field 4.
	/// </summary>
	private string sceneIdValue;
	public string sceneId
	{
		get
		{
			return sceneIdValue;
		}
		set
		{
			sceneIdValue = value;
			cachedSize = 0;
		}
	}

	private int priority;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetPriority()
	{
		return priority;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetPriority(int value)
	{
		priority = value;
		cachedSize = 0;
	}

	private int weight;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetWeight()
	{
		return weight;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetWeight(int value)
	{
		weight = value;
		cachedSize = 0;
	}

	private int count;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		return count;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetCount(int value)
	{
		count = value;
		cachedSize = 0;
	}

	public SceneInfo()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	/// <summary>
	/// EnsureInitialized runs before decoding, as in the parameterless constructor.
	/// </summary>
	public SceneInfo(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		// Rebuilt only while the memo is zero, summing tag and value sizes in the exact order
		// Serialize writes them.
		if (0 == cachedSize)
		{
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(EntryId);
			// Tag 18 is (2 << 3) | 2, which is field 2 as a length-prefixed string. Tag 34 below
			// is field 4 in the same form.
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
			cachedSize += App.Net.Codec.VarintCodec.StringSize(SceneName);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTier());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34);
			cachedSize += App.Net.Codec.VarintCodec.StringSize(sceneId);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetPriority());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetWeight());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCount());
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
		// Writes all seven fields whether or not they are zero. The integer fields use wire-type-0
		// tags (8, 24, 40, 48, 56).
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, EntryId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 18);
		App.Net.Codec.VarintCodec.WriteString(writer, SceneName);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTier());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 34);
		App.Net.Codec.VarintCodec.WriteString(writer, sceneId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetPriority());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetWeight());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCount());
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	public void Deserialize(BinaryReader reader, int length)
	{
		// length is the count of unread message bytes. Each codec call returns the bytes it
		// consumed, and that is subtracted until none remain.
		while (length > 0)
		{
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// Tag 34 splits into field 4 (34 >> 3) and wire type 2 (34 & 7). The byte cast keeps
			// only the low eight bits of the field number.
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			string text;
			switch (fieldNumber)
			{
			default:
				// Unknown fields are skipped by wire type so that decoding stays aligned: a
				// varint, eight bytes, a length-prefixed block or four bytes.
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
					// For a length-prefixed block the prefix is read first, then that many bytes
					// are skipped, and both are charged to length.
					length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
					reader.ReadBytes(result);
					length -= result;
					break;
				case 5:
					reader.ReadBytes(4);
					length -= 4;
					break;
				}
				continue;
			case 1:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				entryId = result;
				break;
			case 2:
				// Known fields are decoded by field number alone and stored directly into the
				// backing fields, bypassing the setters.
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				sceneName = text;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				tier = result;
				break;
			case 4:
				length -= App.Net.Codec.VarintCodec.ReadString(reader, out text);
				sceneIdValue = text;
				break;
			case 5:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				priority = result;
				break;
			case 6:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				weight = result;
				break;
			case 7:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				count = result;
				break;
			}
		}
	}
}

}
