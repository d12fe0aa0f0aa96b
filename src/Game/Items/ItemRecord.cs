/*
 * Holds a record of five 32-bit integers and converts it to and from protobuf-style bytes, writing
 * each value as a varint under keys 8, 16, 24, 32 and 40, which are field numbers 1 to 5 with wire
 * type 0. Each setter stores its value and zeroes a cached size, and GetSerializedSize recomputes
 * that size only while it is zero. ToBytes and the byte-array constructor are the entry points.
 * They go through WriteTo and MergeFrom, which use the same field order and keys.
 */
using App.Net.Codec;

namespace Game.Items
{
    public class ItemRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// 序列化后的大小
        /// </summary>
        private int pbn__Size;

        /// <summary>
        /// Field 1 on the wire; the four fields below are fields 2 to 5 in declaration order.
        /// </summary>
        private int pbn_itemId;

        private int pbn_valueTwo;

        private int pbn_valueThree;

        private int pbn_valueFour;

        private int pbn_valueFive;

        public int itemId
        {
            get { return pbn_itemId; }
            set
            {
                pbn_itemId = value;
                // Zero marks the cached size as stale, so the next GetSerializedSize call recounts
                // using the new value.
                pbn__Size = 0;
            }
        }

        public int GetValueTwo()
        {
            return pbn_valueTwo;
        }

        public void SetValueTwo(int value)
        {
            pbn_valueTwo = value;
            pbn__Size = 0;
        }

        public int GetValueThree()
        {
            return pbn_valueThree;
        }

        public void SetValueThree(int value)
        {
            pbn_valueThree = value;
            pbn__Size = 0;
        }

        public int GetValueFour()
        {
            return pbn_valueFour;
        }

        public void SetValueFour(int value)
        {
            pbn_valueFour = value;
            pbn__Size = 0;
        }

        public int GetValueFive()
        {
            return pbn_valueFive;
        }

        public void SetValueFive(int value)
        {
            pbn_valueFive = value;
            pbn__Size = 0;
        }

        public ItemRecord()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bytes">编码后的字段</param>
        public ItemRecord(byte[] bytes)
        {
            // Decoding runs over the default zeros, so any field absent from the bytes stays zero.
            MergeFrom(bytes);
        }

        /// <summary>
        /// 取得序列化后的大小
        /// </summary>
        /// <returns></returns>
        public int GetSerializedSize()
        {
            // A computed total is never zero, because each of the five keys alone takes at least
            // one byte, so zero here only means the size is not computed yet.
            if (this.pbn__Size != 0)
            {
                return this.pbn__Size;
            }

            // Each field adds the varint size of its key plus that of its value. With standard
            // varint sizes, an all-zero record totals 10 bytes, and setting itemId to 300 adds one
            // more because 300 needs two bytes. These sums mirror WriteTo call for call, so a
            // field added to one must be added to the other.
            this.pbn__Size += VarintCodec.VarintSize32(8);
            this.pbn__Size += VarintCodec.VarintSize32(this.itemId);
            this.pbn__Size += VarintCodec.VarintSize32(16);
            this.pbn__Size += VarintCodec.VarintSize32(this.GetValueTwo());
            this.pbn__Size += VarintCodec.VarintSize32(24);
            this.pbn__Size += VarintCodec.VarintSize32(this.GetValueThree());
            this.pbn__Size += VarintCodec.VarintSize32(32);
            this.pbn__Size += VarintCodec.VarintSize32(this.GetValueFour());
            this.pbn__Size += VarintCodec.VarintSize32(40);
            this.pbn__Size += VarintCodec.VarintSize32(this.GetValueFive());
            return this.pbn__Size;
        }

        /// <summary>
        /// 序列化成字节数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            // WriteTo emits every field, zeros included, so the array always holds ten varints.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter binary_writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(binary_writer);
            return stream.ToArray();
        }

        /// <summary>
        /// 序列化成字节数组
        /// </summary>
        /// <param name="outputStream">输出流</param>
        public void WriteTo(System.IO.BinaryWriter outputStream)
        {
            VarintCodec.WriteVarint32(outputStream, 8);
            VarintCodec.WriteVarint32(outputStream, this.itemId);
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
            // The whole array's length bounds the decoding loop.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// 根据字节数组进行反序列化
        /// </summary>
        /// <param name="input_stream">输入流</param>
        /// <param name="bytes_length">字节长度</param>
        public void MergeFrom(System.IO.BinaryReader input_stream, int bytes_length)
        {
            // length_read counts down by the number of bytes each ReadVarint32 reports consuming.
            // The loop stops once the given length is used up, so the reader may sit on a longer
            // stream.
            int length_read = bytes_length;
            while (length_read > 0)
            {
                //读取每一个字段
                int tag;
                length_read -= VarintCodec.ReadVarint32(input_stream, out tag);
                // The low three bits of the key carry the wire type and the rest carry the field
                // number; for example, key 24 gives 24 >> 3 = 3.
                byte field_number = (byte)(tag >> 3);
                switch (field_number)
                {
                    //编号为1的基础字段
                    case 1:
                        // Reads straight into the backing field; when the input repeats a field,
                        // its last value wins.
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.pbn_itemId);
                        break;
                    //编号为2的普通字段
                    case 2:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.pbn_valueTwo);
                        break;
                    //编号为3的普通字段
                    case 3:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.pbn_valueThree);
                        break;
                    //编号为4的普通字段
                    case 4:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.pbn_valueFour);
                        break;
                    //编号为5的普通字段
                    case 5:
                        length_read -= VarintCodec.ReadVarint32(input_stream, out this.pbn_valueFive);
                        break;
                }
            }
        }
    }
}
