/*
 * Holds mode, scene and level as varint fields 1 to 3, with tags 8, 16 and 24, and writes and
 * reads them as tag and value pairs. Each setter, including the sceneId property, zeroes
 * cachedSize so that CalculateSize sums the sizes afresh. WriteTo emits the fields in field order,
 * zeros included. MergeFrom overwrites only the fields whose tags it meets.
 */
namespace Game.Protocol.Scenes {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class SceneStatus:App.Protocol.MessageBase {
		/// <summary>
		/// Cached encoded length; zero forces CalculateSize to recompute.
		/// </summary>
		private int cachedSize = 0;
		private int mode;
		private int scene;
		private int level;
		public int GetMode() {
			return this.mode;
		}

		public void SetMode(int value) {
			this.mode = value;
			this.cachedSize = 0;
		}

		public int sceneId {
			get {
				return this.scene;
			}
			set {
				this.scene = value;
				this.cachedSize = 0;
			}
		}

		public int GetLevel() {
			return this.level;
		}

		public void SetLevel(int value) {
			this.level = value;
			this.cachedSize = 0;
		}

		public SceneStatus() {
			return;
		}

		public SceneStatus(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, mode 1, sceneId 5000 and level 30 cost 1 + 1 + 1 + 2 + 1 + 1
		/// = 7 bytes.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMode());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.sceneId);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());
			}
			return this.cachedSize;
		}

		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		/// <summary>
		/// Must stay in step with CalculateSize: the same three tags in the same order.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetMode());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.sceneId);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetLevel());
			return;
		}

		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Stops once length falls to zero or below, after subtracting every byte count that
		/// ReadVarint32 reports.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Removes the three wire-type bits, so tag 16 selects field 2, the scene.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.mode);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.scene);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
						break;
				}
			}
			return;
		}
	}
}
