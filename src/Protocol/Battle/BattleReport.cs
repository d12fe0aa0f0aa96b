/*
 * Holds a battle outcome message and converts it to and from a binary form in which each field is
 * a varint tag followed by its value. The tag is the field number shifted left three bits, with
 * the wire type in the low bits, as in Protocol Buffers. Setters store values, mark optional
 * fields as present and clear cachedSize. ComputeSize rebuilds the byte total from the same
 * fields, in the same order Serialize writes them, so the two must change together. Deserialize
 * spends a byte budget field by field and hands length-prefixed nested messages to the nested
 * types' own Deserialize.
 */
using System.Linq;

namespace Protocol.Battle
{
	public class BattleReport : App.Protocol.MessageBase
	{
		/// <summary>
		/// The values are implicit: DRAW is 0, LEFT_WIN 1 and RIGHT_WIN 2, and these integers are
		/// what go on the wire as field 4.
		/// </summary>
		public enum BattleResult
		{
			DRAW,
			LEFT_WIN,
			RIGHT_WIN
		}

		/// <summary>
		/// Encoded byte length from the last ComputeSize call. Zero means not computed, so every
		/// mutator resets it to zero and the next ComputeSize rebuilds it.
		/// </summary>
		private int cachedSize;

		/// <summary>
		/// Presence flag for field 1; the turn tag and value are written and counted only when it
		/// is true.
		/// </summary>
		private bool hasTurn;

		private int turn;

		private System.Collections.Generic.List<Messages2.Actor2> squads;

		private System.Collections.Generic.List<Snapshots.Round> buildings;

		/// <summary>
		/// Field 4 has no presence flag, so it is written on every Serialize, as DRAW (0) when
		/// never set.
		/// </summary>
		private BattleReport.BattleResult resultValue;

		private bool hasSettings;

		private Game.Party.Party2 settings;

		private bool hasLabel;

