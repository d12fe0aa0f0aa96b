/*
 * Holds two integer coordinates and converts them to and from a key-plus-varint wire format,
 * writing both every time under keys 8 and 16. Setters clear cachedSize so that ComputeSize
 * recomputes.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;

namespace Game.Positions
{
	public class Position3 : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int xCoord;
		private int yCoord;
		public int GetXCoord()
		{
			return xCoord;
		}

		public void SetXCoord(int value)
		{
			xCoord = value;
			cachedSize = 0;
		}

		public int GetYCoord()
		{
			return yCoord;
		}

		public void SetYCoord(int value)
		{
			yCoord = value;
			cachedSize = 0;
		}

		public Position3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Position3(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: x 5 and y 300 give 1 + 1 for field 1 and 1 + 2 for field 2 (300 needs two 7-bit
		/// groups), 5 bytes in all.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetXCoord());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetYCoord());
			}

			return cachedSize;
		}

		public Byte[] Serialize()
		{
			var MemStream_ = new MemoryStream();
			var BinaryWriter_ = new BinaryWriter(MemStream_);
			Serialize(BinaryWriter_);
			return MemStream_.ToArray();
		}

		public void Serialize(BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32(bw, 8);
			Encoding.WireFormat.WriteVarint32(bw, GetXCoord());
			Encoding.WireFormat.WriteVarint32(bw, 16);
			Encoding.WireFormat.WriteVarint32(bw, GetYCoord());
		}

		public void Deserialize(System.Byte[] bytes_)
		{
			var BinaryReader_ = new BinaryReader(new MemoryStream(bytes_));
			Deserialize(BinaryReader_, bytes_.Length);
		}

		/// <summary>
		/// Fields may arrive in any order; len_ drops by the bytes each read consumes until the
		/// message is used up.
		/// </summary>
		public void Deserialize(BinaryReader br, int len_)
		{
			while (len_ > 0)
			{
				int i_;
				len_ -= Encoding.WireFormat.ReadVarint32(br, out i_);
				int btag_ = (byte)(i_ >> 3);
				switch (btag_)
				{
					case 1:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out xCoord);
						break;
					case 2:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out yCoord);
						break;
				}
			}
		}
	}
}
