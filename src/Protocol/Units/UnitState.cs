/*
 * Encodes a unit's id and energy as two varint fields written every time, tags 8 and 16, and
 * caches the encoded length until a setter clears it. It is the element type of AttackReport's
 * units list, which calls its ComputeSize both for each length prefix and for its own total.
 */
namespace Protocol.Units
{
	public class UnitState : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero stands for not computed, so the first ComputeSize after any change recomputes the
		/// length.
		/// </summary>
		private int cachedSize;

		private int unitId;

		private int energyValue;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetUnitId()
		{
			return this.unitId;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetUnitId(int value)
		{
			this.unitId = value;
			this.cachedSize = 0;
		}

		public int energy
		{
			get
			{
				return this.energyValue;
			}
			set
			{
				this.energyValue = value;
				this.cachedSize = 0;
			}
		}

		public UnitState()
		{
		}

		public UnitState(byte[] data)
		{
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetUnitId());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				// For example, unit 5 with energy 300 gives 1+1+1+2 = 5 bytes, since 300 needs two
				// varint bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.energy);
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
			// Uses the same order and tags as ComputeSize, so the bytes written match the cached
			// size.
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.GetUnitId());
			Encoding.WireFormat.WriteVarint32(stream, 16);
			Encoding.WireFormat.WriteVarint32(stream, this.energy);
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			this.cachedSize = 0;
			// count is the byte budget, and each read subtracts what it consumed.
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				// Fields 1 and 2 are read into the backing fields directly. The cached size is
				// cleared before reading.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.unitId);
					break;
				case 2:
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.energyValue);
					break;
				}
			}
		}
	}
}
