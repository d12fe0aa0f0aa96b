/*
 * Encodes and decodes the same slot (field 1) and nested BattleReport target (field 2) layout as
 * Binding, plus an integer rank as field 3, written after the report with tag 24. All three fields
 * are always written, so target must be set before sizing or writing. Setters and the rank
 * property clear cachedSize. ReadFrom accepts the fields in any order and overwrites each one if
 * it repeats.
 */
using System.Linq;
using System.IO;

namespace App.RankedBindings
{
	 public class RankedBinding:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int slot;

		private global::Protocol.Battle.BattleReport target;

		/// <summary>
		/// Backing field for the rank property; ReadFrom writes it directly when it decodes field
		/// 3.
		/// </summary>
		private int rankValue;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSlot()
		{
			return this.slot;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSlot(int value)
		{
			this.slot = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public global::Protocol.Battle.BattleReport GetTarget()
		{
			return this.target;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTarget(global::Protocol.Battle.BattleReport value)
		{
			this.target = value;
			this.cachedSize = 0;
		}

		public int rank
		{
			get
			{
				return this.rankValue;
			}

			set
			{
				this.rankValue = value;
				this.cachedSize = 0;
			}
		}

		public RankedBinding()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public RankedBinding(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				// The sum runs in the order WriteTo writes: tag 8 and slot, then tag 18 plus the
				// length varint plus the report bytes, then tag 24 and rank.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlot());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTarget().ComputeSize());
				this.cachedSize += this.GetTarget().ComputeSize();
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.rank);
			}
			return this.cachedSize;
		}

		public byte[] ToBytes()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSlot());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			// The length prefix must equal what Serialize writes, or the rank tag that follows
			// would be read from the wrong offset.
			Encoding.WireFormat.WriteVarint32(writer, this.GetTarget().ComputeSize());
			this.GetTarget().Serialize(writer);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.rank);
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				// Keeps only the field number; for example, tag 24 >> 3 = 3 selects rank.
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.slot);
				}
				else
				{
					if (field == 2)
					{
						var length = 0;
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
						// A new report replaces any earlier one and is bounded to length bytes.
						this.target = new global::Protocol.Battle.BattleReport();
						this.target.Deserialize(reader, length);
						remaining -= length;
					}
					else
					{
						if (field == 3)
						{
							remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.rankValue);
						}
					}
				}
			}
		}
	}
}
