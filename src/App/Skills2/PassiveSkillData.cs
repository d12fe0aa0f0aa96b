/*
 * Holds a passive skill entry of four integers and two enums and converts it to and from a tagged
 * varint byte layout. Setters clear the cached _dataSize, and ComputeSize sums one-byte tags and
 * value sizes on demand. WriteTo writes the six pairs in field order, with the enums as integers.
 * ReadFields decodes pairs by field number and casts integers back to the enum types.
 */
namespace App.Skills2
{
	public class PassiveSkillData : Runtime2.MessageBase
	{
		/// <summary>
		/// 0 means the size must be recounted; every setter, including the property setters, resets
		/// it.
		/// </summary>
		private int _dataSize;

		private int _id;

		private int _lv;

		private int _minValue;

		private int _maxValue;

		/// <summary>
		/// Both enum fields are stored typed but carried on the wire as their integer values.
		/// </summary>
		private GameDefinitions.GameConstants2.PassiveSkillRange _range;

		private GameDefinitions.GameConstants2.AttrType _type;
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
		public int lv
		{
			get
			{
				return _lv;
			}
			set
			{
				_lv = value;
				_dataSize = 0;
			}
		}
		public int GetMinValue()
		{
			return _minValue;
		}
		public void SetMinValue(int value)
		{
			_minValue = value;
			_dataSize = 0;
		}
		public int GetMaxValue()
		{
			return _maxValue;
		}
		public void SetMaxValue(int value)
		{
			_maxValue = value;
			_dataSize = 0;
		}
		public GameDefinitions.GameConstants2.PassiveSkillRange GetRange()
		{
			return _range;
		}
		public void SetRange(GameDefinitions.GameConstants2.PassiveSkillRange value)
		{
			_range = value;
			_dataSize = 0;
		}
		/// <summary>
		/// Exposed as a property named type, which ComputeSize and WriteTo read through this
		/// getter.
		/// </summary>
		public GameDefinitions.GameConstants2.AttrType type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
				_dataSize = 0;
			}
		}
		public PassiveSkillData()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		/// <summary>
		/// Initializes before decoding. Fields absent from data keep their zero defaults.
		/// </summary>
		public PassiveSkillData(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}
		public int ComputeSize()
		{
			if (_dataSize == 0)
			{
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_id);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_lv);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetMinValue());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetMaxValue());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				// Tags 40 and 48 are fields 5 and 6 with wire type 0 (5<<3 = 40), so each enum is
				// sized as a plain integer.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetRange());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32((int)type);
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
		/// Always writes all six fields in ascending order, so a zero range or type still appears
		/// on the wire.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _lv);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetMinValue());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetMaxValue());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, (int)GetRange());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, (int)type);
		}
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			ReadFields(br, data.Length);
		}
		public void ReadFields(System.IO.BinaryReader br, int stream_len)
		{
			// Runs until the decremented stream_len reaches 0 or below. Fields may come in any
			// order, and the last occurrence of a field wins.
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
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _lv);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _minValue);
						break;
					case 4:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _maxValue);
						break;
					// Reads into a temporary int because the out argument cannot be the enum
					// field. The cast accepts any integer, including one with no named member.
					case 5:
						int tmp_range;
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out tmp_range);
						_range = (GameDefinitions.GameConstants2.PassiveSkillRange)tmp_range;
						break;
					case 6:
						int tmp_type;
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out tmp_type);
						_type = (GameDefinitions.GameConstants2.AttrType)tmp_type;
						break;
				}
			}
		}
	}
}
