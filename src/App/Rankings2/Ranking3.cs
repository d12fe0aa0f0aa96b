/*
 * Holds a ranking entry of five integers and a name, and converts them to and from a
 * protobuf-style tagged stream. WriteTo writes all six fields in field order, each preceded by its
 * tag. ComputeSize sums the same tag and value sizes and caches the total until a setter zeros it.
 * MergeFrom reads tag/value pairs against a byte budget, overwriting the backing fields it finds.
 */
using Encoding;
namespace App.Rankings2
{
	public class Ranking3 : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int rank_ = default(int);
		private int kind_ = default(int);
		private int flags_ = default(int);
		private int time_ = default(int);
		private int uid_ = default(int);
		private string name_ = default(string);
		public int rank {
			get { return rank_; }
			set { rank_ = value; __cachedSize = 0; }
		}
		public int Kind {
			get { return kind_; }
			set { kind_ = value; __cachedSize = 0; }
		}
		public int Flags {
			get { return flags_; }
			set { flags_ = value; __cachedSize = 0; }
		}
		public int time {
			get { return time_; }
			set { time_ = value; __cachedSize = 0; }
		}
		public int uid {
			get { return uid_; }
			set { uid_ = value; __cachedSize = 0; }
		}
		public string name {
			get { return name_; }
			set { name_ = value; __cachedSize = 0; }
		}
		
		public Ranking3() { }
		
		public Ranking3(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Tags 8, 16, 24, 32 and 40 are fields 1 to 5 with wire type 0 (varint).
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(rank);
					__cachedSize += WireFormat.ComputeVarint32Size(16);
					__cachedSize += WireFormat.ComputeVarint32Size(Kind);
					__cachedSize += WireFormat.ComputeVarint32Size(24);
					__cachedSize += WireFormat.ComputeVarint32Size(Flags);
					__cachedSize += WireFormat.ComputeVarint32Size(32);
					__cachedSize += WireFormat.ComputeVarint32Size(time);
					__cachedSize += WireFormat.ComputeVarint32Size(40);
					__cachedSize += WireFormat.ComputeVarint32Size(uid);
					// Tag 50 is field 6 with wire type 2, so the name is length-delimited rather
					// than a varint.
					__cachedSize += WireFormat.ComputeVarint32Size(50);
					__cachedSize += WireFormat.ComputeStringSize(name);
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
			// Every field is written unconditionally, matching ComputeSize, which counts all six.
			WireFormat.WriteVarint32(__output, 8);
			WireFormat.WriteVarint32(__output, rank);
			WireFormat.WriteVarint32(__output, 16);
			WireFormat.WriteVarint32(__output, Kind);
			WireFormat.WriteVarint32(__output, 24);
			WireFormat.WriteVarint32(__output, Flags);
			WireFormat.WriteVarint32(__output, 32);
			WireFormat.WriteVarint32(__output, time);
			WireFormat.WriteVarint32(__output, 40);
			WireFormat.WriteVarint32(__output, uid);
			WireFormat.WriteVarint32(__output, 50);
			WireFormat.WriteString(__output, name);
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// length is debited by the bytes each read consumes. A field seen twice keeps the
			// later value.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 50 shifted right by three gives field 6, the name.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out rank_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out kind_);
					break;
				case 3:
					length -= WireFormat.ReadVarint32(input, out flags_);
					break;
				case 4:
					length -= WireFormat.ReadVarint32(input, out time_);
					break;
				case 5:
					length -= WireFormat.ReadVarint32(input, out uid_);
					break;
				case 6:
					length -= WireFormat.ReadString(input, out name_);
					break;
				}
			}
		}
    }
}
