using System.IO;

namespace Game.Unit
{
    /// <summary>
    /// Holds seven values, five ints and two strings, and converts them to and from a tagged binary
    /// form through Encoding.WireFormat. Properties cover the first four fields and Get/Set pairs
    /// cover the rest, all zeroing cachedSize on write. ComputeSize and Serialize emit the same
    /// seven tag/value items in field-number order, and Deserialize routes each tag's field number
    /// to its backing field. Unlike RankRecord, rank is field 2 and lv is field 3 here.
    /// </summary>
    public class UnitRecord : App.Protocol.MessageBase
    {
        public int uid
        {
            get { return uidValue; }
            // A setter zeroing cachedSize keeps ComputeSize from returning a stale length.
            set { uidValue = value; cachedSize = 0; }
        }
        
        private int uidValue;
        public int rank
        {
            get { return rankValue; }
            set { rankValue = value; cachedSize = 0; }
        }
        
        private int rankValue;
        public int lv
        {
            get { return lvValue; }
            set { lvValue = value; cachedSize = 0; }
        }
        
        private int lvValue;
        public string name
        {
            get { return nameValue; }
            set { nameValue = value; cachedSize = 0; }
        }
        
        /// <summary>
        /// Field number 4, written with tag 34 (4&lt;&lt;3 | 2).
        /// </summary>
        private string nameValue;
        public int GetStrength()
        {
            return strength;
        }
        
        public void SetStrength( int value )
        {
            strength = value;
            cachedSize = 0;
        }
        
        private int strength;
        public int GetAgility()
        {
            return agility;
        }
        
        public void SetAgility( int value )
        {
            agility = value;
            cachedSize = 0;
        }
        
        private int agility;
        public string GetMotto()
        {
            return motto;
        }
        
        public void SetMotto( string value )
        {
            motto = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Field number 7, written with tag 58 (7&lt;&lt;3 | 2), the second string field.
        /// </summary>
        private string motto;
        public UnitRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Bootstrap3.EnsureInitialized runs before decoding. Missing fields stay 0, or null for
        /// the strings.
        /// </summary>
        public UnitRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// Sums tag and value sizes for all seven fields. Since each tag costs at least a byte, a
        /// computed total is never 0, which makes 0 usable as the stale mark.
        /// </summary>
        public int ComputeSize()
        {
            if( cachedSize == 0 )
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( uid );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( rank );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( lv );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 34 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( name );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetStrength() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetAgility() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 58 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( GetMotto() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        /// <summary>
        /// Encodes all fields into a new byte array with no outer length.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        /// <summary>
        /// Must mirror ComputeSize exactly: the same tags, in the same order, for the same fields.
        /// </summary>
        public void Serialize( BinaryWriter writer )
        {
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, uid );
            Encoding.WireFormat.WriteVarint32( writer, 16 );
            Encoding.WireFormat.WriteVarint32( writer, rank );
            Encoding.WireFormat.WriteVarint32( writer, 24 );
            Encoding.WireFormat.WriteVarint32( writer, lv );
            Encoding.WireFormat.WriteVarint32( writer, 34 );
            Encoding.WireFormat.WriteString( writer, name );
            Encoding.WireFormat.WriteVarint32( writer, 40 );
            Encoding.WireFormat.WriteVarint32( writer, GetStrength() );
            Encoding.WireFormat.WriteVarint32( writer, 48 );
            Encoding.WireFormat.WriteVarint32( writer, GetAgility() );
            Encoding.WireFormat.WriteVarint32( writer, 58 );
            Encoding.WireFormat.WriteString( writer, GetMotto() );
        }
        
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Consumes size bytes as tag/value pairs. Fields not in the input keep their existing
        /// values.
        /// </summary>
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Example: tag 24 >> 3 = 3 selects lv, and tag 58 >> 3 = 7 selects motto.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out uidValue );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out rankValue );
                        break;
                    case 3:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out lvValue );
                        break;
                    case 4:
                        size -= Encoding.WireFormat.ReadString( reader, out nameValue );
                        break;
                    case 5:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out strength );
                        break;
                    case 6:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out agility );
                        break;
                    case 7:
                        // Like the other reads, this fills the backing field through out without
                        // resetting cachedSize.
                        size -= Encoding.WireFormat.ReadString( reader, out motto );
                        break;
                }
            }
        }
    }
}
