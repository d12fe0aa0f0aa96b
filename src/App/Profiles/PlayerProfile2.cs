/*
 * Represents a message with an integer id, a title string and eighteen nested DurationMessage
 * sections, and converts it to and from a tagged varint byte layout. Every setter clears
 * cachedSize. CalculateSize then sums the tags, the title's encoding and each section's cost,
 * using SectionSize for the nested ones. WriteTo emits all twenty fields in field-number order
 * through WriteSection, which puts each section's length before it. MergeFrom reverses this: it
 * reads tags until its byte budget runs out, parses sections through ReadSection and steps over
 * field numbers it does not handle with SkipField.
 */
#pragma warning disable 1591, 0612, 0618, 1587

namespace App.Profiles
{
    #region Messages
    public class PlayerProfile2 : Runtime2.MessageBase
    {
        public int id
        {
            get
            {
                return idValue;
            }
            set
            {
                idValue = value;
                // Every setter in this class clears the cache this way, so a changed field is
                // counted on the next size read.
                cachedSize = 0;
            }
        }

        private int idValue;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                cachedSize = 0;
            }
        }

        private string title;

        /// <summary>
        /// Sections 3 to 20 are all sized and written without a null check, so each must hold a
        /// DurationMessage before CalculateSize, WriteTo or ToByteArray is used.
        /// </summary>
        public App.Net.Timing.DurationMessage Section3
        {
            get
            {
                return section3;
            }
            set
            {
                section3 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section3;

        public App.Net.Timing.DurationMessage Section4
        {
            get
            {
                return section4;
            }
            set
            {
                section4 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section4;

        public App.Net.Timing.DurationMessage Section5
        {
            get
            {
                return section5;
            }
            set
            {
                section5 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section5;

        public App.Net.Timing.DurationMessage Section6
        {
            get
            {
                return section6;
            }
            set
            {
                section6 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section6;

        public App.Net.Timing.DurationMessage Section7
        {
            get
            {
                return section7;
            }
            set
            {
                section7 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section7;

        public App.Net.Timing.DurationMessage Section8
        {
            get
            {
                return section8;
            }
            set
            {
                section8 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section8;

        public App.Net.Timing.DurationMessage Section9
        {
            get
            {
                return section9;
            }
            set
            {
                section9 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section9;

        public App.Net.Timing.DurationMessage Section10
        {
            get
            {
                return section10;
            }
            set
            {
                section10 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section10;

        public App.Net.Timing.DurationMessage Section11
        {
            get
            {
                return section11;
            }
            set
            {
                section11 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section11;

        public App.Net.Timing.DurationMessage Section12
        {
            get
            {
                return section12;
            }
            set
            {
                section12 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section12;

        public App.Net.Timing.DurationMessage Section13
        {
            get
            {
                return section13;
            }
            set
            {
                section13 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section13;

        public App.Net.Timing.DurationMessage Section14
        {
            get
            {
                return section14;
            }
            set
            {
                section14 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section14;

        public App.Net.Timing.DurationMessage Section15
        {
            get
            {
                return section15;
            }
            set
            {
                section15 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section15;

        public App.Net.Timing.DurationMessage Section16
        {
            get
            {
                return section16;
            }
            set
            {
                section16 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section16;

        public App.Net.Timing.DurationMessage Section17
        {
            get
            {
                return section17;
            }
            set
            {
                section17 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section17;

        public App.Net.Timing.DurationMessage Section18
        {
            get
            {
                return section18;
            }
            set
            {
                section18 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section18;

        public App.Net.Timing.DurationMessage Section19
        {
            get
            {
                return section19;
            }
            set
            {
                section19 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section19;

        public App.Net.Timing.DurationMessage Section20
        {
            get
            {
                return section20;
            }
            set
            {
                section20 = value;
                cachedSize = 0;
            }
        }

        private App.Net.Timing.DurationMessage section20;

        // The accessors of Title under their obfuscated names (id's are ahzs/ahzt): ValueTable
        // stores the translated title back through SetTitle when the row is loaded, and callers read
        // it as the job's name.
        public string GetTitle()
        {
            return Title;
        }

        /// <summary>
        /// Going through the Title property rather than the title field is what clears cachedSize.
        /// GetTitle, GetName and GetJobName all return this same value.
        /// </summary>
        public void SetTitle(string value)
        {
            Title = value;
        }

        public string GetName()
        {
            return Title;
        }

        public string GetJobName()
        {
            return Title;
        }

        public PlayerProfile2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Calls the same initialization as the parameterless constructor before MergeFrom, so
        /// fields are filled only after Bootstrap3.EnsureInitialized has run. Fields absent from b
        /// keep their defaults.
        /// </summary>
        public PlayerProfile2(byte[] b)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(b);
        }

        public int CalculateSize
        {
            get
            {
                // The id and title tags alone add bytes, so a computed size is never zero, and
                // zero can stand for not yet computed.
                if (cachedSize == 0)
                {
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                    // Tag 18 is (2 << 3) | 2, field 2 as a length-delimited value. StringSize adds
                    // the cost of the title itself.
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
                    cachedSize += App.Net.Codec.VarintCodec.StringSize(Title);
                    // Section tags are (n << 3) | 2 for n from 3 to 20, which gives 26, 34 and so
                    // on in steps of 8 up to 162. From Section16 on, the tag is 130 or more and
                    // needs two varint bytes instead of one.
                    cachedSize += SectionSize(26, Section3);
                    cachedSize += SectionSize(34, Section4);
                    cachedSize += SectionSize(42, Section5);
                    cachedSize += SectionSize(50, Section6);
                    cachedSize += SectionSize(58, Section7);
                    cachedSize += SectionSize(66, Section8);
                    cachedSize += SectionSize(74, Section9);
                    cachedSize += SectionSize(82, Section10);
                    cachedSize += SectionSize(90, Section11);
                    cachedSize += SectionSize(98, Section12);
                    cachedSize += SectionSize(106, Section13);
                    cachedSize += SectionSize(114, Section14);
                    cachedSize += SectionSize(122, Section15);
                    cachedSize += SectionSize(130, Section16);
                    cachedSize += SectionSize(138, Section17);
                    cachedSize += SectionSize(146, Section18);
                    cachedSize += SectionSize(154, Section19);
                    cachedSize += SectionSize(162, Section20);
                }

                return cachedSize;
            }
        }

        int cachedSize = 0;

        /// <summary>
        /// Returns the full cost of one nested field: tag bytes, length-prefix bytes and body. With
        /// tag 26 and a 5-byte body that is 1 + 1 + 5 = 7.
        /// </summary>
        private static int SectionSize(int tag, App.Net.Timing.DurationMessage section)
        {
            // GetEncodedSize must match the bytes Serialize writes, because the same number
            // becomes the length prefix that the reader relies on.
            int size = section.GetEncodedSize();
            return App.Net.Codec.VarintCodec.VarintSize32(tag)
                + App.Net.Codec.VarintCodec.VarintSize32(size)
                + size;
        }

        /// <summary>
        /// Builds a fresh stream on each call and returns a copy of everything WriteTo put into it.
        /// The cached size is not consulted.
        /// </summary>
        public byte[] ToByteArray()
        {
            var byteArrayStream = new System.IO.MemoryStream();
            var binaryWriter = new System.IO.BinaryWriter(byteArrayStream);
            WriteTo(binaryWriter);
            return byteArrayStream.ToArray();
        }

        /// <summary>
        /// Every field is written, even a zero id, in the same order in which CalculateSize sums
        /// them. A change to one of these methods must be made in the other.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter binaryWriter)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 8);
            // id goes out as a plain varint after its tag 8, which is field 1 with wire type 0.
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, id);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 18);
            App.Net.Codec.VarintCodec.WriteString(binaryWriter, Title);
            WriteSection(binaryWriter, 26, Section3);
            WriteSection(binaryWriter, 34, Section4);
            WriteSection(binaryWriter, 42, Section5);
            WriteSection(binaryWriter, 50, Section6);
            WriteSection(binaryWriter, 58, Section7);
            WriteSection(binaryWriter, 66, Section8);
            WriteSection(binaryWriter, 74, Section9);
            WriteSection(binaryWriter, 82, Section10);
            WriteSection(binaryWriter, 90, Section11);
            WriteSection(binaryWriter, 98, Section12);
            WriteSection(binaryWriter, 106, Section13);
            WriteSection(binaryWriter, 114, Section14);
            WriteSection(binaryWriter, 122, Section15);
            WriteSection(binaryWriter, 130, Section16);
            WriteSection(binaryWriter, 138, Section17);
            WriteSection(binaryWriter, 146, Section18);
            WriteSection(binaryWriter, 154, Section19);
            WriteSection(binaryWriter, 162, Section20);
        }

        /// <summary>
        /// Emits the tag, then the body length from GetEncodedSize, then the body. ReadSection
        /// depends on this length to know where the section ends.
        /// </summary>
        private static void WriteSection(System.IO.BinaryWriter binaryWriter, int tag, App.Net.Timing.DurationMessage section)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, tag);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, section.GetEncodedSize());
            section.Serialize(binaryWriter);
        }

        /// <summary>
        /// The whole array is taken as one message, and its length becomes the budget for the
        /// reading loop.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Fields found in the input overwrite the current values, and absent ones stay as they
        /// were. When a field number repeats, the last occurrence wins, and a repeated section is
        /// replaced by a new object rather than combined.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                // length tracks the unread bytes. Each branch charges what it consumed, tag
                // included, so the loop stops at the end of this message's budget.
                length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Only the field number picks the branch. The low three wire-type bits are
                // dropped.
                switch (tag >> 3)
                {
                    case 1:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case 2:
                        length -= App.Net.Codec.VarintCodec.ReadString(reader, out title);
                        break;
                    case 3:
                        // ReadSection lowers length itself through ref, covering both the prefix
                        // and the section body.
                        section3 = ReadSection(reader, ref length);
                        break;
                    case 4:
                        section4 = ReadSection(reader, ref length);
                        break;
                    case 5:
                        section5 = ReadSection(reader, ref length);
                        break;
                    case 6:
                        section6 = ReadSection(reader, ref length);
                        break;
                    case 7:
                        section7 = ReadSection(reader, ref length);
                        break;
                    case 8:
                        section8 = ReadSection(reader, ref length);
                        break;
                    case 9:
                        section9 = ReadSection(reader, ref length);
                        break;
                    case 10:
                        section10 = ReadSection(reader, ref length);
                        break;
                    case 11:
                        section11 = ReadSection(reader, ref length);
                        break;
                    case 12:
                        section12 = ReadSection(reader, ref length);
                        break;
                    case 13:
                        section13 = ReadSection(reader, ref length);
                        break;
                    case 14:
                        section14 = ReadSection(reader, ref length);
                        break;
                    case 15:
                        section15 = ReadSection(reader, ref length);
                        break;
                    case 16:
                        section16 = ReadSection(reader, ref length);
                        break;
                    case 17:
                        section17 = ReadSection(reader, ref length);
                        break;
                    case 18:
                        section18 = ReadSection(reader, ref length);
                        break;
                    case 19:
                        section19 = ReadSection(reader, ref length);
                        break;
                    case 20:
                        section20 = ReadSection(reader, ref length);
                        break;
                    // A tag whose field number has no case is skipped according to its wire type.
                    // Tag 168 is field 21 with wire type 0, so SkipField reads one varint and
                    // parsing continues with the next tag.
                    default:
                        length -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the body length, lets Deserialize fill a fresh DurationMessage from that many
        /// bytes, and charges both the prefix and the body to the caller's budget.
        /// </summary>
        private static App.Net.Timing.DurationMessage ReadSection(System.IO.BinaryReader reader, ref int length)
        {
            int size;
            length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out size);
            var section = new App.Net.Timing.DurationMessage();
            // size is passed as the section's limit. The parent loop resumes at the next tag only
            // if Deserialize reads exactly that many bytes.
            section.Deserialize(reader, size);
            length -= size;
            return section;
        }

        /// <summary>
        /// Consumes the payload of a field that is not known here and returns its byte count.
        /// </summary>
        private static int SkipField(System.IO.BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                // A varint ends at the first byte with bit 7 clear. For the bytes 0xAC 0x02, the
                // first has the bit set and the second does not, so 2 is returned.
                case 0:
                    int count = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        count++;
                    }
                    return count;
                // Wire type 1 is a fixed 8-byte value and wire type 5 a fixed 4-byte one. Neither
                // carries a length prefix.
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int size;
                    // prefix is the byte count of the length varint itself, so both it and the
                    // body are charged. A length byte 0x03 followed by three data bytes returns 1
                    // + 3 = 4.
                    int prefix = App.Net.Codec.VarintCodec.ReadVarint32(reader, out size);
                    reader.ReadBytes(size);
                    return prefix + size;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    // Group and undefined wire types carry no length, so only the tag is consumed.
                    return 0;
            }
        }
    }

    #endregion
}

#pragma warning restore 1591, 0612, 0618, 1587
