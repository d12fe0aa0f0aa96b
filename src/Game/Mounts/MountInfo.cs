/*
 * Carries a string and three optional integers and converts them to and from the tag-prefixed
 * varint form used by the other messages here. The string is always written as field 1. Each
 * integer is written only once its has-flag is set, either by its setter or by finding that field
 * while parsing. ComputeSize must mirror Serialize field for field, since an enclosing message
 * writes the computed size as a length prefix before calling Serialize.
 */
using System;
using System.Linq;

namespace Game.Mounts
{
	public class MountInfo : App.Protocol.MessageBase
	{
		/// <summary>
		/// Every setter clears this to zero, which marks the size as stale. A computed size is
		/// never zero, because tag 10 alone adds a byte.
		/// </summary>
		private int cachedSize;

		// 序列化_fields_开始
		private string name;
		/// <summary>
		/// Each has-flag decides whether its integer goes on the wire at all, so a field never set
		/// and a field set to 0 produce different bytes.
		/// </summary>
		private bool hasId;
		private int id;
		private bool hasCount;
		private int count;
		private bool hasPower;
		private int power;
		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				cachedSize = 0;
			}
		}
		public int GetId()
		{ return  id; }
		public void SetId(int a)
		{
			id = a;
			hasId = true;
			cachedSize = 0;
		}
		public int GetCount()
		{ return  count; }
		public void SetCount(int a)
		{
			count = a;
			hasCount = true;
			cachedSize = 0;
		}
		public int GetPower()
		{ return  power; }
		public void SetPower(int a)
		{
			power = a;
			hasPower = true;
			cachedSize = 0;
		}
		// 序列化_fields_结束

		// Battle code reads the three values under the roles they carry for a player's look
		// (as in PlayerManager.BuildClientPlayerName): Id is the gender, Count the wing id and Power
		// the armour id.
		public int GetGender() { return GetId(); }
		public int GetIcon() { return GetCount(); }
		public int GetPlayerId() { return GetPower(); }

		public MountInfo()
		{
        }

		public MountInfo(byte[] buf)
		{
			MergeFrom(buf);
		}

        /// <summary>
        /// GetLength()
        /// </summary>
		public int ComputeSize()
        {
			// Tag 10 is field 1 with wire type 2 (length-delimited), so the string's cost comes
			// from ComputeStringSize rather than a varint.
			if (cachedSize == 0)
			{
				// 序列化_length_开始
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				cachedSize += Encoding.WireFormat.ComputeStringSize(Name);
				// Tag 16 is field 2 as a varint, and 24 and 32 follow as fields 3 and 4. With no
				// integer set, the size is 1 plus the string's encoded size.
				if (hasId)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetId());
				}
				if (hasCount)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCount());
				}
				if (hasPower)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPower());
				}
                // 序列化_length_结束
			}
			return cachedSize;
		}

        /// <summary>
        /// Serialize()
        /// </summary>
        public Byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            Serialize(bw);
            return ms.ToArray();
        }
        /// <summary>
        /// Serialize()
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
			// 序列化_serialize_开始
			Encoding.WireFormat.WriteVarint32(writer, 10);
			Encoding.WireFormat.WriteString(writer, Name);
			// A skipped field leaves no bytes at all. A fresh MountInfo parsing the output then
			// reports 0 and a false has-flag for that field.
			if (hasId)
			{
				Encoding.WireFormat.WriteVarint32(writer, 16);
				Encoding.WireFormat.WriteVarint32(writer, GetId());
			}
			if (hasCount)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, GetCount());
			}
			if (hasPower)
			{
				Encoding.WireFormat.WriteVarint32(writer, 32);
				Encoding.WireFormat.WriteVarint32(writer, GetPower());
			}
            // 序列化_serialize_结束
        }

		/// <summary>
		/// Parse(byte[] buf) 
		/// </summary>
		public void MergeFrom(Byte[] buf)
        {
            System.IO.BinaryReader d = new System.IO.BinaryReader(new System.IO.MemoryStream(buf));
            MergeFrom(d, buf.Length);
        }
        /// <summary>
        /// Parse(System.IO.BinaryReader d, int length) 
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader d, int length)
        {
			while (length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(d, out tag);
				byte fieldNumber = (byte)(tag >> 3);
				// Reading a field sets its has-flag, so re-serializing the parsed message writes
				// that field back out.
				switch(fieldNumber)
                {
				// 序列化_deserialize_开始
                    case 1:
                        // Name has no has-flag and is always written; parsing replaces it only
                        // when field 1 appears.
                        length -= Encoding.WireFormat.ReadString(d,out name);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(d,out id);
                        hasId = true;
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(d,out count);
                        hasCount = true;
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(d,out power);
                        hasPower = true;
                        break;
				// 序列化_deserialize_结束
				}
			}
		}
	}
}
