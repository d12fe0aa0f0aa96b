/*
 * Encodes a code, a type and an optional extra value as varint fields 1, 3 and 2. The hasExtra
 * flag decides whether field 2 is counted by ComputeSize and written by WriteFields. It becomes
 * true through SetExtra or when MergeFrom reads field 2. Every setter, including the type
 * property, clears cachedSize so that the next size query recounts the bytes. MergeFrom picks the
 * field from tag >> 3 and overwrites it in place.
 */
using System.IO;

namespace GameData.Entries
{
    public class ItemEntry : MessageBase
    {
        /// <summary>
        /// Holds the memoized encoded length, and 0 means it is stale. A computed size is never 0,
        /// because at least two tags are always counted.
        /// </summary>
        private int cachedSize;
        private int code;
        private int typeValue;
        /// <summary>
        /// SetExtra and the field-2 case in MergeFrom set this flag, and neither method here resets
        /// it. While it is false, field 2 is left out entirely. Once it is true, an extra of 0 is
        /// still written.
        /// </summary>
        private bool hasExtra;
        private int extra;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetCode()
        {
            return this.code;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetCode(int a)
        {
            this.code = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 3 on the wire, with tag 24 = 3 &lt;&lt; 3.
        /// </summary>
        public int type
        {
            get
            {
                return this.typeValue;
            }
            set
            {
                this.typeValue = value;
                this.cachedSize = 0;
            }
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetExtra()
        {
            return this.extra;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetExtra(int a)
        {
            this.extra = a;
            this.hasExtra = true;
            this.cachedSize = 0;
        }

        public ItemEntry()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ItemEntry(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // The hasExtra test here must mirror the one in WriteFields, or the counted length
            // would differ from the bytes written. Example with small values: code 1 and type 2
            // with no extra total 4 bytes, and SetExtra(7) adds 2 more for 6.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCode());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.type);
                if (this.hasExtra)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetExtra());
                }
            }
            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream byteArrayStream = new MemoryStream();
            BinaryWriter lineWriteStream = new BinaryWriter(byteArrayStream);
            WriteFields(lineWriteStream);
            return byteArrayStream.ToArray();
        }
        public void WriteFields(BinaryWriter stream)
        {
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetCode());
            // Fields are written in number order 1, 2, 3. ComputeSize adds them in a different
            // order, but the sum is the same.
            if (this.hasExtra)
            {
                Encoding.WireFormat.WriteVarint32(stream, 16);
                Encoding.WireFormat.WriteVarint32(stream, this.GetExtra());
            }
            Encoding.WireFormat.WriteVarint32(stream, 24);
            Encoding.WireFormat.WriteVarint32(stream, this.type);
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num5 = Encoding.WireFormat.ReadVarint32(stream, out this.code);
                        length -= num5;
                        break;

                    // Tag 16 >> 3 gives 2. Reading this field also marks it present, so a later
                    // WriteFields emits it again.
                    case 2:
                        int num4 = Encoding.WireFormat.ReadVarint32(stream, out this.extra);
                        length -= num4;
                        this.hasExtra = true;
                        break;

                    case 3:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.typeValue);
                        length -= num3;
                        break;
                }
            }
        }
    }
}
