/*
 * Holds one item record, made of an integer id, seven further integers and three strings, and
 * converts it to and from a tagged varint byte format. Each setter stores its value and clears
 * cachedSize. GetSerializedSize then refills cachedSize on demand by summing the same tag and
 * value encodings that WriteTo emits, in the same order. ToByteArray runs WriteTo into a memory
 * stream. The byte-array constructor and MergeFrom walk incoming bytes tag by tag, pick the case
 * from the field number, and subtract each read's byte count from the remaining length until none
 * is left.
 */
namespace App.Config.Items
{
    using Runtime2;
    using App.Net.Codec;
    using Bootstrapper;
    using System.IO;

    public class ItemConfig : MessageBase
    {
        /// <summary>
        /// Encoded byte count kept between calls to GetSerializedSize. Zero means it must be
        /// recomputed, and every setter and MergeFrom put it back to zero.
        /// </summary>
        private int cachedSize;
        private int idValue;
        private int stat2;
        private int stat3;
        private int stat4;
        private int stat5;
        private int stat6;
        private int stat7;
        private int stat8;
        private string nameValue;
        private string iconValue;
        private string desValue;

        public int id
        {
            get { return this.idValue; }
            // Clearing the cache here and in every setter below stops GetSerializedSize from
            // returning a size computed for an older value, since the encoded length depends on
            // the value.
            set { this.idValue = value; this.cachedSize = 0; }
        }

        public int GetStat2()
        {
            return this.stat2;
        }

        public void SetStat2(int value)
        {
            this.stat2 = value;
            this.cachedSize = 0;
        }

        public int GetStat3()
        {
            return this.stat3;
        }

        public void SetStat3(int value)
        {
            this.stat3 = value;
            this.cachedSize = 0;
        }

        public int GetStat4()
        {
            return this.stat4;
        }

        public void SetStat4(int value)
        {
            this.stat4 = value;
            this.cachedSize = 0;
        }

        public int GetStat5()
        {
            return this.stat5;
        }

        public void SetStat5(int value)
        {
            this.stat5 = value;
            this.cachedSize = 0;
        }

        public int GetStat6()
        {
            return this.stat6;
        }

        public void SetStat6(int value)
        {
            this.stat6 = value;
            this.cachedSize = 0;
        }

        public int GetStat7()
        {
            return this.stat7;
        }

        public void SetStat7(int value)
        {
            this.stat7 = value;
            this.cachedSize = 0;
        }

        public int GetStat8()
        {
            return this.stat8;
        }

        public void SetStat8(int value)
        {
            this.stat8 = value;
            this.cachedSize = 0;
        }

        public string name
        {
            get { return this.nameValue; }
            set { this.nameValue = value; this.cachedSize = 0; }
        }

        public string icon
        {
            get { return this.iconValue; }
            set { this.iconValue = value; this.cachedSize = 0; }
        }

        public string Des
        {
            get { return this.desValue; }
            set { this.desValue = value; this.cachedSize = 0; }
        }

        /// <summary>
        /// Bootstrap3.EnsureInitialized runs in both constructors before any field is touched;
        /// every field starts at its type's default.
        /// </summary>
        public ItemConfig()
        {
            Bootstrap3.EnsureInitialized();
        }

        public ItemConfig(byte[] bytes)
        {
            Bootstrap3.EnsureInitialized();
            this.MergeFrom(bytes);
        }

        /// <summary>
        /// Each tag constant is the field number times eight plus a wire type. 8 through 64 are
        /// fields 1 to 8 with type 0, each followed by a varint. 74, 82 and 90 are fields 9 to 11
        /// with type 2, each followed by WriteString's output; for example, 74 = 9 * 8 + 2, and
        /// MergeFrom gets 9 back by shifting right three bits. The terms here must match WriteTo's
        /// calls one for one, or the cached size disagrees with the bytes written.
        /// </summary>
        public int GetSerializedSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat2());
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat3());
                this.cachedSize += VarintCodec.VarintSize32(32);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat4());
                this.cachedSize += VarintCodec.VarintSize32(40);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat5());
                this.cachedSize += VarintCodec.VarintSize32(48);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat6());
                this.cachedSize += VarintCodec.VarintSize32(56);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat7());
                this.cachedSize += VarintCodec.VarintSize32(64);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStat8());
                this.cachedSize += VarintCodec.VarintSize32(74);
                this.cachedSize += VarintCodec.StringSize(this.name);
                this.cachedSize += VarintCodec.VarintSize32(82);
                this.cachedSize += VarintCodec.StringSize(this.icon);
                this.cachedSize += VarintCodec.VarintSize32(90);
                this.cachedSize += VarintCodec.StringSize(this.Des);
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Serializes into a growable MemoryStream and returns its contents.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            this.WriteTo(bw);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes fields 1 to 11 in ascending order, each as a tag followed by its value, including
        /// fields that hold zero, so the output always carries eleven tags.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.GetStat2());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.GetStat3());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, this.GetStat4());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, this.GetStat5());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, this.GetStat6());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, this.GetStat7());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, this.GetStat8());
            VarintCodec.WriteVarint32(writer, 74);
            VarintCodec.WriteString(writer, this.name);
            VarintCodec.WriteVarint32(writer, 82);
            VarintCodec.WriteString(writer, this.icon);
            VarintCodec.WriteVarint32(writer, 90);
            VarintCodec.WriteString(writer, this.Des);
        }

        /// <summary>
        /// Treats the whole array as one record, so its length becomes the byte budget for the loop
        /// below.
        /// </summary>
        public void MergeFrom(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// Overwrites only fields whose tags appear in the input: fields absent from the bytes keep
        /// their current values, and when a field number repeats, the last occurrence wins.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            // Values below are read straight into the backing fields, bypassing the setters, so
            // the cache is cleared once up front.
            this.cachedSize = 0;
            while (length > 0)
            {
                int tag;
                // ReadVarint32 returns how many bytes it consumed, and every read in this loop
                // subtracts that count, so length tracks the bytes left; the loop ends once it
                // reaches zero or below.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Shifting drops the three wire-type bits; the cast keeps only the low eight bits
                // of the field number.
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
                            length -= VarintCodec.ReadVarint32(reader, out this.stat2);
                            break;
                        }

                    case 3:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat3);
                            break;
                        }

                    case 4:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat4);
                            break;
                        }

                    case 5:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat5);
                            break;
                        }

                    case 6:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat6);
                            break;
                        }

                    case 7:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat7);
                            break;
                        }

                    case 8:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.stat8);
                            break;
                        }

                    case 9:
                        {
                            // ReadString's returned byte count is subtracted in the same way as
                            // the varint counts above.
                            length -= VarintCodec.ReadString(reader, out this.nameValue);
                            break;
                        }

                    case 10:
                        {
                            length -= VarintCodec.ReadString(reader, out this.iconValue);
                            break;
                        }

                    case 11:
                        {
                            length -= VarintCodec.ReadString(reader, out this.desValue);
                            break;
                        }
                }
            }
        }
    }
}
