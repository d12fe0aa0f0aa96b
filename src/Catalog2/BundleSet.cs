/*
 * Holds two repeated lists of nested messages and writes each element as its own length-delimited
 * entry: a tag with wire type 2, a varint length, then the element's bytes. Primary items go under
 * field 1 and rewards under field 2, with all primary items before any reward. The two element
 * types use different calls: primary items use ComputeSize, Encode and Decode, while rewards use
 * ComputeSize, WriteTo and MergeFrom. Every mutator clears cachedSize. MergeFrom appends decoded
 * elements and passes unknown fields to SkipField.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
namespace Catalog2
{
    public class BundleSet : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        
        /// <summary>
        /// Both constructors create this list empty. SetPrimaryItems can replace it, and if null is
        /// passed there, the count, size and write calls throw.
        /// </summary>
        private List<App.Messages.Equipment.EquipmentMessage> primaryItems;
        public List<App.Messages.Equipment.EquipmentMessage> GetPrimaryItems()
        {
            // Returns a new list holding the same element references. Adding or removing through
            // it leaves this message unchanged, but changes made inside an element are shared and
            // do not clear cachedSize.
            return primaryItems.ToList();
        }

        public void SetPrimaryItems(List<App.Messages.Equipment.EquipmentMessage> value)
        {
            // Stores the caller's list itself rather than a copy. Later edits the caller makes to
            // that list change what is written without clearing cachedSize.
            primaryItems = value;
            cachedSize = 0;
        }

        public int GetPrimaryItemCount()
        {
            return primaryItems.Count;
        }
   
        public App.Messages.Equipment.EquipmentMessage GetPrimaryItem(int index)
        {
            return primaryItems[index];
        }
 
        public void SetPrimaryItem(int index, App.Messages.Equipment.EquipmentMessage value)
        {
            primaryItems[index] = value;
            cachedSize = 0;
        }
        
        public void RemovePrimaryItem(int index)
        {
            primaryItems.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddPrimaryItem(App.Messages.Equipment.EquipmentMessage value)
        {
            primaryItems.Add(value);
            cachedSize = 0;
        }
        
        private List<App.Wire.Tally.Tally2> rewards;
        public List<App.Wire.Tally.Tally2> GetRewards()
        {
            return rewards.ToList();
        }

        public void SetRewards(List<App.Wire.Tally.Tally2> value)
        {
            rewards = value;
            cachedSize = 0;
        }

        public int GetRewardCount()
        {
            return rewards.Count;
        }
   
        public App.Wire.Tally.Tally2 GetReward(int index)
        {
            return rewards[index];
        }
 
        public void SetReward(int index, App.Wire.Tally.Tally2 value)
        {
            rewards[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveReward(int index)
        {
            rewards.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddReward(App.Wire.Tally.Tally2 value)
        {
            rewards.Add(value);
            cachedSize = 0;
        }
 
        public BundleSet()
        {
            primaryItems = new List<App.Messages.Equipment.EquipmentMessage>();
            rewards = new List<App.Wire.Tally.Tally2>();
        }
        
        public BundleSet(byte[] data)
        {
            primaryItems = new List<App.Messages.Equipment.EquipmentMessage>();
            rewards = new List<App.Wire.Tally.Tally2>();
            MergeFrom(data);
        }

        /// <summary>
        /// For each element, adds the tag size, the size of the length varint and the body size
        /// from ComputeSize, mirroring WriteTo. With primary items of 10 and 20 bytes, no rewards,
        /// and one-byte tags and lengths, the total is (1+1+10)+(1+1+20)=34. Empty lists give 0,
        /// which is also the not-computed marker, so an empty message recomputes on every call and
        /// still returns 0.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                foreach (var primaryItem in primaryItems)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(primaryItem.ComputeSize());
                    cachedSize += primaryItem.ComputeSize();
                }
                foreach (var reward in rewards)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(reward.ComputeSize());
                    cachedSize += reward.ComputeSize();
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
            // Each element's ComputeSize result becomes its length prefix, so Encode must write
            // exactly that many bytes for a reader to find the next tag.
            foreach (var primaryItem in primaryItems)
            {
                Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 2);
                Encoding.WireFormat.WriteVarint32(writer, primaryItem.ComputeSize());
                primaryItem.Encode(writer);
            }
            foreach (var reward in rewards)
            {
                Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 2);
                Encoding.WireFormat.WriteVarint32(writer, reward.ComputeSize());
                reward.WriteTo(writer);
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            // Decoded elements are appended to the existing lists, which changes the size, so the
            // cache is cleared first.
            cachedSize = 0;
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                switch (fieldId)
                {
                    case 1:
                        int primaryLength;
                        // The length prefix tells Decode how many bytes form this element, and the
                        // same length is then subtracted from remaining. Decode must consume
                        // exactly that many bytes, or the next tag is read from the wrong
                        // position.
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out primaryLength);
                        var primaryItem = new App.Messages.Equipment.EquipmentMessage();
                        primaryItem.Decode(reader, primaryLength);
                        remaining -= primaryLength;
                        primaryItems.Add(primaryItem);
                        break;
                    case 2:
                        int rewardLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out rewardLength);
                        var reward = new App.Wire.Tally.Tally2();
                        // The same length-bounded pattern as field 1, but rewards decode through
                        // MergeFrom rather than Decode.
                        reward.MergeFrom(reader, rewardLength);
                        remaining -= rewardLength;
                        rewards.Add(reward);
                        break;
                    default:
                        // The low three bits of the tag are the wire type, which tells SkipField
                        // how many bytes the unknown value occupies.
                        remaining -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes one unknown field value and returns the number of bytes it used. Type 0 reads
        /// until a byte lacks the 0x80 continuation bit, so the bytes 0x96 0x01 count as 2. Type 1
        /// is eight fixed bytes, type 5 is four, and type 2 is a varint length plus that many
        /// bytes. Any other wire type returns 0 without reading.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    int count = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        count++;
                    }
                    return count;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int length;
                    int prefix = Encoding.WireFormat.ReadVarint32(reader, out length);
                    reader.ReadBytes(length);
                    return prefix + length;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
