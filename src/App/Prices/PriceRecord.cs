/*
 * Pairs an int id with an int Price and converts them to and from two varint tag and value pairs,
 * with tag 8 for the id and tag 16 for the price. The setters and MergeFrom zero cachedSize so
 * CalculateSize recomputes the length. WriteTo and ToByteArray emit both pairs.
 */
using System.IO;
using App.Net.Codec;

namespace App.Prices
{
    public class PriceRecord: Runtime2.MessageBase
    {
        private int cachedSize;

        private int idValue;
        public int id { get { return idValue; } set { idValue = value; cachedSize = 0; } }

        private int priceValue;
        public int Price { get { return priceValue; } set { priceValue = value; cachedSize = 0; } }

        public PriceRecord() { Bootstrapper.Bootstrap3.EnsureInitialized(); }
        public PriceRecord(byte[] data) { Bootstrapper.Bootstrap3.EnsureInitialized(); MergeFrom(data); }

        /// <summary>
        /// Example: id = 1 and Price = 300 give 1 + 1 bytes for the id pair and 1 + 2 for the price
        /// pair (300 needs two 7-bit groups), 5 bytes in all. The total is memoized until a setter
        /// or MergeFrom clears it.
        /// </summary>
        public int CalculateSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += VarintCodec.VarintSize32(8);
                cachedSize += VarintCodec.VarintSize32(id);
                cachedSize += VarintCodec.VarintSize32(16);
                cachedSize += VarintCodec.VarintSize32(Price);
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
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, Price);
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(data));
            MergeFrom(stream, data.Length);
        }

        /// <summary>
        /// Reads tag and value pairs until the L-byte budget is used up, writing straight into the
        /// backing fields. cachedSize is cleared first because those writes bypass the setters.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int L)
        {
            cachedSize = 0;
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
                        L -= VarintCodec.ReadVarint32(reader, out priceValue);
                        break;
                }
            }
        }
    }
}
