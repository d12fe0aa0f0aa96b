/*
 * Encodes a party member as a member id and an integer value, both always written as tagged
 * varints under fields 1 and 2. Party2 reads and writes lists of these: it passes each one's
 * ComputeSize as the length prefix and gives each one a bounded slice of a shared reader. Setters
 * clear the cached size, while Deserialize writes the backing fields directly.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Members
{
	public class PartyMember : App.Protocol.MessageBase
	{
		private int size;
		private int memberId;
		//value
		private int valueField;

		public int GetMemberId()
		{
			return memberId;
		}
		public void SetMemberId(int value)
		{
			memberId = value;
			size = 0;
		}
	
		public int value
		{
			get { return valueField; }
			set { valueField = value; size = 0;}
		}

		public PartyMember()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public PartyMember(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		/// <summary>
		/// Recomputes only while the cache is zero. A member id of 1 and a value of 0 give four
		/// bytes, one per tag and one per value.
		/// </summary>
		public int ComputeSize()
		{
			if(size == 0)
			{
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(GetMemberId());
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size(value);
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
			Encoding.WireFormat.WriteVarint32(writer, GetMemberId());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, value);
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		public void Deserialize(BinaryReader reader, int length)
		{
			// When Party2 calls this, length is the entry's prefixed size, so the loop stops at
			// the entry boundary instead of the end of the stream.
			while(length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out memberId);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out valueField);
					break;
				}
			}
		}

	}

}
