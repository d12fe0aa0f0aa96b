/*
 * Converts five game records (Mission, Reward2, StatBlock2, ScoreEntry and InventoryItem) to and
 * from a tag-prefixed binary form built with App.Net.Codec.VarintCodec. Each class follows the
 * same cycle: setters store a value and clear a cached byte count, CalculateSize rebuilds that
 * count on demand, and WriteTo emits each field as a tag followed by its value. MergeFrom reads
 * tags until its byte budget is spent and sends each value to a backing field by field number.
 * Nested App.Net.Timing.DurationMessage values are written behind a length prefix taken from
 * GetEncodedSize and read back with Deserialize over that many bytes.
 */
using UnityEngine;

namespace Game.Missions
{
	/// <summary>
	/// Mission record with fifteen fields. Fields 1 to 3 are properties, two ints and a string.
	/// Fields 4 to 11 are strings behind Get/Set methods. Fields 12 to 15 are optional
	/// DurationMessage objects. Field numbers here are the values that MergeFrom recovers from each
	/// tag with tag &gt;&gt; 3.
	/// </summary>
	public class Mission : Runtime2.MessageBase
	{
		/// <summary>
		/// Encoded byte count of the whole record, where 0 means "not yet computed". Every setter
		/// in the class writes 0 here, so the next CalculateSize call sums the fields again instead
		/// of returning a stale total.
		/// </summary>
		private int cachedSize = 0;
		
		private int idField;
		public int id
		{
			get
			{
				return idField;
			}
			set
			{
				idField = value;
				// Clearing the cache on each assignment keeps CalculateSize in step with the new
				// value. A larger id can need more varint bytes than the old one.
				cachedSize = 0;
			}
		}
		
		private string nameField;
		public string name
		{
			get
			{
				return nameField;
			}
			set
			{
				nameField = value;
				cachedSize = 0;
			}
		}
		
		private int numField;
		public int num
		{
			get
			{
				return numField;
			}
			set
			{
				numField = value;
				cachedSize = 0;
			}
		}


		// type = string

		
		private string descriptionField;
		/// <summary>
		/// The string fields from here to tag use method pairs rather than properties, but the rule
		/// is the same: each Set clears cachedSize.
		/// </summary>
		public string GetDescription()
		{
			return descriptionField;
		}
		public void SetDescription(string value)
		{
			descriptionField = value;
			cachedSize = 0;
		}

		
		private string locationField;
		public string GetLocation()
		{
			return locationField;
		}
		public void SetLocation(string value)
		{
			locationField = value;
			cachedSize = 0;
		}

		
		private string authorField;
		public string GetAuthor()
		{
			return authorField;
		}
		public void SetAuthor(string value)
		{
			authorField = value;
			cachedSize = 0;
		}

		
		private string categoryField;
		public string GetCategory()
		{
			return categoryField;
		}
		public void SetCategory(string value)
		{
			categoryField = value;
			cachedSize = 0;
		}

		
		private string objectiveField;
		public string GetObjective()
		{
			return objectiveField;
		}
		public void SetObjective(string value)
		{
			objectiveField = value;
			cachedSize = 0;
		}

		
		private string hintField;
		public string GetHint()
		{
			return hintField;
		}
		public void SetHint(string value)
		{
			hintField = value;
			cachedSize = 0;
		}

		
		private string rewardTextField;
		public string GetRewardText()
		{
			return rewardTextField;
		}
		public void SetRewardText(string value)
		{
			rewardTextField = value;
			cachedSize = 0;
		}

		
		private string tagField;
		public string GetTag()
		{
			return tagField;
		}
		public void SetTag(string value)
		{
			tagField = value;
			cachedSize = 0;
		}


