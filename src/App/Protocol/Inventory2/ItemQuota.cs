/*
 * Encodes an item quota made of an item id, a count and an optional limit as protocol-buffer
 * varint fields 1, 2 and 3, and decodes it back. Setters clear the cached size. ComputeSize and
 * WriteTo always emit the item id and count, and emit the limit only once hasCLimit is set.
 * MergeFrom decodes fields 1 to 3 in whatever order they arrive until its byte budget is spent.
 */
using System.IO;
namespace App.Protocol.Inventory2
{
    public class ItemQuota : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero marks the size as not computed; every setter and MergeFrom write zero so
        /// ComputeSize recounts.
        /// </summary>
        private int __pb__cachedSize = 0;
        private int cItemId;
        private int cCount;
        /// <summary>
        /// Only SetLimit and decoding field 3 set this flag, and once it is true it stays true.
        /// </summary>
        private bool hasCLimit = false;
        private int cLimit;

        /// <summary>
        /// The item id and count have no presence flag and are written even when they are zero.
        /// </summary>
        public int itemId
        {
            get
            {
                return cItemId;
            }
            set
            {
                cItemId = value;
                __pb__cachedSize = 0;
            }
        }

        public int GetCount()
        {
            return cCount;
        }

        public void SetCount(int value)
        {
            cCount = value;
            __pb__cachedSize = 0;
        }

        public int GetLimit()
        {
            return cLimit;
        }

        public void SetLimit(int value)
        {
            cLimit = value;
            hasCLimit = true;
            __pb__cachedSize = 0;
        }

        public ItemQuota()
        {
        }

        public ItemQuota(byte[] data)
        {
            MergeFrom(data);
        }

        /// <summary>
        /// Example: item id 5, count 2 and no limit give tag 8 with value 5 and tag 16 with value
        /// 2, four bytes in all, because each varint fits in one byte.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(itemId);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCount());
                if (hasCLimit == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLimit());
                }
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
            // Wire type 0 is varint, so each int follows its tag directly with no length prefix.
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, itemId);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetCount());
            if (hasCLimit == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetLimit());
            }
        }

        /// <summary>
        /// The full array length is the budget, so decoding stops once all of it has been consumed.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }

        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            // Clearing the cache first makes ComputeSize recount after the decoded values replace
            // the old ones.
            __pb__cachedSize = 0;
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                byte _pb__decode_fieldNumber = (byte) (_pb__decode_fieldID >> 3);
                switch (_pb__decode_fieldNumber)
                {
                    case 1: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cItemId);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cCount);
                        break;
                    case 3: 
                        // A decoded limit sets hasCLimit, so a round trip through bytes keeps the
                        // limit in the output.
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cLimit);
                        hasCLimit = true;
                        break;
                }
            }
        }
    }
}
