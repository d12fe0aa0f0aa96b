/*
 * Pairs an int id with a string name and converts the pair to and from a two-field encoding: tag 8
 * then the id as a varint, and tag 18 (field 2 times eight plus 2) then the length-prefixed name.
 * Each setter zeroes cachedSize so CalculateSize recomputes the length. WriteTo and ToByteArray
 * emit both fields, and MergeFrom decodes them within a byte budget.
 */
using System.IO;
using App.Net.Codec;

namespace App.Labels2
{
    public class LabelRecord: Runtime2.MessageBase
    {
        private int cachedSize;

        private int idValue;
        public int id { get { return idValue; } set { idValue = value; cachedSize = 0; } }

        private string nameValue;
        public string name { get { return nameValue; } set { nameValue = value; cachedSize = 0; } }

        public LabelRecord() { Bootstrapper.Bootstrap3.EnsureInitialized(); }
        public LabelRecord(byte[] data) { Bootstrapper.Bootstrap3.EnsureInitialized(); MergeFrom(data); }

        /// <summary>
        /// Sums the tag and value sizes for both fields and memoizes the total. For id = 5 the id
        /// pair costs 1 + 1 bytes, to which tag 18's one byte and the name's encoded size are
        /// added.
        /// </summary>
        public int CalculateSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += VarintCodec.VarintSize32(8);
                cachedSize += VarintCodec.VarintSize32(id);
                cachedSize += VarintCodec.VarintSize32(18);
                cachedSize += VarintCodec.StringSize(name);
            }
            return cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, name);
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(data));
            MergeFrom(stream, data.Length);
        }

        /// <summary>
        /// Decodes pairs until the L-byte budget is spent, taking each field number as the tag
        /// shifted right by three. The id and name are written directly into their backing fields,
        /// and either one missing from the input keeps its current value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int L)
        {
            while (L > 0)
            {
                int x;
                L -= VarintCodec.ReadVarint32(reader, out x);
                byte wire = (byte)(x >> 3);
                switch (wire)
                {
                    case 1:
                        L -= VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case 2:
                        L -= VarintCodec.ReadString(reader, out nameValue);
                        break;
                }
            }
        }
    }
}
