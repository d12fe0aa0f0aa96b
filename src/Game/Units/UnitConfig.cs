/*
 * Holds a unit record of 34 numbered fields (integers, three strings and 23 nested DurationMessage
 * blocks) and converts it to and from a tagged binary form. In that form each value follows a tag
 * equal to its field number times eight plus a kind marker: 0 for plain integers, 2 for
 * length-prefixed strings and blocks. Each setter clears a cached size that ComputeSize rebuilds
 * on its next call. Serialize writes every field in order 1 to 34 with no presence checks.
 * MergeFrom walks the tags within a byte budget and stores each decoded value straight into its
 * backing field. Block numbering and field numbering drift apart after the fourth block.
 */
namespace Game.Units
{
    public class UnitConfig : global::Runtime2.MessageBase
    {
        /// <summary>
        /// Cached result of ComputeSize; 0 means it must be summed again, and every setter and Set
        /// method writes 0 here so the changed field is counted next time.
        /// </summary>
        private int __serialized_stage;
        private int id_;
        /// <summary>
        /// Strings occupy fields 2, 3 and 34. They are sized with StringSize and written with
        /// WriteString, which is why their tags end in low bits 2 (18, 26, 274).
        /// </summary>
        private string name_;
        private string icon_;
        /// <summary>
        /// Blocks 1 to 4 are fields 4 to 7, so block n has field number n + 3. Like every block,
        /// they are null after the parameterless constructor until they are set or decoded.
        /// </summary>
        private global::App.Net.Timing.DurationMessage detailBlock1_;
        private global::App.Net.Timing.DurationMessage detailBlock2_;
        private global::App.Net.Timing.DurationMessage detailBlock3_;
        private global::App.Net.Timing.DurationMessage detailBlock4_;
        /// <summary>
        /// Field 8, encoded as a bare integer under tag 64 = 8 * 8.
        /// </summary>
        private int speed_;
        /// <summary>
        /// The six stats are fields 9 to 14, so stat n has tag (n + 8) * 8: stat 1 uses 72 and stat
        /// 6 uses 112.
        /// </summary>
        private int stat1_;
        private int stat2_;
        private int stat3_;
        private int stat4_;
        private int stat5_;
        private int stat6_;
        /// <summary>
        /// Here the numbering shifts: block n for n from 5 to 23 is field n + 10. Block 5 is field
        /// 15 (tag 122) and block 23 is field 33 (tag 266). Any renumbering has to change the tag
        /// constants in ComputeSize and Serialize and the case labels in MergeFrom together.
        /// </summary>
        private global::App.Net.Timing.DurationMessage detailBlock5_;
        private global::App.Net.Timing.DurationMessage detailBlock6_;
        private global::App.Net.Timing.DurationMessage detailBlock7_;
        private global::App.Net.Timing.DurationMessage detailBlock8_;
        private global::App.Net.Timing.DurationMessage detailBlock9_;
        private global::App.Net.Timing.DurationMessage detailBlock10_;
        private global::App.Net.Timing.DurationMessage detailBlock11_;
        private global::App.Net.Timing.DurationMessage detailBlock12_;
        private global::App.Net.Timing.DurationMessage detailBlock13_;
        private global::App.Net.Timing.DurationMessage detailBlock14_;
        private global::App.Net.Timing.DurationMessage detailBlock15_;
        private global::App.Net.Timing.DurationMessage detailBlock16_;
        private global::App.Net.Timing.DurationMessage detailBlock17_;
        private global::App.Net.Timing.DurationMessage detailBlock18_;
        private global::App.Net.Timing.DurationMessage detailBlock19_;
        private global::App.Net.Timing.DurationMessage detailBlock20_;
        private global::App.Net.Timing.DurationMessage detailBlock21_;
        private global::App.Net.Timing.DurationMessage detailBlock22_;
        private global::App.Net.Timing.DurationMessage detailBlock23_;
        /// <summary>
        /// Field 34, the last one written, with tag 274 = 34 * 8 + 2.
        /// </summary>
        private string des_;
        /// <summary>
        /// Field 1; it is the first value written and the first case in MergeFrom.
        /// </summary>
        public int id
        {
            get { return this.id_; }
            set
            {
                this.id_ = value;
                this.__serialized_stage = 0;
            }
        }

