/*
 * Represents a message of ten integer fields and converts it to and from a tagged varint byte
 * layout. Each setter clears cachedSize, and CalculateSize sums one tag varint and one value
 * varint per field whenever the cache is zero. WriteTo emits the ten fields as tag then value in
 * field-number order. MergeFrom reads tag by tag and sends each field number from 1 to 10 to its
 * backing field until the byte budget is spent.
 */
#pragma warning disable 1591, 0612, 0618, 1587

namespace App.Stats3
{
    #region Messages
    public class PlayerStats : Runtime2.MessageBase
    {
        public int id
        {
            get
            {
                return idValue;
            }
            set
            {
                idValue = value;
                // All ten setters clear the cache this way, so the next CalculateSize read
                // includes the new value.
                cachedSize = 0;
            }
        }

        private int idValue;

        public int Slot2
        {
            get
            {
                return slot2;
            }
            set
            {
                slot2 = value;
                cachedSize = 0;
            }
        }

        private int slot2;

        public int Slot3
        {
            get
            {
                return slot3;
            }
            set
            {
                slot3 = value;
                cachedSize = 0;
            }
        }

        private int slot3;

        public int Slot4
        {
            get
            {
                return slot4;
            }
            set
            {
                slot4 = value;
                cachedSize = 0;
            }
        }

        private int slot4;

        public int Slot5
        {
            get
            {
                return slot5;
            }
            set
            {
                slot5 = value;
                cachedSize = 0;
            }
        }

        private int slot5;

        /// <summary>
        /// exp, potential, money and rmb are fields 6, 7, 8 and 10. On the wire they are plain
        /// varints, exactly like the Slot fields around them.
        /// </summary>
        public int exp
        {
            get
            {
                return expValue;
            }
            set
            {
                expValue = value;
                cachedSize = 0;
            }
        }

        private int expValue;

        public int potential
        {
            get
            {
                return potentialValue;
            }
            set
            {
                potentialValue = value;
                cachedSize = 0;
            }
        }

        private int potentialValue;

        public int money
        {
            get
            {
                return moneyValue;
            }
            set
            {
                moneyValue = value;
                cachedSize = 0;
            }
        }

        private int moneyValue;

        public int Slot9
        {
            get
            {
                return slot9;
            }
            set
            {
                slot9 = value;
                cachedSize = 0;
            }
        }

        private int slot9;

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
            }
        }

        private int rmbValue;

        /// <summary>
        /// Calls Bootstrap3.EnsureInitialized before anything else, as the byte-array constructor
        /// also does before its MergeFrom.
        /// </summary>
        public PlayerStats()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public PlayerStats(byte[] b)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Only fields found in b are set, and the rest keep their zero defaults.
            MergeFrom(b);
        }

        public int CalculateSize
        {
            get
            {
                // Twenty varints of at least one byte each go into a built size, so it is never
                // below 20, and zero can mean not yet computed.
                if (cachedSize == 0)
                {
                    // Each tag is (n << 3) | 0 for field n, giving 8, 16 and so on in steps of 8
                    // up to 80 for field 10. All are below 128, so each tag costs one byte.
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot2);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot3);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot4);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot5);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(exp);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(potential);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(money);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot9);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(rmb);
                }

                return cachedSize;
            }
        }

        int cachedSize = 0;

        /// <summary>
        /// Returns a new array on every call, built by WriteTo into a fresh stream. The cached size
        /// is not used.
        /// </summary>
        public byte[] ToByteArray()
        {
            var byteArrayStream = new System.IO.MemoryStream();
            var binaryWriter = new System.IO.BinaryWriter(byteArrayStream);
            WriteTo(binaryWriter);
            return byteArrayStream.ToArray();
        }

        /// <summary>
        /// Every field is written even when it is zero, in the same order in which CalculateSize
        /// adds them, so the two lists must be changed together.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter binaryWriter)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, id);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot2);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot3);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot4);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot5);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 48);
            // Tag 48 is (6 << 3) | 0, field 6, which is where MergeFrom puts the value back into
            // expValue.
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, exp);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, potential);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, money);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot9);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, rmb);
        }

        public void MergeFrom(byte[] data)
        {
            // The array's length becomes the budget, so the whole array is parsed as one message.
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// The length argument lets this method read one message out of a longer stream, taking
        /// only about that many bytes from reader.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int length)
        {
            // length counts the bytes not yet read. Each ReadVarint32 returns how many bytes it
            // consumed, and the loop stops once that count is zero or below.
            while (length > 0)
            {
                int tag;
                length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Shifting right by 3 drops the wire-type bits. Tag 80 becomes field 10 and lands
                // in rmbValue, and tag 8 becomes field 1 and lands in idValue.
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        // When a field number occurs more than once in the input, each read
                        // overwrites the previous one, so the final occurrence wins.
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case 2:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot2);
                        break;
                    case 3:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot3);
                        break;
                    case 4:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot4);
                        break;
                    case 5:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot5);
                        break;
                    case 6:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out expValue);
                        break;
                    case 7:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out potentialValue);
                        break;
                    case 8:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out moneyValue);
                        break;
                    case 9:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot9);
                        break;
                    case 10:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rmbValue);
                        break;
                }
            }
        }
    }

    #endregion
}

#pragma warning restore 1591, 0612, 0618, 1587
