/*
 * Encodes a mail record of a uid, a name, a body and a time as tagged fields, writing the two
 * strings with WriteString and the integers as varints. Setters reset the cached size, and
 * GetSerializedSize and Serialize walk the fields in the same order. MergeFrom picks the reader
 * for each field from tag >> 3, so strings and integers have to keep the field numbers shown.
 */
namespace Protocol.Mail
{
	public class MailMessage : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length; 0 marks it stale.
		/// </summary>
		private int __pbn__size;
		private int _uid;
		private string _name;
		private string _body;
		private int _time;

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
		public  string GetBody()
		{
			return _body;
		}
		public  void SetBody(string value)
		{
			this._body = value;
			this.__pbn__size = 0;
		}
		public  int time
		{
			get
			{
				return _time;
			}
			set
			{
				this._time = value;
				this.__pbn__size = 0;
			}
		}
		public MailMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public MailMessage(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( uid );
				// 18 is field 2 with low bits 2 (2 << 3 | 2), the string-style tag, while 8 and 32
				// carry low bits 0 for the varint fields.
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 18 );
				// The string's size comes from ComputeStringSize rather than the varint sizer,
				// matching the WriteString call in Serialize.
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( name );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 26 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( GetBody() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( time );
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
			Encoding.WireFormat.WriteVarint32(bw, uid );
			Encoding.WireFormat.WriteVarint32( bw, 18 );
			Encoding.WireFormat.WriteString(bw, name );
			Encoding.WireFormat.WriteVarint32( bw, 26 );
			Encoding.WireFormat.WriteString(bw, GetBody() );
			Encoding.WireFormat.WriteVarint32( bw, 32 );
			Encoding.WireFormat.WriteVarint32(bw, time );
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
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				// Only the upper bits select the field, so 18 and 26 decode as fields 2 and 3, and
				// the low bits are not checked.
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _uid);
						break;
					case 2:
						// ReadString returns the bytes it consumed, and readSize loses them just
						// as it does for the varint fields.
						readSize -= Encoding.WireFormat.ReadString( reader, out _name);
						break;
					case 3:
						readSize -= Encoding.WireFormat.ReadString( reader, out _body);
						break;
					case 4:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _time);
						break;
				}
			}
		}
	}
}
