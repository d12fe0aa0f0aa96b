/*
 * Holds eleven int fields, number, Price and nine more, and converts them to and from a sequence
 * of pairs, each a varint tag followed by a varint value. Each setter stores its value and zeroes
 * cachedSize, which tells CalculateSize to recompute the encoded length. WriteTo emits every field
 * in ascending order with tags 8, 16 and so on up to 88, and ToByteArray collects that output from
 * a MemoryStream. MergeFrom reverses the process, reading tags within a byte budget and writing
 * each value into its backing field.
 */
using System.IO;
using App.Net.Codec;

namespace App.Metrics
{
    public class MetricsRecord: Runtime2.MessageBase
    {
        /// <summary>
        /// Memoized encoded length, where zero means it has to be recomputed. Each setter clears
        /// it.
        /// </summary>
        private int cachedSize;

        private int numberValue;
        public int number { get { return numberValue; } set { numberValue = value; cachedSize = 0; } }

        /// <summary>
        /// Price is field 2 with tag 16. Like every other field in this record, it is encoded as a
        /// plain varint.
        /// </summary>
        private int priceValue;
        public int Price { get { return priceValue; } set { priceValue = value; cachedSize = 0; } }

        private int value3;
        public int GetValue3() { return value3; }
        public void SetValue3(int value) { value3 = value; cachedSize = 0; }

        private int value4;
        public int GetValue4() { return value4; }
        public void SetValue4(int value) { value4 = value; cachedSize = 0; }

        private int value5;
        public int GetValue5() { return value5; }
        public void SetValue5(int value) { value5 = value; cachedSize = 0; }

        private int value6;
        public int GetValue6() { return value6; }
        public void SetValue6(int value) { value6 = value; cachedSize = 0; }

        private int value7;
        public int GetValue7() { return value7; }
        public void SetValue7(int value) { value7 = value; cachedSize = 0; }

        private int value8;
        public int GetValue8() { return value8; }
        public void SetValue8(int value) { value8 = value; cachedSize = 0; }

        private int value9;
        public int GetValue9() { return value9; }
        public void SetValue9(int value) { value9 = value; cachedSize = 0; }

        private int value10;
        public int GetValue10() { return value10; }
        public void SetValue10(int value) { value10 = value; cachedSize = 0; }

        private int value11;
        public int GetValue11() { return value11; }
        public void SetValue11(int value) { value11 = value; cachedSize = 0; }

        public MetricsRecord() { Bootstrapper.Bootstrap3.EnsureInitialized(); }
        /// <summary>
        /// Decodes the data after EnsureInitialized, so fields the data lacks stay at 0.
        /// </summary>
        public MetricsRecord(byte[] data) { Bootstrapper.Bootstrap3.EnsureInitialized(); MergeFrom(data); }

        /// <summary>
        /// Every field is a varint, so the size is eleven tag sizes plus eleven value sizes. Each
        /// tag is the field number times eight, at most 88, so each adds one byte. With all values
        /// between 0 and 127 the total is 22. Keep this list identical to WriteTo's.
        /// </summary>
        public int CalculateSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += VarintCodec.VarintSize32(8);
                cachedSize += VarintCodec.VarintSize32(number);
                cachedSize += VarintCodec.VarintSize32(16);
                cachedSize += VarintCodec.VarintSize32(Price);
                cachedSize += VarintCodec.VarintSize32(24);
                cachedSize += VarintCodec.VarintSize32(GetValue3());
                cachedSize += VarintCodec.VarintSize32(32);
                cachedSize += VarintCodec.VarintSize32(GetValue4());
                cachedSize += VarintCodec.VarintSize32(40);
                cachedSize += VarintCodec.VarintSize32(GetValue5());
                cachedSize += VarintCodec.VarintSize32(48);
                cachedSize += VarintCodec.VarintSize32(GetValue6());
                cachedSize += VarintCodec.VarintSize32(56);
                cachedSize += VarintCodec.VarintSize32(GetValue7());
                cachedSize += VarintCodec.VarintSize32(64);
                cachedSize += VarintCodec.VarintSize32(GetValue8());
                cachedSize += VarintCodec.VarintSize32(72);
                cachedSize += VarintCodec.VarintSize32(GetValue9());
                cachedSize += VarintCodec.VarintSize32(80);
                cachedSize += VarintCodec.VarintSize32(GetValue10());
                cachedSize += VarintCodec.VarintSize32(88);
                cachedSize += VarintCodec.VarintSize32(GetValue11());
            }
            return cachedSize;
        }

        /// <summary>
        /// Captures WriteTo's bytes from a fresh MemoryStream and returns a copy of them.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes all eleven fields with no check for zero, so the output always carries every tag.
        /// The order matches what CalculateSize measures and what MergeFrom's cases read.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, number);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, Price);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetValue3());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, GetValue4());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetValue5());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetValue6());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, GetValue7());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, GetValue8());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, GetValue9());
            VarintCodec.WriteVarint32(writer, 80);
            VarintCodec.WriteVarint32(writer, GetValue10());
            VarintCodec.WriteVarint32(writer, 88);
            VarintCodec.WriteVarint32(writer, GetValue11());
        }

        /// <summary>
        /// Uses the array length as the decoding budget. An empty array runs no iterations.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(data));
            MergeFrom(stream, data.Length);
        }

        /// <summary>
        /// While bytes remain in L, reads a tag, takes its field number by shifting right three
        /// bits, and reads that field's varint directly into its backing field. The byte count each
        /// read returns is subtracted from L. Fields absent from the input keep their earlier
        /// values, and a repeated field ends with the last value read.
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
                        L -= VarintCodec.ReadVarint32(reader, out numberValue);
                        break;
                    case 2:
                        L -= VarintCodec.ReadVarint32(reader, out priceValue);
                        break;
                    case 3:
                        L -= VarintCodec.ReadVarint32(reader, out value3);
                        break;
                    case 4:
                        L -= VarintCodec.ReadVarint32(reader, out value4);
                        break;
                    case 5:
                        L -= VarintCodec.ReadVarint32(reader, out value5);
                        break;
                    case 6:
                        L -= VarintCodec.ReadVarint32(reader, out value6);
                        break;
                    case 7:
                        L -= VarintCodec.ReadVarint32(reader, out value7);
                        break;
                    case 8:
                        L -= VarintCodec.ReadVarint32(reader, out value8);
                        break;
                    case 9:
                        L -= VarintCodec.ReadVarint32(reader, out value9);
                        break;
                    case 10:
                        L -= VarintCodec.ReadVarint32(reader, out value10);
                        break;
                    case 11:
                        L -= VarintCodec.ReadVarint32(reader, out value11);
                        break;
                }
            }
        }
    }
}
