/*
 * Stores an x and y grid coordinate and encodes both as tagged varints, x under field 1 and y
 * under field 2. Both are always written with no presence flags, so an unset coordinate goes out
 * as zero. Zone embeds these as length-delimited entries and relies on ComputeSize matching the
 * bytes Serialize writes.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Grid
{
	public class GridPosition : App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached byte count that the setters zero so the next ComputeSize recounts. For example, x
		/// 1 and y 2 give four bytes: one per tag and one per value.
		/// </summary>
		private int size;
		private int x;
		private int y;

		public int GetX()
		{
			return x;
		}
		public void SetX(int value)
		{
			x = value;
			size = 0;
		}
	
		public int GetY()
		{
			return y;
		}
		public void SetY(int value)
		{
			y = value;
			size = 0;
		}

		public GridPosition()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public GridPosition(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(GetX());
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size(GetY());
			}
			return size;
		}

		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}

		public void Serialize(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, GetX());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, GetY());
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		public void Deserialize(BinaryReader reader, int length)
		{
			while(length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 16 shifts to field 2, and the wire type bits are dropped.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out x);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out y);
					break;
				}
			}
		}

	}

}
