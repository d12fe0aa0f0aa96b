/*
 * Holds twenty scene fields (integers, strings and one enum) and converts them to and from a
 * tagged varint byte layout. Setters clear the cached _dataSize, and ComputeSize rebuilds it by
 * summing tag sizes and value sizes. WriteTo writes every field as a tag followed by its value, in
 * field order 1 to 20, and ReadFields maps each tag back to its field. ComputeSize, WriteTo and
 * ReadFields share one field-to-tag table and must change together, or sizes and decoding stop
 * matching the written bytes.
 */
namespace App.Scenes
{
	public class SceneEntry : Runtime2.MessageBase
	{
		/// <summary>
		/// Cached encoded length shared by ComputeSize and every setter. 0 means it must be
		/// recomputed.
		/// </summary>
		private int _dataSize;

		private int _id;

		private string _sceneId;

		private int _sortOrder;

		/// <summary>
		/// Stored as an enum but carried on the wire as its integer value.
		/// </summary>
		private GameDefinitions.GameConstants2.InstanceType _instanceType;

		private int _unlockLevel;

		private int _costAmount;

		private string _name;

		private string _titleText;

		private string _descriptionText;

		private string _hintText;

		private int _rankOrder;

		private int _requiredStars;

		private string _flavorText;

		private string _extraText;

		/// <summary>
		/// Coordinates are stored as signed ints and encoded as varints like every other integer.
		/// </summary>
		private int _x;

		private int _y;

		private string _bgIcon;

		private int _openCount;

		private int _clearCount;

