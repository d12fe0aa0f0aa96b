/*
 * Holds an id, a name and a list of BattleReport labels, and converts them to and from a
 * protobuf-style byte stream. The id is field 1 as a varint, the name is field 2 as a string, and
 * each label is field 3 as a length-prefixed nested message. The setters and list mutators zero
 * cachedSize so that CalculateSize recounts on demand. Serialize writes the fields in the same
 * order that CalculateSize counts them. Deserialize adds decoded labels to the existing list and
 * passes unknown field numbers to SkipField, which uses the tag's wire type to work out how many
 * bytes to discard.
 */
namespace App.NamedGroups
{
    using App.Protocol;
    using global::Protocol.Battle;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class NamedGroup : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means stale. The id tag and value alone give at least two
        /// bytes, so 0 never stands for a computed size.
        /// </summary>
        private int cachedSize;
        private int id;
        private string name;
        private List<BattleReport> labels;

        public int GetId()
        {
            return this.id;
        }

        public void SetId(int value)
        {
            this.id = value;
            this.cachedSize = 0;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
            this.cachedSize = 0;
        }

        public List<BattleReport> GetLabels()
        {
            // ToList returns a separate list, so changes made to it do not alter this message. The
            // BattleReport objects are shared.
            return this.labels.ToList<BattleReport>();
        }

        public void SetLabels(List<BattleReport> value)
        {
            // Keeps the caller's list reference itself as the backing store.
            this.labels = value;
            this.cachedSize = 0;
        }

        public int GetLabelCount()
        {
            return this.labels.Count;
        }

        public BattleReport GetLabel(int index)
        {
            return this.labels[index];
        }

        public void ReplaceLabel(int index, BattleReport label)
        {
            this.labels[index] = label;
            this.cachedSize = 0;
        }

        public void RemoveLabelAt(int index)
        {
            this.labels.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddLabel(BattleReport label)
        {
            this.labels.Add(label);
            this.cachedSize = 0;
        }

        public NamedGroup()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.labels = new List<BattleReport>();
        }

        public NamedGroup(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The labels list must exist before Deserialize, because each field-3 entry is added
            // to it.
            this.labels = new List<BattleReport>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetId());
                // Tag 0x12 is field 2 with the length-delimited wire type, which is how the name
                // string is carried.
                this.cachedSize += WireFormat.ComputeVarint32Size(0x12);
                this.cachedSize += WireFormat.ComputeStringSize(this.GetName());
                foreach (BattleReport label in this.labels)
                {
                    // Tag 0x1a marks field 3, length-delimited. Each label adds this tag, the
                    // varint size of its length, and its own bytes.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x1a);
                    this.cachedSize += WireFormat.ComputeVarint32Size(label.ComputeSize());
                    this.cachedSize += label.ComputeSize();
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            this.Serialize(writer);
            return output.ToArray();
        }

        public void Serialize(BinaryWriter writer)
        {
            WireFormat.WriteVarint32(writer, 8);
            WireFormat.WriteVarint32(writer, this.GetId());
            WireFormat.WriteVarint32(writer, 0x12);
            WireFormat.WriteString(writer, this.GetName());
            foreach (BattleReport label in this.labels)
            {
                WireFormat.WriteVarint32(writer, 0x1a);
                // The length prefix has to equal what label.Serialize writes, because Deserialize
                // uses it as the label's byte budget.
                WireFormat.WriteVarint32(writer, label.ComputeSize());
                label.Serialize(writer);
            }
        }

        /// <summary>
        /// Discards the value that follows an already-read tag and returns the number of bytes
        /// consumed, so that the caller can charge them against its budget.
        /// </summary>
        private int SkipField(BinaryReader reader, int tag)
        {
            int count;
            int length;
            // The low three bits of the tag hold the wire type, which fixes how many value bytes
            // follow.
            switch (tag & 7)
            {
                case 0:
                    count = 1;
                    // A varint continues while a byte's high bit is set. For example, 96 01 stops
                    // at the second byte, so this returns 2.
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        count++;
                    }
                    return count;

                case 1:
                    // Wire type 1 is a fixed 8-byte value.
                    reader.ReadBytes(8);
                    return 8;

                case 2:
                    // The count is the size of the length prefix plus the payload. A prefix byte
                    // of 03 followed by three bytes returns 1 + 3 = 4.
                    count = WireFormat.ReadVarint32(reader, out length);
                    reader.ReadBytes(length);
                    return count + length;

                case 5:
                    // Wire type 5 is a fixed 4-byte value.
                    reader.ReadBytes(4);
                    return 4;

                default:
                    // Group and undefined wire types carry no length, so only the tag is consumed.
                    return 0;
            }
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            int length;
            BattleReport label;
            while (remaining > 0)
            {
                // The tag's byte count is taken off the budget first, so the field handlers below
                // only account for their own value bytes.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                // Only the field number is examined. Unknown numbers are skipped by wire type.
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.id);
                        break;

                    case 2:
                        // ReadString reports the bytes it consumed, and subtracting them keeps
                        // remaining aligned with the stream.
                        remaining -= WireFormat.ReadString(reader, out this.name);
                        break;

                    case 3:
                        remaining -= WireFormat.ReadVarint32(reader, out length);
                        label = new BattleReport();
                        // The nested Deserialize gets exactly length bytes, and the same length is
                        // then subtracted from remaining.
                        label.Deserialize(reader, length);
                        remaining -= length;
                        this.labels.Add(label);
                        break;

                    default:
                        // An unknown field 4 with tag 0x20 (varint) followed by 96 01 makes
                        // SkipField return 2, and remaining drops by that amount.
                        remaining -= this.SkipField(reader, tag);
                        break;
                }
            }
        }
    }
}
