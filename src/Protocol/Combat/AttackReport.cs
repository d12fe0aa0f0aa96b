/*
 * Encodes one attack result: an id and a hit type that are written every time, an optional damage
 * value guarded by hasDamage, and a repeated list of UnitState entries. Every mutator clears
 * cachedSize so the next ComputeSize recomputes. ComputeSize mirrors Serialize field for field,
 * tag bytes included. Deserialize reads tag after tag against a byte budget, passes each
 * length-prefixed unit to UnitState.Deserialize and appends the result to the list.
 */
using System.Linq;

namespace Protocol.Combat
{
	public class AttackReport : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means the size must be recomputed on the next ComputeSize.
		/// </summary>
		private int cachedSize;

		private int idValue;

		/// <summary>
		/// Field 2, written on every Serialize as the enum's integer value.
		/// </summary>
		private xNetwork.HitType hitType;

		/// <summary>
		/// Tag 24 and damage are emitted only when this is set, by SetDamage or by a decoded field
		/// 3.
		/// </summary>
		private bool hasDamage;

		private int damage;

		private System.Collections.Generic.List<Protocol.Units.UnitState> units;

		public int id
		{
			get
			{
				return this.idValue;
			}
			set
			{
				this.idValue = value;
				this.cachedSize = 0;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public xNetwork.HitType GetHitType()
		{
			return this.hitType;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetHitType(xNetwork.HitType value)
		{
			this.hitType = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetDamage()
		{
			return this.damage;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetDamage(int value)
		{
			this.damage = value;
			this.hasDamage = true;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Protocol.Units.UnitState> GetUnits()
		{
			// Returns a fresh list over the same UnitState objects, so edits to that list do not
			// reach this message.
			return this.units.ToList<Protocol.Units.UnitState>();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetUnits(System.Collections.Generic.List<Protocol.Units.UnitState> value)
		{
			// Stores the given list object, so later edits through the caller's reference bypass
			// the cachedSize reset.
			this.units = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int UnitCount()
		{
			return this.units.Count;
		}

		public Protocol.Units.UnitState GetUnit(int index)
		{
			return this.units[index];
		}

		public void SetUnit(int index, Protocol.Units.UnitState value)
		{
			this.units[index] = value;
			this.cachedSize = 0;
		}

		public void RemoveUnit(int index)
		{
			this.units.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddUnit(Protocol.Units.UnitState value)
		{
			this.units.Add(value);
			this.cachedSize = 0;
		}

		public AttackReport()
		{
			this.units = new System.Collections.Generic.List<Protocol.Units.UnitState>();
		}

		public AttackReport(byte[] data)
		{
			this.units = new System.Collections.Generic.List<Protocol.Units.UnitState>();
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				// Tags 8, 16 and 24 are fields 1, 2 and 3 with wire type 0, each taking one byte.
				// For example, id 5, hit type 1 and no damage count 1+1+1+1 = 4 bytes before the
				// units.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.id);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)this.GetHitType());
				if (this.hasDamage)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDamage());
				}
				System.Collections.Generic.IEnumerator<Protocol.Units.UnitState> enumerator = this.units.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Protocol.Units.UnitState current = enumerator.Current;
						// Tag 34 is field 4, length-delimited; each unit adds its tag, a length
						// varint and its own ComputeSize. Changing a unit after it was added
						// resets only that unit's cache, not this message's.
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(current.ComputeSize());
						this.cachedSize += current.ComputeSize();
					}
				}
				finally
				{
					System.IDisposable disposable;
					if ((disposable = enumerator) != null)
					{
						disposable.Dispose();
					}
				}
			}
			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter stream = new System.IO.BinaryWriter(memoryStream);
			this.Serialize(stream);
			return memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter stream)
		{
			// Fields are written in the same order ComputeSize counts them.
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.id);
			Encoding.WireFormat.WriteVarint32(stream, 16);
			Encoding.WireFormat.WriteVarint32(stream, (int)this.GetHitType());
			if (this.hasDamage)
			{
				Encoding.WireFormat.WriteVarint32(stream, 24);
				Encoding.WireFormat.WriteVarint32(stream, this.GetDamage());
			}
			System.Collections.Generic.IEnumerator<Protocol.Units.UnitState> enumerator = this.units.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Protocol.Units.UnitState current = enumerator.Current;
					Encoding.WireFormat.WriteVarint32(stream, 34);
					// The unit's length prefix comes from its cached ComputeSize, which must match
					// what UnitState.Serialize writes.
					Encoding.WireFormat.WriteVarint32(stream, current.ComputeSize());
					current.Serialize(stream);
				}
			}
			finally
			{
				System.IDisposable disposable;
				if ((disposable = enumerator) != null)
				{
					disposable.Dispose();
				}
			}
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			// count holds the bytes left, and each read subtracts the bytes it took.
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					// Reads straight into the backing field, so the id setter's cache reset does
					// not run; a newly built message already has zero there.
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.idValue);
					break;
				case 2:
				{
					int value;
					count -= Encoding.WireFormat.ReadVarint32(parser, out value);
					// Cast with no range check, so any integer is kept.
					this.hitType = (xNetwork.HitType)value;
					break;
				}
				case 3:
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.damage);
					this.hasDamage = true;
					break;
				case 4:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					// Each unit is parsed from exactly its prefixed length and appended, so
					// repeated field 4 entries pile up in arrival order.
					Protocol.Units.UnitState unit = new Protocol.Units.UnitState();
					unit.Deserialize(parser, length);
					count -= length;
					this.units.Add(unit);
					break;
				}
				}
			}
		}
	}
}
