/*
 * Holds a skill record of eight integers and two strings and converts it to and from a
 * protocol-buffers-style byte stream. Every setter stores its value and clears cachedSize.
 * ComputeSize refills that cache by mirroring WriteTo's calls, WriteTo writes all ten fields in
 * field order, and MergeFrom reads tags until its byte budget is used up. Field numbers run 1 to
 * 10, with name at 3, des at 6 and id at 7, so the value suffixes do not follow the field numbers.
 */
using System.IO;
namespace App.Skills3
{
    public class SkillInfo : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length in bytes, where zero means not yet computed; all ten setters reset it.
        /// </summary>
        private int cachedSize;
        private int value01;
        private int value02;
        private string skillName;
        /// <summary>
        /// value03 and value04 are fields 4 and 5; value05 to value07 are fields 8 to 10.
        /// </summary>
        private int value03;
        private int value04;
        private string description;
        /// <summary>
        /// Field 7, written under tag 56 and read by case 7.
        /// </summary>
        private int skillId;
        private int value05;
        private int value06;
        private int value07;

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue01()
        {
            return value01;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue01(int value)
        {
            value01 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue02()
        {
            return value02;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue02(int value)
        {
            value02 = value;
            cachedSize = 0;
        }

        /// <summary>
        /// name, des and id are properties; the other seven fields use Get/Set method pairs, and
        /// both forms clear the cache on set.
        /// </summary>
        public string name
        {
            get {
                return skillName;
            }
            set {
                skillName = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue03()
        {
            return value03;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue03(int value)
        {
            value03 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue04()
        {
            return value04;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue04(int value)
        {
            value04 = value;
            cachedSize = 0;
        }

        public string des
        {
            get {
                return description;
            }
            set {
                description = value;
                cachedSize = 0;
            }
        }

        public int id
        {
            get {
                return skillId;
            }
            set {
                skillId = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue05()
        {
            return value05;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue05(int value)
        {
            value05 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue06()
        {
            return value06;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue06(int value)
        {
            value06 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue07()
        {
            return value07;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue07(int value)
        {
            value07 = value;
            cachedSize = 0;
        }

        public SkillInfo() : base()
        {
            this.cachedSize = 0;
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the cache starts at zero and
        /// EnsureInitialized has run before MergeFrom fills the fields.
        /// </summary>
        public SkillInfo(byte[] data) : this()
        {
            this.MergeFrom(data);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Recomputes only when the cache is zero, starting the sum from that zero; a non-zero
            // cache is returned as is.
            if (this.cachedSize == 0)
            {
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue01());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue02());
                // Tag 26 = 3 << 3 | 2 marks field 3 as length-delimited, so the name is sized with
                // StringSize rather than VarintSize32; tag 50 = 6 << 3 | 2 does the same for des.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
                this.cachedSize += App.Net.Codec.VarintCodec.StringSize(this.name);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue03());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue04());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(50);
                this.cachedSize += App.Net.Codec.VarintCodec.StringSize(this.des);
                // Tag 56 = 7 << 3 | 0 carries the id as a varint; with 7-bit varint groups an id
                // of 150 costs 2 bytes plus 1 for the tag.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue05());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue06());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue07());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            // Runs WriteTo against a fresh MemoryStream and returns a copy of the written bytes;
            // ComputeSize plays no part, so its cache is neither read nor updated.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            // All ten fields are written every time, including zero values, in the same order
            // ComputeSize counts them; keeping the two lists aligned keeps ComputeSize equal to
            // the output length.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue01());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue02());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
            App.Net.Codec.VarintCodec.WriteString(writer, this.name);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue03());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue04());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 50);
            App.Net.Codec.VarintCodec.WriteString(writer, this.des);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue05());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue06());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue07());
        }

        public void MergeFrom(byte[] data)
        {
            // A null array throws from the MemoryStream constructor; an empty array gives a zero
            // budget, so the fields keep their values.
            System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// remaining bounds how many bytes are taken from reader; each read returns its byte count,
        /// which is subtracted, and the loop ends at zero or below.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Shifting off the low three wire-type bits gives the field number: tag 50 >> 3 =
                // 6 selects the description case.
                byte fieldNumber = (byte)(tag >> 3);

                // Only the matching case assigns, so fields missing from the input keep the values
                // they had before the call.
                switch (fieldNumber)
                {
                    case 1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value01);
                        break;
                    case 2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value02);
                        break;
                    case 3:
                        // Strings are read into skillName and description directly, not through
                        // the name and des setters.
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out this.skillName);
                        break;
                    case 4:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value03);
                        break;
                    case 5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value04);
                        break;
                    case 6:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out this.description);
                        break;
                    case 7:
                        // Case 7 pairs with tag 56 in WriteTo and the id term in ComputeSize; the
                        // three must change together if the field number does.
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.skillId);
                        break;
                    case 8:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value05);
                        break;
                    case 9:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value06);
                        break;
                    case 10:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value07);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
