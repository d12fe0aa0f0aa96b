/*
 * Writes a level and an energy value as varint fields 1 and 2, then each reward as a
 * length-delimited field 3 entry holding a nested message. Level and energy are always written,
 * even at zero, and rewards follow in list order. CalculateSize totals the same bytes and caches
 * them in cachedSize until a setter or list mutator clears it. MergeFrom overwrites the two
 * scalars and appends each decoded reward to the existing list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
namespace Energy
{
    public class EnergyBundle : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        
        private int level;
        public int GetLevel()
        {
            return level;
        }

        public void SetLevel(int value)
        { 
            level = value;
 
            cachedSize = 0;
        }
        
        
        private int energyValue;
        public int energy
        {
            get
            {
                return energyValue;
            }
            set
            { 
                energyValue = value;
 
                cachedSize = 0;
            }
        }
        
        /// <summary>
        /// Both constructors create this list empty. GetRewards hands out a shallow copy, while
        /// SetRewards stores the given list itself, so the caller's later edits to it do not clear
        /// cachedSize.
        /// </summary>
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
 
        public EnergyBundle()
        {
            rewards = new List<App.Wire.Tally.Tally2>();
        }
        
        public EnergyBundle(byte[] data)
        {
            rewards = new List<App.Wire.Tally.Tally2>();
            MergeFrom(data);
        }

        /// <summary>
        /// Level and energy each add a tag (8 and 16) plus their varint size. Each reward adds tag
        /// 26, a length varint and its ComputeSize body. With one 5-byte reward and every varint
        /// one byte, the total is 2+2+(1+1+5)=11.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(energy);
                foreach (var reward in rewards)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 2);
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
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetLevel());
            Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, energy);
            foreach (var reward in rewards)
            {
                // Tag 26 is field 3 with wire type 2. The length written next must equal what
                // reward.WriteTo emits, because the reader uses it to bound the nested MergeFrom.
                Encoding.WireFormat.WriteVarint32(writer, 3 << 3 | 2);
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
        
        /// <summary>
        /// remaining counts the bytes left for this message, and each branch subtracts exactly what
        /// it reads. A reward is decoded from its length prefix, and then that length is
        /// subtracted.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                int length;
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out level);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out energyValue);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
                        var reward = new App.Wire.Tally.Tally2();
                        reward.MergeFrom(reader, length);
                        remaining -= length;
                        // Appends rather than replaces, so merging two encodings into one instance
                        // keeps the rewards of both.
                        rewards.Add(reward);
                        break;
                }
            }
        }
    }
}