		// type = App.Net.Timing.DurationMessage

		
		private App.Net.Timing.DurationMessage primaryRewardField;
		/// <summary>
		/// The four reward slots hold DurationMessage references, and null means the slot is
		/// absent. WriteTo and CalculateSize both skip a null slot, so neither its tag nor its
		/// length is emitted.
		/// </summary>
		public App.Net.Timing.DurationMessage GetPrimaryReward()
		{
			return primaryRewardField;
		}
		/// <summary>
		/// Only this call clears cachedSize. If the stored object's contents change afterwards, the
		/// cached total is recomputed only once something else resets the cache.
		/// </summary>
		public void SetPrimaryReward(App.Net.Timing.DurationMessage value)
		{
			primaryRewardField = value;
			cachedSize = 0;
		}

		
		private App.Net.Timing.DurationMessage bonusRewardField;
		public App.Net.Timing.DurationMessage GetBonusReward()
		{
			return bonusRewardField;
		}
		public void SetBonusReward(App.Net.Timing.DurationMessage value)
		{
			bonusRewardField = value;
			cachedSize = 0;
		}

		
		private App.Net.Timing.DurationMessage penaltyRewardField;
		public App.Net.Timing.DurationMessage GetPenaltyReward()
		{
			return penaltyRewardField;
		}
		public void SetPenaltyReward(App.Net.Timing.DurationMessage value)
		{
			penaltyRewardField = value;
			cachedSize = 0;
		}

		
		private App.Net.Timing.DurationMessage finalRewardField;
		public App.Net.Timing.DurationMessage GetFinalReward()
		{
			return finalRewardField;
		}
		public void SetFinalReward(App.Net.Timing.DurationMessage value)
		{
			finalRewardField = value;
			cachedSize = 0;
		}



		/// <summary>
		/// Leaves ints at 0 and every string and reward slot null until a setter or MergeFrom fills
		/// them.
		/// </summary>
		public Mission()
		{
		}
		
		/// <summary>
		/// Decodes a whole byte array as one Mission. Any field missing from the data keeps the
		/// default left by the field initialisers.
		/// </summary>
		public Mission(byte[] __data)
		{
			MergeFrom(__data);
		}
		
