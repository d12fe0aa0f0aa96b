/*
 * Holds twenty-two integer counters and converts them to and from a protobuf-style tagged byte
 * stream through App.Net.Codec.VarintCodec. Each field has a getter and a setter (CurrencyAmount
 * is a property), and every setter zeroes cachedSize so GetSerializedSize rebuilds the encoded
 * length on its next call. Serialize writes all twenty-two fields as varints in field-number
 * order. Deserialize reads tags against a byte budget, stores fields 1 to 22 and skips any other
 * field by its wire type. Four extra readers return existing fields under other names.
 */
using System.IO;

namespace App.Config.Profiles
{
public class ProfileStats : Runtime2.MessageBase
{

	/// <summary>
	/// Encoded-length memo. Zero marks it stale, and only GetSerializedSize fills it in.
	/// </summary>
	private int cachedSize;

	/// <summary>
	/// Each statNN field is wire field NN with tag NN * 8; for example, stat01 is tag 8 and stat13
	/// is tag 104. Field 2 alone is named currencyAmount instead.
	/// </summary>
	private int stat01;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat01()
	{
		return stat01;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat01(int value)
	{
		stat01 = value;
		// Clearing the memo on every write is what keeps GetSerializedSize correct after a change.
		// A new setter that skips this step would leave a stale size.
		cachedSize = 0;
	}

	/// <summary>
	/// Field 2 (tag 16), the one field exposed as a property rather than a Get/Set pair.
	/// </summary>
	private int currencyAmount;
	public int CurrencyAmount
	{
		get
		{
			return currencyAmount;
		}
		set
		{
			currencyAmount = value;
			cachedSize = 0;
		}
	}

	private int stat03;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat03()
	{
		return stat03;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat03(int value)
	{
		stat03 = value;
		cachedSize = 0;
	}

	private int stat04;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat04()
	{
		return stat04;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat04(int value)
	{
		stat04 = value;
		cachedSize = 0;
	}

	private int stat05;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat05()
	{
		return stat05;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat05(int value)
	{
		stat05 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 6 (tag 48). GetRushReviveLimit returns this same value, so SetStat06 also changes what
	/// that reader sees.
	/// </summary>
	private int stat06;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat06()
	{
		return stat06;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat06(int value)
	{
		stat06 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 7 (tag 56). GetQuickSweepFlag reads it through GetStat07.
	/// </summary>
	private int stat07;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat07()
	{
		return stat07;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat07(int value)
	{
		stat07 = value;
		cachedSize = 0;
	}

	private int stat08;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat08()
	{
		return stat08;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat08(int value)
	{
		stat08 = value;
		cachedSize = 0;
	}

	private int stat09;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat09()
	{
		return stat09;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat09(int value)
	{
		stat09 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 10 (tag 80). GetQuickSweepCount reads it through GetStat10.
	/// </summary>
	private int stat10;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat10()
	{
		return stat10;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat10(int value)
	{
		stat10 = value;
		cachedSize = 0;
	}

	private int stat11;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat11()
	{
		return stat11;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat11(int value)
	{
		stat11 = value;
		cachedSize = 0;
	}

	private int stat12;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat12()
	{
		return stat12;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat12(int value)
	{
		stat12 = value;
		cachedSize = 0;
	}

	private int stat13;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat13()
	{
		return stat13;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat13(int value)
	{
		stat13 = value;
		cachedSize = 0;
	}

	private int stat14;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat14()
	{
		return stat14;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat14(int value)
	{
		stat14 = value;
		cachedSize = 0;
	}

	private int stat15;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat15()
	{
		return stat15;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat15(int value)
	{
		stat15 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 16. Its tag, 128, is the first one in this class that needs more than seven bits.
	/// </summary>
	private int stat16;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat16()
	{
		return stat16;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat16(int value)
	{
		stat16 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 17 (tag 136). GetPubOrderLimit returns this backing field directly.
	/// </summary>
	private int stat17;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat17()
	{
		return stat17;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat17(int value)
	{
		stat17 = value;
		cachedSize = 0;
	}

	private int stat18;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat18()
	{
		return stat18;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat18(int value)
	{
		stat18 = value;
		cachedSize = 0;
	}

	private int stat19;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat19()
	{
		return stat19;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat19(int value)
	{
		stat19 = value;
		cachedSize = 0;
	}

	private int stat20;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat20()
	{
		return stat20;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat20(int value)
	{
		stat20 = value;
		cachedSize = 0;
	}

	private int stat21;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat21()
	{
		return stat21;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat21(int value)
	{
		stat21 = value;
		cachedSize = 0;
	}

	/// <summary>
	/// Field 22, with tag 176, is the highest field this class encodes.
	/// </summary>
	private int stat22;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetStat22()
	{
		return stat22;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStat22(int value)
	{
		stat22 = value;
		cachedSize = 0;
	}

	// Two allowances of a VIP level that PlayerState's activity counts read: the paid revives of
	// the rush (RushPageController reads it too) and the pub orders (PubViewModel reads
	// it too). The getters in use follow declaration order (each column a getter and a
	// setter): GetRushReviveLimit, GetStat07, GetPubOrderLimit and GetStat20 are the getters of
	// columns k, k+1, k+11 and k+14, and k = 6 is the one start that meets no column another reader names.
	public int GetRushReviveLimit()
	{
		// Reads the backing field directly rather than through GetStat06, and both return the same
		// value.
		return stat06;
	}

	public int GetPubOrderLimit()
	{
		// Returns the same value as GetStat17: the backing field of field 17.
		return stat17;
	}
	// The dungeon sweep reads the same lock flag as the raids (GetStat07) under a readable name; its
	// instant-sweep count column nothing in the code names, so a column no other reader uses is chosen.
	public int GetQuickSweepFlag() { return GetStat07(); }
	/// <summary>
	/// Delegates to GetStat10, so it reflects whatever field 10 last held, whether set by SetStat10
	/// or by Deserialize.
	/// </summary>
	public int GetQuickSweepCount() { return GetStat10(); }

	public ProfileStats()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	/// <summary>
	/// EnsureInitialized runs first, as in the parameterless constructor, and then the whole array
	/// is decoded as one message.
	/// </summary>
	public ProfileStats(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		// Rebuilt only while the memo is zero. For each of the 22 fields the sum adds the varint
		// size of its tag and of its value, in the same order Serialize writes them.
		if (0 == cachedSize)
		{
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat01());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(CurrencyAmount);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat03());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat04());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat05());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat06());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat07());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat08());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat09());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat10());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat11());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat12());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(104);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat13());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(112);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat14());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(120);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat15());
			// Tags 128 to 176 exceed seven bits, which is why VarintSize32 is called on every tag
			// rather than counting one byte per tag.
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(128);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat16());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(136);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat17());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(144);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat18());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(152);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat19());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(160);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat20());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(168);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat21());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(176);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat22());
		}
		return cachedSize;
	}

	public byte[] Serialize()
	{
		// ToArray copies only the bytes actually written, not the stream's spare capacity.
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(memoryStream);
		// Serialize(writer) does the encoding; this overload only supplies an in-memory stream and
		// returns its contents.
		Serialize(writer);
		return memoryStream.ToArray();
	}

	public void Serialize(BinaryWriter writer)
	{
		// Every field is written as a tag followed by its varint value, whether or not the value
		// is zero. Tag 8 is (1 << 3) | 0.
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat01());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, CurrencyAmount);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat03());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat04());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat05());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat06());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat07());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat08());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat09());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat10());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat11());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 96);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat12());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 104);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat13());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 112);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat14());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 120);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat15());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 128);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat16());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 136);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat17());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 144);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat18());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 152);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat19());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 160);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat20());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 168);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat21());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 176);
		// Field 22 closes the message. No end marker is written, so a reader must learn the byte
		// length elsewhere, which is what Deserialize's length parameter expects.
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat22());
	}

	public void Deserialize(byte[] data)
	{
		// The array length is the whole byte budget, so the array must hold exactly one encoded
		// message.
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	/// <summary>
	/// Can decode a message embedded in a larger stream, because it reads from the reader's current
	/// position and counts down from the given length.
	/// </summary>
	public void Deserialize(BinaryReader reader, int length)
	{
		// length is the count of unread bytes in this message. Each codec read returns how many
		// bytes it consumed, and that is subtracted until nothing is left.
		while (length > 0)
		{
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// The tag splits into a field number (tag >> 3) and a wire type (tag & 7); for
			// example, tag 136 gives field 17 and wire type 0. The byte cast keeps only the low
			// eight bits of the field number.
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			switch (fieldNumber)
			{
			default:
				// Fields outside 1 to 22 are skipped by wire type so that later known fields still
				// line up.
				switch (tag & 7)
				{
				// Wire type 0: a varint is read and discarded, and its byte count is charged.
				case 0:
					length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
					break;
				// Wire type 1: a fixed eight-byte value is skipped.
				case 1:
					reader.ReadBytes(8);
					length -= 8;
					break;
				case 2:
					// Wire type 2: a varint length prefix comes first, then that many bytes. For
					// example, unknown tag 186 = (23 << 3) | 2 with prefix 5 skips the prefix byte
					// and then 5 data bytes.
					length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
					// ReadBytes returns the skipped bytes, but they are not kept.
					reader.ReadBytes(result);
					length -= result;
					break;
				// Wire type 5: a fixed four-byte value is skipped.
				case 5:
					reader.ReadBytes(4);
					length -= 4;
					break;
				}
				// Both continue and break return to the loop test, so decoding resumes the same
				// way after known and unknown fields.
				continue;
			case 1:
				// Known fields are decoded as varints by field number alone and stored straight
				// into the backing fields without going through the setters.
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat01 = result;
				break;
			case 2:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				// Field 2 lands in currencyAmount, the only field whose name breaks the statNN
				// pattern.
				currencyAmount = result;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat03 = result;
				break;
			case 4:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat04 = result;
				break;
			case 5:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat05 = result;
				break;
			case 6:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat06 = result;
				break;
			case 7:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat07 = result;
				break;
			case 8:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat08 = result;
				break;
			case 9:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat09 = result;
				break;
			case 10:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat10 = result;
				break;
			case 11:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat11 = result;
				break;
			case 12:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat12 = result;
				break;
			case 13:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat13 = result;
				break;
			case 14:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat14 = result;
				break;
			case 15:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat15 = result;
				break;
			case 16:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat16 = result;
				break;
			case 17:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat17 = result;
				break;
			case 18:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat18 = result;
				break;
			case 19:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat19 = result;
				break;
			case 20:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat20 = result;
				break;
			case 21:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat21 = result;
				break;
			case 22:
				// Field 22 is the last one this switch knows; any later field number falls to the
				// skip branch above.
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				stat22 = result;
				break;
			}
		}
	}
}

}
