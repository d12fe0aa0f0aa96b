/*
 * Holds one int and three strings and converts them to and from a tagged binary form through
 * Encoding.WireFormat. Each Set method zeroes cachedSize. ComputeSize and Serialize process the
 * same four tag/value items in field-number order, and Deserialize dispatches on each tag's field
 * number.
 */
using System.IO;

namespace Game.Note
{
    public class NoteRecord : App.Protocol.MessageBase
    {
        public int GetCategory()
        {
            return category;
        }
        
        public void SetCategory( int value )
        {
            category = value;
            // Zero marks the cached size as stale.
            cachedSize = 0;
        }
        
        private int category;
        public string GetTitle()
        {
            return title;
        }
        
        public void SetTitle( string value )
        {
            title = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Field number 2, written with tag 18 (2&lt;&lt;3 | 2). The body and author strings that
        /// follow use 26 and 34.
        /// </summary>
        private string title;
        public string GetBody()
        {
            return body;
        }
        
        public void SetBody( string value )
        {
            body = value;
            cachedSize = 0;
        }
        
        private string body;
        public string GetAuthor()
        {
            return author;
        }
        
        public void SetAuthor( string value )
        {
            author = value;
            cachedSize = 0;
        }
        
        private string author;
        public NoteRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Bootstrap3.EnsureInitialized runs before Deserialize. Absent strings stay null.
        /// </summary>
        public NoteRecord( byte[] data )
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize( data );
        }
        /// <summary>
        /// Sums tag and value sizes for all four fields. The four tags alone make the total at
        /// least four bytes, so 0 only ever means "not computed".
        /// </summary>
        public int ComputeSize()
        {
            if( cachedSize == 0 )
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 8 );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( GetCategory() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 18 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( GetTitle() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 26 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( GetBody() );
                cachedSize += Encoding.WireFormat.ComputeVarint32Size( 34 );
                cachedSize += Encoding.WireFormat.ComputeStringSize( GetAuthor() );
            }
            return cachedSize;
        }
        
        private int cachedSize;
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter( stream );
            Serialize( writer );
            // Returns the MemoryStream contents as a new array, with no outer length written.
            return stream.ToArray();
        }
        
        /// <summary>
        /// Each field is written even when its int is 0, so every output has all four tags.
        /// </summary>
        public void Serialize( BinaryWriter writer )
        {
            Encoding.WireFormat.WriteVarint32( writer, 8 );
            Encoding.WireFormat.WriteVarint32( writer, GetCategory() );
            Encoding.WireFormat.WriteVarint32( writer, 18 );
            Encoding.WireFormat.WriteString( writer, GetTitle() );
            Encoding.WireFormat.WriteVarint32( writer, 26 );
            Encoding.WireFormat.WriteString( writer, GetBody() );
            Encoding.WireFormat.WriteVarint32( writer, 34 );
            Encoding.WireFormat.WriteString( writer, GetAuthor() );
        }
        
        public void Deserialize( byte[] data )
        {
            BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
            Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Consumes size bytes as tag/value pairs. Fields missing from the input keep their prior
        /// values.
        /// </summary>
        public void Deserialize( BinaryReader reader, int size)
        {
            while ( size > 0 )
            {
                int tag2 ;
                size -= Encoding.WireFormat.ReadVarint32(reader, out tag2);
                // Example: tag 34 >> 3 = 4 selects author. The low three bits are ignored.
                byte fieldTag = (byte)( tag2 >> 3 );
                byte fieldNumber = fieldTag;
                switch ( fieldNumber )
                {
                    case 1:
                        size -= Encoding.WireFormat.ReadVarint32( reader, out category );
                        break;
                    case 2:
                        size -= Encoding.WireFormat.ReadString( reader, out title );
                        break;
                    case 3:
                        size -= Encoding.WireFormat.ReadString( reader, out body );
                        break;
                    case 4:
                        size -= Encoding.WireFormat.ReadString( reader, out author );
                        break;
                }
            }
        }
    }
}
