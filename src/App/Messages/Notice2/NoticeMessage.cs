/*
 * Encodes a priority integer and a text string as fields 1 and 2, and decodes them back. Both
 * fields are always written. Setters zero cachedSize so ComputeSize recomputes, and Decode also
 * zeroes it first, so the next size reflects the freshly read values.
 */
using System.IO;
namespace App.Messages.Notice2
{
	public class NoticeMessage: App.Protocol.MessageBase
	{
		private int cachedSize;

		private int priority;

		/// <summary>
		/// Written as field 2 on every Encode, whether or not SetText was called.
		/// </summary>
		private string text;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetPriority()
		{
			return this.priority;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetPriority( int value )
		{
			this.priority = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public string GetText()
		{
			return this.text;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetText( string value )
		{
			this.text = value;
			this.cachedSize = 0;
		}
		public NoticeMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public NoticeMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// 0 means no size has been computed since the last change or decode.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetPriority() );
				// 18 is 2 << 3 with low bits 2, the tag form used for the string field.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 18 );
				this.cachedSize += Encoding.WireFormat.ComputeStringSize( this.GetText() );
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
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetPriority() );
			Encoding.WireFormat.WriteVarint32( writer, 18 );
			Encoding.WireFormat.WriteString( writer, this.GetText() );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		public void Decode( BinaryReader reader, int length )
		{
			// Decode writes straight into the fields rather than through the setters, so the
			// cached size is cleared here instead.
			this.cachedSize = 0;
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 18 >> 3 = 2 selects text; 8 >> 3 = 1 selects priority.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.priority );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadString( reader, out this.text );
					break;
				}
			}
		}
	}
}
