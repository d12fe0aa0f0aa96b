/*
 * Represents a talisman record with index, talismanId, lv, exp and power, each a varint field
 * numbered 1 to 5 in that order. The property setters and the SetExp and SetPower methods clear
 * cachedSize. ByteSize, WriteTo and MergeFrom each follow fields 1 to 5. The byte constructor runs
 * EnsureInitialized and then fills the fields through FromBytes.
 */
using System.IO;

namespace Game.Talismans
{
    public class Talisman2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached byte count. Zero means stale, and all five setters reset it.
        /// </summary>
        private int cachedSize;
        private int indexValue;
        public int index
        {
            get
            {
                return this.indexValue;
            }
            set
            {
                this.indexValue = value;
                this.cachedSize = 0;
            }
        }
        private int talismanIdValue;
        public int talismanId
        {
            get
            {
                return this.talismanIdValue;
            }
            set
            {
                this.talismanIdValue = value;
                this.cachedSize = 0;
            }
        }
        private int levelValue;
        public int lv
        {
            get
            {
                return this.levelValue;
            }
            set
            {
                this.levelValue = value;
                this.cachedSize = 0;
            }
        }
        /// <summary>
        /// exp and power are reached through Get and Set methods rather than properties. Their
        /// setters clear cachedSize just as the property setters do.
        /// </summary>
        private int exp;
        public int GetExp()
        {
            return this.exp;
        }
        public void SetExp(int newExp)
        {
            this.exp = newExp;
            this.cachedSize = 0;
        }
        private int power;
        public int GetPower()
        {
            return this.power;
        }
        public void SetPower(int newPower)
        {
            this.power = newPower;
            this.cachedSize = 0;
        }

        public Talisman2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Talisman2(byte[] data)
        {
            // Initialization has to come before FromBytes, just as in the parameterless
            // constructor.
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags step by 8 because the field number sits above three wire-type bits, so
                // fields 1 to 5 give 8, 16, 24, 32 and 40. Index 0, talismanId 12, lv 3, exp 100
                // and power 90 in one-byte varints come to ten bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.talismanId);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetExp());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPower());
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            // WriteTo fills a fresh MemoryStream, and ToArray returns just the written bytes.
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            // All five fields are written unconditionally, zeros included, so the output always
            // has five tag and value pairs.
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.index);
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.talismanId);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.lv);
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetExp());
            Encoding.WireFormat.WriteVarint32(writer, 40);
            Encoding.WireFormat.WriteVarint32(writer, this.GetPower());
        }

        public void FromBytes(byte[] data)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
            // The array length sets how many bytes MergeFrom will consume.
            this.MergeFrom(binaryReader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // Every read subtracts its byte count from length, and the loop stops when none are
            // left. Fields absent from the input keep their current values, and a repeated field
            // keeps the last value read.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Removing the three wire-type bits turns tags 8 to 40 into field numbers 1 to 5.
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.talismanIdValue);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.levelValue);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.exp);
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.power);
                        break;
                }
            }
        }

    }
}
