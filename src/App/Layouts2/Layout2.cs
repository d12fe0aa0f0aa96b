/*
 * Encodes a grid's column count, its row count and a list of Category segments as a protobuf-style
 * message. Columns and rows are fields 1 and 2 as varints. Each segment is field 3 as a
 * length-prefixed nested message. The setters and list mutators zero cachedSize so that
 * CalculateSize recounts lazily. Serialize writes columns, rows and then segments, in the same
 * order that CalculateSize counts them. Deserialize adds the decoded segments after any already in
 * the list.
 */
namespace App.Layouts2
{
    using App.Protocol;
    using App.Categories;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class Layout2 : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means stale. A real size is at least four bytes, because
        /// both varint fields are always counted.
        /// </summary>
        private int cachedSize;
        private int columns;
        private int rows;
        private List<Category> segments;

        public int GetColumns()
        {
            return this.columns;
        }

        public void SetColumns(int value)
        {
            this.columns = value;
            this.cachedSize = 0;
        }

        public int GetRows()
        {
            return this.rows;
        }

        public void SetRows(int value)
        {
            this.rows = value;
            this.cachedSize = 0;
        }

        public List<Category> GetSegments()
        {
            // Returns a new list, so the caller can change its contents without touching this
            // message. The segments inside are shared instances.
            return this.segments.ToList<Category>();
        }

        public void SetSegments(List<Category> value)
        {
            // Takes the caller's list reference as the backing store, without copying it.
            this.segments = value;
            this.cachedSize = 0;
        }

        public int GetSegmentCount()
        {
            return this.segments.Count;
        }

        public Category GetSegment(int index)
        {
            return this.segments[index];
        }

        public void ReplaceSegment(int index, Category segment)
        {
            this.segments[index] = segment;
            this.cachedSize = 0;
        }

        public void RemoveSegmentAt(int index)
        {
            this.segments.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddSegment(Category segment)
        {
            this.segments.Add(segment);
            this.cachedSize = 0;
        }

        public Layout2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.segments = new List<Category>();
        }

        public Layout2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The segments list has to exist before decoding, because each field-3 entry is added
            // to it.
            this.segments = new List<Category>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags 8 and 0x10 are fields 1 and 2 with varint wire type, one byte each. A 4 × 3
                // grid with no segments therefore measures 1 + 1 + 1 + 1 = 4.
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetColumns());
                this.cachedSize += WireFormat.ComputeVarint32Size(0x10);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRows());
                foreach (Category segment in this.segments)
                {
                    // Tag 0x1a is (3 << 3) | 2, meaning field 3 with the length-delimited type. A
                    // 6-byte segment adds 1 + 1 + 6 = 8.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x1a);
                    this.cachedSize += WireFormat.ComputeVarint32Size(segment.ComputeSize);
                    this.cachedSize += segment.ComputeSize;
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
            WireFormat.WriteVarint32(writer, this.GetColumns());
            WireFormat.WriteVarint32(writer, 0x10);
            // Rows are written even when zero, matching CalculateSize because it always counts
            // them.
            WireFormat.WriteVarint32(writer, this.GetRows());
            foreach (Category segment in this.segments)
            {
                WireFormat.WriteVarint32(writer, 0x1a);
                // The length prefix tells the reader how many bytes belong to this segment.
                WireFormat.WriteVarint32(writer, segment.ComputeSize);
                segment.WriteTo(writer);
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
            Category segment;
            while (remaining > 0)
            {
                // The byte count of each tag is taken off the budget before its value is read.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                // The field number after the shift selects columns (1), rows (2) or a segment (3).
                // A repeated scalar field keeps its last value.
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.columns);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out this.rows);
                        break;

                    case 3:
                        remaining -= WireFormat.ReadVarint32(reader, out length);
                        segment = new Category();
                        // MergeFrom reads exactly length bytes, and remaining drops by the same
                        // amount so that the outer loop stays aligned.
                        segment.MergeFrom(reader, length);
                        remaining -= length;
                        this.segments.Add(segment);
                        break;
                }
            }
        }
    }
}
