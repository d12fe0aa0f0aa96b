/*
 * Carries an id and a name as two tagged fields, encoded the same way as the card and stage
 * records. Setters clear cachedSize, ComputeSize recounts it, WriteTo writes id under tag 8 and
 * name under tag 18, and ReadFields decodes them until its byte budget runs out.
 */
namespace Game.Profiles
{
    public class NamedRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// 0 marks a size not yet counted; any setter puts it back there.
        /// </summary>
        private int cachedSize;
        private int idValue;
        public int id
        {
            get { return idValue; }
            set { idValue = value; cachedSize = 0; }
        }
        private string nameValue;
        public string name
        {
            get { return nameValue; }
            set { nameValue = value; cachedSize = 0; }
        }
        public NamedRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public NamedRecord(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ReadFrom( data);
        }
        public int ComputeSize()
        {
            // Counts tag 8, the id varint, tag 18 and StringSize of name; with the two tags always
            // included, the total is never 0.
            if (cachedSize == 0)
            {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(name);
            }
            return cachedSize;
        }
        public byte[] ToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo( writer);
            return stream.ToArray();
        }
        /// <summary>
        /// Both fields are written on every call, even when id is 0.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 18);
            App.Net.Codec.VarintCodec.WriteString(writer, name);
        }
        public void ReadFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            ReadFields( reader, data.Length);
        }
        /// <summary>
        /// 18 &gt;&gt; 3 = 2 selects the name case. Nothing is cleared before reading, so a field
        /// missing from the input keeps its earlier value.
        /// </summary>
        public void ReadFields(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                byte field = ( byte)(tag >> 3);
                switch (field)
                {
                    case  1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case  2:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out nameValue);
                        break;
                }
            }
        }
    }
}
