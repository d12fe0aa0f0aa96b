/*
 * Wraps a single Snapshot as length-prefixed field 1. ComputeSize and Serialize both take the
 * snapshot's ComputeSize as the length, and Deserialize rebuilds the snapshot through
 * Snapshot.MergeFrom.
 */
namespace Protocol.Leaders
{
	public class LeaderSlot : App.Protocol.MessageBase
	{
		private int cachedSize;

		/// <summary>
		/// Sized and serialized with no null check, so it must be set, by SetLeader or Deserialize,
		/// before ComputeSize or Serialize is called.
		/// </summary>
		private Game.Session.Snapshot leader;

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Session.Snapshot GetLeader()
		{
			return this.leader;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetLeader(Game.Session.Snapshot value)
		{
			this.leader = value;
			this.cachedSize = 0;
		}

		public LeaderSlot()
		{
		}

		public LeaderSlot(byte[] data)
		{
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				// Tag 10 is field 1 with wire type 2. The total is one tag byte, the varint of the
				// snapshot length, and the snapshot bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLeader().ComputeSize());
				this.cachedSize += this.GetLeader().ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(stream, 10);
			Encoding.WireFormat.WriteVarint32(stream, this.GetLeader().ComputeSize());
			this.GetLeader().Serialize(stream);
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
				if (field == 1)
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					// A fresh Snapshot replaces the previous one before merging, so if field 1
					// appears more than once, only the last is kept.
					this.leader = new Game.Session.Snapshot();
					this.leader.MergeFrom(parser, length);
					count -= length;
				}
			}
		}
	}
}
