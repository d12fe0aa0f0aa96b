/*
 * Carries a version, flags and an optional timestamp as a record of tagged varints. The setters
 * clear cachedSize so that CalculateSize rebuilds its total. WriteTo always emits version (tag 8)
 * and flags (tag 16), and adds the timestamp (tag 24) only after SetTimestamp or a read of field 3
 * has set hasTimestamp. MergeFrom and the byte[] constructor pass the whole array to ReadFields as
 * its byte budget.
 */
using System.IO;
using System.Linq;
namespace App.Headers
{
	public class Header2 : App.Protocol.MessageBase
	{
		private int cachedSize = 0;
		private int version = 0;
		private int flags = 0;
		public int GetVersion()
		{
			return this.version;
		}
		public void SetVersion(int value)
		{
			this.version = value;
			this.cachedSize = 0;
		}
		public int GetFlags()
		{
			return this.flags;
		}
		public void SetFlags(int value)
		{
			this.flags = value;
			this.cachedSize = 0;
		}
		private int timestamp = 0;
		/// <summary>
		/// Controls both the size and the write of field 3; nothing clears it once it is set.
		/// </summary>
		private bool hasTimestamp = false;
		public int GetTimestamp()
		{
			return this.timestamp;
		}
		public void SetTimestamp(int value)
		{
			this.timestamp = value;
			this.hasTimestamp = true;
			this.cachedSize = 0;
		}
		public Header2() : base()
		{
		}
		public Header2(byte[] data) : base()
		{
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetVersion());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFlags());
				// This must mirror the condition in WriteTo, or the computed length would differ
				// from the bytes actually written.
				if (this.hasTimestamp)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTimestamp());
				}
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetFlags());
			if (this.hasTimestamp)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, this.GetTimestamp());
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Shifting right by three drops the low bits, so 8, 16 and 24 become fields 1, 2
				// and 3; the byte cast keeps only the low eight bits of the result.
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.version);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.flags);
					break;
				case 3:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.timestamp);
					// Reading the field marks it present, so a record that carried a timestamp
					// writes it back out on the next WriteTo.
					this.hasTimestamp = true;
					break;
				}
			}
		}
	}
}
