/*
 * Holds a reward entry of four integer-valued fields, lv, rmb, a RewardType kind and an amount,
 * and encodes them as key/varint pairs with keys 8, 16, 24 and 32 (field numbers 1 to 4 times 8).
 * WriteTo and SerializedSize walk the fields in the same order, with SerializedSize caching its
 * total in cachedSize until a setter zeroes it. MergeFrom and the byte-array constructor hand the
 * bytes and their length to ReadFrom, which picks a field by key >> 3.
 */
using App.Net.Codec;

namespace RewardRecords
{
    public class RewardRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// Zero means the size must be recounted; four keys are counted on each recount, so a
        /// computed size is never zero.
        /// </summary>
        private int cachedSize;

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

        private int lvValue;

        public int rmb
        {
            get
            {
                return rmbValue;
            }

            set
            {
                rmbValue = value;
                cachedSize = 0;
                return;
            }
        }

        private int rmbValue;

        public GameDefinitions.GameConstants2.RewardType GetKind()
        {
            return kind;
        }

        public void SetKind(GameDefinitions.GameConstants2.RewardType value)
        {
            kind = value;
            cachedSize = 0;
            return;
        }

        /// <summary>
        /// Field 3, carried on the wire as the enum's int value.
        /// </summary>
        private GameDefinitions.GameConstants2.RewardType kind;

        public int GetAmount()
        {
            return amount;
        }

        public void SetAmount(int value)
        {
            amount = value;
            cachedSize = 0;
            return;
        }

        private int amount;

        public RewardRecord()
        {
            return;
        }

        public RewardRecord(byte[] data)
        {
            this.MergeFrom(data);
            return;
        }

        public int SerializedSize()
        {
            if (0 == this.cachedSize)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.lv);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.rmb);
                this.cachedSize += VarintCodec.VarintSize32(24);
                // The enum is sized as its underlying int, matching the cast WriteTo uses.
                this.cachedSize += VarintCodec.VarintSize32((int)this.GetKind());
                this.cachedSize += VarintCodec.VarintSize32(32);
                this.cachedSize += VarintCodec.VarintSize32(this.GetAmount());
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

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.lv);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.rmb);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, (int)this.GetKind());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, this.GetAmount());
        }

        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.ReadFrom(reader, data.Length);
        }

        /// <summary>
        /// Reads pairs while remaining is above zero, subtracting the bytes each key and value
        /// used; ReadVarint32's return value supplies those counts.
        /// </summary>
        public void ReadFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (0 < remaining)
            {
                int key;
                remaining -= VarintCodec.ReadVarint32(reader, out key);
                // Key >> 3 gives the field number, e.g. 24 >> 3 = 3 for kind.
                byte fieldNumber = (byte)(key >> 3);
                // An out argument must be a variable of the parameter's own type, so the enum
                // field cannot receive the varint directly; field 3 goes through this int and a
                // cast.
                int kindValue;
                switch (fieldNumber)
                {
                    case 1:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.lvValue);
                        break;
                    }

                    case 2:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.rmbValue);
                        break;
                    }

                    case 3:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out kindValue);
                        // The cast accepts any int, including values with no named RewardType
                        // member.
                        this.kind = (GameDefinitions.GameConstants2.RewardType)kindValue;
                        break;
                    }

                    case 4:
                    {
                        remaining -= VarintCodec.ReadVarint32(reader, out this.amount);
                        break;
                    }
                }
            }
            return;
        }
    }
}
