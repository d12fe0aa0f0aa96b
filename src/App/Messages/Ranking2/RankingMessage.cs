/*
 * Encodes three integers, position, num and total, as fields 1 to 3 of a tagged varint message and
 * decodes them back. The setters and the Num property clear cachedSize so ComputeSize recomputes
 * on its next call. Encode writes the fields in the order ComputeSize counts them, and Decode
 * reads tag/value pairs until its byte count runs out.
 */
using System.IO;
namespace App.Messages.Ranking2
{
	public class RankingMessage: App.Protocol.MessageBase
	{
		private int cachedSize;

		private int position;

		private int num;

		private int total;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetPosition()
		{
			return this.position;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetPosition( int value )
		{
			this.position = value;
			this.cachedSize = 0;
		}
		public int Num
		{
			get
			{
				return this.num;
			}
			set
			{
				this.num = value;
				this.cachedSize = 0;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetTotal()
		{
			return this.total;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetTotal( int value )
		{
			this.total = value;
			this.cachedSize = 0;
		}
		public RankingMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public RankingMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Each field adds a tag (the field number << 3, so 8, 16 and 24) plus its varint
			// value. A 0 in cachedSize is the recompute signal.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetPosition() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Num );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetTotal() );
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
			Encoding.WireFormat.WriteVarint32( writer, this.GetPosition() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.Num );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetTotal() );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// length is the byte budget, and each ReadVarint32 returns how many bytes it read. For a
		/// 6-byte array of three one-byte tags and three one-byte values, the loop runs three
		/// times.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 24 >> 3 = 3 selects total.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.position );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.num );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.total );
					break;
				}
			}
		}
	}
}