		/// <summary>
		/// Returns the exact byte count WriteTo will produce. It computes the count once and reuses
		/// it until a setter resets the cache. Each field adds the size of its tag varint plus the
		/// size of its value, and a reward slot is counted only when it is non-null.
		/// </summary>
		public int CalculateSize()
		{
			if(cachedSize == 0)
			{
				// A tag is the field number shifted left three bits, with the low three bits
				// holding the wire type. Field 1 as a plain varint gives (1 << 3) | 0 = 8.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // id
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
				// Strings use wire type 2, which means a length follows. Field 2 gives (2 << 3) |
				// 2 = 18, and the same formula yields 34, 42 and so on up to 90 for field 11.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18); // name
				cachedSize += App.Net.Codec.VarintCodec.StringSize(name);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24); // num
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(num);

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34); // description
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetDescription());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(42); // location
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetLocation());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(50); // author
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetAuthor());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(58); // category
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetCategory());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(66); // objective
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetObjective());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(74); // hint
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetHint());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(82); // reward text
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetRewardText());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(90); // tag
				cachedSize += App.Net.Codec.VarintCodec.StringSize(GetTag());
				// A nested reward costs three parts: its tag, the varint holding its length, and
				// the length itself. Field 12 with wire type 2 gives 98. These three parts must
				// match the three writes in WriteTo.
				if(GetPrimaryReward() != null)
				{
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(98); // primary reward
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetPrimaryReward().GetEncodedSize());
					cachedSize += GetPrimaryReward().GetEncodedSize();
				}

				if(GetBonusReward() != null)
				{
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(106); // bonus reward
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonusReward().GetEncodedSize());
					cachedSize += GetBonusReward().GetEncodedSize();
				}

				if(GetPenaltyReward() != null)
				{
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(114); // penalty reward
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetPenaltyReward().GetEncodedSize());
					cachedSize += GetPenaltyReward().GetEncodedSize();
				}

				if(GetFinalReward() != null)
				{
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(122); // final reward
					cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFinalReward().GetEncodedSize());
					cachedSize += GetFinalReward().GetEncodedSize();
				}

			}
			return cachedSize;
		}
		
		/// <summary>
		/// Serialises into a growable MemoryStream through WriteTo and copies the result out, so
		/// the returned array holds exactly the bytes that were written.
		/// </summary>
		public byte[] ToByteArray()
		{
			System.IO.MemoryStream _mem  = new System.IO.MemoryStream();
			System.IO.BinaryWriter _writer = new System.IO.BinaryWriter(_mem);
			WriteTo(_writer);		
			return _mem.ToArray();
		}
		
		/// <summary>
		/// Writes every field, default values included; a reward record that is not set is left out.
		/// The tag numbers and their order must match CalculateSize and the cases in MergeFrom.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter __writer)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, id);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 18);
			App.Net.Codec.VarintCodec.WriteString(__writer, name);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, num);

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 34);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetDescription());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 42);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetLocation());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 50);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetAuthor());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 58);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetCategory());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 66);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetObjective());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 74);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetHint());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 82);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetRewardText());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 90);
			App.Net.Codec.VarintCodec.WriteString(__writer, GetTag());
			// The length prefix written here must equal the bytes Serialize then writes, or a
			// reader will lose its place in the stream. A reward object that is not set is
			// omitted.
			if(GetPrimaryReward() != null)
			{
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, 98);
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetPrimaryReward().GetEncodedSize());
				GetPrimaryReward().Serialize(__writer);
			}
			if(GetBonusReward() != null)
			{
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, 106);
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetBonusReward().GetEncodedSize());
				GetBonusReward().Serialize(__writer);
			}
			if(GetPenaltyReward() != null)
			{
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, 114);
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetPenaltyReward().GetEncodedSize());
				GetPenaltyReward().Serialize(__writer);
			}
			if(GetFinalReward() != null)
			{
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, 122);
				App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetFinalReward().GetEncodedSize());
				GetFinalReward().Serialize(__writer);
			}
		}

		/// <summary>
		/// Wraps the array in a reader and uses its full length as the byte budget. A null array
		/// throws in the MemoryStream constructor before any field is read.
		/// </summary>
		public void MergeFrom(byte[] __data)
		{
			System.IO.BinaryReader _reader = new System.IO.BinaryReader(new System.IO.MemoryStream(__data));
			MergeFrom(_reader, __data.Length);			
		}
		
		/// <summary>
		/// Merges fields read from the stream into this object. The size parameter counts the bytes
		/// still to consume, and every read subtracts what it used; the loop stops once size
		/// reaches 0 or below. Fields absent from the input keep their current values, and fields
		/// may arrive in any order because each tag selects its own case.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader __reader, int size)
		{
			while(size > 0)
			{
				int tag;
				// ReadVarint32 returns how many bytes it consumed, and that count is taken out of
				// the budget so the loop knows when the record ends.
				var idx = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out tag);
				size -= idx;
				
				// Shifting out the low three wire-type bits leaves the field number. For example,
				// 98 >> 3 = 12 selects the primary reward case, and 18 >> 3 = 2 selects name.
				byte index = (byte)(tag >> 3);
				switch(index)
				{
					case 1://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out idField);
						break;
					case 2://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out nameField);
						break;
					case 3://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out numField);
						break;
					case 4://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out descriptionField);
						break;
					case 5://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out locationField);
						break;
					case 6://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out authorField);
						break;
					case 7://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out categoryField);
						break;
					case 8://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out objectiveField);
						break;
					case 9://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out hintField);
						break;
					case 10://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out rewardTextField);
						break;
					case 11://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out tagField);
						break;
					case 12://type
						// Reads the nested record's length prefix, then hands Deserialize exactly
						// that many bytes. A new DurationMessage replaces any earlier one rather
						// than being merged into it.
						int primaryReward_size = 0;
						
						var index_ = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out primaryReward_size);
						size -= index_;
						primaryRewardField = new App.Net.Timing.DurationMessage();
						
						primaryRewardField.Deserialize(__reader, primaryReward_size);
						// The budget is reduced by the declared length, not by a count from
						// Deserialize. Decoding stays aligned only if Deserialize reads exactly
						// primaryReward_size bytes.
						size -= primaryReward_size;
						break;
					// Same length-then-body sequence as field 12, for the bonus reward (tag 106,
					// and 106 >> 3 = 13).
					case 13://type
						int bonusReward_size = 0;
						
						var index_2 = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out bonusReward_size);
						size -= index_2;
						bonusRewardField = new App.Net.Timing.DurationMessage();
						
						bonusRewardField.Deserialize(__reader, bonusReward_size);
						size -= bonusReward_size;
						break;
					// Penalty reward, tag 114: 114 >> 3 = 14. It is read the same way and replaces
					// any earlier value.
					case 14://type
						int penaltyReward_size = 0;
						
						var index_3 = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out penaltyReward_size);
						size -= index_3;
						penaltyRewardField = new App.Net.Timing.DurationMessage();
						
						penaltyRewardField.Deserialize(__reader, penaltyReward_size);
						size -= penaltyReward_size;
						break;
					// Final reward, tag 122: 122 >> 3 = 15. It is the last case, so this is the
					// highest field number Mission reads.
					case 15://type
						int finalReward_size = 0;
						
						var index_4 = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out finalReward_size);
						size -= index_4;
						finalRewardField = new App.Net.Timing.DurationMessage();
						
						finalRewardField.Deserialize(__reader, finalReward_size);
						size -= finalReward_size;
						break;
				}
			}
		}
		
	}
}
namespace Game.Rewards
{
	/// <summary>
	/// Reward2 has four fields: an int id, a RewardType enum sent as a varint, an int amount, and a
	/// string icon. It uses the same tag, size-cache and merge scheme as Mission.
	/// </summary>
	public class Reward2 : Runtime2.MessageBase
	{
		private int cachedSize = 0;
		
