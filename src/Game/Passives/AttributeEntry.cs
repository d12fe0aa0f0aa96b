/*
 * Holds one attribute record of five numbered fields and converts it to and from a tagged binary
 * form, where each value follows a tag equal to its field number times eight plus a kind marker.
 * Every setter clears a cached size, and ComputeSize rebuilds that cache on its next call.
 * Serialize writes fields 1 to 5 in order. MergeFrom reads tags until its byte budget runs out and
 * stores each value straight into its backing field.
 */
namespace Game.Passives
{
    public class AttributeEntry : global::Runtime2.MessageBase
    {
        /// <summary>
        /// Cached result of ComputeSize, where 0 means it must be summed again; each setter writes
        /// 0 here so the changed value is counted next time.
        /// </summary>
        private int __serialized_stage;
        private int id_;
        private int lv_;
        private global::GameDefinitions.GameConstants2.AttrType type_;
        /// <summary>
        /// Field 4 is the only nested value. It stays null after the parameterless constructor
        /// until it is assigned or decoded, and both ComputeSize and Serialize call methods on it.
        /// </summary>
        private global::App.Net.Timing.DurationMessage value_;
        private global::GameDefinitions.GameConstants2.PassiveSkillRange passiveRange_;
        public int id
        {
            get { return this.id_; }
            set
            {
                this.id_ = value;
                this.__serialized_stage = 0;
            }
        }

        public int lv
        {
            get { return this.lv_; }
            set
            {
                this.lv_ = value;
                this.__serialized_stage = 0;
            }
        }

        public global::GameDefinitions.GameConstants2.AttrType type
        {
            get { return this.type_; }
            set
            {
                this.type_ = value;
                this.__serialized_stage = 0;
            }
        }

        public global::App.Net.Timing.DurationMessage value
        {
            get { return this.value_; }
            set
            {
                this.value_ = value;
                this.__serialized_stage = 0;
            }
        }

        public global::GameDefinitions.GameConstants2.PassiveSkillRange GetPassiveRange()
        {
            return this.passiveRange_;
        }
        public void SetPassiveRange(global::GameDefinitions.GameConstants2.PassiveSkillRange value)
        {
            this.passiveRange_ = value;
            this.__serialized_stage = 0;
        }
        public AttributeEntry()
        {
            global::Bootstrapper.Bootstrap3.Create();
        }
        /// <summary>
        /// Decodes data into the new instance, with the whole array length as the byte budget.
        /// </summary>
        public AttributeEntry(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.Create();
            this.MergeFrom(data);
        }
        /// <summary>
        /// Sums each field's tag size and value size; field 4 adds its length prefix plus the
        /// nested bytes. Tag 34 is 4 * 8 + 2, and the low bits 2 mark a length-prefixed value.
        /// </summary>
        public int ComputeSize()
        {
            if (__serialized_stage == 0)
            {
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(8);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.id);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(16);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.lv);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(24);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32((int) this.type);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(34);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.value.GetEncodedSize());
                __serialized_stage += this.value.GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(40);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32((int) this.GetPassiveRange());
            }

            return __serialized_stage;
        }

        public byte[] Serialize()
        {
            System.IO.MemoryStream __serialized_memory_stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter __serialized_writer = new System.IO.BinaryWriter(__serialized_memory_stream);
            this.Serialize(__serialized_writer);
            return __serialized_memory_stream.ToArray();
        }

        /// <summary>
        /// Integer and enum fields have tags ending in low bits 0 (8 = 1 * 8, 40 = 5 * 8), and
        /// enums are written through their int value.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter ___stream__)
        {
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 8);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.id);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 16);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.lv);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 24);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, (int) this.type);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 34);
            // The prefix tells the reader how many bytes to hand to Deserialize.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.value.GetEncodedSize());
            this.value.Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 40);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, (int) this.GetPassiveRange());
        }

        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader __serialized_reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(__serialized_reader, data.Length);
        }

        /// <summary>
        /// length counts the bytes left; each read subtracts the count its codec call returns, and
        /// the loop stops at zero or below. A repeated field keeps the later value.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader stream, int length)
        {
            while (length > 0)
            {
                int varIntTag;
                length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out varIntTag);
                // Shifting drops the low three bits, so the case is chosen by field number alone
                // (34 >> 3 = 4).
                byte __serialized_field_key = (byte) (varIntTag >> 3);
                int typeVal;
                int valueLength;
                int rangeVal;
                switch (__serialized_field_key)
                {
                    case 1:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.id_);
                        break;
                    }

                    case 2:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.lv_);
                        break;
                    }

                    case 3:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out typeVal);
                        // C# does not range-check an int-to-enum cast, so an undefined number is
                        // stored as is.
                        this.type_ = (global::GameDefinitions.GameConstants2.AttrType) typeVal;
                        break;
                    }

                    case 4:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out valueLength);
                        // A new instance is created each time, so a repeated field 4 replaces the
                        // earlier value instead of merging with it.
                        this.value_ = new global::App.Net.Timing.DurationMessage();
                        this.value_.Deserialize(stream, valueLength);
                        // Deserialize consumed the nested bytes, so they are subtracted here to
                        // keep the budget in step.
                        length -= valueLength;
                        break;
                    }

                    case 5:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out rangeVal);
                        this.passiveRange_ = (global::GameDefinitions.GameConstants2.PassiveSkillRange) rangeVal;
                        break;
                    }
                }
            }
        }
    }
}
