/*
 * Holds a three-integer tier record and converts it to and from a protobuf-style tagged byte
 * stream through App.Net.Codec.VarintCodec. Setters clear the cachedSize memo, which
 * GetSerializedSize rebuilds whenever it is zero. Serialize and Deserialize handle fields 1 to 3
 * as varints.
 */
using System.IO;

namespace App.Config.Rewards
{
public class RewardTier : Runtime2.MessageBase
{

	/// <summary>
	/// Zero means the encoded length must be recomputed.
	/// </summary>
	private int cachedSize;

	private int tierId;
	public int TierId
	{
		get
		{
			return tierId;
		}
		set
		{
			tierId = value;
			cachedSize = 0;
		}
	}

	private int rewardAmount;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetRewardAmount()
	{
		return rewardAmount;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetRewardAmount(int value)
	{
		rewardAmount = value;
		cachedSize = 0;
	}

	private int bonusAmount;
	[System.Runtime.CompilerServices.SpecialName]
	public int GetBonusAmount()
	{
		return bonusAmount;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetBonusAmount(int value)
	{
		bonusAmount = value;
		cachedSize = 0;
	}

	public RewardTier()
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}

	public RewardTier(byte[] data)
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSerializedSize()
	{
		// Tags 8, 16 and 24 are fields 1, 2 and 3 with wire type 0 (field << 3). This sum must
		// track Serialize's writes one for one.
		if (0 == cachedSize)
		{
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(TierId);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRewardAmount());
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
			cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonusAmount());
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
		// All three fields are written in field order, even when they are zero.
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, TierId);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRewardAmount());
		App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
		App.Net.Codec.VarintCodec.WriteVarint32(writer, GetBonusAmount());
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		Deserialize(reader, data.Length);
	}

	/// <summary>
	/// length holds the unread byte count. Each read subtracts the bytes the codec reports
	/// consuming, and the loop stops at zero or below.
	/// </summary>
	public void Deserialize(BinaryReader reader, int length)
	{
		while (length > 0)
		{
			length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out var tag);
			// Dropping the three wire-type bits leaves the field number; for example, tag 24 gives
			// field 3 (bonusAmount).
			byte fieldNumber = (byte)(tag >> 3);
			int result;
			switch (fieldNumber)
			{
			default:
				continue;
			case 1:
				// Values go straight into the backing fields, bypassing the setters.
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				tierId = result;
				break;
			case 2:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				rewardAmount = result;
				break;
			case 3:
				length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out result);
				bonusAmount = result;
				break;
			}
		}
	}
}

}