		private int idField;
		public int id
		{
			get
			{
				return idField;
			}
			set
			{
				idField = value;
				cachedSize = 0;
			}
		}


		// type = GameDefinitions.GameConstants2.RewardType
		
		private GameDefinitions.GameConstants2.RewardType rewardTypeField;
		/// <summary>
		/// The enum is kept in its typed form here. It is converted to int only at the codec
		/// boundary, in CalculateSize and WriteTo.
		/// </summary>
		public GameDefinitions.GameConstants2.RewardType GetRewardType()
		{
			return rewardTypeField;
		}
		public void SetRewardType(GameDefinitions.GameConstants2.RewardType value)
		{
			rewardTypeField = value;
			cachedSize = 0;
		}

		
		private int amountField;
		public int GetAmount()
		{
			return amountField;
		}
		public void SetAmount(int value)
		{
			amountField = value;
			cachedSize = 0;
		}


		// type = string
		
		private string iconField;
		public string icon
		{
			get
			{
				return iconField;
			}
			set
			{
				iconField = value;
				cachedSize = 0;
			}
		}



		public Reward2()
		{
		}
		
		public Reward2(byte[] __data)
		{
			MergeFrom(__data);
		}
		
		/// <summary>
		/// Sums four tag-and-value pairs: 8, 16 and 24 are varint tags for fields 1 to 3, and 34 is
		/// (4 &lt;&lt; 3) | 2 for the length-prefixed icon string.
		/// </summary>
		public int CalculateSize()
		{
			if(cachedSize == 0)
			{
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // id
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // reward type
				// The enum is sized by its underlying int value, which must equal the value that
				// WriteTo later writes.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetRewardType());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24); // amount
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAmount());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34); // icon
				cachedSize += App.Net.Codec.VarintCodec.StringSize(icon);

			}
			return cachedSize;
		}
		
		public byte[] ToByteArray()
		{
			System.IO.MemoryStream _mem  = new System.IO.MemoryStream();
			System.IO.BinaryWriter _writer = new System.IO.BinaryWriter(_mem);
			WriteTo(_writer);		
			return _mem.ToArray();
		}
		
		/// <summary>
		/// Writes all four fields in field-number order, with no optional parts. The byte count
		/// therefore always equals CalculateSize for the same values.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter __writer)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, id);

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, (int)GetRewardType());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetAmount());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 34);
			App.Net.Codec.VarintCodec.WriteString(__writer, icon);
		}

		public void MergeFrom(byte[] __data)
		{
			System.IO.BinaryReader _reader = new System.IO.BinaryReader(new System.IO.MemoryStream(__data));
			MergeFrom(_reader, __data.Length);			
		}
		
		/// <summary>
		/// Same budget-driven loop as Mission.MergeFrom, with four cases. A tag 16 gives 16
		/// &gt;&gt; 3 = 2, which selects the enum case.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader __reader, int size)
		{
			while(size > 0)
			{
				int tag;
				var idx = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out tag);
				size -= idx;
				
				byte index = (byte)(tag >> 3);
				switch(index)
				{
					case 1://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out idField);
						break;
					case 2://enum
						int type_;
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out type_);
						// The varint is cast straight to RewardType. C# allows any int here, so a
						// number with no named member is stored as-is.
						rewardTypeField = (GameDefinitions.GameConstants2.RewardType)type_;
						break;
					case 3://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out amountField);
						break;
					case 4://str
						size -= App.Net.Codec.VarintCodec.ReadString(__reader, out iconField);
						break;
				}
			}
		}
		
	}
}
namespace Game.Stats
{
	/// <summary>
	/// StatBlock2 has ten int fields, all sent as plain varints. Field n uses tag n * 8 because its
	/// wire type is 0, so tags run 8, 16, and so on up to 80.
	/// </summary>
	public class StatBlock2 : Runtime2.MessageBase
	{
		/// <summary>
		/// Same contract as Mission.cachedSize: 0 means "recompute", and each setter below writes
		/// 0.
		/// </summary>
		private int cachedSize = 0;
		

