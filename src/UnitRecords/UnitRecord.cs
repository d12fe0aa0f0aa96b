/*
 * Holds a unit's settings as 22 fields, 16 integers, 4 strings and two nested DurationMessage
 * values, and converts them to and from keyed varint bytes. WriteTo writes fields 1 to 22 in
 * order, each as a key varint followed by a varint, a string, or, for the two nested messages, a
 * length varint and the message's own Serialize output. SerializedSize adds up the same pieces and
 * caches the sum in cachedSize until a setter zeroes it. MergeFrom and the byte-array constructor
 * pass the buffer and its length to ReadFrom, which picks a decoder per field number and builds
 * fresh DurationMessage objects for fields 13 and 22.
 */
using App.Net.Codec;

namespace UnitRecords
{
    public class UnitRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// Zero marks the size as not computed; every setter writes zero here. Replacing effect or
        /// subEffect through their setters clears it, but changes made inside a DurationMessage
        /// already held do not.
        /// </summary>
        private int cachedSize;

        /// <summary>
        /// Field 1, key 8, a varint.
        /// </summary>
        public int id
        {
            get
            {
                return idValue;
            }

            set
            {
                idValue = value;
                cachedSize = 0;
                return;
            }
        }

        private int idValue;

        /// <summary>
        /// Field 2, key 18 = 2 &lt;&lt; 3 | 2; the low bits 2 mark a string, where integer keys end
        /// in 0.
        /// </summary>
        public string name
        {
            get
            {
                return nameValue;
            }

            set
            {
                nameValue = value;
                cachedSize = 0;
                return;
            }
        }

        private string nameValue;

        public string GetTitle()
        {
            return title;
        }