		private int _bonusScore;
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
		public string sceneId
		{
			get
			{
				return _sceneId;
			}
			set
			{
				_sceneId = value;
				_dataSize = 0;
			}
		}
		public int GetSortOrder()
		{
			return _sortOrder;
		}
		public void SetSortOrder(int value)
		{
			_sortOrder = value;
			_dataSize = 0;
		}
		public GameDefinitions.GameConstants2.InstanceType GetInstanceType()
		{
			return _instanceType;
		}
		/// <summary>
		/// Any enum value is accepted, including ones without a named member, because ComputeSize
		/// and WriteTo just cast it to its integer.
		/// </summary>
		public void SetInstanceType(GameDefinitions.GameConstants2.InstanceType value)
		{
			_instanceType = value;
			_dataSize = 0;
		}
		public int GetUnlockLevel()
		{
			return _unlockLevel;
		}
		public void SetUnlockLevel(int value)
		{
			_unlockLevel = value;
			_dataSize = 0;
		}
		public int GetCostAmount()
		{
			return _costAmount;
		}
		public void SetCostAmount(int value)
		{
			_costAmount = value;
			_dataSize = 0;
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
		/// <summary>
		/// Text fields after name use Get/Set pairs, and each setter clears the cached size just as
		/// the properties do.
		/// </summary>
		public string GetTitleText()
		{
			return _titleText;
		}
		public void SetTitleText(string value)
		{
			_titleText = value;
			_dataSize = 0;
		}
		public string GetDescriptionText()
		{
			return _descriptionText;
		}
		public void SetDescriptionText(string value)
		{
			_descriptionText = value;
			_dataSize = 0;
		}
		public string GetHintText()
		{
			return _hintText;
		}
		public void SetHintText(string value)
		{
			_hintText = value;
			_dataSize = 0;
		}
		public int GetRankOrder()
		{
			return _rankOrder;
		}
		public void SetRankOrder(int value)
		{
			_rankOrder = value;
			_dataSize = 0;
		}
		public int GetRequiredStars()
		{
			return _requiredStars;
		}
		public void SetRequiredStars(int value)
		{
			_requiredStars = value;
			_dataSize = 0;
		}
		public string GetFlavorText()
		{
			return _flavorText;
		}
		public void SetFlavorText(string value)
		{
			_flavorText = value;
			_dataSize = 0;
		}
		public string GetExtraText()
		{
			return _extraText;
		}
		public void SetExtraText(string value)
		{
			_extraText = value;
			_dataSize = 0;
		}
		public int x
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
				_dataSize = 0;
			}
		}
		public int y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				_dataSize = 0;
			}
		}
		public string bgIcon
		{
			get
			{
				return _bgIcon;
			}
			set
			{
				_bgIcon = value;
				_dataSize = 0;
			}
		}
		public int GetOpenCount()
		{
			return _openCount;
		}
		public void SetOpenCount(int value)
		{
			_openCount = value;
			_dataSize = 0;
		}
		public int GetClearCount()
		{
			return _clearCount;
		}
		public void SetClearCount(int value)
		{
			_clearCount = value;
			_dataSize = 0;
		}
		public int GetBonusScore()
		{
			return _bonusScore;
		}
		public void SetBonusScore(int value)
		{
			_bonusScore = value;
			_dataSize = 0;
		}
		public SceneEntry()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		/// <summary>
		/// Initializes first, then decodes data. String fields absent from data stay null and
		/// numeric ones stay 0.
		/// </summary>
		public SceneEntry(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}
		public int ComputeSize()
		{
			// Recounted only while the cache is 0, so a size stays valid until a setter runs.
			if (_dataSize == 0)
			{
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_id);
				// Tag 18 = 2<<3 | 2. Wire type 2 marks a length-prefixed string, while numeric
				// fields use wire type 0, which gives tags that are multiples of 8.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(18);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(_sceneId);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetSortOrder());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				// The enum is cast to int so it is sized and written like any integer field.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetInstanceType());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetUnlockLevel());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetCostAmount());
				// Tags 58, 66, 74 and 82 are fields 7 to 10 with wire type 2 (7<<3 | 2 = 58), one
				// for each text field.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(58);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(_name);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(66);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(GetTitleText());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(74);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(GetDescriptionText());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(82);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(GetHintText());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(88);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetRankOrder());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(96);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredStars());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(106);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(GetFlavorText());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(114);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(GetExtraText());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(120);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_x);
				// From field 16 on, tags reach 128 or more: 128 = 16<<3 and 138 = 17<<3 | 2. With
				// standard varints, each of these tags takes two bytes instead of one.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(128);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(_y);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(138);
				_dataSize += App.Net.Codec.VarintCodec.StringSize(_bgIcon);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(144);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetOpenCount());
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(152);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetClearCount());
				// Field 20's tag is 160 = 20<<3. It is the last and largest tag, and ReadFields
				// turns it back into 20 with tag >> 3.
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(160);
				_dataSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonusScore());
			}
			return _dataSize;
		}
		/// <summary>
		/// Encodes through WriteTo into a fresh MemoryStream and returns a copy of its contents.
		/// The cached size is not used.
		/// </summary>
		public byte[] ToBytes()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			WriteTo(bw);
			return ms.ToArray();
		}
		/// <summary>
		/// Writes every field, zero or not, in the same order ComputeSize measures them, with each
		/// string preceded by its tag.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 18);
			App.Net.Codec.VarintCodec.WriteString(bw, _sceneId);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetSortOrder());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, (int)GetInstanceType());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetUnlockLevel());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetCostAmount());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 58);
			App.Net.Codec.VarintCodec.WriteString(bw, _name);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 66);
			App.Net.Codec.VarintCodec.WriteString(bw, GetTitleText());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 74);
			App.Net.Codec.VarintCodec.WriteString(bw, GetDescriptionText());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 82);
			App.Net.Codec.VarintCodec.WriteString(bw, GetHintText());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 88);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetRankOrder());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 96);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetRequiredStars());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 106);
			App.Net.Codec.VarintCodec.WriteString(bw, GetFlavorText());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 114);
			App.Net.Codec.VarintCodec.WriteString(bw, GetExtraText());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 120);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _x);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 128);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, _y);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 138);
			App.Net.Codec.VarintCodec.WriteString(bw, _bgIcon);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 144);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetOpenCount());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 152);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetClearCount());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 160);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, GetBonusScore());
		}
		/// <summary>
		/// The full array length becomes the read budget for ReadFields.
		/// </summary>
		public void Deserialize(byte[] data)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			ReadFields(br, data.Length);
		}
		/// <summary>
		/// Decodes tag and value pairs until stream_len bytes are consumed. Pairs may come in any
		/// order, and a later pair for the same field overwrites an earlier one.
		/// </summary>
		public void ReadFields(System.IO.BinaryReader br, int stream_len)
		{
			while (stream_len > 0)
			{
				int tag;
				stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out tag);
				// The field number is the tag without its low three bits, so 138 gives 17
				// (bgIcon). The byte cast keeps field numbers up to 255 intact, which covers 1 to
				// 20.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
					case 1:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _id);
						break;
					case 2:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _sceneId);
						break;
					case 3:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _sortOrder);
						break;
					// The enum travels as a plain varint, is read into a temporary int and is then
					// cast. The cast accepts any integer, so a number with no named member is kept
					// as is.
					case 4:
						int tmp_instanceType;
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out tmp_instanceType);
						_instanceType = (GameDefinitions.GameConstants2.InstanceType)tmp_instanceType;
						break;
					case 5:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _unlockLevel);
						break;
					case 6:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _costAmount);
						break;
					// Fields 7 to 10 are the consecutive text fields, read with ReadString to
					// match their wire type 2 tags.
					case 7:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _name);
						break;
					case 8:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _titleText);
						break;
					case 9:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _descriptionText);
						break;
					case 10:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _hintText);
						break;
					case 11:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _rankOrder);
						break;
					case 12:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _requiredStars);
						break;
					case 13:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _flavorText);
						break;
					case 14:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _extraText);
						break;
					// x and y are plain varint coordinates whose tags (120 and 128) sit on either
					// side of the one-byte limit.
					case 15:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _x);
						break;
					case 16:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _y);
						break;
					// bgIcon is field 17, the only string whose tag (138) needs two varint bytes.
					case 17:
						stream_len -= App.Net.Codec.VarintCodec.ReadString(br, out _bgIcon);
						break;
					case 18:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _openCount);
						break;
					case 19:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _clearCount);
						break;
					// Field 20 (tag 160) reads the bonus score, the last field WriteTo emits.
					case 20:
						stream_len -= App.Net.Codec.VarintCodec.ReadVarint32(br, out _bonusScore);
						break;
				}
			}
		}
	}
}