		// type = int
		
		private int numberField;
		public int number
		{
			get
			{
				return numberField;
			}
			set
			{
				numberField = value;
				cachedSize = 0;
			}
		}

		
		private int healthField;
		public int GetHealth()
		{
			return healthField;
		}
		public void SetHealth(int value)
		{
			healthField = value;
			cachedSize = 0;
		}

		
		private int manaField;
		public int GetMana()
		{
			return manaField;
		}
		public void SetMana(int value)
		{
			manaField = value;
			cachedSize = 0;
		}

		
		private int attackField;
		public int GetAttack()
		{
			return attackField;
		}
		public void SetAttack(int value)
		{
			attackField = value;
			cachedSize = 0;
		}

		
		private int defenseField;
		public int GetDefense()
		{
			return defenseField;
		}
		public void SetDefense(int value)
		{
			defenseField = value;
			cachedSize = 0;
		}

		
		private int speedField;
		public int GetSpeed()
		{
			return speedField;
		}
		public void SetSpeed(int value)
		{
			speedField = value;
			cachedSize = 0;
		}

		
		private int luckField;
		public int GetLuck()
		{
			return luckField;
		}
		public void SetLuck(int value)
		{
			luckField = value;
			cachedSize = 0;
		}

		
		private int agilityField;
		public int GetAgility()
		{
			return agilityField;
		}
		public void SetAgility(int value)
		{
			agilityField = value;
			cachedSize = 0;
		}

		
		private int intellectField;
		public int GetIntellect()
		{
			return intellectField;
		}
		public void SetIntellect(int value)
		{
			intellectField = value;
			cachedSize = 0;
		}

		
		private int staminaField;
		public int GetStamina()
		{
			return staminaField;
		}
		public void SetStamina(int value)
		{
			staminaField = value;
			cachedSize = 0;
		}



		public StatBlock2()
		{
		}
		
		public StatBlock2(byte[] __data)
		{
			MergeFrom(__data);
		}
		
		/// <summary>
		/// Adds a tag byte count and a varint value count for each of the ten stats. For example,
		/// stamina is field 10, so its tag is 10 &lt;&lt; 3 = 80.
		/// </summary>
		public int CalculateSize()
		{
			if(cachedSize == 0)
			{
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // number
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // health
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetHealth());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24); // mana
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMana());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32); // attack
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttack());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40); // defense
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetDefense());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48); // speed
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSpeed());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56); // luck
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetLuck());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64); // agility
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAgility());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72); // intellect
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetIntellect());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80); // stamina
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStamina());

			}
			return cachedSize;
		}
		
		public byte[] ToByteArray()
		{
			System.IO.MemoryStream _mem  = new System.IO.MemoryStream();
			System.IO.BinaryWriter _writer = new System.IO.BinaryWriter(_mem);
			WriteTo(_writer);		
			return _mem.ToArray();
		}
		
		/// <summary>
		/// The write order follows field numbers 1 to 10. It must keep the same tags as
		/// CalculateSize so the cached count matches the bytes written.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter __writer)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, number);

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetHealth());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetMana());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetAttack());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetDefense());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetSpeed());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetLuck());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 64);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetAgility());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 72);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetIntellect());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 80);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetStamina());
		}

		public void MergeFrom(byte[] __data)
		{
			System.IO.BinaryReader _reader = new System.IO.BinaryReader(new System.IO.MemoryStream(__data));
			MergeFrom(_reader, __data.Length);			
		}
		
		/// <summary>
		/// Every case reads one varint into its backing field. A stream carrying only some stats
		/// changes just those fields and leaves the others untouched.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader __reader, int size)
		{
			while(size > 0)
			{
				int tag;
				var idx = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out tag);
				size -= idx;
				
				// For varint tags, tag >> 3 equals tag / 8, so tag 72 selects case 9, intellect.
				byte index = (byte)(tag >> 3);
				switch(index)
				{
					case 1://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out numberField);
						break;
					case 2://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out healthField);
						break;
					case 3://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out manaField);
						break;
					case 4://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out attackField);
						break;
					case 5://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out defenseField);
						break;
					case 6://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out speedField);
						break;
					case 7://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out luckField);
						break;
					case 8://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out agilityField);
						break;
					case 9://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out intellectField);
						break;
					case 10://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out staminaField);
						break;
				}
			}
		}
		
	}
}
namespace Game.Scores2
{
	/// <summary>
	/// ScoreEntry has three int fields under tags 8, 16 and 24, which are fields 1 to 3 with wire
	/// type 0. It uses the same cache, write and merge cycle as the other records.
	/// </summary>
	public class ScoreEntry : Runtime2.MessageBase
	{
		private int cachedSize = 0;
		
