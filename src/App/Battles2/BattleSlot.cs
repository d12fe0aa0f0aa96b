/*
 * Holds one battle slot record of eleven numbered fields: five integers, three DurationMessage
 * values and three strings. It converts the record to and from a protobuf-style tagged byte
 * stream. Setters store a value and clear the cached size, and CalculateSize recomputes that size
 * lazily. WriteTo emits every field in field-number order with its tag, and ToByteArray collects
 * that output in a MemoryStream. MergeFrom reads tag after tag until a byte budget is spent and
 * hands unknown field numbers to SkipField. Both constructors call
 * Bootstrapper.Bootstrap3.Initialize first, and the byte-array constructor then parses.
 */
namespace App.Battles2
{
    using System.IO;
    using Runtime2;
    using App.Net.Codec;
    using App.Net.Timing;

    /// <summary>
    /// Each tag written below is the field number shifted left three bits, ORed with a wire type: 0
    /// for the integer fields and 2 for nested messages and strings. So id at field 1 gets 8, and
    /// startTime at field 6 gets 6 &lt;&lt; 3 | 2 = 50.
    /// </summary>
    public class BattleSlot : MessageBase
    {
        /// <summary>
        /// Holds the memoized result of CalculateSize, where 0 means it must be recomputed, so each
        /// setter and MergeFrom set it back to 0.
        /// </summary>
        private int cachedSize;
        private int idValue;
        private int group;
        private int battleIdValue;
        private int slotValue;
        private int count;
        private DurationMessage startTime;
        private DurationMessage endTime;
        private DurationMessage timeValue;
        private string caption;
        private string subtitle;
        private string footer;

        /// <summary>
        /// Field 1, written under tag 8. The setter clears cachedSize so a later CalculateSize sees
        /// the new value.
        /// </summary>
        public int id
        {
            get
            {
                return this.idValue;
            }

            set
            {
                this.idValue = value;
                this.cachedSize = 0;
            }
        }

        public int GetGroup()
        {
            return this.group;
        }

