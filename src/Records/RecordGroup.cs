/*
 * Writes a count as varint field 1, then each Tally2 record as a length-delimited field 2 entry.
 * The count is stored and written as given and is never derived from the number of records.
 * CalculateSize mirrors WriteTo and caches its total in cachedSize until a setter or list mutator
 * clears it. MergeFrom overwrites count and appends decoded records to the existing list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
namespace Records
{
    public class RecordGroup : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        private int count;
        public int GetCount()
        {
            return count;
        }

        public void SetCount(int value)
        { 
            count = value;
 
            cachedSize = 0;
        }
        
        /// <summary>
        /// Both constructors create this list empty. GetRecords returns a shallow copy, while
        /// SetRecords keeps the caller's list, whose later edits do not clear cachedSize.
        /// </summary>
        private List<App.Wire.Tally.Tally2> records;
        public List<App.Wire.Tally.Tally2> GetRecords()
        {
            return records.ToList();
        }

        public void SetRecords(List<App.Wire.Tally.Tally2> value)
        {
            records = value;
            cachedSize = 0;
        }

        public int GetRecordCount()
        {
            return records.Count;
        }
   
        public App.Wire.Tally.Tally2 GetRecord(int index)
        {
            return records[index];
        }
 
        public void SetRecord(int index, App.Wire.Tally.Tally2 value)
        {
            records[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveRecord(int index)
        {
            records.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddRecord(App.Wire.Tally.Tally2 value)
        {
            records.Add(value);
            cachedSize = 0;
        }
 
        public RecordGroup()
        {
            records = new List<App.Wire.Tally.Tally2>();
        }
        
        public RecordGroup(byte[] data)
        {
            records = new List<App.Wire.Tally.Tally2>();
            MergeFrom(data);
        }

        /// <summary>
        /// Adds tag 8 and the count, then for each record tag 18, its length varint and its
        /// ComputeSize body. With count 2, two 3-byte records and one-byte varints, the total is
        /// 2+(1+1+3)+(1+1+3)=12.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCount());
                foreach (var record in records)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(record.ComputeSize());
                    cachedSize += record.ComputeSize();
                }
            }
            return cachedSize;
        }
 
        public byte[] ToByteArray()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetCount());
            foreach (var record in records)
            {
                Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 2);
                Encoding.WireFormat.WriteVarint32(writer, record.ComputeSize());
                // record.WriteTo must emit the ComputeSize bytes just written as the length,
                // because the reader bounds the nested MergeFrom with that value.
                record.WriteTo(writer);
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Stops when the byte budget in remaining is used up. Each record is decoded from exactly
        /// its length prefix, and then that length is subtracted.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                switch (fieldId)
                {
                    case 1:
                        // Overwrites count from the wire, while records decoded in the same pass
                        // are appended independently, so the count and the list size can disagree.
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out count);
                        break;
                    case 2:
                        int length;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
                        var record = new App.Wire.Tally.Tally2();
                        record.MergeFrom(reader, length);
                        remaining -= length;
                        records.Add(record);
                        break;
                }
            }
        }
    }
}
