/*
 * Carries two integer fields and a description, and converts them to and from a protobuf-style
 * tagged stream. ComputeSize caches the encoded length until a setter zeros it. WriteTo always
 * writes all three fields in field order, using tags 8 and 16 for the varints and tag 26 for the
 * string. MergeFrom reads tag/value pairs until the supplied byte count is used up, overwriting
 * whichever fields appear.
 */
using Encoding;
namespace App.Categories
{
	public class Category : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int category2_ = default(int);
		private int num_ = default(int);
		private string description_ = default(string);
		public int Category2 {
			get { return category2_; }
			set { category2_ = value; __cachedSize = 0; }
		}
		public int num {
			get { return num_; }
			set { num_ = value; __cachedSize = 0; }
		}
		public string Description {
			get { return description_; }
			set { description_ = value; __cachedSize = 0; }
		}
		
		public Category() { }
		
		public Category(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Each tag is the field number shifted left three bits, plus the wire type. So
					// 8 is field 1 as a varint, 16 is field 2 as a varint, and 26 is field 3 as
					// length-delimited.
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(Category2);
					__cachedSize += WireFormat.ComputeVarint32Size(16);
					__cachedSize += WireFormat.ComputeVarint32Size(num);
					__cachedSize += WireFormat.ComputeVarint32Size(26);
					__cachedSize += WireFormat.ComputeStringSize(Description);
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
			WireFormat.WriteVarint32(__output, Category2);
			WireFormat.WriteVarint32(__output, 16);
			WireFormat.WriteVarint32(__output, num);
			WireFormat.WriteVarint32(__output, 26);
			WireFormat.WriteString(__output, Description);
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// length is a byte budget that each read debits. Fields absent from the input keep
			// their current values, and a field that repeats ends with the last value read.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 26 shifted right by three gives field 3, Description.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out category2_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out num_);
					break;
				case 3:
					length -= WireFormat.ReadString(input, out description_);
					break;
				}
			}
		}
    }
}
