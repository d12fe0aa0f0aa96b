/*
 * Holds a flat mission record of 34 numbered fields: 22 integers, one MissionType enum and 11
 * strings. It converts the record to and from a protobuf-style tagged byte stream. Every setter
 * stores its value and zeroes cachedSize, so CalculateSize recounts on its next call and otherwise
 * returns the memoized total. WriteTo writes all 34 fields in ascending field order with no
 * skipping of default values, and CalculateSize mirrors it term for term. MergeFrom walks tags
 * until a byte budget is spent and overwrites the field each field number selects.
 */
namespace App.Missions
{
    using System.IO;
    using Runtime2;
    using App.Net.Codec;

    /// <summary>
    /// Integer and enum fields use wire type 0 and strings use wire type 2. Tags are therefore
    /// field &lt;&lt; 3 for the numbers (id, field 1, gets 8) and field &lt;&lt; 3 | 2 for the
    /// strings (title, field 24, gets 194).
    /// </summary>
    public class MissionRecord : MessageBase
    {
        /// <summary>
        /// 0 marks the size as stale. The setters and MergeFrom zero it, and CalculateSize refills
        /// it.
        /// </summary>
        private int cachedSize;
        private int idValue;
        private int rank;
        private int score;
        private int power;
        private int cost;
        private int sceneIdValue;
        /// <summary>
        /// Goes on the wire as its int value under field 7. Reading casts whatever integer arrives
        /// back to MissionType, including values with no named member.
        /// </summary>
        private GameDefinitions.GameConstants2.MissionType kind;
        private int reward;
        private int bonus;
        private int duration;
        private int delay;
        private int limit;
        private int priority;
        private int cooldown;
        private int threshold;
        private int multiplier;
        private int timeout;
        private int tier;
        private int stock;
        private int weight;
        private int capacity;
        private int level;
        private int rating;
        private string title;
        private string subtitle;
        private string description;
        private string goal;
        private string hint;
        private string notes;
        /// <summary>
        /// The field shares its name with the local tag inside MergeFrom, where the local shadows
        /// it, so that method reaches this string only as this.tag.
        /// </summary>
        private string tag;
        private string label;
        private string path;
        private string url;
        private string extra;

        /// <summary>
        /// Field 1, written first under tag 8. Assigning it zeroes cachedSize.
        /// </summary>
        public int id
        {
            get
            {
                return this.idValue;
            }

            set
            {
                this.idValue = value;
                this.cachedSize = 0;
            }
        }

        public int GetRank()
        {
            return this.rank;
        }

        /// <summary>
        /// Field 2 under tag 16. Like every setter in this class, it zeroes cachedSize so the next
        /// CalculateSize recounts instead of returning a stale total.
        /// </summary>
        public void SetRank(int value)
        {
            this.rank = value;
            this.cachedSize = 0;
        }

        public int GetScore()
        {
            return this.score;
        }

        /// <summary>
        /// Field 3, tag 24 = 3 &lt;&lt; 3. A score of 300 would take two varint bytes, so it adds 3
        /// to the total with its tag.
        /// </summary>
        public void SetScore(int value)
        {
            this.score = value;
            this.cachedSize = 0;
        }

        public int GetPower()
        {
            return this.power;
        }

        /// <summary>
        /// Field 4, tag 32, read back by case 4 of MergeFrom.
        /// </summary>
        public void SetPower(int value)
        {
            this.power = value;
            this.cachedSize = 0;
        }

        public int GetCost()
        {
            return this.cost;
        }

