/*
 * Holds eleven integer combat statistics and converts them to and from a protocol-buffers-style
 * byte stream, each as a varint under field numbers 1 to 11. Setters store a value and clear
 * cachedSize. ComputeSize rebuilds the cached length by mirroring WriteTo's calls, and WriteTo
 * emits all eleven fields in order. MergeFrom clears the cache, then reads tags until its byte
 * budget is spent, storing known fields and stepping over the value of any other tag by its wire
 * type.
 */
using System.IO;
namespace App.Stats4
{
    public class CombatStats : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length in bytes, where zero means not yet computed; every setter and MergeFrom
        /// reset it.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// stat01 to stat11 are fields 1 to 11 on the wire, each numbered the same as its suffix.
        /// </summary>
        private int stat01;
        private int stat02;
        private int stat03;
        private int stat04;
        private int stat05;
        private int stat06;
        private int stat07;
        private int stat08;
        private int stat09;
        private int stat10;
        private int stat11;

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat01()
        {
            return stat01;
        }

        /// <summary>
        /// Each SetStatNN clears cachedSize so the next ComputeSize call recounts with the new
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat01(int value)
        {
            stat01 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat02()
        {
            return stat02;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat02(int value)
        {
            stat02 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat03()
        {
            return stat03;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat03(int value)
        {
            stat03 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat04()
        {
            return stat04;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat04(int value)
        {
            stat04 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat05()
        {
            return stat05;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat05(int value)
        {
            stat05 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat06()
        {
            return stat06;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat06(int value)
        {
            stat06 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat07()
        {
            return stat07;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat07(int value)
        {
            stat07 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat08()
        {
            return stat08;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat08(int value)
        {
            stat08 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat09()
        {
            return stat09;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat09(int value)
        {
            stat09 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat10()
        {
            return stat10;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat10(int value)
        {
            stat10 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetStat11()
        {
            return stat11;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStat11(int value)
        {
            stat11 = value;
            cachedSize = 0;
        }

        public CombatStats() : base()
        {
            // Starts with an empty cache so the first ComputeSize call computes the length.
            this.cachedSize = 0;
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to the parameterless constructor so EnsureInitialized has run and the cache is
        /// zero before MergeFrom reads the bytes.
        /// </summary>
        public CombatStats(byte[] data) : this()
        {
            this.MergeFrom(data);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Recomputes only when the cache is zero, summing from that zero; otherwise returns
            // the value cached by the last run.
            if (this.cachedSize == 0)
            {
                // Tags are the field number times eight with wire type 0, from 8 up to 88; with
                // 7-bit varint groups each costs one byte, so all-zero stats give 11 + 11 = 22
                // bytes.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat01());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat02());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat03());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat04());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat05());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat06());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat07());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat08());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat09());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat10());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
                // A stat of 200 instead of zero adds one byte, since 200 needs two 7-bit groups.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat11());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            // Runs WriteTo against a fresh MemoryStream and returns a copy of the bytes; the cache
            // is not consulted.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            // Every stat is written even when zero, in ascending field order, matching the
            // sequence ComputeSize counts.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat01());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat02());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat03());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat04());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat05());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat06());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat07());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat08());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat09());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat10());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
            // Tag 88 = 11 << 3 introduces the last field; case 11 in MergeFrom reads it back into
            // stat11.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetStat11());
        }

        public void MergeFrom(byte[] data)
        {
            // A null array throws from the MemoryStream constructor; an empty array gives a zero
            // budget, so nothing is read and only the cache is cleared.
            System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// remaining is the byte budget for this message; each read returns the bytes it consumed,
        /// which are subtracted, and the loop ends at zero or below.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            // Cleared once before the loop for the whole merge; a size cached before the call
            // would otherwise be returned for the new values.
            this.cachedSize = 0;
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // The low three bits of the tag are its wire type and the rest is the field
                // number: tag 88 gives 88 >> 3 = 11, selecting stat11.
                byte fieldNumber = (byte)(tag >> 3);

                // Stats missing from the input keep their values from before the call, since only
                // a matching case assigns.
                switch (fieldNumber)
                {
                    case 1:
                        // The value is read directly into the field, so the setter is not called;
                        // cachedSize was cleared above.
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat01);
                        break;
                    case 2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat02);
                        break;
                    case 3:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat03);
                        break;
                    case 4:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat04);
                        break;
                    case 5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat05);
                        break;
                    case 6:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat06);
                        break;
                    case 7:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat07);
                        break;
                    case 8:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat08);
                        break;
                    case 9:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat09);
                        break;
                    case 10:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat10);
                        break;
                    case 11:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.stat11);
                        break;
                    // For a tag that matches no case, its value is skipped by its wire type, so the
                    // next loop pass starts at the following tag.
                    default:
                        // skipped holds the number of payload bytes still to pass over after the
                        // tag.
                        int skipped = 0;
                        // Wire type 0: the varint is read only to advance the reader and the
                        // budget, then skipped is zeroed so ReadBytes below consumes nothing more.
                        if ((tag & 7) == 0)
                        {
                            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skipped);
                            skipped = 0;
                        }
                        else if ((tag & 7) == 2)
                        {
                            // Wire type 2: the varint read here is the payload length, so
                            // ReadBytes below steps over that many bytes; tag 98 = 12 << 3 | 2
                            // with a length of 3 skips 3 bytes after the length.
                            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skipped);
                        }
                        else if ((tag & 7) == 1 || (tag & 7) == 5)
                        {
                            // Wire types 1 and 5 carry fixed 8-byte and 4-byte values with no
                            // length prefix; tag 101 = 12 << 3 | 5 skips 4 bytes.
                            skipped = (tag & 7) == 1 ? 8 : 4;
                        }
                        // Any other wire type leaves skipped at zero, so nothing beyond the tag is
                        // consumed for it.
                        reader.ReadBytes(skipped);
                        // The skipped payload comes off the budget here, separately from the bytes
                        // spent on the tag and any length varint.
                        remaining -= skipped;
                        break;
                }
            }
        }
    }
}
