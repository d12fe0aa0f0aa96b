/*
 * Encodes a player profile of seven fields, a uid, a name and five further integers, as
 * tag-prefixed values and decodes them back. Every setter, property or Set method alike, clears
 * the cached size, so the next GetSerializedSize call re-sums the fields in the order Serialize
 * writes them. MergeFrom reads tags until its byte budget runs out and routes each one by tag >> 3
 * to the matching field, reading a string for field 2 and a varint otherwise.
 */
namespace Protocol.Profile
{
	public class PlayerProfile2 : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length; any nonzero value is returned as is until a setter writes 0.
		/// </summary>
		private int __pbn__size;
		private int _uid;
		private string _name;
		private int _vipLevel;
		private int _lv;
		private int _gold;
		private int _gems;
		private int _honor;

		#endregion

		// Properties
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
		public  string name
		{
			get
			{
				return _name;
			}
			set
			{
				this._name = value;
				this.__pbn__size = 0;
			}
		}
		public  int GetVipLevel()
		{
			return _vipLevel;
		}
		public  void SetVipLevel(int value)
		{
			this._vipLevel = value;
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
		public  int GetGold()
		{
			return _gold;
		}
		public  void SetGold(int value)
		{
			this._gold = value;
			this.__pbn__size = 0;
		}
		public  int GetGems()
		{
			return _gems;
		}
		public  void SetGems(int value)
		{
			this._gems = value;
			this.__pbn__size = 0;
		}
		public  int GetHonor()
		{
			return _honor;
		}
		public  void SetHonor(int value)
		{
			this._honor = value;
			this.__pbn__size = 0;
		}
		public PlayerProfile2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public PlayerProfile2(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			// The sum covers seven tag terms and seven value terms; tag sizes use the same varint
			// sizer as the values because each tag is itself written as a varint.
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( uid );
				// 18 = 2 << 3 | 2 marks field 2 as a length-prefixed string; each integer field n
				// has tag 8n, for example 56 for field 7.
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 18 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( name );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetVipLevel() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( lv );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 40 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetGold() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 48 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetGems() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 56 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetHonor() );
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

		/// <summary>
		/// Writes all seven fields in ascending field number whatever their values, mirroring the
		/// sums in GetSerializedSize.
		/// </summary>
		public void Serialize(System.IO.BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, uid );
			Encoding.WireFormat.WriteVarint32( bw, 18 );
			Encoding.WireFormat.WriteString(bw, name );
			Encoding.WireFormat.WriteVarint32( bw, 24 );
			Encoding.WireFormat.WriteVarint32(bw, GetVipLevel() );
			Encoding.WireFormat.WriteVarint32( bw, 32 );
			Encoding.WireFormat.WriteVarint32(bw, lv );
			Encoding.WireFormat.WriteVarint32( bw, 40 );
			Encoding.WireFormat.WriteVarint32(bw, GetGold() );
			Encoding.WireFormat.WriteVarint32( bw, 48 );
			Encoding.WireFormat.WriteVarint32(bw, GetGems() );
			Encoding.WireFormat.WriteVarint32( bw, 56 );
			Encoding.WireFormat.WriteVarint32(bw, GetHonor() );
		}
		public void MergeFrom(byte[] buffer)
		{
			// The reader spans a fresh stream over the buffer, and the buffer's full length
			// becomes the read budget.
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				// readSize drops by the tag's bytes first, then by the value's bytes in the chosen
				// case.
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _uid);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadString( reader, out _name);
						break;
					case 3:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _vipLevel);
						break;
					case 4:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _lv);
						break;
					case 5:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _gold);
						break;
					case 6:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _gems);
						break;
					// Example: tag 56 gives 56 >> 3 = 7, so the next varint lands in _honor.
					case 7:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _honor);
						break;
				}
			}
		}
	}
}
