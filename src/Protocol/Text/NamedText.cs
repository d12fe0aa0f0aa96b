/*
 * Encodes a title and a text value, both strings, as two length-prefixed fields and decodes them
 * back. SetTitle and the value setter clear the cached size, and GetSerializedSize sizes both
 * strings with ComputeStringSize in the order Serialize writes them. MergeFrom reads each string
 * by field id.
 */
namespace Protocol.Text
{
	public class NamedText : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length, recomputed when 0.
		/// </summary>
		private int __pbn__size;
		private string _title;
		private string _value;

		#endregion

		// Properties
		public  string GetTitle()
		{
			return _title;
		}
		public  void SetTitle(string value)
		{
			this._title = value;
			this.__pbn__size = 0;
		}
		public  string value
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
		public NamedText()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public NamedText(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			if (this.__pbn__size == 0)
			{
				// 10 = 1 << 3 | 2 and 18 = 2 << 3 | 2, so both fields use the string-style low
				// bits, unlike the varint tags of the integer messages.
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 10 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( GetTitle() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 18 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( value );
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
			Encoding.WireFormat.WriteVarint32( bw, 10 );
			Encoding.WireFormat.WriteString(bw, GetTitle() );
			Encoding.WireFormat.WriteVarint32( bw, 18 );
			Encoding.WireFormat.WriteString(bw, value );
		}
		public void MergeFrom(byte[] buffer)
		{
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				// MergeFrom looks only at tag >> 3, so tags 10 and 18 map to cases 1 and 2.
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						// The bytes ReadString consumed come off readSize, so the loop stops at
						// the end of the buffer.
						readSize -= Encoding.WireFormat.ReadString( reader, out _title);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadString( reader, out _value);
						break;
				}
			}
		}
	}
}
