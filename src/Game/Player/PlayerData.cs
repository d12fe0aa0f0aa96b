/*
 * Encodes a player record of thirteen fields to and from tag-prefixed varint bytes, with
 * list-style accessors for its four repeated fields. Fields 1 and 2 are always written, fields 3
 * to 8 and 12 only when their has-flag is set, and fields 9 to 11 and 13 once per list element. A
 * nested element is written as a tag, a varint length taken from its own size member, then its
 * bytes. MergeFrom reads that length back and hands exactly that many bytes of the shared reader
 * to a new element. Each setter and list mutator clears cachedSize, so ComputeSize recomputes on
 * its next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game.Player
{
	public class PlayerData : App.Protocol.MessageBase
	{
		// 序列化_fields_开始
		private int cachedSize;
		private int score;
		private int rating;
		/// <summary>
		/// A setter or the parse of that field sets the has-flag, and the flag gates whether the
		/// optional field is written at all. Score and rating have no flag and are written even
		/// when 0.
		/// </summary>
		private bool hasUid;
		private int uid;
		private bool hasNickname;
		private string nickname;
		private bool hasLevel;
		private int level;
		private bool hasExp;
		private int exp;
		private bool hasGold;
		private int gold;
		private bool hasCoins;
		private int coins;
		/// <summary>
		/// The four lists are created in both constructors and are never replaced by parsing, which
		/// only appends to them.
		/// </summary>
		private List<App.Bag.Inventory3> items;
		private List<App.Bag.Inventory3> bonusItems;
		private List<App.Wire.Label.Label2> effects;
		private bool hasLabel;
		private string label;
		private List<int> codes;
		public int GetScore()
		{ return  score; }
		public void SetScore(int a)
		{
			score = a;
			cachedSize = 0;
		}
		public int GetRating()
		{ return  rating; }
		public void SetRating(int a)
		{
			rating = a;
			cachedSize = 0;
		}
		public int Uid
		{
			get { return uid; }
			set
			{
				uid = value;
				hasUid = true;
				cachedSize = 0;
			}
		}
		public string GetNickname()
		{ return  nickname; }
		public void SetNickname(string a)
		{
			nickname = a;
			hasNickname = true;
			cachedSize = 0;
		}
		public int GetLevel()
		{ return  level; }
		public void SetLevel(int a)
		{
			level = a;
			hasLevel = true;
			cachedSize = 0;
		}
		public int GetExp()
		{ return  exp; }
		public void SetExp(int a)
		{
			exp = a;
			hasExp = true;
			cachedSize = 0;
		}
		public int GetGold()
		{ return  gold; }
		public void SetGold(int a)
		{
			gold = a;
			hasGold = true;
			cachedSize = 0;
		}
		public int GetCoins()
		{ return  coins; }
		public void SetCoins(int a)
		{
			coins = a;
			hasCoins = true;
			cachedSize = 0;
		}
		public List<App.Bag.Inventory3> GetItems()
		{return  items.ToList(); }
		public void SetItems(List<App.Bag.Inventory3> value)
		{
			// Stores the passed list itself rather than a copy, so from here on the caller and
			// this message share it.
			items = value;
			cachedSize = 0;
		}
		public int ItemsCount()
		{return  items.Count; }

		/// <summary>
		/// The index goes straight to the List indexer, so any index outside 0 to ItemsCount()-1
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public App.Bag.Inventory3 GetItemAt(int a)
		{
			return items[a];
		}
		public void SetItemAt(int a, App.Bag.Inventory3 b)
		{
			items[a] = b;
			cachedSize = 0;
		}
		public void RemoveItemAt(int a)
		{
			items.RemoveAt(a);
			cachedSize = 0;
		}
		public void AddItem(App.Bag.Inventory3 a)
		{
			items.Add(a);
			cachedSize = 0;
		}
		/// <summary>
		/// Bonus items follow the same rules as items: getters return a new list, and setters share
		/// the caller's list.
		/// </summary>
		public List<App.Bag.Inventory3> GetBonusItems()
		{return  bonusItems.ToList(); }
		public void SetBonusItems(List<App.Bag.Inventory3> value)
		{
			bonusItems = value;
			cachedSize = 0;
		}
		public int BonusItemsCount()
		{return  bonusItems.Count; }

		public App.Bag.Inventory3 GetBonusItemAt(int a)
		{
			return bonusItems[a];
		}
		public void SetBonusItemAt(int a, App.Bag.Inventory3 b)
		{
			bonusItems[a] = b;
			cachedSize = 0;
		}
		public void RemoveBonusItemAt(int a)
		{
			bonusItems.RemoveAt(a);
			cachedSize = 0;
		}
		public void AddBonusItem(App.Bag.Inventory3 a)
		{
			bonusItems.Add(a);
			cachedSize = 0;
		}
		public List<App.Wire.Label.Label2> GetEffects()
		{return  effects.ToList(); }
		public void SetEffects(List<App.Wire.Label.Label2> value)
		{
			effects = value;
			cachedSize = 0;
		}
		public int EffectsCount()
		{return  effects.Count; }

		public App.Wire.Label.Label2 GetEffectAt(int a)
		{
			return effects[a];
		}
		public void SetEffectAt(int a, App.Wire.Label.Label2 b)
		{
			effects[a] = b;
			cachedSize = 0;
		}
		public void RemoveEffectAt(int a)
		{
			effects.RemoveAt(a);
			cachedSize = 0;
		}
		public void AddEffect(App.Wire.Label.Label2 a)
		{
			effects.Add(a);
			cachedSize = 0;
		}
		public string Label
		{
			get { return label; }
			set
			{
				label = value;
				hasLabel = true;
				cachedSize = 0;
			}
		}
		public List<int> GetCodes()
		{return  codes.ToList(); }
		public void SetCodes(List<int> value)
		{
			codes = value;
			cachedSize = 0;
		}
		public int CodesCount()
		{return  codes.Count; }

		public int GetCodeAt(int a)
		{
			return codes[a];
		}
		public void SetCodeAt(int a, int b)
		{
			codes[a] = b;
			cachedSize = 0;
		}
		public void RemoveCodeAt(int a)
		{
			codes.RemoveAt(a);
			cachedSize = 0;
		}
		public void AddCode(int a)
		{
			codes.Add(a);
			cachedSize = 0;
		}
		// 序列化_fields_结束

		public PlayerData()
		{
            // The lists must exist before any parse, because fields 9 to 11 and 13 are read by
            // appending to them.
            items = new List<App.Bag.Inventory3>(); bonusItems = new List<App.Bag.Inventory3>(); effects = new List<App.Wire.Label.Label2>(); codes = new List<int>(); 
        }

		public PlayerData(byte[] buf)
		{
			// These lists are created before MergeFrom for that reason. Reversing the order would
			// throw on the first list element in the buffer.
			items = new List<App.Bag.Inventory3>(); bonusItems = new List<App.Bag.Inventory3>(); effects = new List<App.Wire.Label.Label2>(); codes = new List<int>(); 
			MergeFrom(buf);
		}

        /// <summary>
        /// GetLength()
        /// </summary>
		public int ComputeSize()
        {
			// Zero means the cache is stale. It is refilled by summing each tag byte and value
			// size in the same order Serialize writes them.
			if (cachedSize == 0)
			{
				// 序列化_length_开始
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetScore());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRating());
				if (hasUid)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(Uid);
				}
				if (hasNickname)
				{
					// Tag 34 is field 4 with wire type 2. Strings carry their own length, which
					// ComputeStringSize counts.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
					cachedSize += Encoding.WireFormat.ComputeStringSize(GetNickname());
				}
				if (hasLevel)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
				}
				if (hasExp)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetExp());
				}
				if (hasGold)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(56);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetGold());
				}
				if (hasCoins)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(64);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCoins());
				}
				// Each element costs its tag, the varint of its size, and the size itself. An
				// element of 3 bytes adds 1+1+3 = 5 with one-byte varints.
				foreach (App.Bag.Inventory3 obj in items)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(74);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(obj.ComputeSize);
					cachedSize += obj.ComputeSize;
				}
				foreach (App.Bag.Inventory3 obj in bonusItems)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(82);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(obj.ComputeSize);
					cachedSize += obj.ComputeSize;
				}
				foreach (App.Wire.Label.Label2 obj in effects)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(90);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(obj.ComputeSize());
					cachedSize += obj.ComputeSize();
				}
				if (hasLabel)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(98);
					cachedSize += Encoding.WireFormat.ComputeStringSize(Label);
				}
				// Codes are written unpacked: every element repeats tag 104 (field 13, varint).
				// With one-byte varints, three small codes cost 6 bytes.
				foreach (int obj in codes)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(104);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(obj);
				}
                // 序列化_length_结束
			}
			return cachedSize;
		}

        /// <summary>
        /// Serialize()
        /// </summary>
        public Byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            Serialize(bw);
            return ms.ToArray();
        }
        /// <summary>
        /// Serialize()
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
			// 序列化_serialize_开始
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, GetScore());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, GetRating());
			if (hasUid)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, Uid);
			}
			if (hasNickname)
			{
				Encoding.WireFormat.WriteVarint32(writer, 34);
				Encoding.WireFormat.WriteString(writer, GetNickname());
			}
			if (hasLevel)
			{
				Encoding.WireFormat.WriteVarint32(writer, 40);
				Encoding.WireFormat.WriteVarint32(writer, GetLevel());
			}
			if (hasExp)
			{
				Encoding.WireFormat.WriteVarint32(writer, 48);
				Encoding.WireFormat.WriteVarint32(writer, GetExp());
			}
			if (hasGold)
			{
				Encoding.WireFormat.WriteVarint32(writer, 56);
				Encoding.WireFormat.WriteVarint32(writer, GetGold());
			}
			if (hasCoins)
			{
				Encoding.WireFormat.WriteVarint32(writer, 64);
				Encoding.WireFormat.WriteVarint32(writer, GetCoins());
			}
			// The prefix must equal the byte count WriteTo emits, because the reader hands exactly
			// that many bytes to the element it builds.
			foreach (App.Bag.Inventory3 obj in items)
			{
				Encoding.WireFormat.WriteVarint32(writer, 74);
				Encoding.WireFormat.WriteVarint32(writer, obj.ComputeSize);
				obj.WriteTo(writer);
			}
			foreach (App.Bag.Inventory3 obj in bonusItems)
			{
				Encoding.WireFormat.WriteVarint32(writer, 82);
				Encoding.WireFormat.WriteVarint32(writer, obj.ComputeSize);
				obj.WriteTo(writer);
			}
			foreach (App.Wire.Label.Label2 obj in effects)
			{
				Encoding.WireFormat.WriteVarint32(writer, 90);
				Encoding.WireFormat.WriteVarint32(writer, obj.ComputeSize());
				obj.WriteTo(writer);
			}
			if (hasLabel)
			{
				Encoding.WireFormat.WriteVarint32(writer, 98);
				Encoding.WireFormat.WriteString(writer, Label);
			}
			foreach (int obj in codes)
			{
				Encoding.WireFormat.WriteVarint32(writer, 104);
				Encoding.WireFormat.WriteVarint32(writer, obj);
			}
            // 序列化_serialize_结束
        }

		/// <summary>
		/// Parse(byte[] buf) 
		/// </summary>
		public void MergeFrom(Byte[] buf)
        {
            System.IO.BinaryReader d = new System.IO.BinaryReader(new System.IO.MemoryStream(buf));
            MergeFrom(d, buf.Length);
        }
        /// <summary>
        /// Parse(System.IO.BinaryReader d, int length) 
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader d, int length)
        {
			// length is the byte budget for this message. It shrinks by each tag, value and nested
			// length until it reaches zero or below.
			while (length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(d, out tag);
				// Dropping the three wire-type bits recovers the field number. For example, tag 74
				// gives field 9.
				byte fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber)
                {
				// 序列化_deserialize_开始
                    case 1:
                        // Scalar fields overwrite on each occurrence, so the last value wins,
                        // while list fields append instead.
                        length -= Encoding.WireFormat.ReadVarint32(d,out score);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(d,out rating);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(d,out uid);
                        hasUid = true;
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadString(d,out nickname);
                        hasNickname = true;
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(d,out level);
                        hasLevel = true;
                        break;
                    case 6:
                        length -= Encoding.WireFormat.ReadVarint32(d,out exp);
                        hasExp = true;
                        break;
                    case 7:
                        length -= Encoding.WireFormat.ReadVarint32(d,out gold);
                        hasGold = true;
                        break;
                    case 8:
                        length -= Encoding.WireFormat.ReadVarint32(d,out coins);
                        hasCoins = true;
                        break;
                    case 9:
					{
						int len;
						// len is the nested element's byte count. The element reads exactly that
						// much from the shared reader, and the parent subtracts it to stay in
						// step.
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						App.Bag.Inventory3 obj = new App.Bag.Inventory3();
						obj.MergeFrom(d, len);
						length -= len;
						// Calling MergeFrom twice on one object appends the list contents again
						// instead of replacing them.
						this.items.Add(obj);
					}
                        break;
                    case 10:
					{
						int len;
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						App.Bag.Inventory3 obj = new App.Bag.Inventory3();
						obj.MergeFrom(d, len);
						length -= len;
						this.bonusItems.Add(obj);
					}
                        break;
                    case 11:
					{
						int len;
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						App.Wire.Label.Label2 obj = new App.Wire.Label.Label2();
						obj.MergeFrom(d, len);
						length -= len;
						this.effects.Add(obj);
					}
                        break;
                    case 12:
                        length -= Encoding.WireFormat.ReadString(d,out label);
                        hasLabel = true;
                        break;
                    case 13:
                        {
                            int obj;
                            // Each occurrence of field 13 carries one code, and the code is
                            // appended.
                            length -= Encoding.WireFormat.ReadVarint32(d, out obj);
                            codes.Add(obj);
                        }
                        break;
				// 序列化_deserialize_结束
				}
			}
		}
	}
}
