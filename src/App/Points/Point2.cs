using System.IO;
using System.Linq;
namespace App.Points
{
	/// <summary>
	/// Two-field message of x and y, both always written as varints with tags 8 and 16.
	/// </summary>
	public class Point2 : awr.MessageBase
	{
		private int cachedSize = (int)0;
		private int x = (int)0;
		public int GetX()
		{
			return this.x;
		}
		public void SetX(int value)
		{
			this.x = value;
			this.cachedSize = (int)0;
		}
		private int y = (int)0;
		public int GetY()
		{
			return this.y;
		}
		public void SetY(int value)
		{
			this.y = value;
			this.cachedSize = (int)0;
		}
		public Point2() : base()
		{
		}
		public Point2(byte[] data) : base()
		{
			this.MergeFrom((byte[])data);
		}
		/// <summary>
		/// With tags of one byte each, x = 3 and y = 200 give 1+1+1+2 = 5 bytes; the result is
		/// cached until a setter clears it.
		/// </summary>
		public int CalculateSize()
		{
			if (((int)this.cachedSize == (int)0))
			{
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)8);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetX());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)16);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetY());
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
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetX());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)16);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetY());
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader((System.IO.Stream)new MemoryStream((byte[])data));
			this.ReadFields((BinaryReader)reader, (int)data.Length);
		}
		/// <summary>
		/// Repeated fields overwrite, so the last x or y in the data wins; other field numbers read
		/// no value.
		/// </summary>
		public void ReadFields(BinaryReader reader, int limit)
		{
			this.cachedSize = (int)0;
			while (limit > (int)0)
			{
				int tag;
				limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out tag);
				byte field = (byte)(tag >> (int)3);
				switch ((int)field)
				{
				case (int)1:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.x);
					break;
				case (int)2:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.y);
					break;
				}
			}
		}
	}
}
