/*
 * Holds one unit record: an integer id, a name string, an integer level, eighteen DurationMessage
 * sub-records in fields 4 to 21, and an integer score in field 22. Each sub-record is written as
 * its tag, its encoded length and then the bytes from its Serialize. GetSerializedSize sums the
 * same pieces in the same order and caches the total until a setter clears it. MergeFrom reverses
 * this by giving each length-prefixed sub-record a fresh DurationMessage, and uses the wire type
 * in a default branch to consume any field number that has no case.
 */
namespace App.Config.Units
{
    using Runtime2;
    using App.Net.Timing;
    using App.Net.Codec;
    using Bootstrapper;
    using System.IO;

    public class UnitConfig : MessageBase
    {
        /// <summary>
        /// Cached encoded size of the whole record, nested sub-records included; zero means
        /// unknown.
        /// </summary>
        private int cachedSize;
        private int idValue;
        private string nameValue;
        private int level;
        /// <summary>
        /// GetSerializedSize and WriteTo call GetEncodedSize and Serialize on each of these
        /// eighteen values, so each must be assigned, through its setter or MergeFrom, before the
        /// record is sized or written.
        /// </summary>
        private DurationMessage part4;
        private DurationMessage part5;
        private DurationMessage part6;
        private DurationMessage part7;
        private DurationMessage part8;
        private DurationMessage part9;
        private DurationMessage part10;
        private DurationMessage part11;
        private DurationMessage speedValue;
        private DurationMessage part13;
        private DurationMessage part14;
        private DurationMessage part15;
        private DurationMessage part16;
        private DurationMessage part17;
        private DurationMessage part18;
        private DurationMessage part19;
        private DurationMessage part20;
        private DurationMessage part21;
        /// <summary>
        /// Field 22, the last one written and read.
        /// </summary>
        private int score;

        public int id
        {
            get { return this.idValue; }
            set { this.idValue = value; this.cachedSize = 0; }
        }

        public string name
        {
            get { return this.nameValue; }
            set { this.nameValue = value; this.cachedSize = 0; }
        }

        public int GetLevel()
        {
            return this.level;
        }

