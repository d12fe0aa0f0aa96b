/*
 * Encodes a state, a flags value and a type as fields 1 to 3 of a tagged varint message and
 * decodes them back. Setters and the Type property zero cachedSize so ComputeSize recomputes.
 * Encode writes all three fields in field order. Decode fills the backing fields from tag/value
 * pairs until the byte count it receives is spent.
 */
using System.IO;
namespace App.Messages.Status
{
	public class StatusMessage: App.Protocol.MessageBase
	{
		private int cachedSize;

		private int state;

		private int flags;

		private int type;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetState()
		{
			return this.state;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetState( int value )
		{
			this.state = value;
			this.cachedSize = 0;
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
		public int Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
				this.cachedSize = 0;
			}
		}
		public StatusMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public StatusMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Fields 1 to 3 use tags 8, 16 and 24, that is, the field number << 3; the sum is
			// cached until the next setter call.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetState() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetFlags() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Type );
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
		/// Writes the fields in the same order, and with the same tags, that ComputeSize counts.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetState() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetFlags() );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.Type );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// length is decremented by each read's byte count, so a reader inside a longer stream
		/// stops at this message's end.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 8 >> 3 = 1 selects state, and 24 >> 3 = 3 selects type.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.state );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.flags );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.type );
					break;
				}
			}
		}
	}
}
