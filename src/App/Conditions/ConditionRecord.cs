/*
 * Holds one condition entry of seventeen numbered fields and converts it to and from a format
 * where each field is a varint tag followed by a varint or a string. Each setter stores its value
 * and zeroes cachedSize, so CalculateSize recomputes the encoded length on its next call. WriteTo
 * emits every field in field-number order, and ToByteArray runs WriteTo against an in-memory
 * stream. MergeFrom reads tags until its byte budget is used up, takes the field number from each
 * tag and writes the decoded value straight into the matching backing field.
 */
using System.IO;
using App.Net.Codec;
using GameDefinitions;

namespace App.Conditions
{
    public class ConditionRecord: Runtime2.MessageBase
    {
        /// <summary>
        /// Memoized encoded length, where zero means not yet computed. Every setter and MergeFrom
        /// reset it, and CalculateSize fills it. Each tag adds at least one byte to the sum, so a
        /// computed size is never zero and zero can safely mark the unset state.
        /// </summary>
        private int cachedSize;

        private int numberValue;
        public int number { get { return numberValue; } set { numberValue = value; cachedSize = 0; } }

        /// <summary>
        /// Kept as the enum but encoded as its int value. MergeFrom casts whatever int arrives back
        /// to the enum, so values outside the declared members are stored as they are and not
        /// rejected.
        /// </summary>
        private GameConstants2.ConditionType conditionType;
        public GameConstants2.ConditionType GetConditionType() { return conditionType; }
        public void SetConditionType(GameConstants2.ConditionType value) { conditionType = value; cachedSize = 0; }

        private int value3;
        public int GetValue3() { return value3; }
        public void SetValue3(int value) { value3 = value; cachedSize = 0; }

        private string iconValue;
        public string icon { get { return iconValue; } set { iconValue = value; cachedSize = 0; } }

        private string titleValue;
        public string title { get { return titleValue; } set { titleValue = value; cachedSize = 0; } }

        private string descriptionValue;
        public string Description { get { return descriptionValue; } set { descriptionValue = value; cachedSize = 0; } }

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

        private int value16;
        public int GetValue16() { return value16; }
        public void SetValue16(int value) { value16 = value; cachedSize = 0; }

        private int value17;
        public int GetValue17() { return value17; }
        public void SetValue17(int value) { value17 = value; cachedSize = 0; }

        /// <summary>
        /// Every int starts at 0, conditionType at its default and the three strings at null until
        /// they are set or merged.
        /// </summary>
        public ConditionRecord() { Bootstrapper.Bootstrap3.EnsureInitialized(); }
        /// <summary>
        /// After the EnsureInitialized call the buffer is decoded by MergeFrom, so any field
        /// missing from the data keeps its default.
        /// </summary>
        public ConditionRecord(byte[] data) { Bootstrapper.Bootstrap3.EnsureInitialized(); MergeFrom(data); }

        /// <summary>
        /// For each of the seventeen fields, adds the varint size of the tag and the size of the
        /// value, then keeps the total in cachedSize until something clears it. The tags and their
        /// order must match WriteTo exactly, or the reported size will differ from the bytes
        /// actually written.
        /// </summary>
        public int CalculateSize()
        {
            if (cachedSize == 0)
            {
                // A tag is the field number times eight plus a wire-type value in the low three
                // bits. So 8 is field 1 with 0, and 34 is field 4 with 2, marking the
                // length-prefixed icon string.
                cachedSize += VarintCodec.VarintSize32(8);
                cachedSize += VarintCodec.VarintSize32(number);
                cachedSize += VarintCodec.VarintSize32(16);
                cachedSize += VarintCodec.VarintSize32((int)GetConditionType());
                cachedSize += VarintCodec.VarintSize32(24);
                cachedSize += VarintCodec.VarintSize32(GetValue3());
                cachedSize += VarintCodec.VarintSize32(34);
                cachedSize += VarintCodec.StringSize(icon);
                cachedSize += VarintCodec.VarintSize32(42);
                cachedSize += VarintCodec.StringSize(title);
                cachedSize += VarintCodec.VarintSize32(50);
                cachedSize += VarintCodec.StringSize(Description);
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
                // From field 16 on the tags are 128 or more (16*8 = 128, 17*8 = 136). Under
                // standard varint rules each of these takes two bytes instead of one.
                cachedSize += VarintCodec.VarintSize32(128);
                cachedSize += VarintCodec.VarintSize32(GetValue16());
                cachedSize += VarintCodec.VarintSize32(136);
                cachedSize += VarintCodec.VarintSize32(GetValue17());
            }
            return cachedSize;
        }

        /// <summary>
        /// Serializes through WriteTo into a fresh MemoryStream and copies its contents out. It
        /// never consults CalculateSize, so the array length is whatever WriteTo produced.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes every field with no presence check, zero values included, in ascending field
        /// order, so the output always carries all seventeen tags. The tags and order here must
        /// mirror CalculateSize and the cases in MergeFrom.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, number);
            VarintCodec.WriteVarint32(writer, 16);
            // The enum is written as its underlying int, the same value CalculateSize measures.
            VarintCodec.WriteVarint32(writer, (int)GetConditionType());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetValue3());
            VarintCodec.WriteVarint32(writer, 34);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 42);
            VarintCodec.WriteString(writer, title);
            VarintCodec.WriteVarint32(writer, 50);
            VarintCodec.WriteString(writer, Description);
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
            VarintCodec.WriteVarint32(writer, 128);
            VarintCodec.WriteVarint32(writer, GetValue16());
            VarintCodec.WriteVarint32(writer, 136);
            VarintCodec.WriteVarint32(writer, GetValue17());
        }

        /// <summary>
        /// Decodes a whole buffer, using its length as the byte budget for the loop. An empty array
        /// runs no iterations and changes nothing.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(data));
            MergeFrom(stream, data.Length);
        }

        /// <summary>
        /// L counts the bytes that still belong to this record. Each codec read returns how many
        /// bytes it consumed, and that count is subtracted, so the loop stops once L reaches zero
        /// or below. Values go straight into the backing fields and bypass the setters, which is
        /// why cachedSize is cleared first. Fields absent from the input keep their previous
        /// values, and a field seen twice ends with the last value read.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int L)
        {
            cachedSize = 0;
            while (L > 0)
            {
                int x;
                L -= VarintCodec.ReadVarint32(reader, out x);
                // Shifting right by three drops the wire-type bits and leaves the field number.
                // For example, tag 34 gives 4, the icon string. The result is narrowed to a byte
                // before the switch.
                byte wire = (byte)(x >> 3);
                switch (wire)
                {
                    case 1:
                        L -= VarintCodec.ReadVarint32(reader, out numberValue);
                        break;
                    case 2:
                        // The read goes into a local first because an out argument of type int
                        // cannot target the enum-typed field directly. The int is then cast.
                        int conditionValue;
                        L -= VarintCodec.ReadVarint32(reader, out conditionValue);
                        conditionType = (GameConstants2.ConditionType)conditionValue;
                        break;
                    case 3:
                        L -= VarintCodec.ReadVarint32(reader, out value3);
                        break;
                    case 4:
                        L -= VarintCodec.ReadString(reader, out iconValue);
                        break;
                    case 5:
                        L -= VarintCodec.ReadString(reader, out titleValue);
                        break;
                    case 6:
                        L -= VarintCodec.ReadString(reader, out descriptionValue);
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
                    case 16:
                        L -= VarintCodec.ReadVarint32(reader, out value16);
                        break;
                    case 17:
                        L -= VarintCodec.ReadVarint32(reader, out value17);
                        break;
                }
            }
        }
    }
}
