/*
 * Encodes a terrain kind as varint field 1 and a nested SceneInfo as length-prefixed field 2, both
 * written every time. Each setter clears cachedSize, and ComputeSize rebuilds it from the same two
 * fields Serialize emits. Deserialize reads tags against a byte budget and rebuilds the scene
 * through SceneInfo.MergeFrom.
 */
namespace Protocol.Terrain
{
	public class TerrainInfo : App.Protocol.MessageBase
	{
		private int cachedSize;

		/// <summary>
		/// Field 1, sent even when zero.
		/// </summary>
		private int terrainKind;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetTerrainKind()
		{
			return this.terrainKind;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTerrainKind(int value)
		{
			this.terrainKind = value;
			this.cachedSize = 0;
		}

		/// <summary>
		/// Must be non-null before ComputeSize or Serialize, both of which call its ComputeSize
		/// directly.
		/// </summary>
		private Game.Scene.SceneInfo mapCell;

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Scene.SceneInfo GetMapCell()
		{
			return this.mapCell;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetMapCell(Game.Scene.SceneInfo value)
		{
			this.mapCell = value;
			this.cachedSize = 0;
		}

		public TerrainInfo()
		{
		}

		public TerrainInfo(byte[] data)
		{
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				// Tag 8 and the kind come first, then tag 18, the scene length and the scene
				// bytes. For kind 2 and a 9-byte scene this gives 1+1+1+1+9 = 13.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTerrainKind());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMapCell().ComputeSize());
				this.cachedSize += this.GetMapCell().ComputeSize();
			}
			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter stream = new System.IO.BinaryWriter(memoryStream);
			this.Serialize(stream);
			return memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter stream)
		{
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.GetTerrainKind());
			Encoding.WireFormat.WriteVarint32(stream, 18);
			// The length prefix uses the scene's ComputeSize, which must match what its Serialize
			// writes.
			Encoding.WireFormat.WriteVarint32(stream, this.GetMapCell().ComputeSize());
			this.GetMapCell().Serialize(stream);
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			// count is the remaining byte budget, and each read subtracts what it consumed.
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.terrainKind);
					break;
				}
				case 2:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					// Each field 2 gets a fresh SceneInfo that replaces the earlier one, and
					// MergeFrom is given exactly the prefixed length.
					this.mapCell = new Game.Scene.SceneInfo();
					this.mapCell.MergeFrom(parser, length);
					count -= length;
					break;
				}
				}
			}
		}
	}
}
