/*
 * Holds a name and three integer stats, and converts them to and from a protobuf-style tagged
 * stream. Setters zero __cachedSize so that ComputeSize recounts on its next read. WriteTo writes
 * all four fields in field order, each preceded by its tag. MergeFrom reads tag/value pairs
 * against a byte budget, writing straight into the backing fields.
 */
using Encoding;
namespace App.Characters4
{
	public class Character : App.Protocol.MessageBase
	{
		private int __cachedSize = 0;
		private string name_ = default(string);
		private int level_ = default(int);
		private int health_ = default(int);
		private int experience_ = default(int);
		public string name {
			get { return name_; }
			set { name_ = value; __cachedSize = 0; }
		}
		public int Level {
			get { return level_; }
			set { level_ = value; __cachedSize = 0; }
		}
		public int Health {
			get { return health_; }
			set { health_ = value; __cachedSize = 0; }
		}
		public int Experience {
			get { return experience_; }
			set { experience_ = value; __cachedSize = 0; }
		}
		
		public Character() { }
		
		public Character(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					// Tags 10, 16, 24 and 32 encode fields 1 to 4. Only field 1 uses wire type 2
					// (length-delimited); the other three are varints.
					__cachedSize += WireFormat.ComputeVarint32Size(10);
					__cachedSize += WireFormat.ComputeStringSize(name);
					__cachedSize += WireFormat.ComputeVarint32Size(16);
					__cachedSize += WireFormat.ComputeVarint32Size(Level);
					__cachedSize += WireFormat.ComputeVarint32Size(24);
					__cachedSize += WireFormat.ComputeVarint32Size(Health);
					__cachedSize += WireFormat.ComputeVarint32Size(32);
					__cachedSize += WireFormat.ComputeVarint32Size(Experience);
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
			// Every field is written unconditionally, which matches ComputeSize, since it also
			// counts all four.
			WireFormat.WriteVarint32(__output, 10);
			WireFormat.WriteString(__output, name);
			WireFormat.WriteVarint32(__output, 16);
			WireFormat.WriteVarint32(__output, Level);
			WireFormat.WriteVarint32(__output, 24);
			WireFormat.WriteVarint32(__output, Health);
			WireFormat.WriteVarint32(__output, 32);
			WireFormat.WriteVarint32(__output, Experience);
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			// Resetting first makes ComputeSize recount after the cases below overwrite fields
			// directly, bypassing the setters.
			__cachedSize = 0;
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// For example, tag 24 shifted right by three gives field 3, Health.
				byte fieldNumber = (byte)(tag >> 3);
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadString(input, out name_);
					break;
				case 2:
					length -= WireFormat.ReadVarint32(input, out level_);
					break;
				case 3:
					length -= WireFormat.ReadVarint32(input, out health_);
					break;
				case 4:
					length -= WireFormat.ReadVarint32(input, out experience_);
					break;
				}
			}
		}
    }
}
