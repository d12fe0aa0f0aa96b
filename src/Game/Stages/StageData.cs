/*
 * Holds a stage's numeric settings and a description and encodes them as thirteen tagged fields:
 * twelve ints as varints under tags 8 to 96, then the description as a string under tag 106. Each
 * setter clears cachedSize so that ComputeSize recounts on its next call. WriteTo writes every
 * field in number order, and ReadFields decodes tags back into the backing fields until its byte
 * budget is spent. The tags in ComputeSize, WriteTo and ReadFields must agree, since nothing ties
 * the three together but matching numbers.
 */
namespace Game.Stages
{
    /// <summary>
    /// Fields are reached through accessors that reset the size cache; only ReadFields sets them
    /// directly.
    /// </summary>
    public class StageData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, or 0 when a setter has changed something
        /// since; a real count includes thirteen tags and so is never 0.
        /// </summary>
        private int cachedSize;
        private int idValue;
        /// <summary>
        /// id is field 1 under tag 8 (1 &lt;&lt; 3 with wire kind 0), exposed as a property while
        /// the other ints use Get/Set pairs.
        /// </summary>
        public int id
        {
            get { return idValue; }
            set { idValue = value; cachedSize = 0; }
        }
        private int stars;
        public int GetStars()
        {
            return stars;
        }
        public void SetStars( int value)
        {
            stars = value;
            cachedSize = 0;
        }
        private int turns;
        public int GetTurns()
        {
            return turns;
        }
        public void SetTurns( int value)
        {
            turns = value;
            cachedSize = 0;
        }
        private int reward;
        public int GetReward()
        {
            return reward;
        }
        public void SetReward( int value)
        {
            reward = value;
            cachedSize = 0;
        }
        private int waves;
        public int GetWaves()
        {
            return waves;
        }
        public void SetWaves( int value)
        {
            waves = value;
            cachedSize = 0;
        }
        private int width;
        public int GetWidth()
        {
            return width;
        }
        public void SetWidth( int value)
        {
            width = value;
            cachedSize = 0;
        }
        private int height;
        public int GetHeight()
        {
            return height;
        }
        public void SetHeight( int value)
        {
            height = value;
            cachedSize = 0;
        }
        private int timer;
        public int GetTimer()
        {
            return timer;
        }
        public void SetTimer( int value)
        {
            timer = value;
            cachedSize = 0;
        }
        private int lanes;
        public int GetLanes()
        {
            return lanes;
        }
        public void SetLanes( int value)
        {
            lanes = value;
            cachedSize = 0;
        }
        private int spawns;
        public int GetSpawns()
        {
            return spawns;
        }
        public void SetSpawns( int value)
        {
            spawns = value;
            cachedSize = 0;
        }
        private int bosses;
        public int GetBosses()
        {
            return bosses;
        }
        public void SetBosses( int value)
        {
            bosses = value;
            cachedSize = 0;
        }
        private int traps;
        public int GetTraps()
        {
            return traps;
        }
        public void SetTraps( int value)
        {
            traps = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Field 13, the only string, under tag 106: 13 &lt;&lt; 3 = 104, plus wire kind 2.
        /// </summary>
        private string desValue;
        public string des
        {
            get { return desValue; }
            set { desValue = value; cachedSize = 0; }
        }
        /// <summary>
        /// Leaves all ints at 0 and des null until set or read.
        /// </summary>
        public StageData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Initializes as the empty constructor does, then decodes data; fields whose tags are
        /// absent stay at their defaults.
        /// </summary>
        public StageData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ReadFrom( data);
        }
        /// <summary>
        /// Adds the varint size of each tag and value for the twelve int fields, then tag 106 and
        /// StringSize of des, in the same order WriteTo writes them. The result stays in cachedSize
        /// until a setter clears it, so repeated calls on an unchanged record skip the recount.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                // Tags step by 8 because each is the field number shifted left three bits: field 2
                // gives 16, field 12 gives 96.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStars());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTurns());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetReward());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetWaves());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetWidth());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetHeight());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTimer());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetLanes());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSpawns());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBosses());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTraps());
                // 106 = 13 << 3 | 2: the string uses wire kind 2, unlike the varint kind 0 of the
                // fields above.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(106);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(des);
            }
            return cachedSize;
        }
        /// <summary>
        /// Encodes through WriteTo into a MemoryStream and returns a copy of its bytes; the length
        /// equals ComputeSize only while the two methods list the same fields.
        /// </summary>
        public byte[] ToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo( writer);
            return stream.ToArray();
        }
        /// <summary>
        /// Writes all thirteen fields every time, zeros included, each tag directly before its
        /// value; keep the order and tags in step with ComputeSize.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStars());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTurns());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetReward());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetWaves());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetWidth());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetHeight());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTimer());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetLanes());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetSpawns());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetBosses());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 96);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTraps());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 106);
            App.Net.Codec.VarintCodec.WriteString(writer, des);
        }
        /// <summary>
        /// The whole array is treated as one record: data.Length is the byte budget.
        /// </summary>
        public void ReadFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            ReadFields( reader, data.Length);
        }
        /// <summary>
        /// Loops while bytes remain, subtracting each read's returned byte count from remaining.
        /// The reader may be shared with a larger stream, since only remaining limits the loop.
        /// Nothing is reset first, so fields whose tags do not appear keep their previous values.
        /// </summary>
        public void ReadFields(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // The field number is the tag shifted right three bits, e.g. 106 >> 3 = 13 for
                // des; each case already knows its value's kind.
                byte field = ( byte)(tag >> 3);
                switch (field)
                {
                    // Cases 1 to 12 read varints straight into the int fields, matching tags 8 to
                    // 96.
                    case  1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case  2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stars);
                        break;
                    case  3:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out turns);
                        break;
                    case  4:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out reward);
                        break;
                    case  5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out waves);
                        break;
                    case  6:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out width);
                        break;
                    case  7:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out height);
                        break;
                    case  8:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out timer);
                        break;
                    case  9:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lanes);
                        break;
                    case  10:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out spawns);
                        break;
                    case  11:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out bosses);
                        break;
                    case  12:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out traps);
                        break;
                    // Case 13 is the string des, the last field WriteTo emits.
                    case  13:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out desValue);
                        break;
                }
            }
        }
    }
}
