/*
 * Carries two integers, a key and a value, and turns them into a byte array of tag and varint
 * pairs and back. Setters clear the cached size so that GetSerializedSize recomputes it from the
 * same sequence Serialize writes. MergeFrom reads each tag, uses tag >> 3 to choose the field, and
 * reads the varint after it.
 */
namespace Protocol.Counter
{
	public class CounterValue : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length; 0 means stale, which is why both setters reset it.
		/// </summary>
		private int __pbn__size;
		private int _key;
		private int _value;

		#endregion

		// Properties
		public  int GetKey()
		{
			return _key;
		}
		public  void SetKey(int value)
		{
			this._key = value;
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
				this.__pbn__size = 0;
			}
		}
		public CounterValue()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public CounterValue(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetKey() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( value );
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
			// Tag 8 decodes as field 1 (8 >> 3 = 1) and tag 16 as field 2 (16 >> 3 = 2); each tag
			// is written before its value.
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, GetKey() );
			Encoding.WireFormat.WriteVarint32( bw, 16 );
			Encoding.WireFormat.WriteVarint32(bw, value );
		}
		public void MergeFrom(byte[] buffer)
		{
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			// Each read returns its byte count, so the loop stops once readSize reaches zero;
			// fields absent from the input keep their earlier values.
			while (readSize > 0)
			{
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _key);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _value);
						break;
				}
			}
		}
	}
}
