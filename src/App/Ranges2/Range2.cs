/*
 * Holds a start and an end integer and converts them to and from a protobuf-style tagged stream.
 * Both are always written as varints, under tags 8 and 16. ComputeSize caches the encoded length
 * until a setter zeros it. MergeFrom reads tag/value pairs until the supplied byte count is used
 * up.
 */
using Encoding;
namespace App.Ranges2
{
	public class Range2 : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int start_ = default(int);
		private int end_ = default(int);
		public int Start {
			get { return start_; }
			set { start_ = value; __cachedSize = 0; }
		}
		public int End {
			get { return end_; }
			set { end_ = value; __cachedSize = 0; }
		}
		
		public Range2() { }
		
		public Range2(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Tag 8 encodes field 1 and tag 16 encodes field 2, both as varints. Each tag
					// costs one byte, plus the varint length of its value.
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(Start);
					__cachedSize += WireFormat.ComputeVarint32Size(16);
					__cachedSize += WireFormat.ComputeVarint32Size(End);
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
			WireFormat.WriteVarint32(__output, Start);
			WireFormat.WriteVarint32(__output, 16);
			WireFormat.WriteVarint32(__output, End);
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// The loop ends when the bytes reported by the reads reach the given length. Fields
			// absent from the input keep their current values.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 8 shifted right by three gives field 1, Start.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out start_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out end_);
					break;
				}
			}
		}
    }
}