		/// <summary>
		/// Both constructors start it as "default", but it is written only after SetLabel or a
		/// decoded field 6 sets hasLabel.
		/// </summary>
		private string label;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetTurn()
		{
			return this.turn;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTurn(int value)
		{
			this.turn = value;
			this.hasTurn = true;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Messages2.Actor2> GetSquads()
		{
			// Returns a new list holding the same element references, so adding or removing
			// through it leaves this message and its cached size unchanged; use AddSquad or
			// RemoveSquad for that.
			return this.squads.ToList<Messages2.Actor2>();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSquads(System.Collections.Generic.List<Messages2.Actor2> value)
		{
			// Keeps the caller's list object itself, so later edits made through that reference do
			// not reset cachedSize.
			this.squads = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int SquadCount()
		{
			return this.squads.Count;
		}

		public Messages2.Actor2 GetSquad(int index)
		{
			return this.squads[index];
		}

		public void SetSquad(int index, Messages2.Actor2 value)
		{
			this.squads[index] = value;
			this.cachedSize = 0;
		}

		public void RemoveSquad(int index)
		{
			this.squads.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddSquad(Messages2.Actor2 value)
		{
			this.squads.Add(value);
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Snapshots.Round> GetBuildings()
		{
			return this.buildings.ToList<Snapshots.Round>();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetBuildings(System.Collections.Generic.List<Snapshots.Round> value)
		{
			this.buildings = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int BuildingCount()
		{
			return this.buildings.Count;
		}

		public Snapshots.Round GetBuilding(int index)
		{
			return this.buildings[index];
		}

		public void SetBuilding(int index, Snapshots.Round value)
		{
			this.buildings[index] = value;
			this.cachedSize = 0;
		}

		public void RemoveBuilding(int index)
		{
			this.buildings.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddBuilding(Snapshots.Round value)
		{
			this.buildings.Add(value);
			this.cachedSize = 0;
		}

		public BattleReport.BattleResult result
		{
			get
			{
				return this.resultValue;
			}
			set
			{
				this.resultValue = value;
				this.cachedSize = 0;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Party.Party2 GetSettings()
		{
			return this.settings;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSettings(Game.Party.Party2 value)
		{
			this.settings = value;
			this.hasSettings = true;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public string GetLabel()
		{
			return this.label;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetLabel(string value)
		{
			this.label = value;
			this.hasLabel = true;
			this.cachedSize = 0;
		}

		public BattleReport()
		{
			this.squads = new System.Collections.Generic.List<Messages2.Actor2>();
			this.buildings = new System.Collections.Generic.List<Snapshots.Round>();
			this.label = "default";
		}

		public BattleReport(byte[] data)
		{
			this.squads = new System.Collections.Generic.List<Messages2.Actor2>();
			this.buildings = new System.Collections.Generic.List<Snapshots.Round>();
			this.label = "default";
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				if (this.hasTurn)
				{
					// Tag 8 is field 1 with wire type 0. For example, turn 300 adds one tag byte
					// plus two varint bytes, since 300 is at least 128 but below 16384.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTurn());
				}
				System.Collections.Generic.IEnumerator<Messages2.Actor2> enumerator = this.squads.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Messages2.Actor2 current = enumerator.Current;
						// Tag 18 is field 2 with wire type 2. Each squad costs its tag, the varint
						// of its encoded length and that length itself, with GetSerializedSize
						// supplying both numbers.
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(current.GetSerializedSize());
						this.cachedSize += current.GetSerializedSize();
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
				System.Collections.Generic.IEnumerator<Snapshots.Round> enumerator2 = this.buildings.GetEnumerator();
				try
				{
					while (enumerator2.MoveNext())
					{
						Snapshots.Round current2 = enumerator2.Current;
						// Each round in buildings has the same three-part cost, under tag 26
						// (field 3).
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
						this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(current2.GetSerializedSize());
						this.cachedSize += current2.GetSerializedSize();
					}
				}
				finally
				{
					System.IDisposable disposable;
					if ((disposable = enumerator2) != null)
					{
						disposable.Dispose();
					}
				}
				// Field 4 is counted unconditionally; tag 32 is field 4 with wire type 0.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)this.result);
				if (this.hasSettings)
				{
					// Tag 42 is field 5 as a length-delimited nested Party2, so settings must be
					// non-null once hasSettings is set.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(42);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSettings().ComputeSize());
					this.cachedSize += this.GetSettings().ComputeSize();
				}
				if (this.hasLabel)
				{
					// Tag 50 is field 6; ComputeStringSize supplies the label's own encoded size.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(50);
					this.cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetLabel());
				}
			}
			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			// Collects the encoded bytes in a MemoryStream and returns them as an array. Its
			// length equals ComputeSize as long as the two methods stay in step.
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter stream = new System.IO.BinaryWriter(memoryStream);
			this.Serialize(stream);
			return memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter stream)
		{
			// Fields are written in the order 1, each 2, each 3, then 4, 5 and 6, matching
			// ComputeSize. The reader does not depend on this order, because Deserialize
			// dispatches on the tag.
			if (this.hasTurn)
			{
				Encoding.WireFormat.WriteVarint32(stream, 8);
				Encoding.WireFormat.WriteVarint32(stream, this.GetTurn());
			}
			System.Collections.Generic.IEnumerator<Messages2.Actor2> enumerator = this.squads.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Messages2.Actor2 current = enumerator.Current;
					Encoding.WireFormat.WriteVarint32(stream, 18);
					// The length prefix comes from GetSerializedSize. It must equal the bytes
					// Actor2.Serialize then writes, or the reader will split fields at the wrong
					// place.
					Encoding.WireFormat.WriteVarint32(stream, current.GetSerializedSize());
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
			System.Collections.Generic.IEnumerator<Snapshots.Round> enumerator2 = this.buildings.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					Snapshots.Round current2 = enumerator2.Current;
					Encoding.WireFormat.WriteVarint32(stream, 26);
					Encoding.WireFormat.WriteVarint32(stream, current2.GetSerializedSize());
					current2.Serialize(stream);
				}
			}
			finally
			{
				System.IDisposable disposable;
				if ((disposable = enumerator2) != null)
				{
					disposable.Dispose();
				}
			}
			Encoding.WireFormat.WriteVarint32(stream, 32);
			Encoding.WireFormat.WriteVarint32(stream, (int)this.result);
			if (this.hasSettings)
			{
				Encoding.WireFormat.WriteVarint32(stream, 42);
				// The settings length comes from Party2.ComputeSize, while squads and buildings
				// use GetSerializedSize.
				Encoding.WireFormat.WriteVarint32(stream, this.GetSettings().ComputeSize());
				this.GetSettings().Serialize(stream);
			}
			if (this.hasLabel)
			{
				Encoding.WireFormat.WriteVarint32(stream, 50);
				Encoding.WireFormat.WriteString(stream, this.GetLabel());
			}
		}

		public void Deserialize(byte[] data)
		{
			// The whole array length becomes the byte budget.
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			// count is the number of bytes left. Each read subtracts what it consumed, and the
			// loop ends once the budget reaches zero or below.
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				// The low three bits hold the wire type and are dropped; only the field number
				// selects the branch.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.turn);
					this.hasTurn = true;
					break;
				}
				case 2:
				{
					int length;
					// Reads the nested length, lets Actor2 parse that many bytes, then charges the
					// same length to this budget.
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					Messages2.Actor2 squad = new Messages2.Actor2();
					squad.Deserialize(parser, length);
					count -= length;
					// Squads are appended, so deserializing into an instance that already holds
					// squads adds to them rather than replacing them.
					this.squads.Add(squad);
					break;
				}
				case 3:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					Snapshots.Round building = new Snapshots.Round();
					building.Deserialize(parser, length);
					count -= length;
					this.buildings.Add(building);
					break;
				}
				case 4:
				{
					int value;
					count -= Encoding.WireFormat.ReadVarint32(parser, out value);
					// The integer is cast directly, so values other than 0, 1 or 2 are stored as
					// unnamed enum values.
					this.resultValue = (BattleReport.BattleResult)value;
					break;
				}
				case 5:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					// A new Party2 replaces any earlier settings, so if field 5 appears more than
					// once, the last one is kept.
					this.settings = new Game.Party.Party2();
					this.settings.Deserialize(parser, length);
					count -= length;
					this.hasSettings = true;
					break;
				}
				case 6:
				{
					// Field 6 is decoded in one call, and ReadString's return value gives the
					// bytes consumed.
					count -= Encoding.WireFormat.ReadString(parser, out this.label);
					this.hasLabel = true;
					break;
				}
				}
			}
		}
	}
}
