/*
 * Encodes two varint fields that are written every time: owner id as field 1 (tag 8) and uid as
 * field 2 (tag 16). Each setter clears the size cache. The decoder dispatches on the tag and reads
 * both values straight into the backing fields, so the setters' cache reset does not run there.
 */
namespace Protocol.Players
{
	public class PlayerInfo2 : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int ownerId;

		private int uidValue;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetOwnerId()
		{
			return this.ownerId;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetOwnerId(int value)
		{
			this.ownerId = value;
			this.cachedSize = 0;
		}

		public int uid
		{
			get
			{
				return this.uidValue;
			}
			set
			{
				this.uidValue = value;
				this.cachedSize = 0;
			}
		}

		public PlayerInfo2()
		{
		}

		public PlayerInfo2(byte[] data)
		{
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				// For example, owner 7 and uid 200 give 1+1+1+2 = 5 bytes, since 200 needs two
				// varint bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetOwnerId());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.uid);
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
			// Both fields are written even when zero, which matches ComputeSize.
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.GetOwnerId());
			Encoding.WireFormat.WriteVarint32(stream, 16);
			Encoding.WireFormat.WriteVarint32(stream, this.uid);
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			// count is the remaining byte budget, and each read subtracts what it consumed.
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				// Dropping the low three wire-type bits leaves the field number.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.ownerId);
					break;
				}
				case 2:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.uidValue);
					break;
				}
				}
			}
		}
	}
}
