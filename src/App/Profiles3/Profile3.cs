/*
 * Holds a profile as one required integer plus six optional fields, and converts them to and from
 * a protobuf-style tagged stream. Each optional field has a has-flag that its setter or MergeFrom
 * sets, and ComputeSize and WriteTo include that field only when its flag is set. uid is counted
 * and written every time. MergeFrom debits a byte budget per read, and it passes any field number
 * it does not recognise to SkipField, which consumes that field's value according to the wire
 * type.
 */
using Encoding;
namespace App.Profiles3
{
	public class Profile3 : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int uid_ = default(int);
		/// <summary>
		/// Nothing in this class clears these flags. Once a field is set or merged, it stays in the
		/// output.
		/// </summary>
		private bool hasName;
		private string name_ = default(string);
		private bool hasLv;
		private int lv_ = default(int);
		private bool hasZone;
		private int zone_ = default(int);
		private bool hasRegion;
		private int region_ = default(int);
		private bool hasTime;
		private int time_ = default(int);
		private bool hasScore;
		private int score_ = default(int);
		public int uid {
			get { return uid_; }
			set { uid_ = value; __cachedSize = 0; }
		}
		public string name {
			get { return name_; }
			// Any assignment sets the flag, even of null or a default value, so the field is
			// encoded from then on.
			set { name_ = value; hasName = true; __cachedSize = 0; }
		}
		public int lv {
			get { return lv_; }
			set { lv_ = value; hasLv = true; __cachedSize = 0; }
		}
		public int Zone {
			get { return zone_; }
			set { zone_ = value; hasZone = true; __cachedSize = 0; }
		}
		public int Region {
			get { return region_; }
			set { region_ = value; hasRegion = true; __cachedSize = 0; }
		}
		public int time {
			get { return time_; }
			set { time_ = value; hasTime = true; __cachedSize = 0; }
		}
		public int score {
			get { return score_; }
			set { score_ = value; hasScore = true; __cachedSize = 0; }
		}
		
		public Profile3() { }
		
		public Profile3(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// uid adds its tag and value unconditionally. Each optional field below adds
					// both only when flagged. ComputeSize and WriteTo must test the same flags, or
					// the cached size will not match the bytes written.
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(uid);
					if (hasName) {
						__cachedSize += WireFormat.ComputeVarint32Size(18);
						__cachedSize += WireFormat.ComputeStringSize(name);
					}
					if (hasLv) {
						__cachedSize += WireFormat.ComputeVarint32Size(24);
						__cachedSize += WireFormat.ComputeVarint32Size(lv);
					}
					if (hasZone) {
						__cachedSize += WireFormat.ComputeVarint32Size(32);
						__cachedSize += WireFormat.ComputeVarint32Size(Zone);
					}
					if (hasRegion) {
						__cachedSize += WireFormat.ComputeVarint32Size(40);
						__cachedSize += WireFormat.ComputeVarint32Size(Region);
					}
					if (hasTime) {
						__cachedSize += WireFormat.ComputeVarint32Size(48);
						__cachedSize += WireFormat.ComputeVarint32Size(time);
					}
					if (hasScore) {
						// Tag 56 is field 7 as a varint. The flagged tags run 18, 24, 32, 40, 48
						// and 56 for fields 2 to 7.
						__cachedSize += WireFormat.ComputeVarint32Size(56);
						__cachedSize += WireFormat.ComputeVarint32Size(score);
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
			WireFormat.WriteVarint32(__output, 8);
			WireFormat.WriteVarint32(__output, uid);
			if (hasName) {
				WireFormat.WriteVarint32(__output, 18);
				WireFormat.WriteString(__output, name);
			}
			if (hasLv) {
				WireFormat.WriteVarint32(__output, 24);
				WireFormat.WriteVarint32(__output, lv);
			}
			if (hasZone) {
				WireFormat.WriteVarint32(__output, 32);
				WireFormat.WriteVarint32(__output, Zone);
			}
			if (hasRegion) {
				WireFormat.WriteVarint32(__output, 40);
				WireFormat.WriteVarint32(__output, Region);
			}
			if (hasTime) {
				WireFormat.WriteVarint32(__output, 48);
				WireFormat.WriteVarint32(__output, time);
			}
			if (hasScore) {
				WireFormat.WriteVarint32(__output, 56);
				WireFormat.WriteVarint32(__output, score);
			}
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// Resetting makes ComputeSize recount after the direct field writes below.
			__cachedSize = 0;
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out uid_);
					break;
				case 2:
					length -= WireFormat.ReadString(input, out name_);
					hasName = true;
					break;
				case 3:
					length -= WireFormat.ReadVarint32(input, out lv_);
					hasLv = true;
					break;
				case 4:
					length -= WireFormat.ReadVarint32(input, out zone_);
					hasZone = true;
					break;
				case 5:
					length -= WireFormat.ReadVarint32(input, out region_);
					hasRegion = true;
					break;
				case 6:
					length -= WireFormat.ReadVarint32(input, out time_);
					hasTime = true;
					break;
				case 7:
					length -= WireFormat.ReadVarint32(input, out score_);
					hasScore = true;
					break;
				default:
					// tag & 7 extracts the wire type. For example, tag 66 (field 8, type 2) routes
					// to the length-delimited skip.
					length -= SkipField(input, tag & 7);
					break;
				}
			}
		}
		
		/// <summary>
		/// Returns the number of bytes consumed, so the caller can debit its budget by that amount.
		/// </summary>
		private static int SkipField(global::System.IO.BinaryReader input, int wireType) {
			int value;
			switch (wireType) {
			case 0:
				return WireFormat.ReadVarint32(input, out value);
			case 1:
				input.ReadBytes(8);
				return 8;
			case 2:
				int n = WireFormat.ReadVarint32(input, out value);
				input.ReadBytes(value);
				// Counts the varint prefix as well as the payload. A 3-byte payload with a 1-byte
				// prefix returns 4.
				return n + value;
			case 5:
				input.ReadBytes(4);
				return 4;
			default:
				// Group and undefined wire types carry no length, so only the tag is consumed.
				return 0;
			}
		}
    }
}
