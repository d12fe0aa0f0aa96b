/*
 * Holds a width and a height and converts them to a two-field tagged varint message and back. Both
 * setters zero cachedSize so ComputeSize recomputes; Encode always writes field 1 and then field
 * 2, and Decode reads pairs until its byte count runs out.
 */
using System.IO;
namespace App.Messages.Size
{
	public class SizeMessage: App.Protocol.MessageBase
	{
		private int cachedSize;

		private int width;

		private int height;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetWidth()
		{
			return this.width;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetWidth( int value )
		{
			this.width = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetHeight()
		{
			return this.height;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetHeight( int value )
		{
			this.height = value;
			this.cachedSize = 0;
		}
		public SizeMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public SizeMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// 8 and 16 are fields 1 and 2 shifted left by three; each adds its tag size plus its
			// value size.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetWidth() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetHeight() );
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
			Encoding.WireFormat.WriteVarint32( writer, this.GetWidth() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetHeight() );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// length shrinks by the bytes each ReadVarint32 reports, so with four one-byte varints the
		/// loop makes two passes and ends at 0.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 16 >> 3 = 2 selects height; 8 >> 3 = 1 selects width.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.width );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.height );
					break;
				}
			}
		}
	}
}