        /// <summary>
        /// Field 2 (tag 18). ComputeSize takes its encoded length from StringSize.
        /// </summary>
        public string name
        {
            get { return this.name_; }
            set
            {
                this.name_ = value;
                this.__serialized_stage = 0;
            }
        }

        /// <summary>
        /// Field 3, tag 26 = 3 * 8 + 2.
        /// </summary>
        public string icon
        {
            get { return this.icon_; }
            set
            {
                this.icon_ = value;
                this.__serialized_stage = 0;
            }
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock1()
        {
            return this.detailBlock1_;
        }

        /// <summary>
        /// Replaces block 1 (field 4) and clears the cached size. Both Serialize and ComputeSize
        /// call methods on the stored block, so it must be non-null by the time either runs.
        /// </summary>
        public void SetDetailBlock1(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock1_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock2()
        {
            return this.detailBlock2_;
        }

        /// <summary>
        /// Block 2 is field 5, tag 42 = 5 * 8 + 2.
        /// </summary>
        public void SetDetailBlock2(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock2_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock3()
        {
            return this.detailBlock3_;
        }

        /// <summary>
        /// Block 3 is field 6 (tag 50) and is decoded by case 6.
        /// </summary>
        public void SetDetailBlock3(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock3_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock4()
        {
            return this.detailBlock4_;
        }

        /// <summary>
        /// Block 4 is field 7 (tag 58), the last block before the integer fields 8 to 14.
        /// </summary>
        public void SetDetailBlock4(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock4_ = value;
            this.__serialized_stage = 0;
        }

        /// <summary>
        /// Field 8. A new value changes the total only through VarintSize32 of the number, which
        /// ComputeSize derives again after the reset.
        /// </summary>
        public int speed
        {
            get { return this.speed_; }
            set
            {
                this.speed_ = value;
                this.__serialized_stage = 0;
            }
        }

        public int GetStat1()
        {
            return this.stat1_;
        }

        /// <summary>
        /// Stat 1 is field 9, tag 72.
        /// </summary>
        public void SetStat1(int value)
        {
            this.stat1_ = value;
            this.__serialized_stage = 0;
        }

        public int GetStat2()
        {
            return this.stat2_;
        }

        /// <summary>
        /// Stat 2 is field 10, tag 80.
        /// </summary>
        public void SetStat2(int value)
        {
            this.stat2_ = value;
            this.__serialized_stage = 0;
        }

        public int GetStat3()
        {
            return this.stat3_;
        }

        /// <summary>
        /// Stat 3 is field 11 (tag 88) and is decoded by case 11.
        /// </summary>
        public void SetStat3(int value)
        {
            this.stat3_ = value;
            this.__serialized_stage = 0;
        }

        public int GetStat4()
        {
            return this.stat4_;
        }

        /// <summary>
        /// Stat 4 is field 12, tag 96.
        /// </summary>
        public void SetStat4(int value)
        {
            this.stat4_ = value;
            this.__serialized_stage = 0;
        }

        public int GetStat5()
        {
            return this.stat5_;
        }

        /// <summary>
        /// Stat 5 is field 13, tag 104.
        /// </summary>
        public void SetStat5(int value)
        {
            this.stat5_ = value;
            this.__serialized_stage = 0;
        }

        public int GetStat6()
        {
            return this.stat6_;
        }

        /// <summary>
        /// Stat 6 is field 14 (tag 112), the last bare integer before the second run of blocks.
        /// </summary>
        public void SetStat6(int value)
        {
            this.stat6_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock5()
        {
            return this.detailBlock5_;
        }

        /// <summary>
        /// Block 5 is field 15 (tag 122), where the offset from block number to field number
        /// becomes 10.
        /// </summary>
        public void SetDetailBlock5(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock5_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock6()
        {
            return this.detailBlock6_;
        }

        /// <summary>
        /// Block 6 is field 16, tag 130 = 16 * 8 + 2.
        /// </summary>
        public void SetDetailBlock6(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock6_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock7()
        {
            return this.detailBlock7_;
        }

        /// <summary>
        /// Block 7 is field 17, tag 138.
        /// </summary>
        public void SetDetailBlock7(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock7_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock8()
        {
            return this.detailBlock8_;
        }

        /// <summary>
        /// Block 8 is field 18, tag 146.
        /// </summary>
        public void SetDetailBlock8(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock8_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock9()
        {
            return this.detailBlock9_;
        }

        /// <summary>
        /// Block 9 is field 19, tag 154 = 19 * 8 + 2.
        /// </summary>
        public void SetDetailBlock9(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock9_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock10()
        {
            return this.detailBlock10_;
        }

        /// <summary>
        /// Block 10 is field 20, tag 162.
        /// </summary>
        public void SetDetailBlock10(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock10_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock11()
        {
            return this.detailBlock11_;
        }

        /// <summary>
        /// Block 11 is field 21, tag 170.
        /// </summary>
        public void SetDetailBlock11(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock11_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock12()
        {
            return this.detailBlock12_;
        }

        /// <summary>
        /// Block 12 is field 22, tag 178.
        /// </summary>
        public void SetDetailBlock12(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock12_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock13()
        {
            return this.detailBlock13_;
        }

        /// <summary>
        /// Block 13 is field 23, tag 186.
        /// </summary>
        public void SetDetailBlock13(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock13_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock14()
        {
            return this.detailBlock14_;
        }

        /// <summary>
        /// Block 14 is field 24, tag 194.
        /// </summary>
        public void SetDetailBlock14(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock14_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock15()
        {
            return this.detailBlock15_;
        }

        /// <summary>
        /// Block 15 is field 25, tag 202.
        /// </summary>
        public void SetDetailBlock15(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock15_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock16()
        {
            return this.detailBlock16_;
        }

        /// <summary>
        /// Block 16 is field 26, tag 210.
        /// </summary>
        public void SetDetailBlock16(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock16_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock17()
        {
            return this.detailBlock17_;
        }

        /// <summary>
        /// Block 17 is field 27, tag 218.
        /// </summary>
        public void SetDetailBlock17(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock17_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock18()
        {
            return this.detailBlock18_;
        }

        /// <summary>
        /// Block 18 is field 28, tag 226.
        /// </summary>
        public void SetDetailBlock18(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock18_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock19()
        {
            return this.detailBlock19_;
        }

        /// <summary>
        /// Block 19 is field 29, tag 234.
        /// </summary>
        public void SetDetailBlock19(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock19_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock20()
        {
            return this.detailBlock20_;
        }

        /// <summary>
        /// Block 20 is field 30, tag 242.
        /// </summary>
        public void SetDetailBlock20(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock20_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock21()
        {
            return this.detailBlock21_;
        }

        /// <summary>
        /// Block 21 is field 31, tag 250.
        /// </summary>
        public void SetDetailBlock21(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock21_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock22()
        {
            return this.detailBlock22_;
        }

        /// <summary>
        /// Block 22 is field 32, tag 258.
        /// </summary>
        public void SetDetailBlock22(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock22_ = value;
            this.__serialized_stage = 0;
        }

        public global::App.Net.Timing.DurationMessage GetDetailBlock23()
        {
            return this.detailBlock23_;
        }

        /// <summary>
        /// Block 23 is field 33 (tag 266), the last block before the closing string field.
        /// </summary>
        public void SetDetailBlock23(global::App.Net.Timing.DurationMessage value)
        {
            this.detailBlock23_ = value;
            this.__serialized_stage = 0;
        }

        /// <summary>
        /// Field 34, read by the last case in MergeFrom.
        /// </summary>
        public string des
        {
            get { return this.des_; }
            set
            {
                this.des_ = value;
                this.__serialized_stage = 0;
            }
        }

        /// <summary>
        /// Leaves all 23 blocks and the three strings at null, so a caller must assign every block
        /// before calling ComputeSize or Serialize.
        /// </summary>
        public UnitConfig()
        {
            global::Bootstrapper.Bootstrap3.Create();
        }
        /// <summary>
        /// Makes the same setup call as the parameterless constructor, then decodes data with the
        /// whole array length as the byte budget. Fields absent from data keep their defaults.
        /// </summary>
        public UnitConfig(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.Create();
            this.MergeFrom(data);
        }
        /// <summary>
        /// Returns the encoded byte count as a sum over fields of tag size plus value size; a block
        /// adds both its length prefix and its own GetEncodedSize. The sum stays cached until a
        /// setter clears it. Serialize does not use this method, so its tag list has to match
        /// Serialize entry for entry to give the same size.
        /// </summary>
        public int ComputeSize()
        {
            if (__serialized_stage == 0)
            {
                // Tag 8 is field 1 with kind 0, and the integer follows with no length prefix.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(8);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.id);
                // StringSize supplies the value part of the string; tag 18 is field 2 with kind 2.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(18);
                __serialized_stage += global::App.Net.Codec.VarintCodec.StringSize(this.name);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(26);
                __serialized_stage += global::App.Net.Codec.VarintCodec.StringSize(this.icon);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(34);
                // A block adds its length prefix, sized from GetEncodedSize, and then the nested
                // bytes themselves, so GetEncodedSize runs twice per block here.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock1().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock1().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(42);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock2().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock2().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(50);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock3().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock3().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(58);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock4().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock4().GetEncodedSize();
                // Fields 8 to 14 are bare integers, each costing one tag plus VarintSize32 of the
                // value.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(64);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.speed);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(72);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat1());
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(80);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat2());
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(88);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat3());
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(96);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat4());
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(104);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat5());
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(112);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetStat6());
                // Tag 122 starts the second run of blocks at field 15. Each later block tag is 8
                // higher than the one before, up to 266 for field 33.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(122);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock5().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock5().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(130);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock6().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock6().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(138);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock7().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock7().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(146);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock8().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock8().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(154);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock9().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock9().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(162);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock10().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock10().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(170);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock11().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock11().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(178);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock12().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock12().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(186);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock13().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock13().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(194);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock14().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock14().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(202);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock15().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock15().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(210);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock16().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock16().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(218);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock17().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock17().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(226);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock18().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock18().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(234);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock19().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock19().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(242);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock20().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock20().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(250);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock21().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock21().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(258);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock22().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock22().GetEncodedSize();
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(266);
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(this.GetDetailBlock23().GetEncodedSize());
                __serialized_stage += this.GetDetailBlock23().GetEncodedSize();
                // 274 = 34 * 8 + 2 adds the final string field to the total.
                __serialized_stage += global::App.Net.Codec.VarintCodec.VarintSize32(274);
                __serialized_stage += global::App.Net.Codec.VarintCodec.StringSize(this.des);
            }

            return __serialized_stage;
        }

        /// <summary>
        /// Serializes into a new MemoryStream through a BinaryWriter and returns the stream
        /// contents as an array.
        /// </summary>
        public byte[] Serialize()
        {
            System.IO.MemoryStream __serialized_memory_stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter __serialized_writer = new System.IO.BinaryWriter(__serialized_memory_stream);
            this.Serialize(__serialized_writer);
            return __serialized_memory_stream.ToArray();
        }

        /// <summary>
        /// Writes all 34 fields in ascending field order with no check for defaults, so zero
        /// integers and every block are emitted. A block goes out as its tag, then its
        /// GetEncodedSize as a length prefix, then its own Serialize output. This lets MergeFrom
        /// hand exactly that many bytes to Deserialize.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter ___stream__)
        {
            // MergeFrom dispatches by tag, so reading does not rely on this order. ComputeSize,
            // however, lists the fields in the same sequence.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 8);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.id);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 18);
            global::App.Net.Codec.VarintCodec.WriteString(___stream__, this.name);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 26);
            global::App.Net.Codec.VarintCodec.WriteString(___stream__, this.icon);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 34);
            // The prefix has to equal the number of bytes the block's Serialize then writes, or
            // the reader's budget falls out of step with the stream.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock1().GetEncodedSize());
            this.GetDetailBlock1().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 42);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock2().GetEncodedSize());
            this.GetDetailBlock2().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 50);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock3().GetEncodedSize());
            this.GetDetailBlock3().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 58);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock4().GetEncodedSize());
            this.GetDetailBlock4().Serialize(___stream__);
            // From tag 64 (field 8) through tag 112 (field 14), each entry is a tag followed by a
            // bare integer.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 64);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.speed);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 72);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat1());
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 80);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat2());
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 88);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat3());
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 96);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat4());
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 104);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat5());
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 112);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetStat6());
            // Tag 122 is field 15, so after the stats the blocks resume with the ten-field offset.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 122);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock5().GetEncodedSize());
            this.GetDetailBlock5().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 130);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock6().GetEncodedSize());
            this.GetDetailBlock6().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 138);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock7().GetEncodedSize());
            this.GetDetailBlock7().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 146);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock8().GetEncodedSize());
            this.GetDetailBlock8().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 154);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock9().GetEncodedSize());
            this.GetDetailBlock9().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 162);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock10().GetEncodedSize());
            this.GetDetailBlock10().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 170);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock11().GetEncodedSize());
            this.GetDetailBlock11().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 178);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock12().GetEncodedSize());
            this.GetDetailBlock12().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 186);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock13().GetEncodedSize());
            this.GetDetailBlock13().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 194);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock14().GetEncodedSize());
            this.GetDetailBlock14().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 202);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock15().GetEncodedSize());
            this.GetDetailBlock15().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 210);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock16().GetEncodedSize());
            this.GetDetailBlock16().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 218);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock17().GetEncodedSize());
            this.GetDetailBlock17().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 226);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock18().GetEncodedSize());
            this.GetDetailBlock18().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 234);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock19().GetEncodedSize());
            this.GetDetailBlock19().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 242);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock20().GetEncodedSize());
            this.GetDetailBlock20().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 250);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock21().GetEncodedSize());
            this.GetDetailBlock21().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 258);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock22().GetEncodedSize());
            this.GetDetailBlock22().Serialize(___stream__);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 266);
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, this.GetDetailBlock23().GetEncodedSize());
            this.GetDetailBlock23().Serialize(___stream__);
            // The last entry is tag 274 followed by the des string.
            global::App.Net.Codec.VarintCodec.WriteVarint32(___stream__, 274);
            global::App.Net.Codec.VarintCodec.WriteString(___stream__, this.des);
        }

        /// <summary>
        /// Wraps data in a reader and decodes all of it, with the array length as the byte budget;
        /// values whose fields do not appear in data are left unchanged.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader __serialized_reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(__serialized_reader, data.Length);
        }

        /// <summary>
        /// Decodes tagged fields until length, the bytes left in this message, reaches zero or
        /// below. Each read subtracts the count its codec call returns, and a block case also
        /// subtracts its prefix value once Deserialize has taken those bytes. A field that appears
        /// twice keeps the later value, and blocks are rebuilt rather than merged.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader stream, int length)
        {
            while (length > 0)
            {
                int varIntTag;
                length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out varIntTag);
                // Dropping the low three bits leaves the field number without checking the kind
                // bits. For example, 154 >> 3 = 19, which is case 19 and block 9.
                byte __serialized_field_key = (byte) (varIntTag >> 3);
                // Shared by every block case; each case reads it again before using it.
                int blockLength;
                switch (__serialized_field_key)
                {
                    // Key 1 (tag 8) writes the backing field directly, so the setter and its cache
                    // reset are skipped.
                    case 1:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.id_);
                        break;
                    }

                    // Key 2 (tag 18): the return value of ReadString counts as the bytes consumed
                    // and is subtracted from the budget.
                    case 2:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadString(stream, out this.name_);
                        break;
                    }

                    // Key 3 (tag 26) fills icon the same way.
                    case 3:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadString(stream, out this.icon_);
                        break;
                    }

                    // Key 4 (tag 34) reads a length prefix, builds a fresh block and lets it
                    // consume exactly blockLength bytes. With a prefix of 3, for instance,
                    // Deserialize reads 3 bytes and length falls by the prefix's own size plus 3.
                    case 4:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock1_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock1_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 5 fills block 2, using the same prefix-then-body steps as key 4.
                    case 5:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock2_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock2_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 6 fills block 3.
                    case 6:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock3_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock3_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 7 fills block 4, the last block before integer keys 8 to 14.
                    case 7:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock4_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock4_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 8 is speed; keys 8 to 14 each consume a single varint and nothing more.
                    case 8:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.speed_);
                        break;
                    }

                    // Key 9 is stat 1; stat n always arrives under key n + 8.
                    case 9:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat1_);
                        break;
                    }

                    // Key 10 is stat 2.
                    case 10:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat2_);
                        break;
                    }

                    // Key 11 is stat 3.
                    case 11:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat3_);
                        break;
                    }

                    // Key 12 is stat 4.
                    case 12:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat4_);
                        break;
                    }

                    // Key 13 is stat 5.
                    case 13:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat5_);
                        break;
                    }

                    // Key 14 is stat 6, the last integer key before the second run of blocks.
                    case 14:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out this.stat6_);
                        break;
                    }

                    // Key 15 is block 5; from here block n arrives under key n + 10.
                    case 15:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock5_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock5_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 16 fills block 6.
                    case 16:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock6_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock6_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 17 fills block 7.
                    case 17:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock7_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock7_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 18 fills block 8.
                    case 18:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock8_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock8_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 19 fills block 9.
                    case 19:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock9_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock9_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 20 fills block 10.
                    case 20:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock10_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock10_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 21 fills block 11.
                    case 21:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock11_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock11_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 22 fills block 12.
                    case 22:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock12_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock12_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 23 fills block 13.
                    case 23:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock13_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock13_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 24 fills block 14.
                    case 24:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock14_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock14_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 25 fills block 15.
                    case 25:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock15_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock15_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 26 fills block 16.
                    case 26:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock16_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock16_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 27 fills block 17.
                    case 27:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock17_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock17_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 28 fills block 18.
                    case 28:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock18_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock18_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 29 fills block 19.
                    case 29:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock19_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock19_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 30 fills block 20.
                    case 30:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock20_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock20_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 31 fills block 21.
                    case 31:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock21_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock21_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 32 fills block 22.
                    case 32:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock22_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock22_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 33 fills block 23, the highest block key.
                    case 33:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadVarint32(stream, out blockLength);
                        this.detailBlock23_ = new global::App.Net.Timing.DurationMessage();
                        this.detailBlock23_.Deserialize(stream, blockLength);
                        length -= blockLength;
                        break;
                    }

                    // Key 34 (tag 274) is des and the highest key handled; only keys 1 to 34 match
                    // a case.
                    case 34:
                    {
                        length -= global::App.Net.Codec.VarintCodec.ReadString(stream, out this.des_);
                        break;
                    }
                }
            }
        }
    }
}
