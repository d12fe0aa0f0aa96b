/*
 * Holds a purchase as an always-present item id plus three optional fields, and converts them to
 * and from a protobuf-style tagged stream. Setting price, uid or Name also sets a has-flag.
 * ComputeSize and WriteTo emit those fields only when their flag is set, in the order of their
 * field numbers. MergeFrom reads tag/value pairs against a byte budget, setting the matching flag
 * for each optional field it reads. ComputeSize caches its result until a setter zeros it.
 */
using Encoding;
namespace App.Purchases
{
	public class Purchase : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int itemId_ = default(int);
		/// <summary>
		/// Flags are set by setters and by MergeFrom, and no code here clears them, so a field once
		/// present stays encoded.
		/// </summary>
		private bool hasPrice;
		private int price_ = default(int);
		private bool hasUid;
		private int uid_ = default(int);
		private bool hasName;
		private string name_ = default(string);
		public int itemId {
			get { return itemId_; }
			set { itemId_ = value; __cachedSize = 0; }
		}
		public int price {
			get { return price_; }
			// Assigning any value, including zero, marks price present.
			set { price_ = value; hasPrice = true; __cachedSize = 0; }
		}
		public int uid {
			get { return uid_; }
			set { uid_ = value; hasUid = true; __cachedSize = 0; }
		}
		public string Name {
			get { return name_; }
			set { name_ = value; hasName = true; __cachedSize = 0; }
		}
		
		public Purchase() { }
		
		public Purchase(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Tag 8 is field 1 as a varint, and it is counted unconditionally. The
					// optional tags 16 and 24 are varints, and 34 is field 4, length-delimited.
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(itemId);
					if (hasPrice) {
						__cachedSize += WireFormat.ComputeVarint32Size(16);
						__cachedSize += WireFormat.ComputeVarint32Size(price);
					}
					if (hasUid) {
						__cachedSize += WireFormat.ComputeVarint32Size(24);
						__cachedSize += WireFormat.ComputeVarint32Size(uid);
					}
					if (hasName) {
						__cachedSize += WireFormat.ComputeVarint32Size(34);
						__cachedSize += WireFormat.ComputeStringSize(Name);
					}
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
			// itemId is written even at zero. Only the flagged fields after it are conditional.
			WireFormat.WriteVarint32(__output, 8);
			WireFormat.WriteVarint32(__output, itemId);
			if (hasPrice) {
				WireFormat.WriteVarint32(__output, 16);
				WireFormat.WriteVarint32(__output, price);
			}
			if (hasUid) {
				WireFormat.WriteVarint32(__output, 24);
				WireFormat.WriteVarint32(__output, uid);
			}
			if (hasName) {
				WireFormat.WriteVarint32(__output, 34);
				WireFormat.WriteString(__output, Name);
			}
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// length is the byte budget left. Each case subtracts what its read consumed and marks
			// optional fields present.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out itemId_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out price_);
					hasPrice = true;
					break;
				case 3:
					length -= WireFormat.ReadVarint32(input, out uid_);
					hasUid = true;
					break;
				case 4:
					length -= WireFormat.ReadString(input, out name_);
					hasName = true;
					break;
				}
			}
		}
    }
}
