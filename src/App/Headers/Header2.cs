using System.IO;
using System.Linq;
namespace App.Headers
{
	/// <summary>
	/// Message with version and flags always written and an optional timestamp, present only after
	/// SetTimestamp or after reading field 3.
	/// </summary>
	public class Header2 : awr.MessageBase
	{
		private int cachedSize = (int)0;
		private int version = (int)0;
		private int flags = (int)0;
		public int GetVersion()
		{
			return this.version;
		}
		public void SetVersion(int value)
		{
			this.version = value;
			this.cachedSize = (int)0;
		}
		public int GetFlags()
		{
			return this.flags;
		}
		public void SetFlags(int value)
		{
			this.flags = value;
			this.cachedSize = (int)0;
		}
		private int timestamp = (int)0;
		/// <summary>
		/// Stays false until set; there is no way here to clear it again once true, so a timestamp
		/// cannot be dropped from a message that has one.
		/// </summary>
		private bool hasTimestamp = (bool)false;
		public int GetTimestamp()
		{
			return this.timestamp;
		}
		public void SetTimestamp(int value)
		{
			this.timestamp = value;
			this.hasTimestamp = (bool)true;
			this.cachedSize = (int)0;
		}
		public Header2() : base()
		{
		}
		public Header2(byte[] data) : base()
		{
			this.MergeFrom((byte[])data);
		}
		public int CalculateSize()
		{
			if (((int)this.cachedSize == (int)0))
			{
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)8);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetVersion());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)16);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetFlags());
				// An absent timestamp adds nothing; a present one adds tag 24 (field 3, varint)
				// and its value, so timestamp 0 still costs 2 bytes.
				if (((bool)this.hasTimestamp))
				{
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)24);
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetTimestamp());
				}
			}
			return this.cachedSize;
		}
		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter((System.IO.Stream)stream);
			this.WriteTo((BinaryWriter)writer);
			return stream.ToArray();
		}
		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)8);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetVersion());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)16);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetFlags());
			// Must match the condition in CalculateSize so the computed size equals the bytes
			// written.
			if (((bool)this.hasTimestamp))
			{
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)24);
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetTimestamp());
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader((System.IO.Stream)new MemoryStream((byte[])data));
			this.ReadFields((BinaryReader)reader, (int)data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > (int)0)
			{
				int tag;
				limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out tag);
				byte field = (byte)(tag >> (int)3);
				switch ((int)field)
				{
				case (int)1:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.version);
					break;
				case (int)2:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.flags);
					break;
				case (int)3:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.timestamp);
					// Reading the field marks it present, so a parsed timestamp of 0 survives a
					// round trip.
					this.hasTimestamp = (bool)true;
					break;
				}
			}
		}
	}
}
