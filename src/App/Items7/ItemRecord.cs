/*
 * Holds one item entry of fifteen numbered fields: a number, three strings and eleven further
 * ints. It encodes them as a sequence of tag varints, each followed by either a varint or a
 * length-prefixed string. Each setter stores its value and zeroes cachedSize, and CalculateSize
 * recomputes and memoizes the encoded length whenever that memo is zero. WriteTo emits every field
 * in ascending field order, ToByteArray captures WriteTo's output from a MemoryStream, and
 * MergeFrom decodes tags within a byte budget into the backing fields.
 */
using System.IO;
using App.Net.Codec;

namespace App.Items7
{
    public class ItemRecord: Runtime2.MessageBase
    {
        /// <summary>
        /// Memoized encoded length, where zero means it must be recomputed. Each setter clears it.
        /// </summary>
        private int cachedSize;

        private int numberValue;
        public int number { get { return numberValue; } set { numberValue = value; cachedSize = 0; } }

        /// <summary>
        /// The three strings (fields 2 to 4) are the only length-prefixed values in this record.
        /// Every other field is a 32-bit varint.
        /// </summary>
        private string iconValue;
        public string icon { get { return iconValue; } set { iconValue = value; cachedSize = 0; } }

        private string titleValue;
        public string title { get { return titleValue; } set { titleValue = value; cachedSize = 0; } }

        private string descriptionValue;
        public string Description { get { return descriptionValue; } set { descriptionValue = value; cachedSize = 0; } }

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

        private int value12;
        public int GetValue12() { return value12; }
        public void SetValue12(int value) { value12 = value; cachedSize = 0; }

        private int value13;
        public int GetValue13() { return value13; }
        public void SetValue13(int value) { value13 = value; cachedSize = 0; }

        private int value14;
        public int GetValue14() { return value14; }
        public void SetValue14(int value) { value14 = value; cachedSize = 0; }

        private int value15;
        public int GetValue15() { return value15; }
        public void SetValue15(int value) { value15 = value; cachedSize = 0; }

        /// <summary>
        /// Strings start as null and ints as 0 until they are set or merged.
        /// </summary>
        public ItemRecord() { Bootstrapper.Bootstrap3.EnsureInitialized(); }
        /// <summary>
        /// Decodes the buffer after the EnsureInitialized call, so any field missing from the data
        /// stays at its default.
        /// </summary>
        public ItemRecord(byte[] data) { Bootstrapper.Bootstrap3.EnsureInitialized(); MergeFrom(data); }

        /// <summary>
        /// For all fifteen fields, adds the varint size of each tag and the size of each value, and
        /// keeps the total in cachedSize until a setter clears it. The tag list must stay identical
        /// to WriteTo's. Example: number = 300 with the other ints at 0 costs 1 + 2 bytes for field
        /// 1 (300 needs two 7-bit groups) and 1 + 1 bytes for each other int field.
        /// </summary>
        public int CalculateSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += VarintCodec.VarintSize32(8);
                cachedSize += VarintCodec.VarintSize32(number);
                // 18, 26 and 34 are fields 2, 3 and 4 times eight plus 2, where the low bits mark
                // a length-prefixed string. The int fields use plain multiples of eight, from 8 to
                // 120, so every tag in this record fits in one varint byte.
                cachedSize += VarintCodec.VarintSize32(18);
                cachedSize += VarintCodec.StringSize(icon);
                cachedSize += VarintCodec.VarintSize32(26);
                cachedSize += VarintCodec.StringSize(title);
                cachedSize += VarintCodec.VarintSize32(34);
                cachedSize += VarintCodec.StringSize(Description);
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
                cachedSize += VarintCodec.VarintSize32(96);
                cachedSize += VarintCodec.VarintSize32(GetValue12());
                cachedSize += VarintCodec.VarintSize32(104);
                cachedSize += VarintCodec.VarintSize32(GetValue13());
                cachedSize += VarintCodec.VarintSize32(112);
                cachedSize += VarintCodec.VarintSize32(GetValue14());
                cachedSize += VarintCodec.VarintSize32(120);
                cachedSize += VarintCodec.VarintSize32(GetValue15());
            }
            return cachedSize;
        }

        /// <summary>
        /// Runs WriteTo over a new MemoryStream and returns a copy of its buffer. CalculateSize
        /// plays no part here.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Emits all fifteen fields and skips none, not even zero or empty values. It uses the same
        /// order and tags that CalculateSize counts and that MergeFrom's cases expect.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, number);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, title);
            VarintCodec.WriteVarint32(writer, 34);
            VarintCodec.WriteString(writer, Description);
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
            VarintCodec.WriteVarint32(writer, 96);
            VarintCodec.WriteVarint32(writer, GetValue12());
            VarintCodec.WriteVarint32(writer, 104);
            VarintCodec.WriteVarint32(writer, GetValue13());
            VarintCodec.WriteVarint32(writer, 112);
            VarintCodec.WriteVarint32(writer, GetValue14());
            VarintCodec.WriteVarint32(writer, 120);
            VarintCodec.WriteVarint32(writer, GetValue15());
        }

        /// <summary>
        /// The array length becomes the byte budget for the decoding loop. An empty array leaves
        /// the record unchanged.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(data));
            MergeFrom(stream, data.Length);
        }

        /// <summary>
        /// Consumes tag and value pairs while L, the count of bytes left, is positive, subtracting
        /// what each codec read reports it consumed. Decoded values go straight into the backing
        /// fields, not through the setters. Fields absent from the input are left as they were, and
        /// a repeated field keeps its last value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int L)
        {
            while (L > 0)
            {
                int x;
                L -= VarintCodec.ReadVarint32(reader, out x);
                // x >> 3 discards the low three wire-type bits and leaves the field number. For
                // example, tag 26 becomes 3 and is read as the title string.
                byte wire = (byte)(x >> 3);
                switch (wire)
                {
                    case 1:
                        L -= VarintCodec.ReadVarint32(reader, out numberValue);
                        break;
                    case 2:
                        L -= VarintCodec.ReadString(reader, out iconValue);
                        break;
                    case 3:
                        L -= VarintCodec.ReadString(reader, out titleValue);
                        break;
                    case 4:
                        L -= VarintCodec.ReadString(reader, out descriptionValue);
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
                    case 12:
                        L -= VarintCodec.ReadVarint32(reader, out value12);
                        break;
                    case 13:
                        L -= VarintCodec.ReadVarint32(reader, out value13);
                        break;
                    case 14:
                        L -= VarintCodec.ReadVarint32(reader, out value14);
                        break;
                    case 15:
                        L -= VarintCodec.ReadVarint32(reader, out value15);
                        break;
                }
            }
        }
    }
}
