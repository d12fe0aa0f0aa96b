/*
 * Holds four integers for one battle record and converts them to and from a tagged varint byte
 * layout. Each setter clears the cached _dataSize so that ComputeSize counts again. WriteTo and
 * ReadFields must keep the same tag-to-field mapping. ToBytes and the byte[] constructor wrap them
 * in in-memory streams.
 */
namespace App.Battles
{
	public class BattleRecord : Runtime2.MessageBase
	{
		/// <summary>
		/// Cached encoded length. 0 means not yet computed, and every setter puts it back to 0.
		/// </summary>
		private int _dataSize;

		private int _id;
		public int id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				_dataSize = 0;
			}
		}

		private int _ownerId;
		public int GetOwnerId()
		{
			return _ownerId;
		}
		public void SetOwnerId(int value)
		{
			_ownerId = value;
			_dataSize = 0;
		}

		private int _battleId;
		public int battleId
		{
			get
			{
				return _battleId;
			}
			set
			{
				_battleId = value;
				_dataSize = 0;
			}
		}

		private int _round;
		public int GetRound()
		{
			return _round;
		}
		public void SetRound(int value)
		{
			_round = value;
			_dataSize = 0;
		}
		public BattleRecord()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public BattleRecord(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}
		public int ComputeSize()
		{
			// Each tag is the field number shifted left three bits, with low bits 0 for a varint,
			// so field 2 gives 2<<3 = 16. With standard varints, id 5, owner 1, battle 2 and round
			// 3 give four one-byte tags plus four one-byte values, 8 bytes in all.
			if (_dataSize == 0)
			{
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_id);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetOwnerId());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_battleId);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetRound());
			}
			return _dataSize;
		}
		public byte[] ToBytes()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			WriteTo(bw);
			return ms.ToArray();
		}
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetOwnerId());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _battleId);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetRound());
		}
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			ReadFields(br, data.Length);
		}
		public void ReadFields(System.IO.BinaryReader br, int stream_len)
		{
			// Fields may arrive in any order, and a repeated field overwrites the earlier value. A
			// field absent from the input keeps its current value. The loop ends once the consumed
			// byte counts use up stream_len.
			while (stream_len > 0)
			{
				int tag;
				stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
					case 1:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _id);
						break;
					case 2:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _ownerId);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _battleId);
						break;
					case 4:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _round);
						break;
				}
			}
		}
	}
}
