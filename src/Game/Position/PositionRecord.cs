/*
 * Holds two ints and converts them to and from a tagged binary form through Encoding.WireFormat.
 * SetX and SetY zero cachedSize. ComputeSize and Serialize both handle tags 8 and 16 with their
 * values in the same order, and Deserialize maps field numbers 1 and 2 back onto the two fields.
 */
using System.IO;

namespace Game.Position
{
    public class PositionRecord : App.Protocol.MessageBase
    {
        public int GetX()
        {
            return x;
        }
        
        public void SetX( int value )
        {
            x = value;
            // Clears the cached size so ComputeSize measures the new value.
            cachedSize = 0;
        }
        
        private int x;
        public int GetY()
        {
            return y;
        }
        
        public void SetY( int value )
        {
            y = value;
            cachedSize = 0;
        }
        
        private int y;
        public PositionRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public PositionRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// For two zero coordinates, each tag and value adds at least one byte, giving at least 4,
        /// so a computed size is never 0.
        /// </summary>
        public int ComputeSize()
        {
            if( cachedSize == 0 )
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetX() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetY() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        /// <summary>
        /// Encodes both fields into a new array.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        public void Serialize( BinaryWriter writer )
        {
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, GetX() );
            Encoding.WireFormat.WriteVarint32( writer, 16 );
            Encoding.WireFormat.WriteVarint32( writer, GetY() );
        }
        
        /// <summary>
        /// An empty array leaves both coordinates unchanged.
        /// </summary>
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads until size bytes are consumed. Tag 16 &gt;&gt; 3 = 2 selects y, and tag 8 &gt;&gt;
        /// 3 = 1 selects x.
        /// </summary>
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out x );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out y );
                        break;
                }
            }
        }
    }
}