        /// <summary>
        /// Like every setter in this class, this one clears cachedSize because the new value may
        /// encode to a different number of bytes.
        /// </summary>
        public void SetLevel(int value)
        {
            this.level = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart4()
        {
            return this.part4;
        }

        /// <summary>
        /// Stores the instance it is given and clears the size cache; every SetPartN below works
        /// the same way.
        /// </summary>
        public void SetPart4(DurationMessage value)
        {
            this.part4 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart5()
        {
            return this.part5;
        }

        public void SetPart5(DurationMessage value)
        {
            this.part5 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart6()
        {
            return this.part6;
        }

        public void SetPart6(DurationMessage value)
        {
            this.part6 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart7()
        {
            return this.part7;
        }

        public void SetPart7(DurationMessage value)
        {
            this.part7 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart8()
        {
            return this.part8;
        }

        public void SetPart8(DurationMessage value)
        {
            this.part8 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart9()
        {
            return this.part9;
        }

        public void SetPart9(DurationMessage value)
        {
            this.part9 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart10()
        {
            return this.part10;
        }

        public void SetPart10(DurationMessage value)
        {
            this.part10 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart11()
        {
            return this.part11;
        }

        public void SetPart11(DurationMessage value)
        {
            this.part11 = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 12, handled exactly like the numbered sub-records, with tag 98 = 12 * 8 + 2.
        /// </summary>
        public DurationMessage speed
        {
            get { return this.speedValue; }
            set { this.speedValue = value; this.cachedSize = 0; }
        }

        public DurationMessage GetPart13()
        {
            return this.part13;
        }

        public void SetPart13(DurationMessage value)
        {
            this.part13 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart14()
        {
            return this.part14;
        }

        public void SetPart14(DurationMessage value)
        {
            this.part14 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart15()
        {
            return this.part15;
        }

        public void SetPart15(DurationMessage value)
        {
            this.part15 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart16()
        {
            return this.part16;
        }

        public void SetPart16(DurationMessage value)
        {
            this.part16 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart17()
        {
            return this.part17;
        }

        public void SetPart17(DurationMessage value)
        {
            this.part17 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart18()
        {
            return this.part18;
        }

        public void SetPart18(DurationMessage value)
        {
            this.part18 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart19()
        {
            return this.part19;
        }

        public void SetPart19(DurationMessage value)
        {
            this.part19 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart20()
        {
            return this.part20;
        }

        public void SetPart20(DurationMessage value)
        {
            this.part20 = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetPart21()
        {
            return this.part21;
        }

        public void SetPart21(DurationMessage value)
        {
            this.part21 = value;
            this.cachedSize = 0;
        }

        public int GetScore()
        {
            return this.score;
        }

        public void SetScore(int value)
        {
            this.score = value;
            this.cachedSize = 0;
        }

        public UnitConfig()
        {
            Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Hands the entire array to MergeFrom as one record.
        /// </summary>
        public UnitConfig(byte[] bytes)
        {
            Bootstrap3.EnsureInitialized();
            this.MergeFrom(bytes);
        }

        /// <summary>
        /// For each field, this adds the tag's varint length and then the value. For a sub-record
        /// the value is a varint holding GetEncodedSize followed by that many bytes, so each
        /// sub-record costs tag plus length prefix plus body, and GetEncodedSize is called twice
        /// per field. The terms must match WriteTo's calls one for one.
        /// </summary>
        public int GetSerializedSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags are the field number times eight plus the wire type: 8 and 24 are varint
                // fields 1 and 3 with type 0, and 18 = 2 * 8 + 2 is the name string.
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(18);
                this.cachedSize += VarintCodec.StringSize(this.name);
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.GetLevel());
                this.cachedSize += VarintCodec.VarintSize32(34);
                // Example for field 4, tag 34 = 4 * 8 + 2: if the sub-record encodes to 5 bytes,
                // this adds the length of the varint 5, and the next line adds 5 for the body.
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart4().GetEncodedSize());
                this.cachedSize += this.GetPart4().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(42);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart5().GetEncodedSize());
                this.cachedSize += this.GetPart5().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(50);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart6().GetEncodedSize());
                this.cachedSize += this.GetPart6().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(58);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart7().GetEncodedSize());
                this.cachedSize += this.GetPart7().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(66);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart8().GetEncodedSize());
                this.cachedSize += this.GetPart8().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(74);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart9().GetEncodedSize());
                this.cachedSize += this.GetPart9().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(82);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart10().GetEncodedSize());
                this.cachedSize += this.GetPart10().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(90);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart11().GetEncodedSize());
                this.cachedSize += this.GetPart11().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(98);
                this.cachedSize += VarintCodec.VarintSize32(this.speed.GetEncodedSize());
                this.cachedSize += this.speed.GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(106);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart13().GetEncodedSize());
                this.cachedSize += this.GetPart13().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(114);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart14().GetEncodedSize());
                this.cachedSize += this.GetPart14().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(122);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart15().GetEncodedSize());
                this.cachedSize += this.GetPart15().GetEncodedSize();
                // From field 16 on, the tag values exceed 127 (130 = 16 * 8 + 2); like the earlier
                // tags, they are sized through VarintSize32, so no tag length is taken as fixed.
                this.cachedSize += VarintCodec.VarintSize32(130);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart16().GetEncodedSize());
                this.cachedSize += this.GetPart16().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(138);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart17().GetEncodedSize());
                this.cachedSize += this.GetPart17().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(146);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart18().GetEncodedSize());
                this.cachedSize += this.GetPart18().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(154);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart19().GetEncodedSize());
                this.cachedSize += this.GetPart19().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(162);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart20().GetEncodedSize());
                this.cachedSize += this.GetPart20().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(170);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPart21().GetEncodedSize());
                this.cachedSize += this.GetPart21().GetEncodedSize();
                // Score is field 22 with wire type 0, tag 176 = 22 * 8, a plain varint with no
                // length prefix.
                this.cachedSize += VarintCodec.VarintSize32(176);
                this.cachedSize += VarintCodec.VarintSize32(this.GetScore());
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Collects WriteTo's output for all 22 fields in a MemoryStream and returns its bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            this.WriteTo(bw);
            return ms.ToArray();
        }

