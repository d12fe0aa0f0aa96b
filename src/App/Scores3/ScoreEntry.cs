/*
 * Holds a score record as an always-present code plus four optional fields, and converts them to
 * and from a protobuf-style tagged stream. Setting Text, Mode, score or time also sets that
 * field's has-flag. ComputeSize and WriteTo include an optional field only when its flag is set,
 * so the two must test the same flags in the same way. MergeFrom reads tag/value pairs until its
 * byte budget is used up, setting flags for the optional fields it meets. ComputeSize caches its
 * total until a setter zeros it.
 */
using Encoding;
namespace App.Scores3
{
	public class ScoreEntry : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private int code_ = default(int);
		/// <summary>
		/// No code here clears these flags, so an optional field stays in the output once it has
		/// been set or merged.
		/// </summary>
		private bool hasText;
		private string text_ = default(string);
		private bool hasMode;
		private int mode_ = default(int);
		private bool hasScore;
		private int score_ = default(int);
		private bool hasTime;
		private int time_ = default(int);
		public int Code {
			get { return code_; }
			set { code_ = value; __cachedSize = 0; }
		}
		public string Text {
			get { return text_; }
			// Assigning any value, even null, marks Text present.
			set { text_ = value; hasText = true; __cachedSize = 0; }
		}
		public int Mode {
			get { return mode_; }
			set { mode_ = value; hasMode = true; __cachedSize = 0; }
		}
		public int score {
			get { return score_; }
			set { score_ = value; hasScore = true; __cachedSize = 0; }
		}
		public int time {
			get { return time_; }
			set { time_ = value; hasTime = true; __cachedSize = 0; }
		}
		
		public ScoreEntry() { }
		
		public ScoreEntry(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Code is counted unconditionally under tag 8 (field 1, varint).
					__cachedSize += WireFormat.ComputeVarint32Size(8);
					__cachedSize += WireFormat.ComputeVarint32Size(Code);
					if (hasText) {
						// Tag 18 is field 2, length-delimited. The later optional tags 24, 32 and
						// 40 are fields 3 to 5 as varints.
						__cachedSize += WireFormat.ComputeVarint32Size(18);
						__cachedSize += WireFormat.ComputeStringSize(Text);
					}
					if (hasMode) {
						__cachedSize += WireFormat.ComputeVarint32Size(24);
						__cachedSize += WireFormat.ComputeVarint32Size(Mode);
					}
					if (hasScore) {
						__cachedSize += WireFormat.ComputeVarint32Size(32);
						__cachedSize += WireFormat.ComputeVarint32Size(score);
					}
					if (hasTime) {
						__cachedSize += WireFormat.ComputeVarint32Size(40);
						__cachedSize += WireFormat.ComputeVarint32Size(time);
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
			// Code is written first and always, even when it is zero. The optional fields follow
			// in field-number order.
			WireFormat.WriteVarint32(__output, 8);
			WireFormat.WriteVarint32(__output, Code);
			if (hasText) {
				WireFormat.WriteVarint32(__output, 18);
				WireFormat.WriteString(__output, Text);
			}
			if (hasMode) {
				WireFormat.WriteVarint32(__output, 24);
				WireFormat.WriteVarint32(__output, Mode);
			}
			if (hasScore) {
				WireFormat.WriteVarint32(__output, 32);
				WireFormat.WriteVarint32(__output, score);
			}
			if (hasTime) {
				WireFormat.WriteVarint32(__output, 40);
				WireFormat.WriteVarint32(__output, time);
			}
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// length is the remaining byte budget, and each case subtracts the bytes its read
			// consumed.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 40 shifted right by three gives field 5, time.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadVarint32(input, out code_);
					break;
				case 2:
					length -= WireFormat.ReadString(input, out text_);
					hasText = true;
					break;
				case 3:
					length -= WireFormat.ReadVarint32(input, out mode_);
					hasMode = true;
					break;
				case 4:
					length -= WireFormat.ReadVarint32(input, out score_);
					hasScore = true;
					break;
				case 5:
					length -= WireFormat.ReadVarint32(input, out time_);
					hasTime = true;
					break;
				}
			}
		}
    }
}
