/*
 * Holds fourteen integer statistics and converts them to and from a tag-prefixed varint byte
 * stream, with one field number per statistic. Stat1 is written every time. Stat2 to Stat14 each
 * carry a has-flag that their setter or a decode sets, and only flagged ones are written. Setters
 * zero cachedSize so SerializedSize recomputes on its next read. Deserialize reads tags until its
 * byte budget is spent, storing known fields and reading past others according to their wire type.
 */
using System.IO;
using App.Protocol;
using System.Linq;

namespace App.Protocol.Stats
{
    public class StatsMessage : MessageBase
    {
        /// <summary>
        /// Zero means the size is not computed yet, and every setter puts it back to zero.
        /// </summary>
        private int cachedSize = 0;
        /// <summary>
        /// Stat1 has no has-flag, so it always counts as present and is written even at zero.
        /// </summary>
        private int stat1;
        public int Stat1 {
          get {return this.stat1;}
          set {
            this.stat1 = value;
            this.cachedSize = 0;
          }
        }

        /// <summary>
        /// Each hasStatN flag turns true on the first assignment of StatN or when field N is
        /// decoded, and nothing sets it back to false. Assigning zero still marks the field
        /// present.
        /// </summary>
        private bool hasStat2;
        private int stat2;
        /// <summary>
        /// Encoded as field 2 with tag 16 (2 &lt;&lt; 3 | 0) when hasStat2 is set.
        /// </summary>
        public int Stat2 {
          get {return this.stat2;}
          set {
            this.stat2 = value;
            this.hasStat2 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat3;
        private int stat3;
        /// <summary>
        /// Encoded as field 3 with tag 24 (3 &lt;&lt; 3) when hasStat3 is set.
        /// </summary>
        public int Stat3 {
          get {return this.stat3;}
          set {
            this.stat3 = value;
            this.hasStat3 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat4;
        private int stat4;
        /// <summary>
        /// Encoded as field 4 with tag 32 (4 &lt;&lt; 3) when hasStat4 is set.
        /// </summary>
        public int Stat4 {
          get {return this.stat4;}
          set {
            this.stat4 = value;
            this.hasStat4 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat5;
        private int stat5;
        /// <summary>
        /// Encoded as field 5 with tag 40 (5 &lt;&lt; 3) when hasStat5 is set.
        /// </summary>
        public int Stat5 {
          get {return this.stat5;}
          set {
            this.stat5 = value;
            this.hasStat5 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat6;
        private int stat6;
        /// <summary>
        /// Encoded as field 6 with tag 48 (6 &lt;&lt; 3) when hasStat6 is set.
        /// </summary>
        public int Stat6 {
          get {return this.stat6;}
          set {
            this.stat6 = value;
            this.hasStat6 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat7;
        private int stat7;
        /// <summary>
        /// Encoded as field 7 with tag 56 (7 &lt;&lt; 3) when hasStat7 is set.
        /// </summary>
        public int Stat7 {
          get {return this.stat7;}
          set {
            this.stat7 = value;
            this.hasStat7 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat8;
        private int stat8;
        /// <summary>
        /// Encoded as field 8 with tag 64 (8 &lt;&lt; 3) when hasStat8 is set.
        /// </summary>
        public int Stat8 {
          get {return this.stat8;}
          set {
            this.stat8 = value;
            this.hasStat8 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat9;
        private int stat9;
        /// <summary>
        /// Encoded as field 9 with tag 72 (9 &lt;&lt; 3) when hasStat9 is set.
        /// </summary>
        public int Stat9 {
          get {return this.stat9;}
          set {
            this.stat9 = value;
            this.hasStat9 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat10;
        private int stat10;
        /// <summary>
        /// Encoded as field 10 with tag 80 (10 &lt;&lt; 3) when hasStat10 is set.
        /// </summary>
        public int Stat10 {
          get {return this.stat10;}
          set {
            this.stat10 = value;
            this.hasStat10 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat11;
        private int stat11;
        /// <summary>
        /// Encoded as field 11 with tag 88 (11 &lt;&lt; 3) when hasStat11 is set.
        /// </summary>
        public int Stat11 {
          get {return this.stat11;}
          set {
            this.stat11 = value;
            this.hasStat11 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat12;
        private int stat12;
        /// <summary>
        /// Encoded as field 12 with tag 96 (12 &lt;&lt; 3) when hasStat12 is set.
        /// </summary>
        public int Stat12 {
          get {return this.stat12;}
          set {
            this.stat12 = value;
            this.hasStat12 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat13;
        private int stat13;
        /// <summary>
        /// Encoded as field 13 with tag 104 (13 &lt;&lt; 3) when hasStat13 is set.
        /// </summary>
        public int Stat13 {
          get {return this.stat13;}
          set {
            this.stat13 = value;
            this.hasStat13 = true;
            this.cachedSize = 0;
          }
        }

        private bool hasStat14;
        private int stat14;
        /// <summary>
        /// Encoded as field 14 with tag 112 (14 &lt;&lt; 3), the highest field number this class
        /// reads or writes.
        /// </summary>
        public int Stat14 {
          get {return this.stat14;}
          set {
            this.stat14 = value;
            this.hasStat14 = true;
            this.cachedSize = 0;
          }
        }

        // How many times the island cooldown was already cleared, which the resource tab prices
        // the next clear by. The island views read every other stat but Stat1 for another role,
        // so Stat11 is taken as this count.
        public int GetStat11() {
          // Returns the value without checking hasStat11, so a count that was never set or decoded
          // reads as the int default of zero.
          return Stat11;
        }

        /*初始化空白类型*/
        public StatsMessage() : base() {
            // EnsureInitialized runs before any field is touched, in both constructors.
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public StatsMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // The whole array is decoded as a single message.
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            // The sum mirrors Serialize: a tag and value for Stat1, then a tag and value for every
            // flagged stat. Every tag here is a field number times eight with wire type 0, and all
            // of them stay below 128, so each takes one varint byte. With Stat1 5 and only Stat11
            // 200 flagged, the total is 1 + 1 + 1 + 2 = 5, since 200 needs two varint bytes.
            if (this.cachedSize == 0) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat1);
                if (this.hasStat2) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat2);
                }
                if (this.hasStat3) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat3);
                }
                if (this.hasStat4) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat4);
                }
                if (this.hasStat5) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(40);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat5);
                }
                if (this.hasStat6) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(48);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat6);
                }
                if (this.hasStat7) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(56);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat7);
                }
                if (this.hasStat8) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(64);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat8);
                }
                if (this.hasStat9) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(72);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat9);
                }
                if (this.hasStat10) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(80);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat10);
                }
                if (this.hasStat11) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(88);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat11);
                }
                if (this.hasStat12) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(96);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat12);
                }
                if (this.hasStat13) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(104);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat13);
                }
                if (this.hasStat14) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(112);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Stat14);
                }
            }
            return this.cachedSize;
          }
        }

        /// <summary>
        /// Writes into a growable MemoryStream and returns its contents as a new array.
        /// </summary>
        public byte[] Serialize() {
            MemoryStream msData = new MemoryStream();
            BinaryWriter _writer = new BinaryWriter(msData);
            Serialize(_writer);
            return msData.ToArray();
        }

        /// <summary>
        /// Fields are written in ascending field-number order, the same order SerializedSize counts
        /// them. Unflagged stats produce no bytes at all.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat1);
            if (this.hasStat2) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(16));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat2);
            }
            if (this.hasStat3) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(24));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat3);
            }
            if (this.hasStat4) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(32));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat4);
            }
            if (this.hasStat5) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(40));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat5);
            }
            if (this.hasStat6) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(48));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat6);
            }
            if (this.hasStat7) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(56));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat7);
            }
            if (this.hasStat8) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(64));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat8);
            }
            if (this.hasStat9) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(72));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat9);
            }
            if (this.hasStat10) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(80));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat10);
            }
            if (this.hasStat11) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(88));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat11);
            }
            if (this.hasStat12) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(96));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat12);
            }
            if (this.hasStat13) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(104));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat13);
            }
            if (this.hasStat14) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(112));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Stat14);
            }
        }

        /// <summary>
        /// The array length becomes the byte budget for the loop.
        /// </summary>
        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes is the count of unread bytes in this message. Each branch subtracts what it
        /// read, and the loop ends at zero or below. Decoding leaves cachedSize as it is.
        /// </summary>
        public void Deserialize(BinaryReader _reader, int bssBytes) {
            while (bssBytes > 0) {
                int rawFieldNumberTag;
                int readNum=global::Encoding.WireFormat.ReadVarint32(_reader, out rawFieldNumberTag);
                bssBytes -= readNum;
                // The tag is shifted right by three to drop the wire type. A field number outside
                // 1 to 14 matches no case and its value is skipped by its wire type.
                int rawFieldNumTag = rawFieldNumberTag >> 3;
                switch (rawFieldNumTag) {
                    // Field 1 sets no flag because Stat1 is always serialized.
                    case 1:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat1);
                        break;
                    }
                    // The cases write the backing fields directly instead of going through the
                    // setters, so each case sets its has-flag itself. Without that flag, a decoded
                    // stat would be left out of the next Serialize.
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat2);
                        hasStat2 = true;
                        break;
                    }
                    case 3:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat3);
                        hasStat3 = true;
                        break;
                    }
                    case 4:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat4);
                        hasStat4 = true;
                        break;
                    }
                    case 5:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat5);
                        hasStat5 = true;
                        break;
                    }
                    case 6:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat6);
                        hasStat6 = true;
                        break;
                    }
                    case 7:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat7);
                        hasStat7 = true;
                        break;
                    }
                    case 8:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat8);
                        hasStat8 = true;
                        break;
                    }
                    case 9:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat9);
                        hasStat9 = true;
                        break;
                    }
                    case 10:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat10);
                        hasStat10 = true;
                        break;
                    }
                    // Field 11 is stored in stat11, which GetStat11 returns, and hasStat11 keeps
                    // it in the output.
                    case 11:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat11);
                        hasStat11 = true;
                        break;
                    }
                    case 12:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat12);
                        hasStat12 = true;
                        break;
                    }
                    case 13:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat13);
                        hasStat13 = true;
                        break;
                    }
                    case 14:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.stat14);
                        hasStat14 = true;
                        break;
                    }
                    // Any tag whose field number has no case lands here, and the low three bits of
                    // the raw tag give its wire type.
                    default:{
                        int wireType = rawFieldNumberTag & 7;
                        // Wire type 0 is a varint, which is read and discarded along with its byte
                        // count.
                        if (wireType == 0) {
                            int skippedValue;
                            bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out skippedValue);
                        } else if (wireType == 1) {
                            _reader.ReadBytes(8);
                            bssBytes -= 8;
                        } else if (wireType == 2) {
                            int skippedLength;
                            bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out skippedLength);
                            _reader.ReadBytes(skippedLength);
                            bssBytes -= skippedLength;
                        } else if (wireType == 5) {
                            _reader.ReadBytes(4);
                            bssBytes -= 4;
                        }
                        // Any other wire type consumes nothing past the tag itself.
                        break;
                    }
                }
            }
        }
    }
}
