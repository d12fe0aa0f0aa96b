/*
 * Holds a list of Squad messages and an integer checksum, and converts them to and from a
 * protocol-buffers-style byte format in which every field starts with a varint tag of (field
 * number << 3) | wire type. Setters and list mutators clear a cached size, and GetSerializedSize
 * rebuilds it on demand. Serialize writes each record as length-prefixed field 1 and then the
 * checksum as field 2, while Deserialize reads fields until its byte budget runs out and appends
 * the records it finds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Protocol;
using Encoding;

namespace Batches
{
    public class Batch2 : MessageBase
    {
        /// <summary>
        /// Zero means the size has not been computed yet; every mutator resets it so that
        /// GetSerializedSize counts again.
        /// </summary>
        private int __cached_size = 0;
        private List<Game.Squads.Squad> __records;
        private int __checksum;

        
        public List<Game.Squads.Squad> GetRecords()
        {
            // ToList builds a new list, so adding to or removing from the returned list leaves
            // this message unchanged.
            return __records.ToList<Game.Squads.Squad>();
        }
        public void SetRecords(List<Game.Squads.Squad> value)
        {
            // Keeps the caller's list object itself, not a copy.
            __records = value;
            __cached_size = 0;
        }
        public int GetRecordCount()
        {
            return __records.Count;
        }
        public Game.Squads.Squad GetRecord(int index)
        {
            return __records[index];
        }
        public void SetRecord(int index, Game.Squads.Squad value)
        {
            __records[index] = value;
            __cached_size = 0;
        }
        public void RemoveRecord(int index)
        {
            __records.RemoveAt(index);
            __cached_size = 0;
        }
        public void AddRecord(Game.Squads.Squad value)
        {
            __records.Add(value);
            __cached_size = 0;
        }
        public int GetChecksum()
        {
            return __checksum;
        }
        public void SetChecksum(int value)
        {
            __checksum = value;
            __cached_size = 0;
        }

        public Batch2()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __records = new List<Game.Squads.Squad>();
        }

        public Batch2(byte[] __data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __records = new List<Game.Squads.Squad>();
            Deserialize(__data);
        }
        
        public int GetSerializedSize()
        {
            // The checksum field always adds at least 2 bytes, so a computed size is never zero.
            // For an empty batch with checksum 0, the total is 2: one byte for tag 16 and one for
            // the value.
            if (__cached_size == 0) {
                foreach (Game.Squads.Squad __item in __records) {
                    // Tag (1 << 3) | 2 = 10 marks field 1 as length-delimited. Each record costs
                    // its tag, the varint of its length, and its body.
                    __cached_size += WireFormat.ComputeVarint32Size((1 << 3) | 2);
                    __cached_size += WireFormat.ComputeVarint32Size(__item.ComputeSize());
                    __cached_size += __item.ComputeSize();
                }
                __cached_size += WireFormat.ComputeVarint32Size((2 << 3) | 0);
                __cached_size += WireFormat.ComputeVarint32Size(__checksum);
            }
            return __cached_size;
        }

        public byte[] Serialize()
        {
            MemoryStream __stream = new MemoryStream();
            BinaryWriter __writer = new BinaryWriter(__stream);
            Serialize(__writer);
            return __stream.ToArray();
        }

        public void Serialize(BinaryWriter __writer)
        {
            // Records are written as field 1 in list order. The length prefix from ComputeSize
            // lets a reader bound the nested parse.
            foreach (Game.Squads.Squad __proto in __records) {
                WireFormat.WriteVarint32(__writer, (1 << 3) | 2);
                WireFormat.WriteVarint32(__writer, __proto.ComputeSize());
                __proto.Serialize(__writer);
            }
            // The checksum is written on every call, even when it is zero, as tag (2 << 3) | 0 =
            // 16 followed by its varint.
            WireFormat.WriteVarint32(__writer, (2 << 3) | 0);
            WireFormat.WriteVarint32(__writer, __checksum);
        }

        public void Deserialize(byte[] __data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(__data));
            Deserialize(reader, __data.Length);
        }

        public void Deserialize(BinaryReader reader, int __size)
        {
            // __size is the remaining byte budget. Each read subtracts the bytes it consumed, and
            // the loop ends once the budget reaches zero or below.
            while (__size > 0) {
                int __value;
                __size -= WireFormat.ReadVarint32(reader, out __value);
                // The low three bits hold the wire type and are dropped here; only the field
                // number selects the case.
                byte __tag = (byte) (__value >> 3);
                switch (__tag) {
                case 1: {
                    int size__;
                    __size -= WireFormat.ReadVarint32(reader, out size__);
                    Game.Squads.Squad proto__ = new Game.Squads.Squad();
                    // The nested Squad receives its length prefix as its own budget, and the same
                    // length is then taken from this budget.
                    proto__.Deserialize(reader, size__);
                    __size -= size__;
                    // Records are appended, so deserializing into an instance that already holds
                    // records keeps the old ones in front.
                    __records.Add(proto__);
                    break;
                }
                case 2: {
                    __size -= WireFormat.ReadVarint32(reader, out __checksum);
                    break;
                }
                default: {
                    break;    
                }
                }
            }
        }
    }
}
