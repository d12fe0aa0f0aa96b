/*
 * Encodes and decodes one integer amount as field 1 (tag 8, varint). SetAmount clears cachedSize
 * so the next GetSerializedSize call recomputes it, and ToBytes and FromBytes run WriteTo and
 * ReadFrom over a MemoryStream.
 */
using System.Linq;
using System.IO;

namespace App.Tallies
{
	 public class Tally2:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int amount;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetAmount()
		{
			return this.amount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetAmount(int value)
		{
			this.amount = value;
			this.cachedSize = 0;
		}

		public Tally2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Tally2(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			// Zero doubles as "not computed", so the sum of the tag and amount varint sizes is
			// recomputed after every SetAmount.
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetAmount());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetAmount());
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			// Consumes tags until the budget is spent. Only field 1 assigns amount, and decoding
			// writes the field directly without touching cachedSize.
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.amount);
				}
			}
		}
	}
}
