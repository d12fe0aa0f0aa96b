/*
 * Holds a key and a number as two tagged varints that are always written, the key under field 1
 * and the number under field 2. Unlike most of its peers, its Deserialize steps over unknown
 * fields by reading past their values according to wire type. That way, extra entries from a wider
 * message still leave the two known fields readable. Setters clear the cached size used by
 * ComputeSize.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Stats2
{
	public class StatEntry : App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached byte count, reset to zero by the setters.
		/// </summary>
		private int size;
		private int key;
		//num
		private int numValue;

		public int GetKey()
		{
			return key;
		}
		public void SetKey(int value)
		{
			key = value;
			size = 0;
		}
	
		public int num
		{
			get { return numValue; }
			set { numValue = value; size = 0;}
		}

		public StatEntry()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public StatEntry(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				// A key of 3 and a num of 1000 give 1 + 1 + 1 + 2 = 5 bytes, since 1000 needs two
				// 7-bit groups.
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(GetKey());
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size(num);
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
			Encoding.WireFormat.WriteVarint32(writer, GetKey());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, num);
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		/// <summary>
		/// Tags with other field numbers are skipped by wire type. The loop ends when length reaches zero.
		/// </summary>
		public void Deserialize(BinaryReader reader, int length)
		{
			while(length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out key);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out numValue);
					break;
				default:
				{
					int skipped;
					// The low three bits of the tag decide how many bytes follow. Tag 45 is field
					// 5 with wire type 5, so four bytes are dropped.
					switch (tag & 7)
					{
					case 0:
						// Wire type 0 is a varint, read into a throwaway variable only to learn
						// its byte count.
						length -= Encoding.WireFormat.ReadVarint32(reader, out skipped);
						break;
					case 1:
						// Wire type 1 always spans eight bytes.
						reader.ReadBytes(8);
						length -= 8;
						break;
					case 2:
						// Wire type 2 carries its own length: the prefix is read and subtracted,
						// then that many bytes are dropped. A 3-byte block under field 9 costs 1 +
						// 1 + 3 bytes.
						length -= Encoding.WireFormat.ReadVarint32(reader, out skipped);
						reader.ReadBytes(skipped);
						length -= skipped;
						break;
					case 5:
						reader.ReadBytes(4);
						length -= 4;
						break;
					}
					break;
				}
				}
			}
		}

	}

}
