using System.IO;
using System.Linq;
namespace App.Segments
{
	/// <summary>
	/// Message with an id, an index and a start time, written in field order 1, 2, 3 with tags 8,
	/// 16 and 24, all always present.
	/// </summary>
	public class Segment : awr.MessageBase
	{
		private int cachedSize = (int)0;
		private int id = (int)0;
		public int GetId()
		{
			return this.id;
		}
		public void SetId(int value)
		{
			this.id = value;
			this.cachedSize = (int)0;
		}
		private int indexValue = (int)0;
		/// <summary>
		/// Lower-case properties are backed by indexValue and startTimeValue; ReadFields writes
		/// those backing fields directly, which skips the setters and so leaves cachedSize
		/// untouched.
		/// </summary>
		public int index
		{
			get
			{
				return this.indexValue;
			}
			set
			{
				this.indexValue = value;
				this.cachedSize = (int)0;
			}
		}
		private int startTimeValue = (int)0;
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
				this.cachedSize = (int)0;
			}
		}
		public Segment() : base()
		{
		}
		public Segment(byte[] data) : base()
		{
			this.MergeFrom((byte[])data);
		}
		/// <summary>
		/// The cached value is kept until a setter clears it; zero means not yet computed.
		/// </summary>
		public int CalculateSize()
		{
			if (((int)this.cachedSize == (int)0))
			{
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)8);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetId());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)16);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.index);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)24);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.starttime);
			}
			return this.cachedSize;
		}
		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter((System.IO.Stream)stream);
			this.WriteTo((BinaryWriter)writer);
			return stream.ToArray();
		}
		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)8);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetId());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)16);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.index);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)24);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.starttime);
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader((System.IO.Stream)new MemoryStream((byte[])data));
			this.ReadFields((BinaryReader)reader, (int)data.Length);
		}
		/// <summary>
		/// Field numbers above 3 read no value, so the following byte is taken as a tag.
		/// </summary>
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > (int)0)
			{
				int tag;
				limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out tag);
				byte field = (byte)(tag >> (int)3);
				switch ((int)field)
				{
				case (int)1:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.id);
					break;
				case (int)2:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.indexValue);
					break;
				case (int)3:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.startTimeValue);
					break;
				}
			}
		}
	}
}
