/*
 * Holds an id and four more 32-bit integers and converts them to and from protobuf-style bytes,
 * writing each as a varint under field numbers 1 to 5. Setters clear a cached size that
 * GetSerializedSize fills on demand. MergeFrom also clears that size before decoding, because it
 * writes the backing fields directly. Decoding steps over keys for other field numbers according
 * to their wire type, so input that carries extra fields still lines up for the known ones.
 * GetStartSlot and GetEndSlot only rename fields 2 and 3.
 */
using App.Net.Codec;

namespace Game.Players
{
    public class PlayerRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// 序列化后的大小
        /// </summary>
        private int __pbn__Size;

        private int __pbn__id;
        /// <summary>
        /// Field 1 on the wire; the value fields declared below are fields 2 to 5 in order.
        /// </summary>
        public int id
        {
            get { return __pbn__id; }
            set
            {
                this.__pbn__id = value;
                // Zeroing the cache forces GetSerializedSize to recount using the new value.
                this.__pbn__Size = 0;
            }
        }

        private int __pbn__valueTwo;
        public int GetValueTwo()
        {
            return __pbn__valueTwo;
        }

        public void SetValueTwo(int value)
        {
            this.__pbn__valueTwo = value;
            this.__pbn__Size = 0;
        }

        private int __pbn__valueThree;
        public int GetValueThree()
        {
            return __pbn__valueThree;
        }

        public void SetValueThree(int value)
        {
            this.__pbn__valueThree = value;
            this.__pbn__Size = 0;
        }

        private int __pbn__valueFour;
        public int GetValueFour()
        {
            return __pbn__valueFour;
        }

        public void SetValueFour(int value)
        {
            this.__pbn__valueFour = value;
            this.__pbn__Size = 0;
        }

        private int __pbn__valueFive;
        public int GetValueFive()
        {
            return __pbn__valueFive;
        }

        public void SetValueFive(int value)
        {
            this.__pbn__valueFive = value;
            this.__pbn__Size = 0;
        }

        /// <summary>
        /// As an auction time window (ConfigManager.GetBattleTimeTable): its first and its end
        /// (exclusive) half-hour slot of the day. The first two values after the id are read as
        /// these; nothing else names the fields.
        /// </summary>
        public int GetStartSlot() { return GetValueTwo(); }
        /// <summary>
        /// Returns field 3 unchanged; no range check is made here.
        /// </summary>
        public int GetEndSlot() { return GetValueThree(); }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlayerRecord()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bytes">编码后的字段</param>
        public PlayerRecord(byte[] bytes)
        {
            // Fields missing from the bytes keep their default of zero.
            MergeFrom(bytes);
        }

        /// <summary>
        /// 取得序列化后的大小
        /// </summary>
        /// <returns></returns>
        public int GetSerializedSize()
        {
            // Zero stands for "not computed", since a real total cannot be zero when each of the
            // five keys adds at least one byte.
            if (this.__pbn__Size != 0)
            {
                return this.__pbn__Size;
            }

            // Key 8 is (1 << 3) | 0, meaning field 1 with the varint wire type, and each following
            // key steps up by 8 for the next field. With standard varint sizes, an id of 1, a
            // start slot of 10, an end slot of 20 and zeros elsewhere count 10 bytes.
            this.__pbn__Size += VarintCodec.VarintSize32(8);
            this.__pbn__Size += VarintCodec.VarintSize32(this.id);
            this.__pbn__Size += VarintCodec.VarintSize32(16);
            this.__pbn__Size += VarintCodec.VarintSize32(this.GetValueTwo());
            this.__pbn__Size += VarintCodec.VarintSize32(24);
            this.__pbn__Size += VarintCodec.VarintSize32(this.GetValueThree());
            this.__pbn__Size += VarintCodec.VarintSize32(32);
            this.__pbn__Size += VarintCodec.VarintSize32(this.GetValueFour());
            this.__pbn__Size += VarintCodec.VarintSize32(40);
            this.__pbn__Size += VarintCodec.VarintSize32(this.GetValueFive());
            return this.__pbn__Size;
        }

