/*
 * Encodes a ranking row of nine fields as tag-prefixed values: fields 1 to 8 are always written,
 * and field 9 only when a presence flag is set. The value setter and MergeFrom both raise that
 * flag. GetSerializedSize and Serialize check it at the same point, so the cached size and the
 * bytes written agree on whether field 9 appears. The other setters only clear the cached size,
 * and MergeFrom routes each tag by tag >> 3, reading a string for field 3 and varints elsewhere.
 */
namespace Protocol.Ranking
{
	public class RankEntry : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length; a setter writing 0 forces GetSerializedSize to re-sum.
		/// </summary>
		private int __pbn__size;
		private int _rank;
		private int _uid;
		private string _nickname;
		private int _tier;
		private int _group;
		private int _lv;
		private int _score;
		private int _wins;
		/// <summary>
		/// Presence flag for field 9. Once it is set, either by the value setter or by parsing
		/// field 9, the field is sized and written; nothing in this class sets it back to false.
		/// </summary>
		private bool __native_field__value;
		private int _value;

		#endregion

		// Properties
		public  int rank
		{
			get
			{
				return _rank;
			}
			set
			{
				this._rank = value;
				this.__pbn__size = 0;
			}
		}
		public  int uid
		{
			get
			{
				return _uid;
			}
			set
			{
				this._uid = value;
				this.__pbn__size = 0;
			}
		}
		public  string GetNickname()
		{
			return _nickname;
		}
		public  void SetNickname(string value)
		{
			this._nickname = value;
			this.__pbn__size = 0;
		}
		public  int GetTier()
		{
			return _tier;
		}
		public  void SetTier(int value)
		{
			this._tier = value;
			this.__pbn__size = 0;
		}
		public  int GetGroup()
		{
			return _group;
		}
		public  void SetGroup(int value)
		{
			this._group = value;
			this.__pbn__size = 0;
		}
		public  int lv
		{
			get
			{
				return _lv;
			}
			set
			{
				this._lv = value;
				this.__pbn__size = 0;
			}
		}
		public  int score
		{
			get
			{
				return _score;
			}
			set
			{
				this._score = value;
				this.__pbn__size = 0;
			}
		}
		public  int GetWins()
		{
			return _wins;
		}
		public  void SetWins(int value)
		{
			this._wins = value;
			this.__pbn__size = 0;
		}
		public  int value
		{
			get
			{
				return _value;
			}
			set
			{
				this._value = value;
				// The flag is set even when the value is 0, so an explicit 0 is still written as
				// field 9.
				this.__native_field__value = true;
				this.__pbn__size = 0;
			}
		}
		public RankEntry()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public RankEntry(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( rank );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( uid );
				// 26 = 3 << 3 | 2 tags the nickname as a length-prefixed string; each varint field
				// uses 8 times its field number.
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 26 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( GetNickname() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetTier() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 40 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetGroup() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 48 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( lv );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 56 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( score );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 64 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetWins() );
				// This is checked at the same point as in Serialize, so a message with the flag
				// clear counts two terms fewer.
				if(this.__native_field__value)
				{
					this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 72 );
					this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( value );
				}
			}
			return this.__pbn__size;
		}
		public byte[] Serialize()
		{
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(output);
			this.Serialize(bw);
			return output.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, rank );
			Encoding.WireFormat.WriteVarint32( bw, 16 );
			Encoding.WireFormat.WriteVarint32(bw, uid );
			Encoding.WireFormat.WriteVarint32( bw, 26 );
			Encoding.WireFormat.WriteString(bw, GetNickname() );
			Encoding.WireFormat.WriteVarint32( bw, 32 );
			Encoding.WireFormat.WriteVarint32(bw, GetTier() );
			Encoding.WireFormat.WriteVarint32( bw, 40 );
			Encoding.WireFormat.WriteVarint32(bw, GetGroup() );
			Encoding.WireFormat.WriteVarint32( bw, 48 );
			Encoding.WireFormat.WriteVarint32(bw, lv );
			Encoding.WireFormat.WriteVarint32( bw, 56 );
			Encoding.WireFormat.WriteVarint32(bw, score );
			Encoding.WireFormat.WriteVarint32( bw, 64 );
			Encoding.WireFormat.WriteVarint32(bw, GetWins() );
			// Without the flag the output ends after field 8, and MergeFrom on a receiving
			// instance leaves that instance's _value and flag as they were.
			if(this.__native_field__value)
			{
				Encoding.WireFormat.WriteVarint32( bw, 72 );
				Encoding.WireFormat.WriteVarint32(bw, value );
			}
		}
		public void MergeFrom(byte[] buffer)
		{
			// The full buffer length is the budget, so all of its bytes are parsed into this one
			// instance.
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				// The tag's bytes are subtracted first; the chosen case then subtracts the bytes
				// of the value it read.
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _rank);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _uid);
						break;
					case 3:
						readSize -= Encoding.WireFormat.ReadString( reader, out _nickname);
						break;
					case 4:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _tier);
						break;
					case 5:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _group);
						break;
					case 6:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _lv);
						break;
					case 7:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _score);
						break;
					case 8:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _wins);
						break;
					// 72 >> 3 = 9; parsing this field also sets the flag, so serializing the
					// instance again writes field 9 back out.
					case 9:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _value);
						this.__native_field__value=true;
						break;
				}
			}
		}
	}
}
