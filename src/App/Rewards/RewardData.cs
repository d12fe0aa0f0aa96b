/*
 * Holds six integer reward fields and converts them to and from a tagged varint byte layout.
 * Setters reset the cached _dataSize, and ComputeSize adds up tag and value sizes whenever the
 * cache is 0. WriteTo writes the six tag and value pairs in field order. ReadFields reads such
 * pairs back in any order until its byte budget runs out.
 */
namespace App.Rewards
{
	public class RewardData : Runtime2.MessageBase
	{
		/// <summary>
		/// Zero marks the size as unknown, and any setter forces a recount.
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

		private int _exp;
		public int exp
		{
			get
			{
				return _exp;
			}
			set
			{
				_exp = value;
				_dataSize = 0;
			}
		}

		private int _potential;
		public int potential
		{
			get
			{
				return _potential;
			}
			set
			{
				_potential = value;
				_dataSize = 0;
			}
		}

		private int _money;
		public int money
		{
			get
			{
				return _money;
			}
			set
			{
				_money = value;
				_dataSize = 0;
			}
		}

		private int _itemId;
		/// <summary>
		/// Item id uses a Get/Set pair rather than a property, but it resets the cache the same
		/// way.
		/// </summary>
		public int GetItemId()
		{
			return _itemId;
		}
		public void SetItemId(int value)
		{
			_itemId = value;
			_dataSize = 0;
		}

		private int _rmb;
		public int rmb
		{
			get
			{
				return _rmb;
			}
			set
			{
				_rmb = value;
				_dataSize = 0;
			}
		}
		public RewardData()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public RewardData(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}
		public int ComputeSize()
		{
			// Tags 8 to 48 are fields 1 to 6 shifted left three bits with wire type 0. All of them
			// are below 128, so each takes one varint byte.
			if (_dataSize == 0)
			{
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_id);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_exp);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_potential);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_money);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetItemId());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_rmb);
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
		/// <summary>
		/// Always writes all six fields, so a zero money or rmb still takes a tag byte and a value
		/// byte.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _exp);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _potential);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _money);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetItemId());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _rmb);
		}
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			// Uses the whole array length as the budget, so data must hold exactly one encoded
			// message.
			ReadFields(br, data.Length);
		}
		/// <summary>
		/// stream_len is the number of bytes this message may consume from br, and each read
		/// subtracts what it consumed. A field that is not present leaves its earlier value in
		/// place.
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
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _exp);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _potential);
						break;
					case 4:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _money);
						break;
					case 5:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _itemId);
						break;
					case 6:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _rmb);
						break;
				}
			}
		}
	}
}
