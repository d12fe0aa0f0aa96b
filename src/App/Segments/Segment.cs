/*
 * Holds an id, an index and a start time, and encodes all three as tagged varints under tags 8, 16
 * and 24, in that order. SetId and the index and starttime property setters each clear cachedSize,
 * so CalculateSize recomputes on its next call. ReadFields fills the backing fields directly.
 */
using System.IO;
using System.Linq;
namespace App.Segments
{
	public class Segment : App.Protocol.MessageBase
	{
		private int cachedSize = 0;
		private int id = 0;
		public int GetId()
		{
			return this.id;
		}
		public void SetId(int value)
		{
			this.id = value;
			this.cachedSize = 0;
		}
		private int indexValue = 0;
		public int index
		{
			get
			{
				return this.indexValue;
			}
			set
			{
				this.indexValue = value;
				this.cachedSize = 0;
			}
		}
		/// <summary>
		/// Backs both the starttime property and GetTime, so the two always return the same value.
		/// </summary>
		private int startTimeValue = 0;
		// Callers read the start time through GetTime() as well.
		public int GetTime() { return starttime; }

		public int starttime
		{
			get
			{
				return this.startTimeValue;
			}
			set
			{
				this.startTimeValue = value;
				this.cachedSize = 0;
			}
		}
		public Segment() : base()
		{
		}
		public Segment(byte[] data) : base()
		{
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			// Zero marks an unknown length. A computed total includes three tag sizes, so with
			// standard varints it is at least 3 and stays cached until a setter runs.
			if ((this.cachedSize == 0))
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetId());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.starttime);
			}
			return this.cachedSize;
		}
		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}
		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetId());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.index);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.starttime);
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Shifting right by three maps 8, 16 and 24 to fields 1, 2 and 3.
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.id);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
					break;
				case 3:
					// Field 3 fills the value that starttime and GetTime return.
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.startTimeValue);
					break;
				}
			}
		}
	}
}
