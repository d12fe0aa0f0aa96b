/*
 * Wraps one nested BattleReport as field 1. It is written with tag 10 (field 1 shifted left by
 * three, wire type 2), followed by a varint length and the report's own bytes. SetTarget clears
 * cachedSize. The size and write paths both call into target, so it must be set first.
 */
using System.Linq;
using System.IO;

namespace App.Links
{
	 public class Link:App.Protocol.MessageBase
	{
		private int cachedSize;

		private global::Protocol.Battle.BattleReport target;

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

		public Link()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Link(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				// The total is the tag size, plus the size of the length varint, plus the report's
				// own byte count.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTarget().ComputeSize());
				this.cachedSize += this.GetTarget().ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(writer, 10);
			Encoding.WireFormat.WriteVarint32(writer, this.GetTarget().ComputeSize());
			this.GetTarget().Serialize(writer);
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
				var field = fieldNumber;
				if (field == 1)
				{
					var length = 0;
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
					// Each occurrence of field 1 replaces target with a new report decoded from
					// exactly length bytes, which are then deducted from remaining.
					this.target = new global::Protocol.Battle.BattleReport();
					this.target.Deserialize(reader, length);
					remaining -= length;
				}
			}
		}
	}
}
