/*
 * Holds a number, a condition type and value, and a reward type and value, encoded as five varint
 * fields numbered 1 to 5. Setters clear cachedSize so the next ComputeSize sums again, and
 * Serialize writes the same pairs in field order. MergeFrom, reached through Deserialize or the
 * byte-array constructor, decodes the pairs by field number and steps over field numbers it has no
 * case for instead of stopping.
 */
namespace Game.ConditionalRewards {
    using System.IO;

    public class ConditionalReward: Runtime2.MessageBase {
        /// <summary>
        /// Zero means the size must be recomputed.
        /// </summary>
        int cachedSize;
        int numberValue;
        GameDefinitions.GameConstants2.ConditionType conditionType;
        int conditionValue;
        GameDefinitions.GameConstants2.RewardType rewardType;
        int rewardValue;
        
        public int number { get {return numberValue;} set { numberValue = value; cachedSize = 0; } }
        public GameDefinitions.GameConstants2.ConditionType GetConditionType() {return conditionType;}
        public void SetConditionType(GameDefinitions.GameConstants2.ConditionType newValue) {  conditionType = newValue; cachedSize = 0; }
        public int GetConditionValue() {return conditionValue;}
        public void SetConditionValue(int newValue) {  conditionValue = newValue; cachedSize = 0; }
        public GameDefinitions.GameConstants2.RewardType GetRewardType() {return rewardType;}
        public void SetRewardType(GameDefinitions.GameConstants2.RewardType newValue) {  rewardType = newValue; cachedSize = 0; }
        public int GetRewardValue() {return rewardValue;}
        public void SetRewardValue(int newValue) {  rewardValue = newValue; cachedSize = 0; }
        
        public ConditionalReward () {
        }
        
        public ConditionalReward (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// Sums the varint size of each of the five tags and their values; it has to list the same
        /// fields as Serialize for its result to equal the written length.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                // Tags 8, 16, 24, 32 and 40 are fields 1 to 5 with wire type 0 in the low three
                // bits.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) (GetConditionType()));
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetConditionValue());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) (GetRewardType()));
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRewardValue());
            }
            return cachedSize;
        }
        
        public byte[] ToBytes () {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        /// <summary>
        /// Writes every field, zero or not, in order 1 to 5.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, number);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) (GetConditionType()));
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetConditionValue());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) (GetRewardType()));
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRewardValue());
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            cachedSize = 0;
            // Each pass subtracts the bytes consumed for one tag and its payload; the loop ends
            // once remaining reaches zero or below.
            while (remaining > 0) {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // For tag 32, 32 >> 3 = 4 selects the reward type, and 32 & 7 = 0 is its wire
                // type.
                byte field = (byte) (tag >> 3);
                // A field number outside 1 to 5 falls to the default case, which consumes its value
                // according to the wire type.
                switch ((field))
                {
                    case (1):
                    {
                        // Writing straight into the backing field skips the setter; cachedSize is
                        // reset at the start of the merge instead.
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out numberValue);
                        break;
                    }
                    case (2):
                    {
                        int raw;
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out raw);
                        // The cast stores any integer, including values with no named enum member.
                        conditionType = (GameDefinitions.GameConstants2.ConditionType) raw;
                        break;
                    }
                    case (3):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out conditionValue);
                        break;
                    }
                    case (4):
                    {
                        int raw;
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out raw);
                        rewardType = (GameDefinitions.GameConstants2.RewardType) raw;
                        break;
                    }
                    case (5):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rewardValue);
                        break;
                    }
                    default:
                    {
                        // The low three bits carry the wire type; for tag 50, which is field 6,
                        // this gives 50 & 7 = 2.
                        int wireType = tag & 7;
                        // Wire type 0: one varint is read and discarded, subtracting however many
                        // bytes it took.
                        if (wireType == 0) {
                            int skipped;
                            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skipped);
                        } else if (wireType == 1) {
                            // Wire type 1 is a fixed 8-byte value, so exactly 8 bytes are
                            // consumed.
                            reader.ReadBytes(8);
                            remaining -= 8;
                        } else if (wireType == 2) {
                            // Wire type 2: a varint length precedes the payload, and both the
                            // prefix bytes and the payload length are subtracted; if the prefix
                            // takes one byte and says 3, remaining drops by 4.
                            int length;
                            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out length);
                            reader.ReadBytes(length);
                            remaining -= length;
                        } else if (wireType == 5) {
                            // Wire type 5 is a fixed 4-byte value.
                            reader.ReadBytes(4);
                            remaining -= 4;
                        }
                        break;
                    }
                }
            }
        }
    }
}
