/*
 * Packs four integer stats, attack, defense, speed and luck, into fields 1 to 4 of a tagged varint
 * message and unpacks them again. Each setter stores its value and zeroes cachedSize, so
 * ComputeSize rebuilds the length lazily on the next call. Encode writes all four fields,
 * unconditionally and in field order. Decode walks tag/value pairs until the byte count it is
 * handed is used up, writing straight into the backing fields.
 */
using System.IO;
namespace App.Messages.Stats
{
	public class StatsMessage: App.Protocol.MessageBase
	{
		/// <summary>
		/// Encoded length, or 0 when it needs recomputing after a setter call.
		/// </summary>
		private int cachedSize;

		private int attack;

		private int defense;

		private int speed;

		private int luck;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetAttack()
		{
			return this.attack;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetAttack( int value )
		{
			this.attack = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetDefense()
		{
			return this.defense;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetDefense( int value )
		{
			this.defense = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSpeed()
		{
			return this.speed;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetSpeed( int value )
		{
			this.speed = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetLuck()
		{
			return this.luck;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetLuck( int value )
		{
			this.luck = value;
			this.cachedSize = 0;
		}
		public StatsMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public StatsMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Tags 8, 16, 24 and 32 are fields 1 to 4 shifted left by three; each field adds its
			// tag size plus its value size.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetAttack() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetDefense() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetSpeed() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetLuck() );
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
		/// Keeps the same order and tags as ComputeSize, so the bytes written match the size it
		/// reports.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetAttack() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetDefense() );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetSpeed() );
			Encoding.WireFormat.WriteVarint32( writer, 32 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetLuck() );
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// Each ReadVarint32 returns its consumed byte count, which is taken off length, so reading
		/// stops once this message's bytes are used. A later copy of a field overwrites an earlier
		/// one.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 32 >> 3 = 4 selects luck; the low three bits are ignored.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.attack );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.defense );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.speed );
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.luck );
					break;
				}
			}
		}
	}
}
