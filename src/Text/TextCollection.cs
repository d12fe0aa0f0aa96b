/*
 * Writes a kind value plus three repeated lists: names as field 2 strings, codes as field 3
 * varints and labels as field 4 strings. Each list element gets its own tag, written in list
 * order, with all names before any code and all codes before any label. String handling is
 * delegated to WriteString, ComputeStringSize and ReadString. CalculateSize caches its total in
 * cachedSize until a setter or list mutator clears it. MergeFrom overwrites kind and appends each
 * decoded string or code to its list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
namespace Text
{
    public class TextCollection : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        private int kind;
        public int GetKind()
        {
            return kind;
        }

        public void SetKind(int value)
        { 
            kind = value;
 
            cachedSize = 0;
        }
        
        /// <summary>
        /// All three lists start empty in both constructors. The getters hand out copies, while the
        /// list setters keep the caller's instance, whose later edits do not clear cachedSize.
        /// </summary>
        private List<string> names;
        public List<string> GetNames()
        {
            return names.ToList();
        }

        public void SetNames(List<string> value)
        {
            names = value;
            cachedSize = 0;
        }

        public int GetNameCount()
        {
            return names.Count;
        }
   
        public string GetName(int index)
        {
            return names[index];
        }
 
        public void SetName(int index, string value)
        {
            names[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveName(int index)
        {
            names.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddName(string value)
        {
            names.Add(value);
            cachedSize = 0;
        }
        
        /// <summary>
        /// Codes are not packed: each value carries its own tag 24, so three codes of one varint
        /// byte each cost six bytes.
        /// </summary>
        private List<int> codes;
        public List<int> GetCodes()
        {
            return codes.ToList();
        }

        public void SetCodes(List<int> value)
        {
            codes = value;
            cachedSize = 0;
        }

        public int GetCodeCount()
        {
            return codes.Count;
        }
   
        public int GetCode(int index)
        {
            return codes[index];
        }
 
        public void SetCode(int index, int value)
        {
            codes[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveCode(int index)
        {
            codes.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddCode(int value)
        {
            codes.Add(value);
            cachedSize = 0;
        }
        
        private List<string> labels;
        public List<string> GetLabels()
        {
            return labels.ToList();
        }

        public void SetLabels(List<string> value)
        {
            labels = value;
            cachedSize = 0;
        }

        public int GetLabelCount()
        {
            return labels.Count;
        }
   
        public string GetLabel(int index)
        {
            return labels[index];
        }
 
        public void SetLabel(int index, string value)
        {
            labels[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveLabel(int index)
        {
            labels.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddLabel(string value)
        {
            labels.Add(value);
            cachedSize = 0;
        }
 
        public TextCollection()
        {
            names = new List<string>();
            codes = new List<int>();
            labels = new List<string>();
        }
        
        public TextCollection(byte[] data)
        {
            names = new List<string>();
            codes = new List<int>();
            labels = new List<string>();
            MergeFrom(data);
        }

        /// <summary>
        /// Strings add only their tag here, so ComputeStringSize has to cover everything
        /// WriteString emits, including any length it writes. With kind 1, one name, codes 7 and 9,
        /// no labels and one-byte varints, the total is 2+(1+ComputeStringSize(name))+4.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
                foreach (var name in names)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeStringSize(name);
                }
                foreach (var code in codes)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 0);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(code);
                }
                foreach (var label in labels)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(4 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeStringSize(label);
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

        /// <summary>
        /// The field order and tags here must stay matched with CalculateSize, because the cached
        /// size describes exactly these bytes.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetKind());
            foreach (var name in names)
            {
                Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 2);
                Encoding.WireFormat.WriteString(writer, name);
            }
            foreach (var code in codes)
            {
                Encoding.WireFormat.WriteVarint32(writer, 3 << 3 | 0);
                Encoding.WireFormat.WriteVarint32(writer, code);
            }
            // Labels use tag 34, which is field 4 with wire type 2, and the same string encoding
            // as names.
            foreach (var label in labels)
            {
                Encoding.WireFormat.WriteVarint32(writer, 4 << 3 | 2);
                Encoding.WireFormat.WriteString(writer, label);
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Relies on ReadString and ReadVarint32 returning the bytes they consumed, so remaining
        /// stays in step with the stream. Repeated tags for the same list keep appending, in the
        /// order they are read.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                // Declared before the switch because all case sections share one scope. Each local
                // is filled by an out argument before use.
                string name;
                int code;
                string label;
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out kind);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadString(reader, out name);
                        names.Add(name);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out code);
                        codes.Add(code);
                        break;
                    case 4:
                        remaining -= Encoding.WireFormat.ReadString(reader, out label);
                        labels.Add(label);
                        break;
                }
            }
        }
    }
}