        /// <summary>
        /// Field 2, tag 16 (2 &lt;&lt; 3 | 0).
        /// </summary>
        public void SetGroup(int value)
        {
            this.group = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 3, tag 24.
        /// </summary>
        public int battleId
        {
            get
            {
                return this.battleIdValue;
            }

            set
            {
                this.battleIdValue = value;
                this.cachedSize = 0;
            }
        }

        /// <summary>
        /// Field 4, tag 32.
        /// </summary>
        public int slot
        {
            get
            {
                return this.slotValue;
            }

            set
            {
                this.slotValue = value;
                this.cachedSize = 0;
            }
        }

        public int GetCount()
        {
            return this.count;
        }

        /// <summary>
        /// Field 5, tag 40. Like every setter in this class, it zeroes cachedSize.
        /// </summary>
        public void SetCount(int value)
        {
            this.count = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetStartTime()
        {
            return this.startTime;
        }

        /// <summary>
        /// Field 6, sent length-delimited under tag 50, with a length prefix taken from the
        /// message's GetEncodedSize.
        /// </summary>
        public void SetStartTime(DurationMessage value)
        {
            this.startTime = value;
            this.cachedSize = 0;
        }

        public DurationMessage GetEndTime()
        {
            return this.endTime;
        }

        /// <summary>
        /// Field 7, tag 58 (7 &lt;&lt; 3 | 2).
        /// </summary>
        public void SetEndTime(DurationMessage value)
        {
            this.endTime = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 8, tag 66.
        /// </summary>
        public DurationMessage time
        {
            get
            {
                return this.timeValue;
            }

            set
            {
                this.timeValue = value;
                this.cachedSize = 0;
            }
        }

        public string GetCaption()
        {
            return this.caption;
        }

        /// <summary>
        /// Field 9, a string under tag 74.
        /// </summary>
        public void SetCaption(string value)
        {
            this.caption = value;
            this.cachedSize = 0;
        }

        public string GetSubtitle()
        {
            return this.subtitle;
        }

        /// <summary>
        /// Field 10, tag 82.
        /// </summary>
        public void SetSubtitle(string value)
        {
            this.subtitle = value;
            this.cachedSize = 0;
        }

        public string GetFooter()
        {
            return this.footer;
        }

        /// <summary>
        /// Field 11, tag 90, the last field written.
        /// </summary>
        public void SetFooter(string value)
        {
            this.footer = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Calls Bootstrapper.Bootstrap3.Initialize and leaves the integers at 0 and the references
        /// null.
        /// </summary>
        public BattleSlot()
        {
            Bootstrapper.Bootstrap3.Initialize();
        }

        /// <summary>
        /// Initializes first, then parses the whole array as one message.
        /// </summary>
        public BattleSlot(byte[] data)
        {
            Bootstrapper.Bootstrap3.Initialize();
            this.MergeFrom(data);
        }

        /// <summary>
        /// Adds up tag bytes, value bytes and, for nested messages, a length prefix, using the same
        /// order and terms as WriteTo so the two agree. The total is kept in cachedSize and
        /// returned unchanged until a setter or MergeFrom clears it.
        /// </summary>
        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // A tag under 128 fits in one varint byte, so each tag term here adds 1. A value
                // such as 300 needs two bytes.
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.GetGroup());
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.battleId);
                this.cachedSize += VarintCodec.VarintSize32(32);
                this.cachedSize += VarintCodec.VarintSize32(this.slot);
                this.cachedSize += VarintCodec.VarintSize32(40);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCount());
                this.cachedSize += VarintCodec.VarintSize32(50);
                // Nested messages are counted twice: once as the varint size of their length and
                // once as the length itself. For example, a 5-byte body adds 1 + 5 = 6.
                this.cachedSize += VarintCodec.VarintSize32(this.GetStartTime().GetEncodedSize());
                this.cachedSize += this.GetStartTime().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(58);
                this.cachedSize += VarintCodec.VarintSize32(this.GetEndTime().GetEncodedSize());
                this.cachedSize += this.GetEndTime().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(66);
                this.cachedSize += VarintCodec.VarintSize32(this.time.GetEncodedSize());
                this.cachedSize += this.time.GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(74);
                this.cachedSize += VarintCodec.StringSize(this.GetCaption());
                this.cachedSize += VarintCodec.VarintSize32(82);
                this.cachedSize += VarintCodec.StringSize(this.GetSubtitle());
                this.cachedSize += VarintCodec.VarintSize32(90);
                this.cachedSize += VarintCodec.StringSize(this.GetFooter());
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Serializes through WriteTo into a growable MemoryStream and returns a copy of its
        /// contents. The cached size plays no part here.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes all eleven fields in ascending field order, including zero values, with no
        /// presence check.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.GetGroup());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.battleId);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, this.slot);
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, this.GetCount());
            VarintCodec.WriteVarint32(writer, 50);
            // The length has to come before the body so that MergeFrom can pass that count to
            // Deserialize and charge it against its budget.
            VarintCodec.WriteVarint32(writer, this.GetStartTime().GetEncodedSize());
            this.GetStartTime().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 58);
            VarintCodec.WriteVarint32(writer, this.GetEndTime().GetEncodedSize());
            this.GetEndTime().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 66);
            VarintCodec.WriteVarint32(writer, this.time.GetEncodedSize());
            this.time.Serialize(writer);
            VarintCodec.WriteVarint32(writer, 74);
            VarintCodec.WriteString(writer, this.GetCaption());
            VarintCodec.WriteVarint32(writer, 82);
            VarintCodec.WriteString(writer, this.GetSubtitle());
            VarintCodec.WriteVarint32(writer, 90);
            VarintCodec.WriteString(writer, this.GetFooter());
        }

        /// <summary>
        /// The array's full length becomes the byte budget for the other MergeFrom.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Starts at the reader's current position and stops once length reaches zero or below. A
        /// field seen more than once keeps the last value read.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            this.cachedSize = 0;
            while (length > 0)
            {
                int tag;
                // ReadVarint32 returns the number of bytes it consumed, so subtracting that keeps
                // length equal to the bytes still unread.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Drops the three wire-type bits. For example, tag 58 >> 3 = 7, which selects
                // endTime.
                var fieldNumber = tag >> 3;

                int startSize;
                int messageSize;
                switch (fieldNumber)
                {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out this.idValue);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out this.group);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out this.battleIdValue);
                        break;
                    case 4:
                        length -= VarintCodec.ReadVarint32(reader, out this.slotValue);
                        break;
                    case 5:
                        length -= VarintCodec.ReadVarint32(reader, out this.count);
                        break;
                    case 6:
                        // Each nested field is replaced by a fresh DurationMessage rather than
                        // merged into the old one. The budget is charged first for the prefix and
                        // then for the declared body size.
                        length -= VarintCodec.ReadVarint32(reader, out startSize);
                        this.startTime = new DurationMessage();
                        this.startTime.Deserialize(reader, startSize);
                        length -= startSize;
                        break;
                    case 7:
                        length -= VarintCodec.ReadVarint32(reader, out messageSize);
                        this.endTime = new DurationMessage();
                        this.endTime.Deserialize(reader, messageSize);
                        length -= messageSize;
                        break;
                    case 8:
                        length -= VarintCodec.ReadVarint32(reader, out messageSize);
                        this.timeValue = new DurationMessage();
                        this.timeValue.Deserialize(reader, messageSize);
                        length -= messageSize;
                        break;
                    case 9:
                        length -= VarintCodec.ReadString(reader, out this.caption);
                        break;
                    case 10:
                        length -= VarintCodec.ReadString(reader, out this.subtitle);
                        break;
                    case 11:
                        length -= VarintCodec.ReadString(reader, out this.footer);
                        break;
                    default:
                        // Any other field number is skipped according to its wire type, taken from
                        // the tag's low three bits.
                        length -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads past one field body of the given wire type and returns how many bytes it consumed,
        /// so MergeFrom can keep its budget accurate.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            int size;
            int fieldLength;
            switch (wireType)
            {
                case 0:
                    // For a varint, counts bytes until one has its top bit clear. For example,
                    // 0xAC 0x02 gives 2.
                    size = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        size++;
                    }

                    return size;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    // For a length-delimited field, the total is the prefix's own byte count plus
                    // the body length it announced.
                    size = VarintCodec.ReadVarint32(reader, out fieldLength);
                    reader.ReadBytes(fieldLength);
                    return size + fieldLength;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                // Any other wire type reads nothing and reports 0 bytes.
                default:
                    return 0;
            }
        }
    }
}
