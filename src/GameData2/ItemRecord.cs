/*
 * Holds one item's stats as 14 integers and 13 strings and converts them to and from a keyed
 * varint byte format. SerializeToBytes runs WriteTo, which emits each field in field-number order
 * as a key varint (field number times 8 plus a type code in the low three bits) followed by either
 * a varint or a string written by WriteString. MergeFrom and the byte-array constructor feed
 * ReadFrom, which walks keys until the byte count runs out and stores values straight into the
 * backing fields. SerializedSize sums the same pieces and caches the total in cachedSize, which
 * every setter and ReadFrom reset to zero so the next call recounts.
 */
using App.Net.Codec;

namespace GameData2
{
    /// <summary>
    /// Every one of the 27 fields is written on each call to WriteTo, so a zero integer or default
    /// string still costs its key and value bytes.
    /// </summary>
    public class ItemRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// Byte count last computed by SerializedSize; zero means not yet computed or stale. Every
        /// field is counted with at least its key, so a computed size is never zero and zero is
        /// free to act as the marker.
        /// </summary>
        private int cachedSize;

        /// <summary>
        /// Field 1, key 8 (1 &lt;&lt; 3 with type code 0 for a varint). ReadFrom fills idValue
        /// directly rather than going through this setter.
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
                // Zeroing the cache makes the next SerializedSize call recount; each setter in
                // this class does the same right after storing its value.
                cachedSize = 0;
                return;
            }
        }

        private int idValue;

        public int GetHp()
        {
            return hp;
        }

        public void SetHp(int value)
        {
            hp = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 2, written after key 16 as a varint.
        /// </summary>
        private int hp;

        public int GetMp()
        {
            return mp;
        }

        public void SetMp(int value)
        {
            mp = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 3, key 24.
        /// </summary>
        private int mp;

        public int GetAttack()
        {
            return attack;
        }

        public void SetAttack(int value)
        {
            attack = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 4, key 32.
        /// </summary>
        private int attack;

        public int GetDefense()
        {
            return defense;
        }

        public void SetDefense(int value)
        {
            defense = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 5, key 40.
        /// </summary>
        private int defense;

        public int GetSpeed()
        {
            return speed;
        }

        public void SetSpeed(int value)
        {
            speed = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 6, key 48.
        /// </summary>
        private int speed;

        public int GetCrit()
        {
            return crit;
        }

        public void SetCrit(int value)
        {
            crit = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 7, key 56.
        /// </summary>
        private int crit;

        public int GetDodge()
        {
            return dodge;
        }

        public void SetDodge(int value)
        {
            dodge = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 8, key 64.
        /// </summary>
        private int dodge;

        public int GetHit()
        {
            return hit;
        }

        public void SetHit(int value)
        {
            hit = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 9, key 72.
        /// </summary>
        private int hit;

        public int GetResist()
        {
            return resist;
        }

        public void SetResist(int value)
        {
            resist = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 10, key 80.
        /// </summary>
        private int resist;

        public int GetMagicPower()
        {
            return magicPower;
        }

        public void SetMagicPower(int value)
        {
            magicPower = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 11, key 88.
        /// </summary>
        private int magicPower;

        public int GetMagicDefense()
        {
            return magicDefense;
        }

        public void SetMagicDefense(int value)
        {
            magicDefense = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 12, key 96.
        /// </summary>
        private int magicDefense;

        public int GetLuck()
        {
            return luck;
        }

        public void SetLuck(int value)
        {
            luck = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 13, key 104.
        /// </summary>
        private int luck;

        public int GetWeight()
        {
            return weight;
        }

        public void SetWeight(int value)
        {
            weight = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 14, key 112 = 14 &lt;&lt; 3; the last integer field.
        /// </summary>
        private int weight;

        /// <summary>
        /// Field 15, key 122 = 15 &lt;&lt; 3 | 2; the low bits 2 mark a string, where the integer
        /// keys end in 0.
        /// </summary>
        public string des
        {
            get
            {
                return desValue;
            }

            set
            {
                desValue = value;
                cachedSize = 0;
                return;
            }
        }

        private string desValue;

        /// <summary>
        /// Field 16, key 130 = 16 &lt;&lt; 3 | 2.
        /// </summary>
        public string icon1
        {
            get
            {
                return icon1Value;
            }

            set
            {
                icon1Value = value;
                cachedSize = 0;
                return;
            }
        }

        private string icon1Value;

        public string GetFlavor()
        {
            return flavor;
        }

        public void SetFlavor(string value)
        {
            flavor = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 17, key 138.
        /// </summary>
        private string flavor;

        public string GetSprite()
        {
            return sprite;
        }

        public void SetSprite(string value)
        {
            sprite = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 18, key 146.
        /// </summary>
        private string sprite;

        public string GetSound()
        {
            return sound;
        }

        public void SetSound(string value)
        {
            sound = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 19, key 154.
        /// </summary>
        private string sound;

        public string GetPrefab()
        {
            return prefab;
        }

        public void SetPrefab(string value)
        {
            prefab = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 20, key 162.
        /// </summary>
        private string prefab;

        public string GetTooltip()
        {
            return tooltip;
        }

        public void SetTooltip(string value)
        {
            tooltip = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 21, key 170.
        /// </summary>
        private string tooltip;

        public string GetCategory()
        {
            return category;
        }

        public void SetCategory(string value)
        {
            category = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 22, key 178.
        /// </summary>
        private string category;

        public string GetRarity()
        {
            return rarity;
        }

        public void SetRarity(string value)
        {
            rarity = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 23, key 186.
        /// </summary>
        private string rarity;

        public string GetColor()
        {
            return color;
        }

        public void SetColor(string value)
        {
            color = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 24, key 194.
        /// </summary>
        private string color;

        public string GetTag()
        {
            return tag;
        }

        public void SetTag(string value)
        {
            tag = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 25, key 202.
        /// </summary>
        private string tag;

        public string GetNote()
        {
            return note;
        }

        public void SetNote(string value)
        {
            note = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 26, key 210.
        /// </summary>
        private string note;

        public string GetScript()
        {
            return script;
        }

        public void SetScript(string value)
        {
            script = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 27, key 218 = 27 &lt;&lt; 3 | 2; the last field written and read.
        /// </summary>
        private string script;

        /// <summary>
        /// Leaves integers at 0, strings null and cachedSize at 0, so the first SerializedSize call
        /// counts from scratch.
        /// </summary>
        public ItemRecord()
        {
            return;
        }

        /// <summary>
        /// Builds an instance by parsing data; fields absent from the bytes keep their defaults. A
        /// null array throws when MergeFrom wraps it in a MemoryStream.
        /// </summary>
        public ItemRecord(byte[] data)
        {
            this.MergeFrom(data);
            return;
        }

        /// <summary>
        /// Sums, in the same order as WriteTo, the varint size of each key and of each value, with
        /// StringSize for the string fields, and stores the total. Under standard 7-bit varint
        /// sizing, keys 8 to 122 take one byte each and small values such as 0 or 5 take one byte,
        /// so fourteen small integer fields come to 28 bytes before any strings.
        /// </summary>
        public int SerializedSize()
        {
            // A nonzero cache is returned as is; only a zero triggers the recount below.
            if (0 == this.cachedSize)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.GetHp());
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMp());
                this.cachedSize += VarintCodec.VarintSize32(32);
                this.cachedSize += VarintCodec.VarintSize32(this.GetAttack());
                this.cachedSize += VarintCodec.VarintSize32(40);
                this.cachedSize += VarintCodec.VarintSize32(this.GetDefense());
                this.cachedSize += VarintCodec.VarintSize32(48);
                this.cachedSize += VarintCodec.VarintSize32(this.GetSpeed());
                this.cachedSize += VarintCodec.VarintSize32(56);
                this.cachedSize += VarintCodec.VarintSize32(this.GetCrit());
                this.cachedSize += VarintCodec.VarintSize32(64);
                this.cachedSize += VarintCodec.VarintSize32(this.GetDodge());
                this.cachedSize += VarintCodec.VarintSize32(72);
                this.cachedSize += VarintCodec.VarintSize32(this.GetHit());
                this.cachedSize += VarintCodec.VarintSize32(80);
                this.cachedSize += VarintCodec.VarintSize32(this.GetResist());
                this.cachedSize += VarintCodec.VarintSize32(88);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMagicPower());
                this.cachedSize += VarintCodec.VarintSize32(96);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMagicDefense());
                this.cachedSize += VarintCodec.VarintSize32(104);
                this.cachedSize += VarintCodec.VarintSize32(this.GetLuck());
                this.cachedSize += VarintCodec.VarintSize32(112);
                this.cachedSize += VarintCodec.VarintSize32(this.GetWeight());
                // From here values are sized with StringSize rather than VarintSize32, and no
                // separate length term is added, so whatever prefix WriteString emits has to be
                // counted inside StringSize for this total to match WriteTo.
                this.cachedSize += VarintCodec.VarintSize32(122);
                this.cachedSize += VarintCodec.StringSize(this.des);
                // Key 130 and every later key are at least 128, so under 7-bit varint sizing each
                // of them counts as two bytes.
                this.cachedSize += VarintCodec.VarintSize32(130);
                this.cachedSize += VarintCodec.StringSize(this.icon1);
                this.cachedSize += VarintCodec.VarintSize32(138);
                this.cachedSize += VarintCodec.StringSize(this.GetFlavor());
                this.cachedSize += VarintCodec.VarintSize32(146);
                this.cachedSize += VarintCodec.StringSize(this.GetSprite());
                this.cachedSize += VarintCodec.VarintSize32(154);
                this.cachedSize += VarintCodec.StringSize(this.GetSound());
                this.cachedSize += VarintCodec.VarintSize32(162);
                this.cachedSize += VarintCodec.StringSize(this.GetPrefab());
                this.cachedSize += VarintCodec.VarintSize32(170);
                this.cachedSize += VarintCodec.StringSize(this.GetTooltip());
                this.cachedSize += VarintCodec.VarintSize32(178);
                this.cachedSize += VarintCodec.StringSize(this.GetCategory());
                this.cachedSize += VarintCodec.VarintSize32(186);
                this.cachedSize += VarintCodec.StringSize(this.GetRarity());
                this.cachedSize += VarintCodec.VarintSize32(194);
                this.cachedSize += VarintCodec.StringSize(this.GetColor());
                this.cachedSize += VarintCodec.VarintSize32(202);
                this.cachedSize += VarintCodec.StringSize(this.GetTag());
                this.cachedSize += VarintCodec.VarintSize32(210);
                this.cachedSize += VarintCodec.StringSize(this.GetNote());
                this.cachedSize += VarintCodec.VarintSize32(218);
                this.cachedSize += VarintCodec.StringSize(this.GetScript());
            }
            return this.cachedSize;
        }

        /// <summary>
        /// Writes every field through WriteTo into a new MemoryStream and copies the stream out
        /// with ToArray.
        /// </summary>
        public byte[] SerializeToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Emits all 27 fields in ascending field-number order, key first then value, with no
        /// skipping of zero or default values. A field added here needs a matching term in
        /// SerializedSize and a case in ReadFrom, or the computed size and the parse fall out of
        /// step with these bytes.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.GetHp());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.GetMp());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, this.GetAttack());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, this.GetDefense());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, this.GetSpeed());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, this.GetCrit());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, this.GetDodge());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, this.GetHit());
            VarintCodec.WriteVarint32(writer, 80);
            VarintCodec.WriteVarint32(writer, this.GetResist());
            VarintCodec.WriteVarint32(writer, 88);
            VarintCodec.WriteVarint32(writer, this.GetMagicPower());
            VarintCodec.WriteVarint32(writer, 96);
            VarintCodec.WriteVarint32(writer, this.GetMagicDefense());
            VarintCodec.WriteVarint32(writer, 104);
            VarintCodec.WriteVarint32(writer, this.GetLuck());
            VarintCodec.WriteVarint32(writer, 112);
            VarintCodec.WriteVarint32(writer, this.GetWeight());
            // Strings begin at field 15; the low three bits of 122 are 2, while every integer key
            // above ends in 0.
            VarintCodec.WriteVarint32(writer, 122);
            VarintCodec.WriteString(writer, this.des);
            VarintCodec.WriteVarint32(writer, 130);
            VarintCodec.WriteString(writer, this.icon1);
            VarintCodec.WriteVarint32(writer, 138);
            VarintCodec.WriteString(writer, this.GetFlavor());
            VarintCodec.WriteVarint32(writer, 146);
            VarintCodec.WriteString(writer, this.GetSprite());
            VarintCodec.WriteVarint32(writer, 154);
            VarintCodec.WriteString(writer, this.GetSound());
            VarintCodec.WriteVarint32(writer, 162);
            VarintCodec.WriteString(writer, this.GetPrefab());
            VarintCodec.WriteVarint32(writer, 170);
            VarintCodec.WriteString(writer, this.GetTooltip());
            VarintCodec.WriteVarint32(writer, 178);
            VarintCodec.WriteString(writer, this.GetCategory());
            VarintCodec.WriteVarint32(writer, 186);
            VarintCodec.WriteString(writer, this.GetRarity());
            VarintCodec.WriteVarint32(writer, 194);
            VarintCodec.WriteString(writer, this.GetColor());
            VarintCodec.WriteVarint32(writer, 202);
            VarintCodec.WriteString(writer, this.GetTag());
            VarintCodec.WriteVarint32(writer, 210);
            VarintCodec.WriteString(writer, this.GetNote());
            VarintCodec.WriteVarint32(writer, 218);
            VarintCodec.WriteString(writer, this.GetScript());
        }

        /// <summary>
        /// Parses the whole array, using data.Length as the byte budget for ReadFrom. Values read
        /// overwrite the current fields and fields not present keep what they held, which is why
        /// this merges rather than resets.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.ReadFrom(reader, data.Length);
        }

        /// <summary>
        /// Reads key/value pairs while remaining is above zero. Each codec call returns how many
        /// bytes it consumed and that count is subtracted, so remaining must equal the bytes of
        /// this message still in reader for the loop to stop at the message's end.
        /// </summary>
        public void ReadFrom(System.IO.BinaryReader reader, int remaining)
        {
            // Values below go straight into backing fields, bypassing the setters, so the cache is
            // cleared here once instead.
            this.cachedSize = 0;
            while (0 < remaining)
            {
                int key;
                // Reads the next key; its byte count is charged against remaining before the value
                // is read.
                remaining -= VarintCodec.ReadVarint32(reader, out key);
                // Shifting off the low three bits leaves the field number; the type code is not
                // checked, so the case alone decides whether a varint or a string follows.
                // Example: key 130 >> 3 = 16, which reads into icon1Value.
                byte fieldNumber = (byte)(key >> 3);
                switch (fieldNumber)
                {
                    case 1:
                    {
                        // out writes the backing field directly; if a field number appears twice
                        // in the bytes, the last value read wins.
                        remaining -= VarintCodec.ReadVarint32(reader, out this.idValue);
                        break;
                    }

                    case 2:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.hp);
                        break;
                    }

                    case 3:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.mp);
                        break;
                    }

                    case 4:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.attack);
                        break;
                    }

                    case 5:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.defense);
                        break;
                    }

                    case 6:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.speed);
                        break;
                    }

                    case 7:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.crit);
                        break;
                    }

                    case 8:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.dodge);
                        break;
                    }

                    case 9:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.hit);
                        break;
                    }

                    case 10:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.resist);
                        break;
                    }

                    case 11:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.magicPower);
                        break;
                    }

                    case 12:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.magicDefense);
                        break;
                    }

                    case 13:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.luck);
                        break;
                    }

                    case 14:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.weight);
                        break;
                    }

                    case 15:
                    {
                        // From field 15 on, values are strings read by ReadString, whose return
                        // value is the number of bytes it used.
                        remaining -= VarintCodec.ReadString(reader, out this.desValue);
                        break;
                    }

                    case 16:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.icon1Value);
                        break;
                    }

                    case 17:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.flavor);
                        break;
                    }

                    case 18:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.sprite);
                        break;
                    }

                    case 19:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.sound);
                        break;
                    }

                    case 20:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.prefab);
                        break;
                    }

                    case 21:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.tooltip);
                        break;
                    }

                    case 22:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.category);
                        break;
                    }

                    case 23:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.rarity);
                        break;
                    }

                    case 24:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.color);
                        break;
                    }

                    case 25:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.tag);
                        break;
                    }

                    case 26:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.note);
                        break;
                    }

                    case 27:
                    {
                        remaining -= VarintCodec.ReadString(reader, out this.script);
                        break;
                    }
                }
            }
            return;
        }
    }
}
