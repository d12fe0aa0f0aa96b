using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace App.Stats5
{
    /// <summary>
    /// Holds player statistics as a tagged varint message. Each tag is the field number shifted
    /// left by three, with the low three bits giving the wire type. Fields 1 to 9 are always
    /// written. Tier (field 12) and rank (field 10) are written only once they have been set.
    /// Values (field 11) are written as one entry per element.
    /// </summary>
    public class PlayerStats : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size, filled by CalculateSize. Zero means "not computed yet". Every
        /// setter sets it back to zero so the next CalculateSize recomputes from the current
        /// fields.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int left;
        private int top;
        private int right;
        private int bottom;
        private int stride;
        private int energyValue;
        private int health;
        private int armor;
        private int level;
        /// <summary>
        /// Set only by SetTier or by reading field 12. While false, tier is left out of both the
        /// size and the output.
        /// </summary>
        private bool hasTier;
        private int tier;
        /// <summary>
        /// Set only by the rank setter or by reading field 10. There is no way to clear it, so once
        /// a rank is given it is always written.
        /// </summary>
        private bool hasRank;
        private int rankValue;
        /// <summary>
        /// Repeated field 11. Both constructors create it, so it is never null unless SetValues is
        /// passed null.
        /// </summary>
        private System.Collections.Generic.List<int> values;

        public int GetLeft()
        {
            return this.left;
        }

        public void SetLeft(int value)
        {
            this.left = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetTop()
        {
            return this.top;
        }

        public void SetTop(int value)
        {
            this.top = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetRight()
        {
            return this.right;
        }

        public void SetRight(int value)
        {
            this.right = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetBottom()
        {
            return this.bottom;
        }

        public void SetBottom(int value)
        {
            this.bottom = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetStride()
        {
            return this.stride;
        }

        public void SetStride(int value)
        {
            this.stride = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int energy
        {
            get
            {
                return this.energyValue;
            }
            set
            {
                this.energyValue = value;
                this.__ProtoBuf_inbhash = 0;
            }
        }

        public int GetHealth()
        {
            return this.health;
        }

        public void SetHealth(int value)
        {
            this.health = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetArmor()
        {
            return this.armor;
        }

        public void SetArmor(int value)
        {
            this.armor = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetLevel()
        {
            return this.level;
        }

        public void SetLevel(int value)
        {
            this.level = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetTier()
        {
            return this.tier;
        }

        public void SetTier(int value)
        {
            this.tier = value;
            this.hasTier = true;
            this.__ProtoBuf_inbhash = 0;
        }

        public int rank
        {
            get
            {
                return this.rankValue;
            }
            set
            {
                this.rankValue = value;
                this.hasRank = true;
                this.__ProtoBuf_inbhash = 0;
            }
        }

        /// <summary>
        /// Returns a new list built with ToList. Changing the returned list does not change this
        /// message or its cached size.
        /// </summary>
        public System.Collections.Generic.List<int> GetValues()
        {
            return this.values.ToList();
        }

        /// <summary>
        /// Stores the caller's list object itself, not a copy. Later changes made through that
        /// reference reach this message without resetting the cached size.
        /// </summary>
        public void SetValues(System.Collections.Generic.List<int> value)
        {
            this.values = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int ValueCount()
        {
            return this.values.Count;
        }

        /// <summary>
        /// Index must be in 0..ValueCount()-1, as List&lt;int&gt; requires.
        /// </summary>
        public int GetValue(int index)
        {
            return this.values[index];
        }

        public void SetValue(int index, int value)
        {
            this.values[index] = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public void RemoveValue(int index)
        {
            this.values.RemoveAt(index);
            this.__ProtoBuf_inbhash = 0;
        }

        public void AddValue(int value)
        {
            this.values.Add(value);
            this.__ProtoBuf_inbhash = 0;
        }

        /// <summary>
        /// Bootstrap3.EnsureInitialized runs first in every constructor, before any field is touched.
        /// </summary>
        public PlayerStats()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.values = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Parses the whole array as one message. An empty array reads nothing and leaves every
        /// field at its default.
        /// </summary>
        public PlayerStats(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.values = new System.Collections.Generic.List<int>();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Each field costs the varint size of its tag plus the varint size of its value. For
        /// example, left = 5 gives tag 8 (1 byte) plus value 5 (1 byte), so 2 bytes. The nine fixed
        /// fields alone cost at least 18 bytes. If that sum is zero, the cache looks empty and the
        /// size is recomputed on the next call.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetLeft());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(16);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetTop());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(24);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetRight());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(32);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetBottom());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(40);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetStride());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(48);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.energy);

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(56);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetHealth());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(64);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetArmor());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(72);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());

                if (this.hasTier)
                {
                    // 96 is field 12 << 3 with wire type 0.
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(96);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetTier());
                }

                if (this.hasRank)
                {
                    // 80 is field 10 << 3, varint.
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(80);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.rank);
                }
                // Each element costs its own tag (88 = field 11 << 3) plus its value, so three
                // values of at most 127 add 6 bytes.
                foreach (var __inbElem in this.values)
                {
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(88);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(__inbElem);
                }
            }
            return this.__ProtoBuf_inbhash;
        }

        /// <summary>
        /// Returns exactly the bytes WriteTo produces. ToArray copies only what was written.
        /// </summary>
        public byte[] ToBytes()
        {
            var __ProtoBuf_inbBA_ = new MemoryStream();
            var __ProtoBuf_inbBW_ = new BinaryWriter(__ProtoBuf_inbBA_);
            this.WriteTo(__ProtoBuf_inbBW_);

            return __ProtoBuf_inbBA_.ToArray();
        }

        /// <summary>
        /// Fields are written in order 1 to 9, then 10, then 11, then 12. The reader dispatches on
        /// the field number in each tag, so this order does not have to match the order used in
        /// CalculateSize.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetLeft());

            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetTop());

            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetRight());

            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetBottom());

            Encoding.WireFormat.WriteVarint32(writer, 40);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStride());

            Encoding.WireFormat.WriteVarint32(writer, 48);
            Encoding.WireFormat.WriteVarint32(writer, this.energy);

            Encoding.WireFormat.WriteVarint32(writer, 56);
            Encoding.WireFormat.WriteVarint32(writer, this.GetHealth());

            Encoding.WireFormat.WriteVarint32(writer, 64);
            Encoding.WireFormat.WriteVarint32(writer, this.GetArmor());

            Encoding.WireFormat.WriteVarint32(writer, 72);
            Encoding.WireFormat.WriteVarint32(writer, this.GetLevel());

            if (this.hasRank)
            {
                Encoding.WireFormat.WriteVarint32(writer, 80);
                Encoding.WireFormat.WriteVarint32(writer, this.rank);
            }
            foreach (var x in this.values)
            {
                Encoding.WireFormat.WriteVarint32(writer, 88);
                Encoding.WireFormat.WriteVarint32(writer, x);
            }
            if (this.hasTier)
            {
                Encoding.WireFormat.WriteVarint32(writer, 96);
                Encoding.WireFormat.WriteVarint32(writer, this.GetTier());
            }
        }

        /// <summary>
        /// The byte count of the array bounds the read loop in MergeFrom.
        /// </summary>
        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Reads tag/value pairs until length bytes have been counted. Each ReadVarint32 returns
        /// how many bytes it consumed, and that count is subtracted from length. Scalar fields
        /// overwrite earlier values. Field 11 appends to values, so merging twice keeps both sets
        /// of entries.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length
        )
        {
            while (length > 0)
            {
                int inbTag_;
                length -= Encoding.WireFormat.ReadVarint32(reader, out inbTag_);
                // The low three bits carry the wire type and are dropped. Only the field number
                // decides the case.
                var inbFieldNumber_ = (byte) (inbTag_ >> 3);
                int inbTemp_ = 0;
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.left);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.top);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.right);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.bottom);
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.stride);
                        break;
                    case 6:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.energyValue);
                        break;
                    case 7:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.health);
                        break;
                    case 8:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.armor);
                        break;
                    case 9:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
                        break;
                    case 10:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.rankValue);
                        this.hasRank = true;
                        break;
                    case 11:
                        // The value is read into a temporary first, because a list element cannot
                        // be passed as an out argument.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out inbTemp_);
                        this.values.Add(inbTemp_);
                        break;
                    case 12:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.tier);
                        this.hasTier = true;
                        break;
                }
            }
        }
    }
}
