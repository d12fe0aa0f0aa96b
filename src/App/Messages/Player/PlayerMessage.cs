/*
 * Serializes a player record of six fields, five integers and a name string, to tagged varint
 * bytes and back. There are no optional fields: Encode writes all six in field order even when
 * they are unset, and ComputeSize sums the same tags and values. Every setter and property setter
 * clears cachedSize, which ComputeSize treats as a request to recompute. Decode reads tag/value
 * pairs into the backing fields until its byte count is spent.
 */
using System.IO;
namespace App.Messages.Player
{
	public class PlayerMessage: App.Protocol.MessageBase
	{
		/// <summary>
		/// 0 means the size must be recomputed; any setter resets it to 0.
		/// </summary>
		private int cachedSize;

		private int uid;

		private string name;

		private int rank;

		private int score;

		private int gold;

		private int level;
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
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
				this.cachedSize = 0;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetRank()
		{
			return this.rank;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetRank( int value )
		{
			this.rank = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetScore()
		{
			return this.score;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetScore( int value )
		{
			this.score = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetGold()
		{
			return this.gold;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetGold( int value )
		{
			this.gold = value;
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
		public PlayerMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public PlayerMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Tag 18 is 2 << 3 with low bits 2, marking the name string. 8, 24, 32, 40 and 48 are
			// fields 1 and 3 to 6 shifted left by three.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Uid );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 18 );
				this.cachedSize += Encoding.WireFormat.ComputeStringSize( this.Name );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetRank() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetScore() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetGold() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Level );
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
		/// Order and tags here mirror ComputeSize line for line; adding a field means updating both
		/// methods and Decode's switch.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.Uid );
			Encoding.WireFormat.WriteVarint32( writer, 18 );
			Encoding.WireFormat.WriteString( writer, this.Name );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetRank() );
			Encoding.WireFormat.WriteVarint32( writer, 32 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetScore() );
			Encoding.WireFormat.WriteVarint32( writer, 40 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetGold() );
			Encoding.WireFormat.WriteVarint32( writer, 48 );
			Encoding.WireFormat.WriteVarint32( writer, this.Level );
		}
		/// <summary>
		/// Wraps the array in a reader and passes its full length as the byte budget.
		/// </summary>
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// Each Read returns the bytes it consumed, which are subtracted from length, so the loop
		/// stops at the end of this message's bytes. With data from Decode(byte[]), that is the end
		/// of the array.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 40 >> 3 = 5 selects gold; the low three bits are dropped.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.uid );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadString( reader, out this.name );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.rank );
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.score );
					break;
				case 5:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.gold );
					break;
				case 6:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.level );
					break;
				}
			}
		}
	}
}
