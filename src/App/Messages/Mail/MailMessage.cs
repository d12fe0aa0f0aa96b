/*
 * Carries a title string and five integers as a six-field tagged message with no optional fields.
 * ComputeSize, Encode and Decode each handle fields 1 to 6 in the same order, and every field is
 * written even when it was never set. Setters and property setters store a value and zero
 * cachedSize, so the next ComputeSize sums the tag and value sizes afresh. Decode consumes
 * tag/value pairs until the byte count it is given runs out.
 */
using System.IO;
namespace App.Messages.Mail
{
	public class MailMessage: App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached encoded length; 0 forces ComputeSize to recompute, and every setter writes 0.
		/// </summary>
		private int cachedSize;

		private string title;

		private int senderId;

		private int level;

		private int flags;

		private int uid;

		private int time;
		[System.Runtime.CompilerServices.SpecialName]
		public string GetTitle()
		{
			return this.title;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetTitle( string value )
		{
			this.title = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSenderId()
		{
			return this.senderId;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetSenderId( int value )
		{
			this.senderId = value;
			this.cachedSize = 0;
		}
		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
				this.cachedSize = 0;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetFlags()
		{
			return this.flags;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetFlags( int value )
		{
			this.flags = value;
			this.cachedSize = 0;
		}
		public int Uid
		{
			get
			{
				return this.uid;
			}
			set
			{
				this.uid = value;
				this.cachedSize = 0;
			}
		}
		public int Time
		{
			get
			{
				return this.time;
			}
			set
			{
				this.time = value;
				this.cachedSize = 0;
			}
		}
		public MailMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public MailMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Tag 10 is 1 << 3 with low bits 2, the string form used for the title. The remaining
			// tags, 16 to 48, are fields 2 to 6 shifted left by three with low bits 0.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 10 );
				this.cachedSize += Encoding.WireFormat.ComputeStringSize( this.GetTitle() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetSenderId() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Level );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetFlags() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Uid );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Time );
			}
			return this.cachedSize;
		}
		public byte[] Encode()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter( stream );
			this.Encode( writer );
			return stream.ToArray();
		}
		/// <summary>
		/// Emits the same sequence that ComputeSize sums, so the two lists must be kept in step
		/// when a field changes.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 10 );
			Encoding.WireFormat.WriteString( writer, this.GetTitle() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetSenderId() );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.Level );
			Encoding.WireFormat.WriteVarint32( writer, 32 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetFlags() );
			Encoding.WireFormat.WriteVarint32( writer, 40 );
			Encoding.WireFormat.WriteVarint32( writer, this.Uid );
			Encoding.WireFormat.WriteVarint32( writer, 48 );
			Encoding.WireFormat.WriteVarint32( writer, this.Time );
		}
		/// <summary>
		/// Decodes a whole array, using its length as the byte budget.
		/// </summary>
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// length counts down by the bytes each Read call reports. A reader positioned inside a
		/// larger stream is therefore read only up to the end of this message. A repeated field
		/// number overwrites the earlier value.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// For tag 48, 48 >> 3 = 6, which selects time.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadString( reader, out this.title );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.senderId );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.level );
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.flags );
					break;
				case 5:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.uid );
					break;
				case 6:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.time );
					break;
				}
			}
		}
	}
}
