/*
 * Carries a category, an optional uid and a level as protocol-buffer varint fields 1 to 3, with
 * size, encode and decode paths. Category and level are always encoded; uid is encoded only after
 * the property setter or the decoding of field 2 has marked it present. Setters zero the cached
 * size so ComputeSize recounts, and MergeFrom overwrites any field it finds until its byte budget
 * is used up.
 */
using System.IO;
namespace App.Protocol.Levels
{
    public class UserLevel2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means the size is not computed yet; each setter resets it to zero.
        /// </summary>
        private int __pb__cachedSize = 0;
        private int category;
        /// <summary>
        /// Set by the uid setter and by decoding field 2, and never cleared.
        /// </summary>
        private bool hasCUid = false;
        private int cUid;
        private int level;

        public int GetCategory()
        {
            return category;
        }

        public void SetCategory(int value)
        {
            category = value;
            __pb__cachedSize = 0;
        }
        
        /// <summary>
        /// Unlike category and level, uid is a property, but its setter still clears the cached
        /// size and marks the field present.
        /// </summary>
        public int uid
        {
            get
            {
                return cUid;
            }
            set
            {
                cUid = value;
                hasCUid = true;
                __pb__cachedSize = 0;
            }
        }
        
        public int GetLevel()
        {
            return level;
        }

        public void SetLevel(int value)
        {
            level = value;
            __pb__cachedSize = 0;
        }
        
        public UserLevel2()
        {
        }
        
        public UserLevel2(byte[] data)
        {
            MergeFrom(data);
        }
        
        /// <summary>
        /// The uid pair sits between fields 1 and 3, in the same order WriteTo writes them.
        /// Example: category 1, no uid and level 10 give tag 8, value 1, tag 24 and value 10, four
        /// bytes in all.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCategory());
                if (hasCUid == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
                }
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
            }
            return __pb__cachedSize;
        }
        
        public byte[] ToByteArray()
        {
            MemoryStream _pb__encode_stream = new MemoryStream();
            BinaryWriter _pb__encode_writer = new BinaryWriter(_pb__encode_stream);
            WriteTo(_pb__encode_writer);
            return _pb__encode_stream.ToArray();
        }
        
        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetCategory());
            // Without hasCUid the field is left out, so a UserLevel2 that decodes these bytes
            // never sees field 2 and keeps its own uid.
            if (hasCUid == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, uid);
            }
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetLevel());
        }
        
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        /// <summary>
        /// Each read call returns its byte count, which is subtracted from the budget, and the loop
        /// ends once the budget is zero or less. Fields that are already set and absent from the
        /// input keep their values.
        /// </summary>
        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                // Shifting right by three drops the wire-type bits and leaves the field number.
                byte _pb__decode_fieldNumber = (byte) (_pb__decode_fieldID >> 3);
                switch (_pb__decode_fieldNumber)
                {
                    case 1: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out category);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cUid);
                        hasCUid = true;
                        break;
                    case 3: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out level);
                        break;
                }
            }
        }
    }
}
