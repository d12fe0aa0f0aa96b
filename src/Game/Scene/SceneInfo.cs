/*
 * Encodes an integer, a nested Point2D and an optional integer as tag-prefixed varint bytes, and
 * parses them back. The Point2D is embedded as tag 18, then its ComputeSize as a varint length,
 * then its own Serialize output. Parsing builds a fresh Point2D over that many bytes of the shared
 * reader.
 */
using System;
using System.Linq;

namespace Game.Scene
{
	public class SceneInfo : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero marks the size as stale. Tags 8 and 18 alone keep a real size above zero.
		/// </summary>
		private int cachedSize;

		// 序列化_fields_开始
		private int sceneNumber;
		/// <summary>
		/// Neither constructor creates a position, so one must be set or parsed before ComputeSize
		/// or Serialize, both of which call it unconditionally.
		/// </summary>
		private global::Game.Geometry.Point2D position;
		private bool hasKind;
		private int kind;
		public int sceneId
		{
			get { return sceneNumber; }
			set
			{
				sceneNumber = value;
				cachedSize = 0;
			}
		}
		public global::Game.Geometry.Point2D GetPosition()
		{ return  position; }
		public void SetPosition(global::Game.Geometry.Point2D a)
		{
			position = a;
			cachedSize = 0;
		}
		public int GetKind()
		{ return  kind; }
		public void SetKind(int a)
		{
			kind = a;
			hasKind = true;
			cachedSize = 0;
		}
		// 序列化_fields_结束

		public SceneInfo()
		{
            // kind starts at 1 but hasKind stays false, so this default is not written. GetKind
            // still returns 1 after parsing bytes that lack field 3.
            kind = 1;
        }

		public SceneInfo(byte[] buf)
		{
			// The default is set before MergeFrom so that a field 3 in the buffer overrides it.
			kind = 1;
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
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(sceneId);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				// Tag 18 is field 2, length-delimited. For a position with X=1 and Y=2 the child
				// is 4 bytes, so with one-byte varints this field costs 1+1+4 = 6.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPosition().ComputeSize());
				cachedSize += GetPosition().ComputeSize();
				if (hasKind)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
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
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, sceneId);
			Encoding.WireFormat.WriteVarint32(writer, 18);
			// The prefix and the child's bytes both come from Point2D, so they agree only while
			// its ComputeSize tracks its Serialize.
			Encoding.WireFormat.WriteVarint32(writer, GetPosition().ComputeSize());
			GetPosition().Serialize(writer);
			if (hasKind)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, GetKind());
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
				switch(fieldNumber)
                {
				// 序列化_deserialize_开始
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(d,out sceneNumber);
                        break;
                    case 2:
					{
						int len;
						length -= Encoding.WireFormat.ReadVarint32(d, out len);
						// A new Point2D replaces any earlier position instead of merging into it.
						global::Game.Geometry.Point2D obj = new global::Game.Geometry.Point2D();
						obj.MergeFrom(d, len);
						length -= len;
						this.position = obj;
					}
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(d,out kind);
                        hasKind = true;
                        break;
				// 序列化_deserialize_结束
				}
			}
		}
	}
}