        public void SetTitle(string value)
        {
            title = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 3, key 26.
        /// </summary>
        private string title;

        public string icon
        {
            get
            {
                return iconValue;
            }

            set
            {
                iconValue = value;
                cachedSize = 0;
                return;
            }
        }

        /// <summary>
        /// Field 4, key 34.
        /// </summary>
        private string iconValue;

        public int lv
        {
            get
            {
                return lvValue;
            }

            set
            {
                lvValue = value;
                cachedSize = 0;
                return;
            }
        }

        /// <summary>
        /// Field 5, key 40.
        /// </summary>
        private int lvValue;

        public int GetPower()
        {
            return power;
        }

        public void SetPower(int value)
        {
            power = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 6, key 48.
        /// </summary>
        private int power;

        public int GetCost()
        {
            return cost;
        }

        public void SetCost(int value)
        {
            cost = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 7, key 56.
        /// </summary>
        private int cost;

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 8, key 66, a string.
        /// </summary>
        private string description;

        public int GetCooldown()
        {
            return cooldown;
        }

        public void SetCooldown(int value)
        {
            cooldown = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 9, key 72.
        /// </summary>
        private int cooldown;

        public int GetRange()
        {
            return range;
        }

        public void SetRange(int value)
        {
            range = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 10, key 80.
        /// </summary>
        private int range;

        public int GetDuration()
        {
            return duration;
        }

        public void SetDuration(int value)
        {
            duration = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 11, key 88.
        /// </summary>
        private int duration;

        public int GetSlot()
        {
            return slot;
        }

        public void SetSlot(int value)
        {
            slot = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 12, key 96.
        /// </summary>
        private int slot;

        public App.Net.Timing.DurationMessage GetEffect()
        {
            return effect;
        }

        public void SetEffect(App.Net.Timing.DurationMessage value)
        {
            effect = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 13, key 106 = 13 &lt;&lt; 3 | 2: a nested message written as its encoded length
        /// and then its bytes. Null until SetEffect or ReadFrom assigns it, and SerializedSize and
        /// WriteTo both call methods on it, so it has to be set before either runs.
        /// </summary>
        private App.Net.Timing.DurationMessage effect;

        public int GetTier()
        {
            return tier;
        }

        public void SetTier(int value)
        {
            tier = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 14, key 112.
        /// </summary>
        private int tier;

        public int GetStamina()
        {
            return stamina;
        }

        public void SetStamina(int value)
        {
            stamina = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 15, key 120.
        /// </summary>
        private int stamina;

        public int GetCap()
        {
            return cap;
        }

        public void SetCap(int value)
        {
            cap = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 16, key 128, the first key that needs two varint bytes.
        /// </summary>
        private int cap;

        public int GetBonus()
        {
            return bonus;
        }

        public void SetBonus(int value)
        {
            bonus = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 17, key 136.
        /// </summary>
        private int bonus;

        public int GetPenalty()
        {
            return penalty;
        }

        public void SetPenalty(int value)
        {
            penalty = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 18, key 144.
        /// </summary>
        private int penalty;

        public int GetChance()
        {
            return chance;
        }

        public void SetChance(int value)
        {
            chance = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 19, key 152.
        /// </summary>
        private int chance;

        public int GetInterval()
        {
            return interval;
        }

        public void SetInterval(int value)
        {
            interval = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 20, key 160.
        /// </summary>
        private int interval;

        public int GetRadius()
        {
            return radius;
        }

        public void SetRadius(int value)
        {
            radius = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 21, key 168.
        /// </summary>
        private int radius;

        public App.Net.Timing.DurationMessage GetSubEffect()
        {
            return subEffect;
        }

        public void SetSubEffect(App.Net.Timing.DurationMessage value)
        {
            subEffect = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 22, key 178 = 22 &lt;&lt; 3 | 2; the same length-then-body layout and the same
        /// non-null requirement as effect.
        /// </summary>
        private App.Net.Timing.DurationMessage subEffect;

        /// <summary>
        /// Leaves effect and subEffect null, so SetEffect and SetSubEffect must be called before
        /// sizing or writing, since calling a method on a null reference throws
        /// NullReferenceException.
        /// </summary>
        public UnitRecord()
        {
            return;
        }

        public UnitRecord(byte[] data)
        {
            this.MergeFrom(data);
            return;
        }

        /// <summary>
        /// Counts the pieces WriteTo emits, in the same order. Each nested message adds three
        /// parts: its key, the varint size of its encoded length, and the length itself. Example:
        /// an effect whose GetEncodedSize is 5 adds 1 byte for key 106, 1 for the length 5 and 5
        /// for the body, 7 in all.
        /// </summary>
        public int SerializedSize()
        {
            if (0 == this.cachedSize)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(18);
                this.cachedSize += VarintCodec.StringSize(this.name);
                this.cachedSize += VarintCodec.VarintSize32(26);
                this.cachedSize += VarintCodec.StringSize(this.GetTitle());
                this.cachedSize += VarintCodec.VarintSize32(34);
                this.cachedSize += VarintCodec.StringSize(this.icon);
                this.cachedSize += VarintCodec.VarintSize32(40);
                this.cachedSize += VarintCodec.VarintSize32(this.lv);
                this.cachedSize += VarintCodec.VarintSize32(48);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPower());
                this.cachedSize += VarintCodec.VarintSize32(56);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCost());
                this.cachedSize += VarintCodec.VarintSize32(66);
                this.cachedSize += VarintCodec.StringSize(this.GetDescription());
                this.cachedSize += VarintCodec.VarintSize32(72);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCooldown());
                this.cachedSize += VarintCodec.VarintSize32(80);
                this.cachedSize += VarintCodec.VarintSize32(this.GetRange());
                this.cachedSize += VarintCodec.VarintSize32(88);
                this.cachedSize += VarintCodec.VarintSize32(this.GetDuration());
                this.cachedSize += VarintCodec.VarintSize32(96);
                this.cachedSize += VarintCodec.VarintSize32(this.GetSlot());
                this.cachedSize += VarintCodec.VarintSize32(106);
                // Both the length prefix and the body are counted, with GetEncodedSize called for
                // each.
                this.cachedSize += VarintCodec.VarintSize32(this.GetEffect().GetEncodedSize());
                this.cachedSize += this.GetEffect().GetEncodedSize();
                this.cachedSize += VarintCodec.VarintSize32(112);
                this.cachedSize += VarintCodec.VarintSize32(this.GetTier());
                this.cachedSize += VarintCodec.VarintSize32(120);
                this.cachedSize += VarintCodec.VarintSize32(this.GetStamina());
                // Key 128 is the first above 127 and takes two varint bytes, as do all later keys.
                this.cachedSize += VarintCodec.VarintSize32(128);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCap());
                this.cachedSize += VarintCodec.VarintSize32(136);
                this.cachedSize += VarintCodec.VarintSize32(this.GetBonus());
                this.cachedSize += VarintCodec.VarintSize32(144);
                this.cachedSize += VarintCodec.VarintSize32(this.GetPenalty());
                this.cachedSize += VarintCodec.VarintSize32(152);
                this.cachedSize += VarintCodec.VarintSize32(this.GetChance());
                this.cachedSize += VarintCodec.VarintSize32(160);
                this.cachedSize += VarintCodec.VarintSize32(this.GetInterval());
                this.cachedSize += VarintCodec.VarintSize32(168);
                this.cachedSize += VarintCodec.VarintSize32(this.GetRadius());
                this.cachedSize += VarintCodec.VarintSize32(178);
                this.cachedSize += VarintCodec.VarintSize32(this.GetSubEffect().GetEncodedSize());
                this.cachedSize += this.GetSubEffect().GetEncodedSize();
            }
            return this.cachedSize;
        }

        public byte[] SerializeToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes fields 1 to 22 in order, none skipped. For a nested message the length from
        /// GetEncodedSize goes first, then Serialize; ReadFrom relies on that length to know where
        /// the nested bytes end, so the two must agree.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, this.name);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, this.GetTitle());
            VarintCodec.WriteVarint32(writer, 34);
            VarintCodec.WriteString(writer, this.icon);
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, this.lv);
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, this.GetPower());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, this.GetCost());
            VarintCodec.WriteVarint32(writer, 66);
            VarintCodec.WriteString(writer, this.GetDescription());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, this.GetCooldown());
            VarintCodec.WriteVarint32(writer, 80);
            VarintCodec.WriteVarint32(writer, this.GetRange());
            VarintCodec.WriteVarint32(writer, 88);
            VarintCodec.WriteVarint32(writer, this.GetDuration());
            VarintCodec.WriteVarint32(writer, 96);
            VarintCodec.WriteVarint32(writer, this.GetSlot());
            VarintCodec.WriteVarint32(writer, 106);
            // Length before body; swapping them would make ReadFrom take body bytes as the length.
            VarintCodec.WriteVarint32(writer, this.GetEffect().GetEncodedSize());
            this.GetEffect().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 112);
            VarintCodec.WriteVarint32(writer, this.GetTier());
            VarintCodec.WriteVarint32(writer, 120);
            VarintCodec.WriteVarint32(writer, this.GetStamina());
            VarintCodec.WriteVarint32(writer, 128);
            VarintCodec.WriteVarint32(writer, this.GetCap());
            VarintCodec.WriteVarint32(writer, 136);
            VarintCodec.WriteVarint32(writer, this.GetBonus());
            VarintCodec.WriteVarint32(writer, 144);
            VarintCodec.WriteVarint32(writer, this.GetPenalty());
            VarintCodec.WriteVarint32(writer, 152);
            VarintCodec.WriteVarint32(writer, this.GetChance());
            VarintCodec.WriteVarint32(writer, 160);
            VarintCodec.WriteVarint32(writer, this.GetInterval());
            VarintCodec.WriteVarint32(writer, 168);
            VarintCodec.WriteVarint32(writer, this.GetRadius());
            VarintCodec.WriteVarint32(writer, 178);
            VarintCodec.WriteVarint32(writer, this.GetSubEffect().GetEncodedSize());
            this.GetSubEffect().Serialize(writer);
        }

        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.ReadFrom(reader, data.Length);
        }

        /// <summary>
        /// Consumes key/value pairs while remaining is above zero; each decoder's return value, or
        /// for a nested message the length read ahead of it, is subtracted from remaining.
        /// </summary>
        public void ReadFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (0 < remaining)
            {
                int key;
                remaining -= VarintCodec.ReadVarint32(reader, out key);
                // Key >> 3 gives the field number and the low type bits are ignored, so each case
                // fixes the decoder. Example: key 178 >> 3 = 22, subEffect.
                byte fieldNumber = (byte)(key >> 3);
                // Byte lengths read ahead of the effect and subEffect bodies.
                int effectLength;
                int subEffectLength;
                switch (fieldNumber)
                {
                    case 1:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.idValue);
                        break;
                    }

                    case 2:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.nameValue);
                        break;
                    }

                    case 3:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.title);
                        break;
                    }

                    case 4:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.iconValue);
                        break;
                    }

                    case 5:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.lvValue);
                        break;
                    }

                    case 6:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.power);
                        break;
                    }

                    case 7:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.cost);
                        break;
                    }

                    case 8:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.description);
                        break;
                    }

                    case 9:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.cooldown);
                        break;
                    }

                    case 10:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.range);
                        break;
                    }

                    case 11:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.duration);
                        break;
                    }

                    case 12:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.slot);
                        break;
                    }

                    case 13:
                    {
                        // Reads the nested length, then a new DurationMessage replaces any earlier
                        // one and parses that many bytes; the length itself is subtracted from
                        // remaining rather than any count from Deserialize.
                        remaining -= VarintCodec.ReadVarint32(reader, out effectLength);
                        this.effect = new App.Net.Timing.DurationMessage();
                        this.effect.Deserialize(reader, effectLength);
                        remaining -= effectLength;
                        break;
                    }

                    case 14:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.tier);
                        break;
                    }

                    case 15:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.stamina);
                        break;
                    }

                    case 16:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.cap);
                        break;
                    }

                    case 17:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.bonus);
                        break;
                    }

                    case 18:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.penalty);
                        break;
                    }

                    case 19:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.chance);
                        break;
                    }

                    case 20:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.interval);
                        break;
                    }

                    case 21:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.radius);
                        break;
                    }

                    case 22:
                    {
                        // Same steps as field 13; a later field 22 in the bytes replaces the
                        // earlier subEffect object.
                        remaining -= VarintCodec.ReadVarint32(reader, out subEffectLength);
                        this.subEffect = new App.Net.Timing.DurationMessage();
                        this.subEffect.Deserialize(reader, subEffectLength);
                        remaining -= subEffectLength;
                        break;
                    }
                }
            }
            return;
        }
    }
}
