/*
 * Holds four integers and converts them to a tagged varint byte stream and back. Each setter
 * stores its value and zeroes cachedSize, so ComputeSize recomputes the encoded length on its next
 * call. Encode writes each field as a tag followed by its value, in field order 1 to 4. Decode
 * reads tag/value pairs until the byte count it was given is used up. Field 4 is optional: it is
 * written and counted only after SetBonus, or a decoded field 4, has raised hasBonus.
 */
using System.IO;
namespace App.Messages.Equipment
{
	public class EquipmentMessage: App.Protocol.MessageBase
	{
		/// <summary>
		/// Encoded length in bytes. 0 means ComputeSize must recompute it, and every setter writes
		/// 0 here.
		/// </summary>
		private int cachedSize;

		private int kind;

		private int slot;

		private int grade;

		/// <summary>
		/// Raised by SetBonus and by decoding field 4. No member here lowers it again, so once it
		/// is set the bonus is always encoded.
		/// </summary>
		private bool hasBonus;

		private int bonus;
		[System.Runtime.CompilerServices.SpecialName]
		public int GetKind()
		{
			return this.kind;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetKind( int value )
		{
			this.kind = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSlot()
		{
			return this.slot;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetSlot( int value )
		{
			this.slot = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetGrade()
		{
			return this.grade;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetGrade( int value )
		{
			this.grade = value;
			this.cachedSize = 0;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int GetBonus()
		{
			return this.bonus;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetBonus( int value )
		{
			this.bonus = value;
			this.hasBonus = true;
			this.cachedSize = 0;
		}
		public EquipmentMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public EquipmentMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Each field costs the size of its tag plus the size of its value. The tag is the
			// field number shifted left by three, so 8, 16, 24 and 32 stand for fields 1 to 4.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetKind() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetSlot() );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetGrade() );
				if ( this.hasBonus )
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.GetBonus() );
				}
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
		/// Writes the same tag/value sequence that ComputeSize counts, so the two must change
		/// together when a field is added or reordered.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetKind() );
			Encoding.WireFormat.WriteVarint32( writer, 16 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetSlot() );
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.GetGrade() );
			if ( this.hasBonus )
			{
				Encoding.WireFormat.WriteVarint32( writer, 32 );
				Encoding.WireFormat.WriteVarint32( writer, this.GetBonus() );
			}
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// length is a byte budget. Each ReadVarint32 returns how many bytes it consumed, and that
		/// count is subtracted, so the loop ends once this message's bytes are read. Values go
		/// straight into the backing fields, bypassing the setters.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// Drops the low three bits of the tag; tag 24 gives 24 >> 3 = 3, which selects
				// grade.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.kind );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.slot );
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.grade );
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.bonus );
					this.hasBonus = true;
					break;
				}
			}
		}
	}
}
