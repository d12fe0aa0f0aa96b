/*
 * Encodes and decodes three integer dimensions. Width (field 1) and height (field 2) are always
 * written, while depth (field 3) is written only when hasDepth is set. SetDepth and ReadFrom raise
 * hasDepth, and nothing shown clears it. Each setter clears cachedSize so GetSerializedSize
 * recomputes the total, and ToBytes and FromBytes route through WriteTo and ReadFrom on a
 * MemoryStream.
 */
using System.Linq;
using System.IO;

namespace App.Dimensions
{
	 public class Dimensions3:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int width;

		private int height;

		/// <summary>
		/// Presence flag for depth: a depth of 0 set through SetDepth is still written, whereas an
		/// unset depth is left out of the encoding entirely.
		/// </summary>
		private bool hasDepth;

		private int depth;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetWidth()
		{
			return this.width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetWidth(int value)
		{
			this.width = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetHeight()
		{
			return this.height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetHeight(int value)
		{
			this.height = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetDepth()
		{
			return this.depth;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetDepth(int value)
		{
			this.depth = value;
			this.hasDepth = true;
			this.cachedSize = 0;
		}

		public Dimensions3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Dimensions3(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				// Tags 8, 16 and 24 encode fields 1, 2 and 3, each shifted left by three with
				// varint wire type 0; for example, ReadFrom computes 24 >> 3 = 3 to recover field
				// 3.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWidth());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHeight());
				// Depth contributes to the total only when flagged, so the size matches exactly
				// what WriteTo emits.
				if (this.hasDepth)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDepth());
				}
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
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWidth());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetHeight());
			if (this.hasDepth)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, this.GetDepth());
			}
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		/// <summary>
		/// Reads tag/value pairs until the byte budget is spent, using ReadVarint32's return value
		/// as the count of bytes it consumed. Fields may arrive in any order, and a repeated field
		/// overwrites the earlier value.
		/// </summary>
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
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.width);
				}
				else
				{
					if (field == 2)
					{
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.height);
					}
					else
					{
						if (field == 3)
						{
							remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.depth);
							// Decoding field 3 marks depth as present, so a re-encode writes it
							// back.
							this.hasDepth = true;
						}
					}
				}
			}
		}
	}
}
