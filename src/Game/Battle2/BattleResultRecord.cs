/*
 * Holds eight values, six ints and two strings, and converts them to and from a tagged binary form
 * through Encoding.WireFormat. Each setter, whether a property or a Set method, also zeroes
 * cachedSize so the next ComputeSize call recalculates it. Serialize writes every field as a tag
 * followed by its value, in field-number order. ComputeSize sums the sizes of the same items in
 * the same order, so the two methods must be edited together. Deserialize reads tag/value pairs
 * back until its byte budget is used up.
 */
using System.IO;

namespace Game.Battle2
{
    public class BattleResultRecord : App.Protocol.MessageBase
    {
        public int GetTurn()
        {
            return turn;
        }
        
        public void SetTurn( int value )
        {
            turn = value;
            // Zero means the size is not known, so ComputeSize rebuilds it on its next call; the
            // property setters below do the same.
            cachedSize = 0;
        }
        
        /// <summary>
        /// Field number 1, written with tag 8.
        /// </summary>
        private int turn;
        public int result
        {
            get { return resultValue; }
            set { resultValue = value; cachedSize = 0; }
        }
        
        private int resultValue;
        public int uid
        {
            get { return uidValue; }
            set { uidValue = value; cachedSize = 0; }
        }
        
        private int uidValue;
        public string name
        {
            get { return nameValue; }
            set { nameValue = value; cachedSize = 0; }
        }
        
        /// <summary>
        /// Field number 4, written with tag 34; the tag's low three bits are 2 for both string
        /// fields and 0 for the int fields.
        /// </summary>
        private string nameValue;
        public int GetDamage()
        {
            return damage;
        }
        
        public void SetDamage( int value )
        {
            damage = value;
            cachedSize = 0;
        }
        
        private int damage;
        public int rank
        {
            get { return rankValue; }
            set { rankValue = value; cachedSize = 0; }
        }
        
        private int rankValue;
        public int GetScore()
        {
            return score;
        }
        
        public void SetScore( int value )
        {
            score = value;
            cachedSize = 0;
        }
        
        private int score;
        public string GetSummary()
        {
            return summary;
        }
        
        public void SetSummary( string value )
        {
            summary = value;
            cachedSize = 0;
        }
        
        private string summary;
        public BattleResultRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Bootstrap3.EnsureInitialized runs before Deserialize touches any field, the same as in
        /// the parameterless constructor.
        /// </summary>
        public BattleResultRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// Returns the cached value unless it is 0. The total can never be 0 once computed, because
        /// each of the eight tags adds at least one byte, so 0 works as the "not computed" mark.
        /// </summary>
        public int ComputeSize()
        {
            if( cachedSize == 0 )
            {
                // Each tag is the field number shifted left three bits plus a low value: 8 = 1<<3
                // | 0 for turn, and 66 = 8<<3 | 2 for summary.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetTurn() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 16 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( result );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 24 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( uid );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 34 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( name );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 40 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetDamage() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 48 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( rank );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 56 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetScore() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 66 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( GetSummary() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        /// <summary>
        /// Writes into a fresh MemoryStream and returns a copy of its bytes. No overall length is
        /// written, so a receiver must know the array length, as Deserialize(byte[]) does.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            return stream.ToArray();
        }
        
        /// <summary>
        /// All eight fields are written every time, zero ints included. The order and tag values
        /// must stay in step with ComputeSize.
        /// </summary>
        public void Serialize( BinaryWriter writer )
        {
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, GetTurn() );
            Encoding.WireFormat.WriteVarint32( writer, 16 );
            Encoding.WireFormat.WriteVarint32( writer, result );
            Encoding.WireFormat.WriteVarint32( writer, 24 );
            Encoding.WireFormat.WriteVarint32( writer, uid );
            Encoding.WireFormat.WriteVarint32( writer, 34 );
            Encoding.WireFormat.WriteString( writer, name );
            Encoding.WireFormat.WriteVarint32( writer, 40 );
            Encoding.WireFormat.WriteVarint32( writer, GetDamage() );
            Encoding.WireFormat.WriteVarint32( writer, 48 );
            Encoding.WireFormat.WriteVarint32( writer, rank );
            Encoding.WireFormat.WriteVarint32( writer, 56 );
            Encoding.WireFormat.WriteVarint32( writer, GetScore() );
            Encoding.WireFormat.WriteVarint32( writer, 66 );
            Encoding.WireFormat.WriteString( writer, GetSummary() );
        }
        
        /// <summary>
        /// The whole array length becomes the byte budget. An empty array skips the loop and leaves
        /// every field unchanged.
        /// </summary>
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Drops the low three bits to get the field number: 34 >> 3 = 4 selects name, and
                // 66 >> 3 = 8 selects summary. The dropped bits are never checked.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        // Reads go through out parameters straight into the backing fields, so the
                        // setters and their cache reset are bypassed.
                        size -= Encoding.WireFormat.ReadVarint32( reader, out turn );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out resultValue );
                        break;
                    case 3:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out uidValue );
                        break;
                    case 4:
                        size -= Encoding.WireFormat.ReadString( reader, out nameValue );
                        break;
                    case 5:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out damage );
                        break;
                    case 6:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out rankValue );
                        break;
                    case 7:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out score );
                        break;
                    case 8:
                        size -= Encoding.WireFormat.ReadString( reader, out summary );
                        break;
                }
            }
        }
    }
}
