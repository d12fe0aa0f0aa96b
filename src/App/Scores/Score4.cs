/*
 * Encodes and decodes an identifier (field 1, tag 8), a percent value (field 2, tag 16) and a
 * nested Party2 summary (field 3, tag 26), all written on every call. Setters, including the
 * percent property, clear cachedSize. GetSerializedSize and WriteTo walk the fields in the same
 * order, so the computed size matches the bytes emitted. Summary must be set before either is
 * called, because both call into it.
 */
using System.Linq;
using System.IO;

namespace App.Scores
{
	 public class Score4:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int identifier;

		/// <summary>
		/// Always encoded, even at 0, because there is no presence flag for this field.
		/// </summary>
		private int percentValue;

		private Game.Party.Party2 summary;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetIdentifier()
		{
			return this.identifier;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetIdentifier(int value)
		{
			this.identifier = value;
			this.cachedSize = 0;
		}

		public int percent
		{
			get
			{
				return this.percentValue;
			}

			set
			{
				this.percentValue = value;
				this.cachedSize = 0;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Party.Party2 GetSummary()
		{
			return this.summary;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSummary(Game.Party.Party2 value)
		{
			this.summary = value;
			this.cachedSize = 0;
		}

		public Score4()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Score4(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetIdentifier());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.percent);
				// Tag 26 is field 3 shifted left by three with wire type 2: 3 << 3 = 24, plus 2.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSummary().ComputeSize());
				this.cachedSize += this.GetSummary().ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetIdentifier());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.percent);
			Encoding.WireFormat.WriteVarint32(writer, 26);
			// The prefix carries the summary's byte count, so a reader can bound its Deserialize
			// call.
			Encoding.WireFormat.WriteVarint32(writer, this.GetSummary().ComputeSize());
			this.GetSummary().Serialize(writer);
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			// Runs until the byte budget reaches 0 or below; an empty array leaves identifier and
			// percent at 0 and summary null.
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.identifier);
				}
				else
				{
					if (field == 2)
					{
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.percentValue);
					}
					else
					{
						if (field == 3)
						{
							var length = 0;
							remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
							// Each field-3 occurrence replaces summary with a newly decoded Party2
							// limited to length bytes.
							this.summary = new Game.Party.Party2();
							this.summary.Deserialize(reader, length);
							remaining -= length;
						}
					}
				}
			}
		}
	}
}
