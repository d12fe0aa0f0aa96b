/*
 * Turns a category, a num and a points integer into a three-field tagged varint message and parses
 * such bytes back. All three fields are always written, in field order 1 to 3. Every setter,
 * including the Num property, zeroes cachedSize so that ComputeSize sums the tag and value sizes
 * again. Decode stores values directly into the backing fields until the given byte count is
 * exhausted.
 */
using System.IO;
namespace App.Messages.Score3
{
	public class ScoreMessage: App.Protocol.MessageBase
	{
		private int cachedSize;

		private int category;

		private int num;

		private int points;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetCategory()
		{
			return this.category;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetCategory( int value )
		{
			this.category = value;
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
		public int GetPoints()
		{
			return this.points;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetPoints( int value )
		{
			this.points = value;
			this.cachedSize = 0;
		}
		public ScoreMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public ScoreMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Tags 8, 16 and 24 are field numbers 1 to 3 shifted left by three; the total is kept
			// until a setter clears it.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetCategory() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Num );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetPoints() );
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
		/// Produces the bytes whose length ComputeSize reports, so both must list the same tags in
		/// the same order.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetCategory() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.Num );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetPoints() );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// Subtracts each read's byte count from length, so only this message's bytes are consumed.
		/// A field number that appears twice leaves the later value.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 16 >> 3 = 2 selects num.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.category );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.num );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.points );
					break;
				}
			}
		}
	}
}
