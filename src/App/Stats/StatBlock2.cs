/*
 * Holds four integer stats and converts them to and from a tagged varint byte layout. Setters
 * clear the cached _dataSize so that ComputeSize recounts it. WriteTo writes the four tag and
 * value pairs in field order. ReadFields reads pairs back in any order within a given byte budget.
 */
namespace App.Stats
{
	public class StatBlock2 : Runtime2.MessageBase
	{
		/// <summary>
		/// 0 means not computed, and every setter sets it back to 0.
		/// </summary>
		private int _dataSize;

		private int _id;

		private int _attack;

		private int _defense;

		private int _speed;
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
		public int GetAttack()
		{
			return _attack;
		}
		public void SetAttack(int value)
		{
			_attack = value;
			_dataSize = 0;
		}
		public int GetDefense()
		{
			return _defense;
		}
		public void SetDefense(int value)
		{
			_defense = value;
			_dataSize = 0;
		}
		public int GetSpeed()
		{
			return _speed;
		}
		public void SetSpeed(int value)
		{
			_speed = value;
			_dataSize = 0;
		}
		public StatBlock2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public StatBlock2(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}
		public int ComputeSize()
		{
			// Tags 8, 16, 24 and 32 are fields 1 to 4 shifted left three bits. With standard
			// varints, an attack of 200 adds a two-byte value because 200 exceeds 127.
			if (_dataSize == 0)
			{
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_id);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttack());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetDefense());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetSpeed());
			}
			return _dataSize;
		}
		/// <summary>
		/// Writes into a new MemoryStream and returns a copy of its bytes through ToArray.
		/// </summary>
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
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetAttack());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetDefense());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetSpeed());
		}
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			ReadFields(br, data.Length);
		}
		/// <summary>
		/// Each pass reads a tag and takes tag &gt;&gt; 3 as the field number (24 &gt;&gt; 3 = 3
		/// selects defense). It then subtracts the bytes read from stream_len. Fields missing from
		/// the input keep their current values.
		/// </summary>
		public void ReadFields(System.IO.BinaryReader br, int stream_len)
		{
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
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _attack);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _defense);
						break;
					case 4:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _speed);
						break;
				}
			}
		}
	}
}