        /// <summary>
        /// Field 5, tag 40. Values from 0 to 127 cost one byte after the tag.
        /// </summary>
        public void SetCost(int value)
        {
            this.cost = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 6, tag 48. The property setter clears the cache just as the Set methods do.
        /// </summary>
        public int sceneId
        {
            get
            {
                return this.sceneIdValue;
            }

            set
            {
                this.sceneIdValue = value;
                this.cachedSize = 0;
            }
        }

        public GameDefinitions.GameConstants2.MissionType GetKind()
        {
            return this.kind;
        }

        /// <summary>
        /// Field 7, tag 56. The enum is cast to int both when sizing and when writing, so its size
        /// depends on the numeric member value.
        /// </summary>
        public void SetKind(GameDefinitions.GameConstants2.MissionType value)
        {
            this.kind = value;
            this.cachedSize = 0;
        }

        public int GetReward()
        {
            return this.reward;
        }

        /// <summary>
        /// Field 8, tag 64.
        /// </summary>
        public void SetReward(int value)
        {
            this.reward = value;
            this.cachedSize = 0;
        }

        public int GetBonus()
        {
            return this.bonus;
        }

        /// <summary>
        /// Field 9, tag 72, read by case 9.
        /// </summary>
        public void SetBonus(int value)
        {
            this.bonus = value;
            this.cachedSize = 0;
        }

        public int GetDuration()
        {
            return this.duration;
        }

        /// <summary>
        /// Field 10, tag 80.
        /// </summary>
        public void SetDuration(int value)
        {
            this.duration = value;
            this.cachedSize = 0;
        }

        public int GetDelay()
        {
            return this.delay;
        }

        /// <summary>
        /// Field 11, tag 88.
        /// </summary>
        public void SetDelay(int value)
        {
            this.delay = value;
            this.cachedSize = 0;
        }

        public int GetLimit()
        {
            return this.limit;
        }

        /// <summary>
        /// Field 12, tag 96.
        /// </summary>
        public void SetLimit(int value)
        {
            this.limit = value;
            this.cachedSize = 0;
        }

        public int GetPriority()
        {
            return this.priority;
        }

        /// <summary>
        /// Field 13, tag 104.
        /// </summary>
        public void SetPriority(int value)
        {
            this.priority = value;
            this.cachedSize = 0;
        }

        public int GetCooldown()
        {
            return this.cooldown;
        }

        /// <summary>
        /// Field 14, tag 112.
        /// </summary>
        public void SetCooldown(int value)
        {
            this.cooldown = value;
            this.cachedSize = 0;
        }

        public int GetThreshold()
        {
            return this.threshold;
        }

        /// <summary>
        /// Field 15, tag 120. This is the last tag below 128, so it still fits in one varint byte.
        /// </summary>
        public void SetThreshold(int value)
        {
            this.threshold = value;
            this.cachedSize = 0;
        }

        public int GetMultiplier()
        {
            return this.multiplier;
        }

        /// <summary>
        /// Field 16, tag 128, the first tag that needs two varint bytes: 0x80 then 0x01. From here
        /// on, each tag term in CalculateSize adds 2.
        /// </summary>
        public void SetMultiplier(int value)
        {
            this.multiplier = value;
            this.cachedSize = 0;
        }

        public int GetTimeout()
        {
            return this.timeout;
        }

        /// <summary>
        /// Field 17, tag 136, encoded as 0x88 0x01 because 136 &amp; 127 = 8 with the continuation
        /// bit set, followed by 136 &gt;&gt; 7 = 1.
        /// </summary>
        public void SetTimeout(int value)
        {
            this.timeout = value;
            this.cachedSize = 0;
        }

        public int GetTier()
        {
            return this.tier;
        }

        /// <summary>
        /// Field 18, tag 144, also two bytes.
        /// </summary>
        public void SetTier(int value)
        {
            this.tier = value;
            this.cachedSize = 0;
        }

        public int GetStock()
        {
            return this.stock;
        }

        /// <summary>
        /// Field 19, tag 152.
        /// </summary>
        public void SetStock(int value)
        {
            this.stock = value;
            this.cachedSize = 0;
        }

        public int GetWeight()
        {
            return this.weight;
        }

        /// <summary>
        /// Field 20, tag 160.
        /// </summary>
        public void SetWeight(int value)
        {
            this.weight = value;
            this.cachedSize = 0;
        }

        public int GetCapacity()
        {
            return this.capacity;
        }

        /// <summary>
        /// Field 21, tag 168.
        /// </summary>
        public void SetCapacity(int value)
        {
            this.capacity = value;
            this.cachedSize = 0;
        }

        public int GetLevel()
        {
            return this.level;
        }

        /// <summary>
        /// Field 22, tag 176.
        /// </summary>
        public void SetLevel(int value)
        {
            this.level = value;
            this.cachedSize = 0;
        }

        public int GetRating()
        {
            return this.rating;
        }

        /// <summary>
        /// Field 23, tag 184, the last numeric field before the strings begin.
        /// </summary>
        public void SetRating(int value)
        {
            this.rating = value;
            this.cachedSize = 0;
        }

        public string GetTitle()
        {
            return this.title;
        }

        /// <summary>
        /// Field 24, the first string, under tag 194 = 24 &lt;&lt; 3 | 2. Its tag encodes as 0xC2
        /// 0x01.
        /// </summary>
        public void SetTitle(string value)
        {
            this.title = value;
            this.cachedSize = 0;
        }

        public string GetSubtitle()
        {
            return this.subtitle;
        }

        /// <summary>
        /// Field 25, tag 202.
        /// </summary>
        public void SetSubtitle(string value)
        {
            this.subtitle = value;
            this.cachedSize = 0;
        }

        public string GetDescription()
        {
            return this.description;
        }

        /// <summary>
        /// Field 26, tag 210, read by case 26.
        /// </summary>
        public void SetDescription(string value)
        {
            this.description = value;
            this.cachedSize = 0;
        }

        public string GetGoal()
        {
            return this.goal;
        }

        /// <summary>
        /// Field 27, tag 218.
        /// </summary>
        public void SetGoal(string value)
        {
            this.goal = value;
            this.cachedSize = 0;
        }

        public string GetHint()
        {
            return this.hint;
        }

        /// <summary>
        /// Field 28, tag 226.
        /// </summary>
        public void SetHint(string value)
        {
            this.hint = value;
            this.cachedSize = 0;
        }

        public string GetNotes()
        {
            return this.notes;
        }

        /// <summary>
        /// Field 29, tag 234.
        /// </summary>
        public void SetNotes(string value)
        {
            this.notes = value;
            this.cachedSize = 0;
        }

        public string GetTag()
        {
            return this.tag;
        }

        /// <summary>
        /// Field 30, tag 242. MergeFrom stores it through this.tag because its own local tag
        /// variable hides this field.
        /// </summary>
        public void SetTag(string value)
        {
            this.tag = value;
            this.cachedSize = 0;
        }

        public string GetLabel()
        {
            return this.label;
        }

        /// <summary>
        /// Field 31, tag 250.
        /// </summary>
        public void SetLabel(string value)
        {
            this.label = value;
            this.cachedSize = 0;
        }

        public string GetPath()
        {
            return this.path;
        }

        /// <summary>
        /// Field 32, tag 258, whose two tag bytes are 0x82 0x02.
        /// </summary>
        public void SetPath(string value)
        {
            this.path = value;
            this.cachedSize = 0;
        }

        public string GetUrl()
        {
            return this.url;
        }

        /// <summary>
        /// Field 33, tag 266.
        /// </summary>
        public void SetUrl(string value)
        {
            this.url = value;
            this.cachedSize = 0;
        }

        public string GetExtra()
        {
            return this.extra;
        }

        /// <summary>
        /// Field 34, the highest field number, under tag 274 = 34 &lt;&lt; 3 | 2. It is the last
        /// field WriteTo emits.
        /// </summary>
        public void SetExtra(string value)
        {
            this.extra = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Calls Bootstrapper.Bootstrap3.Initialize and leaves every integer at 0, kind at its zero
        /// value and every string null.
        /// </summary>
        public MissionRecord()
        {
            Bootstrapper.Bootstrap3.Initialize();
        }

        /// <summary>
        /// Initializes first, then treats the whole array as one encoded record.
        /// </summary>
        public MissionRecord(byte[] data)
        {
            Bootstrapper.Bootstrap3.Initialize();
            this.MergeFrom(data);
        }

        /// <summary>
        /// Sums each field's tag size and value size in the same order as WriteTo. For a record
        /// with all integers below 128 and all strings taken as StringSize, the tag terms alone add
        /// 15 for fields 1 to 15 and 2 each for fields 16 to 34. The result stays cached until a
        /// setter or MergeFrom zeroes it.
        /// </summary>
        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.GetRank());
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.GetScore());
                this.cachedSize += VarintCodec.VarintSize32(32);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPower());
                this.cachedSize += VarintCodec.VarintSize32(40);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCost());
                this.cachedSize += VarintCodec.VarintSize32(48);
                this.cachedSize += VarintCodec.VarintSize32(this.sceneId);
                this.cachedSize += VarintCodec.VarintSize32(56);
                // The enum is sized by its integer value, matching the cast in WriteTo.
                this.cachedSize += VarintCodec.VarintSize32((int)this.GetKind());
                this.cachedSize += VarintCodec.VarintSize32(64);
                this.cachedSize += VarintCodec.VarintSize32(this.GetReward());
                this.cachedSize += VarintCodec.VarintSize32(72);
                this.cachedSize += VarintCodec.VarintSize32(this.GetBonus());
                this.cachedSize += VarintCodec.VarintSize32(80);
                this.cachedSize += VarintCodec.VarintSize32(this.GetDuration());
                this.cachedSize += VarintCodec.VarintSize32(88);
                this.cachedSize += VarintCodec.VarintSize32(this.GetDelay());
                this.cachedSize += VarintCodec.VarintSize32(96);
                this.cachedSize += VarintCodec.VarintSize32(this.GetLimit());
                this.cachedSize += VarintCodec.VarintSize32(104);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPriority());
                this.cachedSize += VarintCodec.VarintSize32(112);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCooldown());
                this.cachedSize += VarintCodec.VarintSize32(120);
                this.cachedSize += VarintCodec.VarintSize32(this.GetThreshold());
                // Tag 128 is the first two-byte tag, so this term is 2 rather than 1.
                this.cachedSize += VarintCodec.VarintSize32(128);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMultiplier());
                this.cachedSize += VarintCodec.VarintSize32(136);
                this.cachedSize += VarintCodec.VarintSize32(this.GetTimeout());
                this.cachedSize += VarintCodec.VarintSize32(144);
                this.cachedSize += VarintCodec.VarintSize32(this.GetTier());
                this.cachedSize += VarintCodec.VarintSize32(152);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStock());
                this.cachedSize += VarintCodec.VarintSize32(160);
                this.cachedSize += VarintCodec.VarintSize32(this.GetWeight());
                this.cachedSize += VarintCodec.VarintSize32(168);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCapacity());
                this.cachedSize += VarintCodec.VarintSize32(176);
                this.cachedSize += VarintCodec.VarintSize32(this.GetLevel());
                this.cachedSize += VarintCodec.VarintSize32(184);
                this.cachedSize += VarintCodec.VarintSize32(this.GetRating());
                // String fields start here. Their tags carry wire type 2, and StringSize supplies
                // the value portion.
                this.cachedSize += VarintCodec.VarintSize32(194);
                this.cachedSize += VarintCodec.StringSize(this.GetTitle());
                this.cachedSize += VarintCodec.VarintSize32(202);
                this.cachedSize += VarintCodec.StringSize(this.GetSubtitle());
                this.cachedSize += VarintCodec.VarintSize32(210);
                this.cachedSize += VarintCodec.StringSize(this.GetDescription());
                this.cachedSize += VarintCodec.VarintSize32(218);
                this.cachedSize += VarintCodec.StringSize(this.GetGoal());
                this.cachedSize += VarintCodec.VarintSize32(226);
                this.cachedSize += VarintCodec.StringSize(this.GetHint());
                this.cachedSize += VarintCodec.VarintSize32(234);
                this.cachedSize += VarintCodec.StringSize(this.GetNotes());
                this.cachedSize += VarintCodec.VarintSize32(242);
                this.cachedSize += VarintCodec.StringSize(this.GetTag());
                this.cachedSize += VarintCodec.VarintSize32(250);
                this.cachedSize += VarintCodec.StringSize(this.GetLabel());
                this.cachedSize += VarintCodec.VarintSize32(258);
                this.cachedSize += VarintCodec.StringSize(this.GetPath());
                this.cachedSize += VarintCodec.VarintSize32(266);
                this.cachedSize += VarintCodec.StringSize(this.GetUrl());
                this.cachedSize += VarintCodec.VarintSize32(274);
                this.cachedSize += VarintCodec.StringSize(this.GetExtra());
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Collects WriteTo's output in a growable MemoryStream and returns a copy. cachedSize is
        /// neither read nor updated.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes every field unconditionally in ascending field order, so a default-valued record
        /// still emits all 34 tags.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.GetRank());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.GetScore());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, this.GetPower());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, this.GetCost());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, this.sceneId);
            VarintCodec.WriteVarint32(writer, 56);
            // Casts the enum to its int value, the same number MergeFrom casts back in case 7.
            VarintCodec.WriteVarint32(writer, (int)this.GetKind());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, this.GetReward());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, this.GetBonus());
            VarintCodec.WriteVarint32(writer, 80);
            VarintCodec.WriteVarint32(writer, this.GetDuration());
            VarintCodec.WriteVarint32(writer, 88);
            VarintCodec.WriteVarint32(writer, this.GetDelay());
            VarintCodec.WriteVarint32(writer, 96);
            VarintCodec.WriteVarint32(writer, this.GetLimit());
            VarintCodec.WriteVarint32(writer, 104);
            VarintCodec.WriteVarint32(writer, this.GetPriority());
            VarintCodec.WriteVarint32(writer, 112);
            VarintCodec.WriteVarint32(writer, this.GetCooldown());
            VarintCodec.WriteVarint32(writer, 120);
            VarintCodec.WriteVarint32(writer, this.GetThreshold());
            VarintCodec.WriteVarint32(writer, 128);
            VarintCodec.WriteVarint32(writer, this.GetMultiplier());
            VarintCodec.WriteVarint32(writer, 136);
            VarintCodec.WriteVarint32(writer, this.GetTimeout());
            VarintCodec.WriteVarint32(writer, 144);
            VarintCodec.WriteVarint32(writer, this.GetTier());
            VarintCodec.WriteVarint32(writer, 152);
            VarintCodec.WriteVarint32(writer, this.GetStock());
            VarintCodec.WriteVarint32(writer, 160);
            VarintCodec.WriteVarint32(writer, this.GetWeight());
            VarintCodec.WriteVarint32(writer, 168);
            VarintCodec.WriteVarint32(writer, this.GetCapacity());
            VarintCodec.WriteVarint32(writer, 176);
            VarintCodec.WriteVarint32(writer, this.GetLevel());
            VarintCodec.WriteVarint32(writer, 184);
            VarintCodec.WriteVarint32(writer, this.GetRating());
            // From here each string is preceded by its wire-type-2 tag, starting with 194 for
            // title.
            VarintCodec.WriteVarint32(writer, 194);
            VarintCodec.WriteString(writer, this.GetTitle());
            VarintCodec.WriteVarint32(writer, 202);
            VarintCodec.WriteString(writer, this.GetSubtitle());
            VarintCodec.WriteVarint32(writer, 210);
            VarintCodec.WriteString(writer, this.GetDescription());
            VarintCodec.WriteVarint32(writer, 218);
            VarintCodec.WriteString(writer, this.GetGoal());
            VarintCodec.WriteVarint32(writer, 226);
            VarintCodec.WriteString(writer, this.GetHint());
            VarintCodec.WriteVarint32(writer, 234);
            VarintCodec.WriteString(writer, this.GetNotes());
            VarintCodec.WriteVarint32(writer, 242);
            VarintCodec.WriteString(writer, this.GetTag());
            VarintCodec.WriteVarint32(writer, 250);
            VarintCodec.WriteString(writer, this.GetLabel());
            VarintCodec.WriteVarint32(writer, 258);
            VarintCodec.WriteString(writer, this.GetPath());
            VarintCodec.WriteVarint32(writer, 266);
            VarintCodec.WriteString(writer, this.GetUrl());
            VarintCodec.WriteVarint32(writer, 274);
            VarintCodec.WriteString(writer, this.GetExtra());
        }

        /// <summary>
        /// Uses the array's length as the byte budget.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Reads from the reader's current position, charging every varint and string read against
        /// length, and stops once length is zero or below. A field that appears twice ends up
        /// holding the later value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            // Clears the cache before fields change so that the next CalculateSize reflects the
            // merged values.
            this.cachedSize = 0;
            while (length > 0)
            {
                int tag;
                // The number of bytes ReadVarint32 consumed comes back as its result and is
                // deducted from the budget.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Shifting off the three wire-type bits gives the field number, then narrowed to
                // byte; tag 274 yields 34.
                var fieldNumber = (byte)(tag >> 3);

                int kindValue;
                switch (fieldNumber)
                {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out this.idValue);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out this.rank);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out this.score);
                        break;
                    case 4:
                        length -= VarintCodec.ReadVarint32(reader, out this.power);
                        break;
                    case 5:
                        length -= VarintCodec.ReadVarint32(reader, out this.cost);
                        break;
                    case 6:
                        length -= VarintCodec.ReadVarint32(reader, out this.sceneIdValue);
                        break;
                    case 7:
                        // The enum is read into an int first and then cast, because the out
                        // parameter has to be an int.
                        length -= VarintCodec.ReadVarint32(reader, out kindValue);
                        this.kind = (GameDefinitions.GameConstants2.MissionType)kindValue;
                        break;
                    case 8:
                        length -= VarintCodec.ReadVarint32(reader, out this.reward);
                        break;
                    case 9:
                        length -= VarintCodec.ReadVarint32(reader, out this.bonus);
                        break;
                    case 10:
                        length -= VarintCodec.ReadVarint32(reader, out this.duration);
                        break;
                    case 11:
                        length -= VarintCodec.ReadVarint32(reader, out this.delay);
                        break;
                    case 12:
                        length -= VarintCodec.ReadVarint32(reader, out this.limit);
                        break;
                    case 13:
                        length -= VarintCodec.ReadVarint32(reader, out this.priority);
                        break;
                    case 14:
                        length -= VarintCodec.ReadVarint32(reader, out this.cooldown);
                        break;
                    case 15:
                        length -= VarintCodec.ReadVarint32(reader, out this.threshold);
                        break;
                    case 16:
                        length -= VarintCodec.ReadVarint32(reader, out this.multiplier);
                        break;
                    case 17:
                        length -= VarintCodec.ReadVarint32(reader, out this.timeout);
                        break;
                    case 18:
                        length -= VarintCodec.ReadVarint32(reader, out this.tier);
                        break;
                    case 19:
                        length -= VarintCodec.ReadVarint32(reader, out this.stock);
                        break;
                    case 20:
                        length -= VarintCodec.ReadVarint32(reader, out this.weight);
                        break;
                    case 21:
                        length -= VarintCodec.ReadVarint32(reader, out this.capacity);
                        break;
                    case 22:
                        length -= VarintCodec.ReadVarint32(reader, out this.level);
                        break;
                    case 23:
                        length -= VarintCodec.ReadVarint32(reader, out this.rating);
                        break;
                    case 24:
                        length -= VarintCodec.ReadString(reader, out this.title);
                        break;
                    case 25:
                        length -= VarintCodec.ReadString(reader, out this.subtitle);
                        break;
                    case 26:
                        length -= VarintCodec.ReadString(reader, out this.description);
                        break;
                    case 27:
                        length -= VarintCodec.ReadString(reader, out this.goal);
                        break;
                    case 28:
                        length -= VarintCodec.ReadString(reader, out this.hint);
                        break;
                    case 29:
                        length -= VarintCodec.ReadString(reader, out this.notes);
                        break;
                    case 30:
                        // this.tag here is the string field; the local tag declared above holds
                        // the raw tag number.
                        length -= VarintCodec.ReadString(reader, out this.tag);
                        break;
                    case 31:
                        length -= VarintCodec.ReadString(reader, out this.label);
                        break;
                    case 32:
                        length -= VarintCodec.ReadString(reader, out this.path);
                        break;
                    case 33:
                        length -= VarintCodec.ReadString(reader, out this.url);
                        break;
                    case 34:
                        length -= VarintCodec.ReadString(reader, out this.extra);
                        break;
                }
            }
        }

    }
}
