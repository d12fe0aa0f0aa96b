/*
 * Holds two integers and converts them to and from a protobuf-style tagged stream. Both are always
 * written as varints, under tags 8 and 16. ComputeSize caches the encoded length until a setter
 * zeros it. MergeFrom reads tag/value pairs until the supplied byte count is used up.
 */
using Encoding;
namespace App.Pairs2
{
	public class Pair2 : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int first_ = default(int);
		private int second_ = default(int);
		public int First {
			get { return first_; }
			set { first_ = value; __cachedSize = 0; }
		}
		public int Second {
			get { return second_; }
			set { second_ = value; __cachedSize = 0; }
		}
		
		public Pair2() { }
		
		public Pair2(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Tag 8 is field 1 and tag 16 is field 2, both with wire type 0. Each tag
					// takes one byte, and each value takes as many bytes as its varint needs.
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(First);
					__cachedSize += WireFormat.ComputeVarint32Size(16);
					__cachedSize += WireFormat.ComputeVarint32Size(Second);
				}
				return __cachedSize;
			}
		}
		
		public byte[] ToByteArray() {
			global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream();
			global::System.IO.BinaryWriter __output = new global::System.IO.BinaryWriter(ms);
			WriteTo(__output);
			return ms.ToArray();
		}
		
		public void WriteTo(global::System.IO.BinaryWriter __output) {
			WireFormat.WriteVarint32(__output, 8);
			WireFormat.WriteVarint32(__output, First);
			WireFormat.WriteVarint32(__output, 16);
			WireFormat.WriteVarint32(__output, Second);
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// length counts down by the bytes each read reports. A field missing from the input
			// keeps its previous value.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 16 shifted right by three gives field 2, Second.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out first_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out second_);
					break;
				}
			}
		}
    }
}
