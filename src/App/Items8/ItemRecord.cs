/*
 * Encodes and decodes a quantity (field 1, varint) together with a nested Player3 detail (field 2,
 * length-prefixed). Setters update a field and clear cachedSize. GetSerializedSize sums the tag,
 * value and length-prefix sizes, and WriteTo emits the same sequence so the two agree. Detail must
 * be assigned before sizing or writing, because both call into it directly.
 */
using System.Linq;
using System.IO;

namespace App.Items8
{
	 public class ItemRecord:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int quantity;

		private Game.Player2.Player3 detail;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetQuantity()
		{
			return this.quantity;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetQuantity(int value)
		{
			this.quantity = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Player2.Player3 GetDetail()
		{
			return this.detail;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetDetail(Game.Player2.Player3 value)
		{
			this.detail = value;
			this.cachedSize = 0;
		}

		public ItemRecord()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public ItemRecord(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				// The nested detail costs tag 18, plus the varint size of its length, plus the
				// length itself. ComputeSize is called twice here and again in WriteTo.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetQuantity());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDetail().ComputeSize());
				this.cachedSize += this.GetDetail().ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetQuantity());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			// The prefix tells the reader how many bytes belong to detail, so it has to match what
			// Serialize writes.
			Encoding.WireFormat.WriteVarint32(writer, this.GetDetail().ComputeSize());
			this.GetDetail().Serialize(writer);
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			// The loop ends when remaining reaches 0 or below; an empty array leaves quantity at 0
			// and detail null.
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.quantity);
				}
				else
				{
					if (field == 2)
					{
						var length = 0;
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
						// A fresh Player3 is created for each occurrence and limited to length
						// bytes, and that length is then subtracted from remaining.
						this.detail = new Game.Player2.Player3();
						this.detail.Deserialize(reader, length);
						remaining -= length;
					}
				}
			}
		}
	}
}