        /// <summary>
        /// Emits fields 1 to 22 in ascending order, skipping none for zero values. For each
        /// sub-record, the length written before Serialize must equal the bytes Serialize then
        /// writes, because MergeFrom passes exactly that length to the nested Deserialize and
        /// subtracts it from its own budget.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, this.name);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.GetLevel());
            VarintCodec.WriteVarint32(writer, 34);
            // The length prefix comes from GetEncodedSize and is written before the body, so a
            // reader knows where the nested record ends.
            VarintCodec.WriteVarint32(writer, this.GetPart4().GetEncodedSize());
            this.GetPart4().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 42);
            VarintCodec.WriteVarint32(writer, this.GetPart5().GetEncodedSize());
            this.GetPart5().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 50);
            VarintCodec.WriteVarint32(writer, this.GetPart6().GetEncodedSize());
            this.GetPart6().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 58);
            VarintCodec.WriteVarint32(writer, this.GetPart7().GetEncodedSize());
            this.GetPart7().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 66);
            VarintCodec.WriteVarint32(writer, this.GetPart8().GetEncodedSize());
            this.GetPart8().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 74);
            VarintCodec.WriteVarint32(writer, this.GetPart9().GetEncodedSize());
            this.GetPart9().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 82);
            VarintCodec.WriteVarint32(writer, this.GetPart10().GetEncodedSize());
            this.GetPart10().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 90);
            VarintCodec.WriteVarint32(writer, this.GetPart11().GetEncodedSize());
            this.GetPart11().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 98);
            VarintCodec.WriteVarint32(writer, this.speed.GetEncodedSize());
            this.speed.Serialize(writer);
            VarintCodec.WriteVarint32(writer, 106);
            VarintCodec.WriteVarint32(writer, this.GetPart13().GetEncodedSize());
            this.GetPart13().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 114);
            VarintCodec.WriteVarint32(writer, this.GetPart14().GetEncodedSize());
            this.GetPart14().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 122);
            VarintCodec.WriteVarint32(writer, this.GetPart15().GetEncodedSize());
            this.GetPart15().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 130);
            VarintCodec.WriteVarint32(writer, this.GetPart16().GetEncodedSize());
            this.GetPart16().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 138);
            VarintCodec.WriteVarint32(writer, this.GetPart17().GetEncodedSize());
            this.GetPart17().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 146);
            VarintCodec.WriteVarint32(writer, this.GetPart18().GetEncodedSize());
            this.GetPart18().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 154);
            VarintCodec.WriteVarint32(writer, this.GetPart19().GetEncodedSize());
            this.GetPart19().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 162);
            VarintCodec.WriteVarint32(writer, this.GetPart20().GetEncodedSize());
            this.GetPart20().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 170);
            VarintCodec.WriteVarint32(writer, this.GetPart21().GetEncodedSize());
            this.GetPart21().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 176);
            VarintCodec.WriteVarint32(writer, this.GetScore());
        }

        public void MergeFrom(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// Decodes tag and value pairs until length, the count of bytes belonging to this record,
        /// drops to zero or below; every read subtracts the bytes it consumed. Fields absent from
        /// the input keep their earlier values, and repeated fields keep their last value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                // ReadVarint32's return value is the number of bytes it read; the decoded tag
                // comes out through the out parameter.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // The field number picks the case. The low three bits, which hold the wire type,
                // are used only to skip fields this class does not know.
                byte fieldField = (byte)(tag >> 3);
                switch (fieldField)
                {
                    case 1:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.idValue);
                            break;
                        }

                    case 2:
                        {
                            // Field 2 arrives with tag 18; ReadString's return is subtracted just
                            // like the varint reads.
                            length -= VarintCodec.ReadString(reader, out this.nameValue);
                            break;
                        }

                    case 3:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.level);
                            break;
                        }

                    case 4:
                        {
                            int size;
                            // For a nested record, the varint read first is its byte length, and
                            // that many bytes then go to a new DurationMessage's Deserialize. The
                            // prefix's own bytes come off length here and the body's size after
                            // Deserialize, so length stays in step with the stream only if
                            // Deserialize consumes exactly size bytes.
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            // A fresh instance replaces whatever part4 held, so a sub-record
                            // appearing twice keeps only its last occurrence rather than combining
                            // both; cases 5 to 21 do the same.
                            this.part4 = new DurationMessage();
                            this.part4.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 5:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part5 = new DurationMessage();
                            this.part5.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 6:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part6 = new DurationMessage();
                            this.part6.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 7:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part7 = new DurationMessage();
                            this.part7.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 8:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part8 = new DurationMessage();
                            this.part8.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 9:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part9 = new DurationMessage();
                            this.part9.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 10:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part10 = new DurationMessage();
                            this.part10.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 11:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part11 = new DurationMessage();
                            this.part11.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 12:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            // Field 12 follows the same prefix-then-body pattern as fields 4 to
                            // 21, filling speedValue.
                            this.speedValue = new DurationMessage();
                            this.speedValue.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 13:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part13 = new DurationMessage();
                            this.part13.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 14:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part14 = new DurationMessage();
                            this.part14.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 15:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part15 = new DurationMessage();
                            this.part15.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 16:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part16 = new DurationMessage();
                            this.part16.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 17:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part17 = new DurationMessage();
                            this.part17.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 18:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part18 = new DurationMessage();
                            this.part18.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 19:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part19 = new DurationMessage();
                            this.part19.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 20:
                        {
                            int size;
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part20 = new DurationMessage();
                            this.part20.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 21:
                        {
                            int size;
                            // Field 21, tag 170 = 21 * 8 + 2, is the last sub-record.
                            length -= VarintCodec.ReadVarint32(reader, out size);
                            this.part21 = new DurationMessage();
                            this.part21.Deserialize(reader, size);
                            length -= size;
                            break;
                        }

                    case 22:
                        {
                            // Field 22 is a plain varint with no length prefix.
                            length -= VarintCodec.ReadVarint32(reader, out this.score);
                            break;
                        }

                    default:
                        {
                            // The low three bits of the tag decide how many bytes to consume for a
                            // field number with no case of its own.
                            int wireType = tag & 7;
                            if (wireType == 0)
                            {
                                int skipped;
                                // Type 0 is a varint, read and discarded; its byte count comes off
                                // length.
                                length -= VarintCodec.ReadVarint32(reader, out skipped);
                            }
                            else if (wireType == 1)
                            {
                                // Type 1 is a fixed eight-byte value; for example, tag 185 = 23 *
                                // 8 + 1 lands here, and eight bytes are read past.
                                reader.ReadBytes(8);
                                length -= 8;
                            }
                            else if (wireType == 2)
                            {
                                // Type 2 is a length prefix followed by that many bytes; for
                                // example, tag 186 = 23 * 8 + 2 followed by the varint 3 takes one
                                // prefix byte and then three payload bytes off length.
                                int size;
                                length -= VarintCodec.ReadVarint32(reader, out size);
                                reader.ReadBytes(size);
                                length -= size;
                            }
                            else if (wireType == 5)
                            {
                                // Type 5 is a fixed four-byte value, read past and subtracted from
                                // length.
                                reader.ReadBytes(4);
                                length -= 4;
                            }

                            break;
                        }
                }
            }
        }
    }
}
