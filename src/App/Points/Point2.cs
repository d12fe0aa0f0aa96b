/*
 * Stores an x and a y value and encodes both as tagged varints, always x under tag 8 followed by y
 * under tag 16. The setters clear cachedSize, so CalculateSize recomputes its sum of two tag sizes
 * and two value sizes.
 */
using System.IO;
using System.Linq;
namespace App.Points
{
	public class Point2 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means the total has not been computed since the last change.
		/// </summary>
		private int cachedSize = 0;
		private int x = 0;
		public int GetX()
		{
			return this.x;
		}
		public void SetX(int value)
		{
			this.x = value;
			this.cachedSize = 0;
		}
		private int y = 0;
		public int GetY()
		{
			return this.y;
		}
		public void SetY(int value)
		{
			this.y = value;
			this.cachedSize = 0;
		}
		public Point2() : base()
		{
		}
		public Point2(byte[] data) : base()
		{
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				// With x = 5 and y = 300 and standard varints, the total is 1 + 1 + 1 + 2 = 5
				// bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetX());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetY());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetX());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetY());
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			// Reading assigns x and y directly through their fields rather than the setters, so
			// the cached length is cleared here instead.
			this.cachedSize = 0;
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Shifting right by three gives field 1 for tag 8 and field 2 for tag 16.
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.x);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.y);
					break;
				}
			}
		}
	}
}
