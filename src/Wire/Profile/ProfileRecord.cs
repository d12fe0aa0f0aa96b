/*
 * Holds four scalar fields, code, title, rank and Name, and converts them to and from a tagged
 * binary form. All four are always written, in that order, under keys 16, 26, 32 and 42. The
 * reader shifts these keys right by three to get field numbers 2 to 5, so no field 1 is used.
 * GetSerializedSize adds up the same pieces once and caches the total in cachedSize until a setter
 * zeroes it.
 */
namespace Wire.Profile
{
	using System.Linq;
	using System.IO;
	using Bootstrapper;
	using Encoding;

	public class ProfileRecord : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int code;

		/// <summary>
		/// Neither constructor sets it, so title stays null until SetTitle or a field 3 read
		/// assigns it; the same holds for name.
		/// </summary>
		private string title;

		private int rank;

		private string name;

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetCode()
		{
			return this.code;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetCode(int value)
		{
			this.code = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public string GetTitle()
		{
			return this.title;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetTitle(string value)
		{
			this.title = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetRank()
		{
			return this.rank;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetRank(int value)
		{
			this.rank = value;
			this.cachedSize = 0;
		}

		public string Name
		{
			get{ return this.name; }
			set{
				this.name = value;
				this.cachedSize = 0;
			}
		}


		/// <summary>
		/// Only runs Bootstrap3.EnsureInitialized, so every field keeps its default value.
		/// </summary>
		public ProfileRecord()
		{
			Bootstrap3.EnsureInitialized();
		}

		public ProfileRecord(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(16);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetCode());
				this.cachedSize += WireFormat.ComputeVarint32Size(26);
				// Title and Name are counted with ComputeStringSize rather than as a plain varint,
				// matching WriteString in Serialize.
				this.cachedSize += WireFormat.ComputeStringSize(this.GetTitle());
				this.cachedSize += WireFormat.ComputeVarint32Size(32);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRank());
				this.cachedSize += WireFormat.ComputeVarint32Size(42);
				this.cachedSize += WireFormat.ComputeStringSize(this.Name);
			}

			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream __stream0 = new System.IO.MemoryStream();
			System.IO.BinaryWriter __bw0 = new System.IO.BinaryWriter(__stream0);
			this.Serialize(__bw0);
			return __stream0.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter writer)
		{
			WireFormat.WriteVarint32(writer, 16);
			WireFormat.WriteVarint32(writer, this.GetCode());
			WireFormat.WriteVarint32(writer, 26);
			WireFormat.WriteString(writer, this.GetTitle());
			WireFormat.WriteVarint32(writer, 32);
			WireFormat.WriteVarint32(writer, this.GetRank());
			WireFormat.WriteVarint32(writer, 42);
			WireFormat.WriteString(writer, this.Name);
		}

		public void MergeFrom(byte[] data)
		{
			System.IO.BinaryReader __br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			this.MergeFrom(__br, data.Length);
		}

		public void MergeFrom(System.IO.BinaryReader reader, int remaining)
		{
			while (remaining > 0) {
				int __x;
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				// For example, key 32 >> 3 = 4 selects the rank case.
				byte __t = (byte)(__x >> 3);

				switch (__t) {
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out this.code);
						break;
					case 3: // ID 3
						// ReadString returns the bytes it consumed, so remaining shrinks by the
						// whole string entry.
						remaining -= WireFormat.ReadString(reader, out this.title);
						break;
					case 4: // ID 4
						remaining -= WireFormat.ReadVarint32(reader, out this.rank);
						break;
					case 5: // ID 5
						// A later occurrence of a field replaces the earlier value.
						remaining -= WireFormat.ReadString(reader, out this.name);
						break;
				}
			}
		}
	}
}