		private int numberField;
		public int number
		{
			get
			{
				return numberField;
			}
			set
			{
				numberField = value;
				cachedSize = 0;
			}
		}

		private int pointsField;
		public int GetPoints()
		{
			return pointsField;
		}
		public void SetPoints(int value)
		{
			pointsField = value;
			cachedSize = 0;
		}

		private int bonusField;
		public int GetBonus()
		{
			return bonusField;
		}
		public void SetBonus(int value)
		{
			bonusField = value;
			cachedSize = 0;
		}



		public ScoreEntry()
		{
		}
		
		public ScoreEntry(byte[] __data)
		{
			MergeFrom(__data);
		}
		
		/// <summary>
		/// The total is three tag sizes plus three varint value sizes, and it is cached until one
		/// of the three setters clears it.
		/// </summary>
		public int CalculateSize()
		{
			if(cachedSize == 0)
			{
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // number
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // points
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetPoints());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24); // bonus
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonus());

			}
			return cachedSize;
		}
		
		public byte[] ToByteArray()
		{
			System.IO.MemoryStream _mem  = new System.IO.MemoryStream();
			System.IO.BinaryWriter _writer = new System.IO.BinaryWriter(_mem);
			WriteTo(_writer);		
			return _mem.ToArray();
		}
		
		/// <summary>
		/// Always writes all three pairs, so even zero points or zero bonus still emit a tag and a
		/// value.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter __writer)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, number);

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetPoints());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetBonus());
		}

		public void MergeFrom(byte[] __data)
		{
			System.IO.BinaryReader _reader = new System.IO.BinaryReader(new System.IO.MemoryStream(__data));
			MergeFrom(_reader, __data.Length);			
		}
		
		/// <summary>
		/// Each case subtracts the bytes ReadVarint32 reports, and the loop ends once the budget is
		/// used up.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader __reader, int size)
		{
			while(size > 0)
			{
				int tag;
				var idx = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out tag);
				size -= idx;
				
				byte index = (byte)(tag >> 3);
				switch(index)
				{
					case 1://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out numberField);
						break;
					case 2://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out pointsField);
						break;
					case 3://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out bonusField);
						break;
				}
			}
		}
		
	}
}
namespace Game.Inventory
{
	/// <summary>
	/// InventoryItem has nine fields. Fields 1 to 3 and 5 to 9 are int varints, and field 4 is a
	/// length-prefixed DurationMessage attachment written between level and durability.
	/// </summary>
	public class InventoryItem : Runtime2.MessageBase
	{
		private int cachedSize = 0;
		
		private int idField;
		public int id
		{
			get
			{
				return idField;
			}
			set
			{
				idField = value;
				cachedSize = 0;
			}
		}
		
		private int quantityField;
		public int GetQuantity()
		{
			return quantityField;
		}
		public void SetQuantity(int value)
		{
			quantityField = value;
			cachedSize = 0;
		}
		
		private int levelField;
		public int GetLevel()
		{
			return levelField;
		}
		public void SetLevel(int value)
		{
			levelField = value;
			cachedSize = 0;
		}
		
		/// <summary>
		/// Unlike Mission's reward slots, the attachment has no null check in CalculateSize or
		/// WriteTo. SetAttachment must be given an object before either runs, or the call on null
		/// throws.
		/// </summary>
		private App.Net.Timing.DurationMessage attachmentField;
		public App.Net.Timing.DurationMessage GetAttachment()
		{
			return attachmentField;
		}
		public void SetAttachment(App.Net.Timing.DurationMessage value)
		{
			attachmentField = value;
			cachedSize = 0;
		}


