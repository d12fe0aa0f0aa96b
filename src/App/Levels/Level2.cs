/*
 * Encodes and decodes a single integer, levelValue, as field 1 with varint tag 8. SetValue clears
 * cachedSize so GetSerializedSize recomputes it, and ToBytes and FromBytes wrap WriteTo and
 * ReadFrom around a MemoryStream.
 */
using System.Linq;
using System.IO;

namespace App.Levels
{
	 public class Level2:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int levelValue;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetValue()
		{
			return this.levelValue;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetValue(int value)
		{
			this.levelValue = value;
			this.cachedSize = 0;
		}

		public Level2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Level2(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			// Zero marks the size as not computed; the total is the varint size of tag 8 plus that
			// of the value.
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetValue());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetValue());
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			// Tags whose field number is not 1 fall through without setting anything, and an empty
			// array leaves the value at 0.
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.levelValue);
				}
			}
		}
	}
}
