/*
 * Encodes a session record in the same tag-prefixed varint form and parses it back. The record
 * holds a nested SceneInfo and MountInfo, three always-written integers, and an optional integer
 * and string. Each nested message is written as a tag, a varint length taken from the child's
 * ComputeSize, then the child's own Serialize output, so each child's size must match what it
 * writes. MergeFrom reads those lengths back and gives each child exactly that many bytes of the
 * shared reader. Setters clear cachedSize, which ComputeSize refills on its next call.
 */
using System;
using System.Linq;

namespace Game.Session
{
	public class Snapshot : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero marks a stale size. The five tags written on every call keep a real size above
		/// zero.
		/// </summary>
		private int cachedSize;

		// 序列化_fields_开始
		private global::Game.Scene.SceneInfo scene;
		private global::Game.Mounts.MountInfo mount;
		private int uid;
		private int level;
		private int version;
		/// <summary>
		/// Only mountId and note have has-flags; uid, level and version are written even when 0.
		/// </summary>
		private bool hasMountId;
		private int mountId;
		private bool hasNote;
		private string note;
		public global::Game.Scene.SceneInfo GetScene()
		{ return  scene; }
		public void SetScene(global::Game.Scene.SceneInfo a)
		{
			scene = a;
			cachedSize = 0;
		}
		public global::Game.Mounts.MountInfo GetMount()
		{ return  mount; }
		public void SetMount(global::Game.Mounts.MountInfo a)
		{
			mount = a;
			cachedSize = 0;
		}
		public int Uid
		{
			get { return uid; }
			set
			{
				uid = value;
				cachedSize = 0;
			}
		}
		public int Level
		{
			get { return level; }
			set
			{
				level = value;
				cachedSize = 0;
			}
		}
		public int GetVersion()
		{ return  version; }
		public void SetVersion(int a)
		{
			version = a;
			cachedSize = 0;
		}
		public int mountsId
		{
			get { return mountId; }
			set
			{
				mountId = value;
				hasMountId = true;
				cachedSize = 0;
			}
		}
		public string GetNote()
		{ return  note; }
		public void SetNote(string a)
		{
			note = a;
			hasNote = true;
			cachedSize = 0;
		}
		// 序列化_fields_结束

		public Snapshot()
		{
        }

		public Snapshot(byte[] buf)
		{
			MergeFrom(buf);
		}

        /// <summary>
        /// GetLength()
        /// </summary>
		public int ComputeSize()
        {
			if (cachedSize == 0)
			{
				// 序列化_length_开始
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				// Tags 10 and 18 mark fields 1 and 2 as length-delimited. A 6-byte scene adds 1
				// tag byte, 1 length byte and 6, giving 8.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetScene().ComputeSize());
				cachedSize += GetScene().ComputeSize();
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetMount().ComputeSize());
				cachedSize += GetMount().ComputeSize();
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Uid);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Level);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
				if (hasMountId)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(mountsId);
				}
				if (hasNote)
				{
					// Tag 58 is field 7 as a length-delimited string.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(58);
					cachedSize += Encoding.WireFormat.ComputeStringSize(GetNote());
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
			// The length must precede the child's bytes, and both come from the child, so a reader
			// can bound the child's parse to exactly this many bytes.
			Encoding.WireFormat.WriteVarint32(writer, GetScene().ComputeSize());
			GetScene().Serialize(writer);
			Encoding.WireFormat.WriteVarint32(writer, 18);
			Encoding.WireFormat.WriteVarint32(writer, GetMount().ComputeSize());
			GetMount().Serialize(writer);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, Uid);
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, Level);
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, GetVersion());
			if (hasMountId)
			{
				Encoding.WireFormat.WriteVarint32(writer, 48);
				Encoding.WireFormat.WriteVarint32(writer, mountsId);
			}
			if (hasNote)
			{
				Encoding.WireFormat.WriteVarint32(writer, 58);
				Encoding.WireFormat.WriteString(writer, GetNote());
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
			// length is this message's byte budget, reduced by every tag, value and nested length
			// read.
			while (length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(d, out tag);
				byte fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber)
                {
				// 序列化_deserialize_开始
                    case 1:
					{
						int len;
						// len bounds the child's parse. Subtracting it afterwards keeps this
						// loop's count aligned with the reader's position.
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						global::Game.Scene.SceneInfo obj = new global::Game.Scene.SceneInfo();
						obj.MergeFrom(d, len);
						length -= len;
						// A later field 1 replaces the scene with a new object rather than merging
						// into the old one.
						this.scene = obj;
					}
                        break;
                    case 2:
					{
						int len;
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						global::Game.Mounts.MountInfo obj = new global::Game.Mounts.MountInfo();
						obj.MergeFrom(d, len);
						length -= len;
						this.mount = obj;
					}
                        break;
                    case 3:
                        // Plain integers overwrite on every occurrence, so the last value in the
                        // buffer wins.
                        length -= Encoding.WireFormat.ReadVarint32(d,out uid);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(d,out level);
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(d,out version);
                        break;
                    case 6:
                        length -= Encoding.WireFormat.ReadVarint32(d,out mountId);
                        // Parsing sets the flag so that the value is written again when the
                        // message is re-serialized.
                        hasMountId = true;
                        break;
                    case 7:
                        length -= Encoding.WireFormat.ReadString(d,out note);
                        hasNote = true;
                        break;
				// 序列化_deserialize_结束
				}
			}
		}
	}
}
