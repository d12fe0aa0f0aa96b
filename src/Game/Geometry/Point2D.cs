/*
 * Holds a pair of integers and converts them to and from a tag-prefixed varint byte form.
 * ComputeSize predicts the byte count that Serialize will write and keeps it in cachedSize until a
 * setter clears it. A parent message writes that count as a length prefix before embedding this
 * one, so ComputeSize and Serialize must stay in step field for field. MergeFrom reads tag/value
 * pairs from a reader until the given byte budget is spent.
 */
using System;
using System.Linq;

namespace Game.Geometry
{
	public class Point2D : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means the size has not been computed yet. A computed size is never zero, because
		/// the two tag bytes alone give at least 2.
		/// </summary>
		private int cachedSize;

		// 序列化_fields_开始
		private int x;
		private int y;
		public int X
		{
			get { return x; }
			set
			{
				x = value;
				cachedSize = 0;
			}
		}
		public int Y
		{
			get { return y; }
			set
			{
				y = value;
				cachedSize = 0;
			}
		}
		// 序列化_fields_结束

		public Point2D()
		{
        }

		public Point2D(byte[] buf)
		{
			MergeFrom(buf);
		}

        /// <summary>
        /// GetLength()
        /// </summary>
		public int ComputeSize()
        {
			// Each tag is the field number shifted left three bits, with the wire type in the low
			// bits: 8 is field 1 and 16 is field 2, both varints. With 7-bit varint groups, X=1
			// and Y=300 give 1+1+1+2 = 5 bytes.
			if (cachedSize == 0)
			{
				// 序列化_length_开始
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(X);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Y);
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
			// Tags and order here must match ComputeSize exactly, or an enclosing message's length
			// prefix will disagree with the bytes written.
			Encoding.WireFormat.WriteVarint32(writer, X);
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, Y);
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
				// ReadVarint32 yields the number of bytes it consumed, so length counts down to
				// the end of this message's region of the shared reader.
				length -= Encoding.WireFormat.ReadVarint32(d, out tag);
				// Shifting off the three wire-type bits leaves the field number. When a field
				// number appears again, its later value overwrites the earlier one.
				byte fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber)
                {
				// 序列化_deserialize_开始
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(d,out x);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(d,out y);
                        break;
				// 序列化_deserialize_结束
				}
			}
		}
	}
}