        /// <summary>
        /// 序列化成字节数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter binary_writer = new System.IO.BinaryWriter(stream);
            // The bytes come out in the same ten-varint layout that GetSerializedSize counts, with
            // zero fields still written.
            this.WriteTo(binary_writer);
            return stream.ToArray();
        }

        /// <summary>
        /// 序列化成字节数组
        /// </summary>
        /// <param name="outputStream">输出流</param>
        public void WriteTo(System.IO.BinaryWriter outputStream)
        {
            // The order and keys here must stay matched to GetSerializedSize, so that the cached
            // size equals the written length.
            VarintCodec.WriteVarint32(outputStream, 8);
            VarintCodec.WriteVarint32(outputStream, this.id);
            VarintCodec.WriteVarint32(outputStream, 16);
            VarintCodec.WriteVarint32(outputStream, this.GetValueTwo());
            VarintCodec.WriteVarint32(outputStream, 24);
            VarintCodec.WriteVarint32(outputStream, this.GetValueThree());
            VarintCodec.WriteVarint32(outputStream, 32);
            VarintCodec.WriteVarint32(outputStream, this.GetValueFour());
            VarintCodec.WriteVarint32(outputStream, 40);
            VarintCodec.WriteVarint32(outputStream, this.GetValueFive());
        }

        /// <summary>
        /// 根据字节数组进行反序列化
        /// </summary>
        /// <param name="bytes">编码后的字段</param>
        public void MergeFrom(byte[] bytes)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            // Passing the array length makes the loop consume exactly the array.
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// 根据字节数组进行反序列化
        /// </summary>
        /// <param name="input_stream">输入流</param>
        /// <param name="bytes_length">字节长度</param>
        public void MergeFrom(System.IO.BinaryReader input_stream, int bytes_length)
        {
            int length_read = bytes_length;
            // The cases below fill fields through out parameters rather than setters, so the cache
            // is cleared here to keep GetSerializedSize from returning a size counted for the old
            // values.
            this.__pbn__Size = 0;
            while (length_read > 0)
            {
                //读取每一个字段
                int tag;
                // ReadVarint32 hands back the key through tag and returns the number of bytes it
                // consumed, which is taken off the remaining count.
                length_read -= VarintCodec.ReadVarint32(input_stream, out tag);
                // Only the field number picks the case; for example, key 40 gives 40 >> 3 = 5.
                byte field_number = (byte)(tag >> 3);
                switch (field_number)
                {
                    //编号为1的基础字段
                    case 1:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.__pbn__id);
                        break;
                    //编号为2的普通字段
                    case 2:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.__pbn__valueTwo);
                        break;
                    //编号为3的普通字段
                    case 3:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.__pbn__valueThree);
                        break;
                    //编号为4的普通字段
                    case 4:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.__pbn__valueFour);
                        break;
                    //编号为5的普通字段
                    case 5:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.__pbn__valueFive);
                        break;
                    // A field with another number is skipped according to the wire type in the low
                    // three bits, so the next key is read from the right position; for example,
                    // key 50 is field 6 with wire type 2.
                    default:
                        int skipped;
                        switch (tag & 7)
                        {
                            case 0:
                                // Wire type 0 is a varint; it is read and dropped, and its byte
                                // count is still subtracted.
                                length_read -= VarintCodec.ReadVarint32(input_stream, out skipped);
                                break;
                            case 1:
                                // Wire type 1 is a fixed 8-byte value.
                                input_stream.ReadBytes(8);
                                length_read -= 8;
                                break;
                            case 2:
                                // Wire type 2 is length-delimited: a varint length, then that many
                                // bytes. For key 50 followed by a length of 3, four bytes after
                                // the key are consumed.
                                length_read -= VarintCodec.ReadVarint32(input_stream, out skipped);
                                input_stream.ReadBytes(skipped);
                                length_read -= skipped;
                                break;
                            case 5:
                                // Wire type 5 is a fixed 4-byte value.
                                input_stream.ReadBytes(4);
                                length_read -= 4;
                                break;
                        }
                        break;
                }
            }
        }
    }
}