		// type = int
		private int durabilityField;
		public int GetDurability()
		{
			return durabilityField;
		}
		public void SetDurability(int value)
		{
			durabilityField = value;
			cachedSize = 0;
		}

		
		private int weightField;
		public int GetWeight()
		{
			return weightField;
		}
		public void SetWeight(int value)
		{
			weightField = value;
			cachedSize = 0;
		}

		
		private int valueField;
		public int GetValue()
		{
			return valueField;
		}
		public void SetValue(int value)
		{
			valueField = value;
			cachedSize = 0;
		}

		
		private int slotField;
		public int GetSlot()
		{
			return slotField;
		}
		public void SetSlot(int value)
		{
			slotField = value;
			cachedSize = 0;
		}

		
		private int rarityField;
		public int GetRarity()
		{
			return rarityField;
		}
		public void SetRarity(int value)
		{
			rarityField = value;
			cachedSize = 0;
		}



		public InventoryItem()
		{
		}
		
		public InventoryItem(byte[] __data)
		{
			MergeFrom(__data);
		}
		
		/// <summary>
		/// Counts every field, including the attachment. The attachment contributes tag 34 = (4
		/// &lt;&lt; 3) | 2, a varint for its length, and the length itself.
		/// </summary>
		public int CalculateSize()
		{
			if(cachedSize == 0)
			{
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // id
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // quantity
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetQuantity());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24); // level
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetLevel());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34); // attachment
				// GetEncodedSize is called for both the prefix size and the body size. It must
				// return the same number that Serialize later writes.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttachment().GetEncodedSize());
				cachedSize += GetAttachment().GetEncodedSize();
				// Durability starts the varint run again at field 5, tag 5 << 3 = 40. The run ends
				// with rarity at 72.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40); // durability
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetDurability());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48); // weight
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetWeight());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56); // value
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64); // slot
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSlot());

				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72); // rarity
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRarity());

			}
			return cachedSize;
		}
		
		public byte[] ToByteArray()
		{
			System.IO.MemoryStream _mem  = new System.IO.MemoryStream();
			System.IO.BinaryWriter _writer = new System.IO.BinaryWriter(_mem);
			WriteTo(_writer);		
			return _mem.ToArray();
		}
		
		/// <summary>
		/// Writes fields in number order. The attachment's tag, length prefix and body come
		/// directly after level, matching the order CalculateSize counts them in.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter __writer)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, id);

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetQuantity());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetLevel());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 34);
			// The length prefix must equal the number of bytes Serialize then writes. MergeFrom
			// trusts this value to find where the attachment ends.
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetAttachment().GetEncodedSize());
			GetAttachment().Serialize(__writer);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetDurability());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetWeight());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetValue());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 64);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetSlot());

			App.Net.Codec.VarintCodec.WriteVarint32(__writer, 72);
			App.Net.Codec.VarintCodec.WriteVarint32(__writer, GetRarity());
		}

		public void MergeFrom(byte[] __data)
		{
			System.IO.BinaryReader _reader = new System.IO.BinaryReader(new System.IO.MemoryStream(__data));
			MergeFrom(_reader, __data.Length);			
		}
		
		/// <summary>
		/// Same loop as the other records. Case 4 reads the length-prefixed attachment and every
		/// other case reads one varint.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader __reader, int size)
		{
			while(size > 0)
			{
				int tag;
				var idx = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out tag);
				size -= idx;
				
				byte index = (byte)(tag >> 3);
				switch(index)
				{
					case 1://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out idField);
						break;
					case 2://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out quantityField);
						break;
					case 3://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out levelField);
						break;
					// Reads the attachment's length, then deserialises exactly that many bytes
					// into a new DurationMessage that replaces the old one. Tag 34 gives 34 >> 3 =
					// 4.
					case 4://type
						int attachment_size = 0;
						
						var index_ = App.Net.Codec.VarintCodec.ReadVarint32(__reader, out attachment_size);
						size -= index_;
						attachmentField = new App.Net.Timing.DurationMessage();
						
						attachmentField.Deserialize(__reader, attachment_size);
						// The declared length is subtracted from the budget, so the next tag is
						// read right after the attachment only if Deserialize consumed exactly
						// attachment_size bytes.
						size -= attachment_size;
						break;
					case 5://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out durabilityField);
						break;
					case 6://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out weightField);
						break;
					case 7://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out valueField);
						break;
					case 8://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out slotField);
						break;
					case 9://int
						size -= App.Net.Codec.VarintCodec.ReadVarint32(__reader, out rarityField);
						break;
				}
			}
		}
		
	}
}
