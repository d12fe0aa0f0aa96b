/*
 * Encodes a battle message as a run of tag and varint pairs, with a nested report carried as a
 * length-prefixed block, and decodes it back. Every setter stores its value and zeroes cachedSize,
 * so the next CalculateSize call recounts. WriteTo emits tags 8, 18, 24, 32 and 48 in the same
 * order that CalculateSize sums them. MergeFrom(byte[]) wraps the array in a reader and passes its
 * length to the loop overload. That overload reads tag after tag until the byte budget is spent,
 * overwriting whichever field each tag names.
 */
namespace Game.Protocol.Battles {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class BattleInfo:App.Protocol.MessageBase {
		/// <summary>
		/// Zero means the size has not been computed yet. Once computed it cannot be zero, because
		/// every tag adds at least one byte.
		/// </summary>
		private int cachedSize = 0;
		private int sceneKind;
		private Game.Reports.BattleReport payload;
		private int scene;
		private int battle;
		private int rewardCount;
		public int GetSceneKind() {
			return this.sceneKind;
		}

		public void SetSceneKind(int value) {
			this.sceneKind = value;
			this.cachedSize = 0;
		}

		public Game.Reports.BattleReport GetPayload() {
			return this.payload;
		}

		public void SetPayload(Game.Reports.BattleReport value) {
			this.payload = value;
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

		public int battleId {
			get {
				return this.battle;
			}
			set {
				this.battle = value;
				this.cachedSize = 0;
			}
		}

		public int GetRewardCount() {
			return this.rewardCount;
		}

		public void SetRewardCount(int value) {
			this.rewardCount = value;
			this.cachedSize = 0;
		}

		public BattleInfo() {
			return;
		}

		public BattleInfo(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// Each tag is the field number shifted left three bits: 8, 24, 32 and 48 are fields 1, 3,
		/// 4 and 6 with low bits 0, and 18 is field 2 with low bits 2, marking a length-prefixed
		/// block. The payload must be set first, or the ComputeSize call on it throws.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSceneKind());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				// Field 2 costs its tag, then the varint of the report's size, then the report's
				// own bytes. Edits made inside the report object after this runs are not seen,
				// because only SetPayload clears the cache.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPayload().ComputeSize());
				this.cachedSize += this.GetPayload().ComputeSize();
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.sceneId);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.battleId);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRewardCount());
			}
			return this.cachedSize;
		}

		/// <summary>
		/// Does not use CalculateSize; the memory stream grows as WriteTo writes into it.
		/// </summary>
		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSceneKind());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			// The prefix is the report's own ComputeSize result, so a reader knows exactly how
			// many bytes belong to the report.
			Encoding.WireFormat.WriteVarint32(writer, this.GetPayload().ComputeSize());
			this.GetPayload().Serialize(writer);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.sceneId);
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, this.battleId);
			Encoding.WireFormat.WriteVarint32(writer, 48);
			Encoding.WireFormat.WriteVarint32(writer, this.GetRewardCount());
			return;
		}

		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// length is the remaining byte budget. Each read subtracts the count that ReadVarint32
		/// returns, and the loop stops at zero or below. An empty input never enters the loop and
		/// leaves every field unchanged.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			int payloadLength;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Dropping the three low bits turns tag 18 into field 2; the byte cast then keeps
				// only the low eight bits of the field number.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.sceneKind);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out payloadLength);
						// A fresh report replaces any earlier one, so if field 2 appears twice
						// only the last copy is kept.
						this.payload = new Game.Reports.BattleReport();
						this.payload.Deserialize(reader, payloadLength);
						// The budget drops by the declared length, not by however many bytes
						// Deserialize actually consumed.
						length -= payloadLength;
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.scene);
						break;
					case 4:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.battle);
						break;
					case 6:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.rewardCount);
						break;
				}
			}
			return;
		}
	}
}
