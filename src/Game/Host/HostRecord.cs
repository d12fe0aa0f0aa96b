/*
 * Holds nine values, eight ints and one string, and converts them to and from a tagged binary form
 * through Encoding.WireFormat. The first four values are exposed as properties and the other five
 * through Get/Set pairs. Every setter in both styles zeroes cachedSize. ComputeSize and Serialize
 * walk the same nine tag/value items in field-number order, and Deserialize maps each tag's field
 * number back onto a backing field. The layout matches RankRecord for fields 1 to 4, but fields 5
 * to 9 hold different values.
 */
using System.IO;

namespace Game.Host
{
    public class HostRecord : App.Protocol.MessageBase
    {
        public int uid
        {
            get { return uidValue; }
            // Setting any value zeroes cachedSize so ComputeSize does not return a length measured
            // before the change.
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
        /// Field number 3, written with tag 26 (3&lt;&lt;3 | 2). In this type the string sits at
        /// position 3, not at 4 as in BattleResultRecord.
        /// </summary>
        private string nameValue;
        public int hostlv
        {
            get { return hostlvValue; }
            set { hostlvValue = value; cachedSize = 0; }
        }
        
        /// <summary>
        /// Field number 4, written with tag 32.
        /// </summary>
        private int hostlvValue;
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
        public int GetVitality()
        {
            return vitality;
        }
        
        public void SetVitality( int value )
        {
            vitality = value;
            cachedSize = 0;
        }
        
        private int vitality;
        public int GetLuck()
        {
            return luck;
        }
        
        public void SetLuck( int value )
        {
            luck = value;
            cachedSize = 0;
        }
        
        private int luck;
        public int GetCharm()
        {
            return charm;
        }
        
        public void SetCharm( int value )
        {
            charm = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Field number 9 and the last one written, with tag 72 (9&lt;&lt;3 | 0).
        /// </summary>
        private int charm;
        public HostRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Runs Bootstrap3.EnsureInitialized first, then fills fields from data. Fields the data
        /// does not contain keep their defaults: 0 for ints and null for name.
        /// </summary>
        public HostRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// Adds the tag size and value size for each of the nine fields. Since every tag
        /// contributes at least one byte, the total is never 0 after a real computation, so 0 can
        /// safely mean "recalculate".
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
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( hostlv );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetAgility() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetWisdom() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 56 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetVitality() );
                // Tag 64 is 8<<3 | 0 and still fits below 128. Tag 72 for field 9 does too.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 64 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetLuck() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 72 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetCharm() );
            }
            return cachedSize;
        }
        
        /// <summary>
        /// Cached byte length of the serialized form, or 0 while unknown.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// Builds the full encoding in memory and returns it as a new array, with no outer length
        /// prefix.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        /// <summary>
        /// Writes the tag before each value so a reader can identify fields by number. The sequence
        /// here is the one ComputeSize measures.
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
            Encoding.WireFormat.WriteVarint32( writer, hostlv );
            Encoding.WireFormat.WriteVarint32( writer, 40 );
            Encoding.WireFormat.WriteVarint32( writer, GetAgility() );
            Encoding.WireFormat.WriteVarint32( writer, 48 );
            Encoding.WireFormat.WriteVarint32( writer, GetWisdom() );
            Encoding.WireFormat.WriteVarint32( writer, 56 );
            Encoding.WireFormat.WriteVarint32( writer, GetVitality() );
            Encoding.WireFormat.WriteVarint32( writer, 64 );
            Encoding.WireFormat.WriteVarint32( writer, GetLuck() );
            Encoding.WireFormat.WriteVarint32( writer, 72 );
            Encoding.WireFormat.WriteVarint32( writer, GetCharm() );
        }
        
        /// <summary>
        /// Uses data.Length as the number of bytes to consume.
        /// </summary>
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Loops while size is above zero, subtracting the byte count each read reports. A message
        /// with fields in any order is accepted because dispatch goes by field number.
        /// </summary>
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Example: tag 26 >> 3 = 3 selects name. The cast to byte keeps only the low eight
                // bits of the shifted tag.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        // The out arguments target backing fields directly, so cachedSize is not
                        // reset by these reads.
                        size -= Encoding.WireFormat.ReadVarint32( reader, out uidValue );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out lvValue );
                        break;
                    case 3:
                        size -= Encoding.WireFormat.ReadString( reader, out nameValue );
                        break;
                    case 4:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out hostlvValue );
                        break;
                    case 5:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out agility );
                        break;
                    case 6:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out wisdom );
                        break;
                    case 7:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out vitality );
                        break;
                    case 8:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out luck );
                        break;
                    case 9:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out charm );
                        break;
                }
            }
        }
    }
}
