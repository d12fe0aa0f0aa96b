/*
 * Encodes three ints, experience, level and a cap, as varint fields 1 to 3 under tags 8, 16 and
 * 24, each field number shifted left three bits with wire kind 0. Setters clear cachedSize,
 * ComputeSize recounts it, and WriteTo and ReadFields share the same numbering.
 */
using System;

namespace Game.Progress
{
    public class LevelRecord : Runtime2.MessageBase
    {
        private int cachedSize;
        private int experience;
        public int GetExperience()
        {
            return experience;
        }
        public void SetExperience( int value)
        {
            experience = value;
            cachedSize = 0;
        }
        private int level;
        /// <summary>
        /// Public name for the level field, field 2 on the wire.
        /// </summary>
        public int lv
        {
            get { return level; }
            set { level = value; cachedSize = 0; }
        }
        private int cap;
        public int GetCap()
        {
            return cap;
        }
        public void SetCap( int value)
        {
            cap = value;
            cachedSize = 0;
        }
        public LevelRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public LevelRecord(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ReadFrom( data);
        }
        /// <summary>
        /// Counts the three tags and three values in WriteTo's order; the tags keep the total above
        /// 0, so a 0 in cachedSize always means not yet counted.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetExperience());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(lv);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCap());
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
        /// All three fields are written every time, zeros included.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetExperience());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, lv);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCap());
        }
        /// <summary>
        /// The whole array is read as this one record, with data.Length as the budget.
        /// </summary>
        public void ReadFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            ReadFields( reader, data.Length);
        }
        /// <summary>
        /// Tags map by tag &gt;&gt; 3: 8 gives 1 (experience), 16 gives 2 (level), 24 gives 3
        /// (cap). Each read's returned byte count comes off remaining, and fields absent from the
        /// input keep their prior values.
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
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out experience);
                        break;
                    case  2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out level);
                        break;
                    case  3:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out cap);
                        break;
                }
            }
        }
    }
}
