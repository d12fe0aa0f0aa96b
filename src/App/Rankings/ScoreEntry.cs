/*
 * Holds one score entry of nine integers and a string and converts it to and from a tagged varint
 * byte layout in which every field is always written. Setters clear the cached _dataSize, whether
 * they are properties or Get/Set pairs. ComputeSize fills the cache on demand, WriteTo emits tag
 * and value pairs in field order, and ReadFields reads them back by field number. ToBytes and the
 * byte[] constructor wrap WriteTo and ReadFields in in-memory streams.
 */
namespace App.Rankings
{
	public class ScoreEntry : Runtime2.MessageBase
	{
		/// <summary>
		/// Encoded length cache. 0 means stale, and the next ComputeSize call rebuilds it.
		/// </summary>
		private int _dataSize;

		private int _id;

		private string _name;

		private int _type;

		private int _score;

		private int _weight;

		private int _bonusPoints;

		private int _minScore;

		private int _maxScore;

		private int _roundIndex;

		private int _tierIndex;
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
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				_dataSize = 0;
			}
		}
		public int type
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
		public int score
		{
			get
			{
				return _score;
			}
			set
			{
				_score = value;
				_dataSize = 0;
			}
		}
		public int GetWeight()
		{
			return _weight;
		}
		public void SetWeight(int value)
		{
			_weight = value;
			_dataSize = 0;
		}
		public int GetBonusPoints()
		{
			return _bonusPoints;
		}
		public void SetBonusPoints(int value)
		{
			_bonusPoints = value;
			_dataSize = 0;
		}
		public int GetMinScore()
		{
			return _minScore;
		}
		public void SetMinScore(int value)
		{
			_minScore = value;
			_dataSize = 0;
		}
		public int GetMaxScore()
		{
			return _maxScore;
		}
		public void SetMaxScore(int value)
		{
			_maxScore = value;
			_dataSize = 0;
		}
		public int GetRoundIndex()
		{
			return _roundIndex;
		}
		public void SetRoundIndex(int value)
		{
			_roundIndex = value;
			_dataSize = 0;
		}
		public int GetTierIndex()
		{
			return _tierIndex;
		}
		public void SetTierIndex(int value)
		{
			_tierIndex = value;
			_dataSize = 0;
		}
		public ScoreEntry()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		/// <summary>
		/// Calls the initializer first, then fills fields from data. Fields absent from data stay
		/// at their defaults, 0 for the integers and null for name.
		/// </summary>
		public ScoreEntry(byte[] data)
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
				// Tag 18 is field 2 with wire type 2 (2<<3 | 2), a length-prefixed string. Its
				// value is measured with StringSize rather than VarintSize32.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(18);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(_name);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_type);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_score);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetWeight());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonusPoints());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(56);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetMinScore());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(64);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetMaxScore());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(72);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetRoundIndex());
				// Tag 80 is field 10 (10<<3). Every tag in this message is under 128, so each
				// takes one varint byte.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(80);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetTierIndex());
			}
			return _dataSize;
		}
		/// <summary>
		/// Builds the bytes directly through WriteTo and does not read the cached size.
		/// </summary>
		public byte[] ToBytes()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			WriteTo(bw);
			return ms.ToArray();
		}
		/// <summary>
		/// Writes each of the ten fields in ascending field number, zero values included, in the
		/// same order ComputeSize sums them.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 18);
			App.Net.Codec.VarintCodec.WriteString(bw, _name);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _type);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _score);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetWeight());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetBonusPoints());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetMinScore());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 64);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetMaxScore());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 72);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetRoundIndex());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 80);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetTierIndex());
		}
		/// <summary>
		/// An empty array leaves every field unchanged, and a null array throws from the
		/// MemoryStream constructor.
		/// </summary>
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			ReadFields(br, data.Length);
		}
		/// <summary>
		/// Each tag's field number is tag &gt;&gt; 3, so 18 &gt;&gt; 3 = 2 selects the name; the
		/// low three bits are not consulted. stream_len is decremented by each read's byte count,
		/// and the loop stops when it reaches 0 or below.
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
					// The name is read with ReadString to match the wire type 2 tag that WriteTo
					// emits for this field.
					case 2:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _name);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _type);
						break;
					case 4:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _score);
						break;
					case 5:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _weight);
						break;
					case 6:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _bonusPoints);
						break;
					case 7:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _minScore);
						break;
					case 8:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _maxScore);
						break;
					case 9:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _roundIndex);
						break;
					case 10:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _tierIndex);
						break;
				}
			}
		}
	}
}
