/*
 * Encodes a block of nine integer stats as nine tag and varint pairs and decodes them back. Each
 * Set method stores its value and clears the cached size. GetSerializedSize and Serialize read the
 * backing fields directly, not through the Get methods, in field order 1 to 9. MergeFrom reads
 * tags until its byte budget is spent and sends each value to the field named by tag >> 3, so
 * fields can arrive in any order.
 */
namespace Protocol.Stats3
{
	public class StatBlock2 : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length; 0 means it is re-summed on the next GetSerializedSize call.
		/// </summary>
		private int __pbn__size;
		private int _health;
		private int _mana;
		private int _attack;
		private int _defense;
		private int _speed;
		private int _critical;
		private int _evasion;
		private int _luck;
		private int _stamina;

		#endregion

		// Accessors
		public  int GetHealth()
		{
			return _health;
		}
		/// <summary>
		/// Every Set method clears __pbn__size, so the next GetSerializedSize call sums the new
		/// value.
		/// </summary>
		public  void SetHealth(int value)
		{
			this._health = value;
			this.__pbn__size = 0;
		}
		public  int GetMana()
		{
			return _mana;
		}
		public  void SetMana(int value)
		{
			this._mana = value;
			this.__pbn__size = 0;
		}
		public  int GetAttack()
		{
			return _attack;
		}
		public  void SetAttack(int value)
		{
			this._attack = value;
			this.__pbn__size = 0;
		}
		public  int GetDefense()
		{
			return _defense;
		}
		public  void SetDefense(int value)
		{
			this._defense = value;
			this.__pbn__size = 0;
		}
		public  int GetSpeed()
		{
			return _speed;
		}
		public  void SetSpeed(int value)
		{
			this._speed = value;
			this.__pbn__size = 0;
		}
		public  int GetCritical()
		{
			return _critical;
		}
		public  void SetCritical(int value)
		{
			this._critical = value;
			this.__pbn__size = 0;
		}
		public  int GetEvasion()
		{
			return _evasion;
		}
		public  void SetEvasion(int value)
		{
			this._evasion = value;
			this.__pbn__size = 0;
		}
		public  int GetLuck()
		{
			return _luck;
		}
		public  void SetLuck(int value)
		{
			this._luck = value;
			this.__pbn__size = 0;
		}
		public  int GetStamina()
		{
			return _stamina;
		}
		public  void SetStamina(int value)
		{
			this._stamina = value;
			this.__pbn__size = 0;
		}
		public StatBlock2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public StatBlock2(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			// Each stat contributes a tag term and a value term, eighteen in all; the sequence has
			// to match Serialize exactly, or callers relying on this size will disagree with the
			// bytes written.
			if (this.__pbn__size == 0)
			{
				// Tags are 8 times the field number because every stat uses low bits 0: health is
				// tag 8 (field 1) and stamina is tag 72 (field 9).
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _health );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _mana );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _attack );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _defense );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 40 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _speed );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 48 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _critical );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 56 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _evasion );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 64 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _luck );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 72 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( _stamina );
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
		/// Writes all nine stats unconditionally, so even a zero stat takes a tag and a value.
		/// </summary>
		public void Serialize(System.IO.BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, _health );
			Encoding.WireFormat.WriteVarint32( bw, 16 );
			Encoding.WireFormat.WriteVarint32(bw, _mana );
			Encoding.WireFormat.WriteVarint32( bw, 24 );
			Encoding.WireFormat.WriteVarint32(bw, _attack );
			Encoding.WireFormat.WriteVarint32( bw, 32 );
			Encoding.WireFormat.WriteVarint32(bw, _defense );
			Encoding.WireFormat.WriteVarint32( bw, 40 );
			Encoding.WireFormat.WriteVarint32(bw, _speed );
			Encoding.WireFormat.WriteVarint32( bw, 48 );
			Encoding.WireFormat.WriteVarint32(bw, _critical );
			Encoding.WireFormat.WriteVarint32( bw, 56 );
			Encoding.WireFormat.WriteVarint32(bw, _evasion );
			Encoding.WireFormat.WriteVarint32( bw, 64 );
			Encoding.WireFormat.WriteVarint32(bw, _luck );
			Encoding.WireFormat.WriteVarint32( bw, 72 );
			Encoding.WireFormat.WriteVarint32(bw, _stamina );
		}
		public void MergeFrom(byte[] buffer)
		{
			// The buffer's whole length is the budget, so one call parses one complete block.
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				// The tag's byte count comes off the budget before the value's, and both reads
				// advance the same reader.
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				// Example: tag 40 gives 40 >> 3 = 5, the speed case.
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _health);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _mana);
						break;
					case 3:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _attack);
						break;
					case 4:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _defense);
						break;
					case 5:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _speed);
						break;
					case 6:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _critical);
						break;
					case 7:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _evasion);
						break;
					case 8:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _luck);
						break;
					// Field 9 is the last case. Adding a stat means a new case here, a new tag in
					// both Serialize and GetSerializedSize, and a new Set method that clears the
					// cache.
					case 9:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _stamina);
						break;
				}
			}
		}
	}
}
