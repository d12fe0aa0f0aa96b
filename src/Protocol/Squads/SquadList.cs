/*
 * Encodes a group of Snapshot troops: the group id as field 1, each troop as length-prefixed field
 * 2, and an optional id as field 3 that is written only once set. ComputeSize counts exactly what
 * Serialize writes, in the same order. The result stays cached until any setter or list mutator
 * clears it. Deserialize spends a byte budget tag by tag, builds each troop through
 * Snapshot.MergeFrom and appends it.
 */
using System.Linq;

namespace Protocol.Squads
{
	public class SquadList : App.Protocol.MessageBase
	{
		private int cachedSize;

		/// <summary>
		/// Field 1, written even when zero.
		/// </summary>
		private int groupId;

		private System.Collections.Generic.List<Game.Session.Snapshot> troops;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetGroupId()
		{
			return this.groupId;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetGroupId(int value)
		{
			this.groupId = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Game.Session.Snapshot> GetTroops()
		{
			// Copies the list but not the troops. Adding or removing through the returned list
			// leaves this message unchanged, but changing a Snapshot in it changes what gets
			// written.
			return this.troops.ToList<Game.Session.Snapshot>();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTroops(System.Collections.Generic.List<Game.Session.Snapshot> value)
		{
			// Keeps the caller's list object, so edits through that reference skip the cache
			// reset.
			this.troops = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int TroopCount()
		{
			return this.troops.Count;
		}

		public Game.Session.Snapshot GetTroop(int index)
		{
			return this.troops[index];
		}

		public void SetTroop(int index, Game.Session.Snapshot value)
		{
			this.troops[index] = value;
			this.cachedSize = 0;
		}

		public void RemoveTroop(int index)
		{
			this.troops.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddTroop(Game.Session.Snapshot value)
		{
			this.troops.Add(value);
			this.cachedSize = 0;
		}

		/// <summary>
		/// True only after the id setter runs or field 3 is decoded.
		/// </summary>
		private bool hasId;

		private int idValue;

		public int id
		{
			get
			{
				return this.idValue;
			}
			set
			{
				this.idValue = value;
				this.hasId = true;
				this.cachedSize = 0;
			}
		}

		public SquadList()
		{
			this.troops = new System.Collections.Generic.List<Game.Session.Snapshot>();
		}

		public SquadList(byte[] data)
		{
			this.troops = new System.Collections.Generic.List<Game.Session.Snapshot>();
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				// For example, group 3, one 20-byte troop and no id give 1+1 + 1+1+20 = 24 bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetGroupId());
				System.Collections.Generic.IEnumerator<Game.Session.Snapshot> enumerator = this.troops.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Game.Session.Snapshot current = enumerator.Current;
						// Tag 18 is field 2, length-delimited; each troop costs its tag, a length
						// varint and its body.
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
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
				if (this.hasId)
				{
					// Tag 24 is field 3 with wire type 0.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.id);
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
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.GetGroupId());
			System.Collections.Generic.IEnumerator<Game.Session.Snapshot> enumerator = this.troops.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Game.Session.Snapshot current = enumerator.Current;
					Encoding.WireFormat.WriteVarint32(stream, 18);
					// The prefix must equal the bytes Snapshot.Serialize writes next, or the
					// reader loses alignment.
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
			if (this.hasId)
			{
				Encoding.WireFormat.WriteVarint32(stream, 24);
				Encoding.WireFormat.WriteVarint32(stream, this.id);
			}
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
				{
					// Reads into the backing field, so the setter's cache reset does not run.
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.groupId);
					break;
				}
				case 2:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					Game.Session.Snapshot troop = new Game.Session.Snapshot();
					// Troops are appended, so decoding into an instance that already has troops
					// adds to them.
					troop.MergeFrom(parser, length);
					count -= length;
					this.troops.Add(troop);
					break;
				}
				case 3:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.idValue);
					this.hasId = true;
					break;
				}
				}
			}
		}
	}
}
