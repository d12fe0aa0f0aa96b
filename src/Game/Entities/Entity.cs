/*
 * Holds one entity record and converts it to and from a key-plus-varint wire format. Each key is
 * the field number shifted left three bits, with the wire type in the low bits. Setters clear
 * cachedSize so ComputeSize rebuilds it. Serialize writes fields in the order and under the
 * conditions ComputeSize counts them. id is always written; hitType, state, priority and lifetime
 * are written only once set; flags and effects are written once per element, and each effect
 * carries a length prefix that Deserialize uses to split the nested bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Entities
{
	public class Entity : App.Protocol.MessageBase
	{
		/// <summary>
		/// Byte length of the serialized form, where 0 means not yet computed. A computed size is
		/// at least 2, one byte for key 8 and at least one for id, so 0 never collides with a real
		/// size.
		/// </summary>
		private int cachedSize;
		private int idValue;
		public int id
		{
			get
			{
				return idValue;
			}

			set
			{
				idValue = value;
				cachedSize = 0;
			}
		}

		/// <summary>
		/// This and the other has* flags are set by the setter or by Deserialize, and only flagged
		/// fields are sized and written, so an explicitly set 0 is still sent.
		/// </summary>
		private bool hasHitType;
		private xNetwork.HitType hitType;
		public xNetwork.HitType GetHitType()
		{
			return hitType;
		}

		public void SetHitType(xNetwork.HitType value)
		{
			hitType = value;
			hasHitType = true;
			cachedSize = 0;
		}

		private bool hasState;
		private xNetwork.State stateValue;
		public xNetwork.State state
		{
			get
			{
				return stateValue;
			}

			set
			{
				stateValue = value;
				hasState = true;
				cachedSize = 0;
			}
		}

		private bool hasPriority;
		private int priority;
		public int GetPriority()
		{
			return priority;
		}

		public void SetPriority(int value)
		{
			priority = value;
			hasPriority = true;
			cachedSize = 0;
		}

		private bool hasLifetime;
		private int lifetime;
		public int GetLifetime()
		{
			return lifetime;
		}

		public void SetLifetime(int value)
		{
			lifetime = value;
			hasLifetime = true;
			cachedSize = 0;
		}

		/// <summary>
		/// SetFlags keeps the caller's list itself while GetFlags returns a new copy; a null list
		/// makes ComputeSize and Serialize throw when they enumerate it.
		/// </summary>
		private List<int> flags;
		public List<int> GetFlags()
		{
			return Enumerable.ToList(flags);
		}

		public void SetFlags(List<int> value)
		{
			flags = value;
			cachedSize = 0;
		}

		public int CountFlags()
		{
			return flags.Count;
		}

		public int GetFlagAt(int index)
		{
			return flags[index];
		}

		public void SetFlagAt(int index, int value)
		{
			flags[index] = value;
			cachedSize = 0;
		}

		public void RemoveFlagAt(int index)
		{
			flags.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddFlag(int value)
		{
			flags.Add(value);
			cachedSize = 0;
		}

		private List<global::Protocol.Units.UnitState> effects;
		public List<global::Protocol.Units.UnitState> GetEffects()
		{
			return Enumerable.ToList(effects);
		}

		public void SetEffects(List<global::Protocol.Units.UnitState> value)
		{
			effects = value;
			cachedSize = 0;
		}

		public int CountEffects()
		{
			return effects.Count;
		}

		public global::Protocol.Units.UnitState GetEffectAt(int index)
		{
			return effects[index];
		}

		public void SetEffectAt(int index, global::Protocol.Units.UnitState value)
		{
			effects[index] = value;
			cachedSize = 0;
		}

		public void RemoveEffectAt(int index)
		{
			effects.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddEffect(global::Protocol.Units.UnitState value)
		{
			effects.Add(value);
			cachedSize = 0;
		}

		public Entity()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			flags = new List<int>();
			effects = new List<global::Protocol.Units.UnitState>();
		}

		/// <summary>
		/// The lists must exist before Deserialize runs, because repeated fields are appended to
		/// them.
		/// </summary>
		public Entity(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			flags = new List<int>();
			effects = new List<global::Protocol.Units.UnitState>();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: id 5 with nothing else set gives 1 byte for key 8 plus 1 for the value, so 2;
		/// one flag of 300 adds 1 for key 48 and 2 for the value (300 needs two 7-bit groups),
		/// giving 5.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(id);
				if (hasHitType)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size((int) GetHitType());
				}

				if (hasState)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size((int) state);
				}

				if (hasPriority)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPriority());
				}

				if (hasLifetime)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLifetime());
				}

				foreach (var i_ in flags)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_);
				}

				foreach (var i_ in effects)
				{
					// A length-delimited element costs the size of the varint holding its body
					// length plus that body length.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(58);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_.ComputeSize());
					cachedSize += i_.ComputeSize();
				}
			}

			return cachedSize;
		}

		public Byte[] Serialize()
		{
			var MemStream_ = new MemoryStream();
			var BinaryWriter_ = new BinaryWriter(MemStream_);
			Serialize(BinaryWriter_);
			return MemStream_.ToArray();
		}

		public void Serialize(BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32(bw, 8);
			Encoding.WireFormat.WriteVarint32(bw, id);
			if (hasHitType)
			{
				Encoding.WireFormat.WriteVarint32(bw, 16);
				Encoding.WireFormat.WriteVarint32(bw, (int) GetHitType());
			}

			if (hasState)
			{
				Encoding.WireFormat.WriteVarint32(bw, 24);
				Encoding.WireFormat.WriteVarint32(bw, (int) state);
			}

			if (hasPriority)
			{
				Encoding.WireFormat.WriteVarint32(bw, 32);
				Encoding.WireFormat.WriteVarint32(bw, GetPriority());
			}

			if (hasLifetime)
			{
				Encoding.WireFormat.WriteVarint32(bw, 40);
				Encoding.WireFormat.WriteVarint32(bw, GetLifetime());
			}

			foreach (var i_ in flags)
			{
				Encoding.WireFormat.WriteVarint32(bw, 48);
				Encoding.WireFormat.WriteVarint32(bw, i_);
			}

			foreach (var i_ in effects)
			{
				// Key 58 is field 7 with wire type 2; the prefix from ComputeSize must equal the
				// bytes the element's Serialize writes, or Deserialize would split the stream
				// wrongly.
				Encoding.WireFormat.WriteVarint32(bw, 58);
				Encoding.WireFormat.WriteVarint32(bw, i_.ComputeSize());
				i_.Serialize(bw);
			}
		}

		public void Deserialize(System.Byte[] bytes_)
		{
			var BinaryReader_ = new BinaryReader(new MemoryStream(bytes_));
			Deserialize(BinaryReader_, bytes_.Length);
		}

		/// <summary>
		/// len_ holds the bytes left in this message; each ReadVarint32 returns the bytes it
		/// consumed, which are subtracted. Scalars are overwritten, while flags and effects are
		/// appended.
		/// </summary>
		public void Deserialize(BinaryReader br, int len_)
		{
			while (len_ > 0)
			{
				int i_;
				len_ -= Encoding.WireFormat.ReadVarint32(br, out i_);
				// Dropping the three wire-type bits gives the field number: key 58 becomes 7, key
				// 8 becomes 1.
				int btag_ = (byte)(i_ >> 3);
				switch (btag_)
				{
					case 1:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out idValue);
						break;
					case 2:
						{
							len_ -= Encoding.WireFormat.ReadVarint32(br, out int i);
							hitType = (xNetwork.HitType) i;
							hasHitType = true;
							break;
						}

					case 3:
						{
							len_ -= Encoding.WireFormat.ReadVarint32(br, out int i);
							stateValue = (xNetwork.State) i;
							hasState = true;
							break;
						}

					case 4:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out priority);
						hasPriority = true;
						break;
					case 5:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out lifetime);
						hasLifetime = true;
						break;
					case 6:
						{
							len_ -= Encoding.WireFormat.ReadVarint32(br, out int i);
							flags.Add(i);
							break;
						}

					case 7:
						{
							len_ -= Encoding.WireFormat.ReadVarint32(br, out int length);
							var item = new global::Protocol.Units.UnitState();
							// The child reads exactly length bytes from the shared reader, and its
							// reads do not touch len_, so the count is subtracted on the next
							// line.
							item.Deserialize(br, length);
							len_ -= length;
							effects.Add(item);
							break;
						}
				}
			}
		}
	}
}
