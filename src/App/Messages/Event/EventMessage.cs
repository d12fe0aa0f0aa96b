/*
 * Encodes an event record as tagged fields and decodes it back: a type, an optional start time, an
 * end time and an optional string. Type and endtime are always written. The start time and the
 * text are written and counted only when their has-flags are raised, which happens in their
 * setters and when Decode meets fields 2 or 4. Setters zero cachedSize so ComputeSize recomputes
 * on its next call, and ComputeSize, Encode and Decode all follow the same field order, 1 to 4.
 */
using System.IO;
namespace App.Messages.Event
{
	public class EventMessage: App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached encoded length; 0 asks ComputeSize to rebuild it.
		/// </summary>
		private int cachedSize;

		private int type;

		/// <summary>
		/// Raised only by the starttime setter or by decoding field 2; it decides whether field 2
		/// appears in the output.
		/// </summary>
		private bool hasStartTime;

		private int startTime;

		private int endTime;

		private bool hasText;

		private string text;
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
		public int starttime
		{
			get
			{
				return this.startTime;
			}
			set
			{
				this.startTime = value;
				this.hasStartTime = true;
				this.cachedSize = 0;
			}
		}
		public int endtime
		{
			get
			{
				return this.endTime;
			}
			set
			{
				this.endTime = value;
				this.cachedSize = 0;
			}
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
			this.hasText = true;
			this.cachedSize = 0;
		}
		public EventMessage()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public EventMessage( byte[] data )
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.Decode( data );
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			// Tag 34 is 4 << 3 with low bits 2, unlike the integer tags, whose low bits are 0; it
			// marks field 4, the string. Endtime is counted without a flag check, so it always
			// contributes its tag and value.
			if ( this.cachedSize == 0 )
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.Type );
				if ( this.hasStartTime )
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.starttime );
				}
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( this.endtime );
				if ( this.hasText )
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size( 34 );
					this.cachedSize += Encoding.WireFormat.ComputeStringSize( this.GetText() );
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
		/// Mirrors ComputeSize step for step, including both flag checks, so the byte count it
		/// produces matches the computed size.
		/// </summary>
		public void Encode( BinaryWriter writer )
		{
			Encoding.WireFormat.WriteVarint32( writer, 8 );
			Encoding.WireFormat.WriteVarint32( writer, this.Type );
			if ( this.hasStartTime )
			{
				Encoding.WireFormat.WriteVarint32( writer, 16 );
				Encoding.WireFormat.WriteVarint32( writer, this.starttime );
			}
			Encoding.WireFormat.WriteVarint32( writer, 24 );
			Encoding.WireFormat.WriteVarint32( writer, this.endtime );
			if ( this.hasText )
			{
				Encoding.WireFormat.WriteVarint32( writer, 34 );
				Encoding.WireFormat.WriteString( writer, this.GetText() );
			}
		}
		public void Decode( byte[] data )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
			this.Decode( reader, data.Length );
		}
		/// <summary>
		/// Each read returns the bytes it consumed, which are subtracted from length until the
		/// message's bytes are spent. hasStartTime and hasText are raised here, so a decoded
		/// message re-encodes the optional fields it arrived with.
		/// </summary>
		public void Decode( BinaryReader reader, int length )
		{
			while ( length > 0 )
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32( reader, out tag );
				// 34 >> 3 = 4 selects the text branch; the low bits are discarded.
				byte field = ( byte )( tag >> 3 );
				switch ( field )
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.type );
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.startTime );
					this.hasStartTime = true;
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32( reader, out this.endTime );
					break;
				case 4:
					length -= Encoding.WireFormat.ReadString( reader, out this.text );
					this.hasText = true;
					break;
				}
			}
		}
	}
}
