using System.IO;

namespace App.Protocol
{
    /// <summary>
    /// Message record for one player entry. Every field is written on each serialize, with no
    /// presence check, and fields are read back by field number in any order.
    /// </summary>
    public class PlayerRecord : App.Protocol.MessageBase
    {
        public int uid
        {
            get { return uidValue; }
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
        public PlayerRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public PlayerRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        public int ComputeSize()
        {
            // A size of zero doubles as "not computed", and every setter resets it to zero. Fields
            // filled by Deserialize bypass the setters and leave any earlier cached size in place.
            if( cachedSize == 0 )
            {
                // Each field costs its tag varint plus its value. Tag = (field number << 3) | wire
                // type, so 8 is field 1 as a varint (1 << 3 | 0).
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( uid );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( lv );
                // 26 is field 3 with wire type 2 ((3 << 3) | 2), the length-delimited type that
                // the string write uses.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 26 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( name );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 32 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetStrength() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetAgility() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetWisdom() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 56 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetVitality() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 64 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetLuck() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        public void Serialize( BinaryWriter writer )
        {
            // The tags and the field order here must match ComputeSize and the field numbers in
            // Deserialize. Changing one tag without the others makes the size disagree with the
            // bytes written.
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, uid );
            Encoding.WireFormat.WriteVarint32( writer, 16 );
            Encoding.WireFormat.WriteVarint32( writer, lv );
            Encoding.WireFormat.WriteVarint32( writer, 26 );
            Encoding.WireFormat.WriteString( writer, name );
            Encoding.WireFormat.WriteVarint32( writer, 32 );
            Encoding.WireFormat.WriteVarint32( writer, GetStrength() );
            Encoding.WireFormat.WriteVarint32( writer, 40 );
            Encoding.WireFormat.WriteVarint32( writer, GetAgility() );
            Encoding.WireFormat.WriteVarint32( writer, 48 );
            Encoding.WireFormat.WriteVarint32( writer, GetWisdom() );
            Encoding.WireFormat.WriteVarint32( writer, 56 );
            Encoding.WireFormat.WriteVarint32( writer, GetVitality() );
            Encoding.WireFormat.WriteVarint32( writer, 64 );
            Encoding.WireFormat.WriteVarint32( writer, GetLuck() );
        }
        
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            // The whole array is treated as one message, so its length is the read budget.
            Deserialize( reader, data.Length );
        }
        
        public void Deserialize( BinaryReader reader, int size)
        {
            // The size counts down by the bytes each read reports, and the loop stops once the
            // budget is spent. It only ends cleanly when the field boundaries fall exactly on the
            // declared length.
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Dropping the low three bits removes the wire type and leaves the field number.
                // For example, tag 26 >> 3 = 3. The byte cast keeps field numbers up to 255 only.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                // An unknown field number reads no value and consumes only its tag. The value
                // bytes that follow are then read as the next tag.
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
                        size -= Encoding.WireFormat.ReadVarint32( reader, out strength );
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
                }
            }
        }
    }
}
