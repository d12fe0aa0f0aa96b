/*
 * Encodes and decodes a message with an integer slot (field 1, varint) and a nested BattleReport
 * target (field 2, length-prefixed) in a tag-value wire format. Each setter stores its value and
 * clears cachedSize, so the next GetSerializedSize call recomputes the total. ToBytes and
 * FromBytes wrap WriteTo and ReadFrom around an in-memory stream. Target must be set before sizing
 * or writing, because both paths call into it without a null check.
 */
using System.Linq;
using System.IO;

namespace App.Bindings3
{
	 public class Binding:App.Protocol.MessageBase
	{
		/// <summary>
		/// Byte count returned by GetSerializedSize; 0 means not yet computed, and every setter
		/// resets it to 0.
		/// </summary>
		private int cachedSize;

		private int slot;

		private global::Protocol.Battle.BattleReport target;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSlot()
		{
			return this.slot;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSlot(int value)
		{
			this.slot = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public global::Protocol.Battle.BattleReport GetTarget()
		{
			return this.target;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTarget(global::Protocol.Battle.BattleReport value)
		{
			this.target = value;
			this.cachedSize = 0;
		}

		public Binding()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Binding(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				// Tag 8 is field 1 shifted left by three with wire type 0 (varint). Tag 18 below
				// is field 2 with wire type 2 (length-delimited), matching the tag >> 3 decode in
				// ReadFrom.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlot());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTarget().ComputeSize());
				this.cachedSize += this.GetTarget().ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetSlot());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			// The length prefix comes from ComputeSize, so it must equal the number of bytes
			// Serialize writes next, or a reader would misplace whatever follows.
			Encoding.WireFormat.WriteVarint32(writer, this.GetTarget().ComputeSize());
			this.GetTarget().Serialize(writer);
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				// For tag 18, 18 >> 3 gives field 2; the low three bits holding the wire type are
				// not checked here.
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.slot);
				}
				else
				{
					if (field == 2)
					{
						var length = 0;
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
						// Each field-2 occurrence builds a fresh BattleReport, so a later one
						// replaces an earlier one. Deserialize is bounded to length bytes, and
						// that count is then charged to remaining.
						this.target = new global::Protocol.Battle.BattleReport();
						this.target.Deserialize(reader, length);
						remaining -= length;
					}
				}
			}
		}
	}
}
