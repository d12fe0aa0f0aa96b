/*
 * Holds seven values, six ints and one string, and converts them to and from a tagged binary form
 * through Encoding.WireFormat. The first four are properties and the last three use Get/Set pairs,
 * and every setter zeroes cachedSize. ComputeSize and Serialize handle the same seven tag/value
 * items in field-number order. Deserialize decodes tags back into backing fields by field number.
 * Fields 1 to 4 share HostRecord's numbering; UnitRecord swaps the positions of rank and lv.
 */
using System.IO;

namespace Game.Rank
{
    public class RankRecord : App.Protocol.MessageBase
    {
        public int uid
        {
            get { return uidValue; }
            // Zeroing cachedSize forces ComputeSize to measure again after the change.
            set { uidValue = value; cachedSize = 0; }
        }
        
        private int uidValue;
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
        /// Field number 3, written with tag 26 (3&lt;&lt;3 | 2).
        /// </summary>
        private string nameValue;
        public int rank
        {
            get { return rankValue; }
            set { rankValue = value; cachedSize = 0; }
        }
        
        /// <summary>
        /// Field number 4, written with tag 32. In UnitRecord, rank is field 2 instead.
        /// </summary>
        private int rankValue;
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
        public int GetWisdom()
        {
            return wisdom;
        }
        
        public void SetWisdom( int value )
        {
            wisdom = value;
            cachedSize = 0;
        }
        
        private int wisdom;
        public RankRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Initialization via Bootstrap3.EnsureInitialized comes first. Any field absent from data
        /// stays 0 or null.
        /// </summary>
        public RankRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// Adds tag and value sizes for all seven fields. The seven tags alone give at least seven
        /// bytes, so 0 reliably means not yet computed.
        /// </summary>
        public int ComputeSize()
        {
            if( cachedSize == 0 )
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( uid );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( lv );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 26 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( name );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( rank );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetStrength() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetAgility() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 56 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetWisdom() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        /// <summary>
        /// Writes into a fresh MemoryStream and returns a copy of its bytes.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        /// <summary>
        /// Always writes all seven fields, each as tag then value, in the order ComputeSize counts.
        /// </summary>
        public void Serialize( BinaryWriter writer )
        {
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, uid );
            Encoding.WireFormat.WriteVarint32( writer, 16 );
            Encoding.WireFormat.WriteVarint32( writer, lv );
            Encoding.WireFormat.WriteVarint32( writer, 26 );
            Encoding.WireFormat.WriteString( writer, name );
            Encoding.WireFormat.WriteVarint32( writer, 32 );
            Encoding.WireFormat.WriteVarint32( writer, rank );
            Encoding.WireFormat.WriteVarint32( writer, 40 );
            Encoding.WireFormat.WriteVarint32( writer, GetStrength() );
            Encoding.WireFormat.WriteVarint32( writer, 48 );
            Encoding.WireFormat.WriteVarint32( writer, GetAgility() );
            Encoding.WireFormat.WriteVarint32( writer, 56 );
            Encoding.WireFormat.WriteVarint32( writer, GetWisdom() );
        }
        
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads tag/value pairs until the size budget reaches zero or below. Values land in
        /// backing fields directly, bypassing the setters.
        /// </summary>
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Example: tag 32 >> 3 = 4 selects rank, and tag 56 >> 3 = 7 selects wisdom.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out uidValue );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out lvValue );
                        break;
                    case 3:
                        size -= Encoding.WireFormat.ReadString( reader, out nameValue );
                        break;
                    case 4:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out rankValue );
                        break;
                    case 5:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out strength );
                        break;
                    case 6:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out agility );
                        break;
                    case 7:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out wisdom );
                        break;
                }
            }
        }
    }
}
