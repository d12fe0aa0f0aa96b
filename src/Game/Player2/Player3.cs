/*
 * Holds a player record of id, name, level, experience, job, rank and score, and encodes all seven
 * fields every time as tagged entries numbered 1 to 7. The name is a length-delimited string under
 * tag 18, and the rest are varints. Every property and setter clears the cached size so
 * ComputeSize recounts after any change. Deserialize reads the fields in any order until its byte
 * count runs out.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Player2
{
	public class Player3 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached total; zero means recompute.
		/// </summary>
		private int size;
		//uid
		private int uidValue;
		//name
		private string nameValue;
		//lv
		private int lvValue;
		//exp
		private int expValue;
		//job
		private int jobValue;
		private int rank;
		private int score;
	
		public int uid
		{
			get { return uidValue; }
			set { uidValue = value; size = 0;}
		}
	
		public string name
		{
			get { return nameValue; }
			set { nameValue = value; size = 0;}
		}
	
		public int lv
		{
			get { return lvValue; }
			set { lvValue = value; size = 0;}
		}
	
		public int exp
		{
			get { return expValue; }
			set { expValue = value; size = 0;}
		}
	
		public int job
		{
			get { return jobValue; }
			set { jobValue = value; size = 0;}
		}
	
		public int GetRank()
		{
			return rank;
		}
		public void SetRank(int value)
		{
			rank = value;
			size = 0;
		}
	
		public int GetScore()
		{
			return score;
		}
		public void SetScore(int value)
		{
			score = value;
			size = 0;
		}

		public Player3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public Player3(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				// With a uid of 7 and every other integer zero, the six varint fields cost 12
				// bytes, one per tag and one per value, plus the name entry.
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(uid);
				// Tag 18 is field 2 with wire type 2. ComputeStringSize replaces a varint size
				// here because the name carries its own length and bytes.
				size += Encoding.WireFormat.ComputeVarint32Size(18);
				size += Encoding.WireFormat.ComputeStringSize(name);
				size += Encoding.WireFormat.ComputeVarint32Size(24);
				size += Encoding.WireFormat.ComputeVarint32Size(lv);
				size += Encoding.WireFormat.ComputeVarint32Size(32);
				size += Encoding.WireFormat.ComputeVarint32Size(exp);
				// Tags 40, 48 and 56 are fields 5, 6 and 7, each with wire type 0.
				size += Encoding.WireFormat.ComputeVarint32Size(40);
				size += Encoding.WireFormat.ComputeVarint32Size(job);
				size += Encoding.WireFormat.ComputeVarint32Size(48);
				size += Encoding.WireFormat.ComputeVarint32Size(GetRank());
				size += Encoding.WireFormat.ComputeVarint32Size(56);
				size += Encoding.WireFormat.ComputeVarint32Size(GetScore());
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
			Encoding.WireFormat.WriteVarint32(writer, uid);
			// The tag order here matches ComputeSize term for term. A field added to one must be
			// added to the other, or the length prefixes written by embedding messages stop
			// matching.
			Encoding.WireFormat.WriteVarint32(writer, 18);
			Encoding.WireFormat.WriteString(writer, name);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, lv);
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, exp);
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, job);
			Encoding.WireFormat.WriteVarint32(writer, 48);
			Encoding.WireFormat.WriteVarint32(writer, GetRank());
			Encoding.WireFormat.WriteVarint32(writer, 56);
			Encoding.WireFormat.WriteVarint32(writer, GetScore());
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		public void Deserialize(BinaryReader reader, int length)
		{
			while(length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Gets the field number from the tag: 56 >> 3 gives 7, the score.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out uidValue);
					break;
				case 2:
					// ReadString returns all the bytes it consumed, which covers both the length
					// prefix and the text, so the count stays aligned.
					length -= Encoding.WireFormat.ReadString(reader, out nameValue);
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32(reader, out lvValue);
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32(reader, out expValue);
					break;
				case 5:
					length -= Encoding.WireFormat.ReadVarint32(reader, out jobValue);
					break;
				case 6:
					length -= Encoding.WireFormat.ReadVarint32(reader, out rank);
					break;
				case 7:
					length -= Encoding.WireFormat.ReadVarint32(reader, out score);
					break;
				}
			}
		}

	}

}
