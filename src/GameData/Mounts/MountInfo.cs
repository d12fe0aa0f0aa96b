/*
 * Encodes a mount slot and a mount id as varint fields 1 and 2, each preceded by its tag. The slot
 * setter and the mountsId property clear cachedSize, so ComputeSize recounts once either changes.
 * WriteFields writes both fields in number order. MergeFrom decodes tags until its length budget
 * is spent and overwrites the field that each tag names.
 */
using System.IO;

namespace GameData.Mounts
{
    public class MountInfo : MessageBase
    {
        /// <summary>
        /// Holds the memoized encoded length, and 0 means it must be computed again. A computed
        /// size is never 0, since both fields carry a one-byte tag.
        /// </summary>
        private int cachedSize;

        private int mountSlot;
        private int mountsIdValue;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetMountSlot()
        {
            return this.mountSlot;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetMountSlot(int a)
        {
            this.mountSlot = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Sent as field 2, with tag 16.
        /// </summary>
        public int mountsId
        {
            get
            {
                return this.mountsIdValue;
            }
            set
            {
                this.mountsIdValue = value;
                this.cachedSize = 0;
            }
        }

        public MountInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to this() so that initialization precedes merging the bytes.
        /// </summary>
        public MountInfo(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: slot 0 and mount id 20000 (three bytes) give 1
            // + 1 + 1 + 3 = 6.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMountSlot());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.mountsId);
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
            // Tag 8 is field 1 and tag 16 is field 2. The MergeFrom cases depend on these numbers.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetMountSlot());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.mountsId);
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Each loop pass consumes one tag and, for a known field, its value, and both byte
            // counts come off length. Fields the input lacks keep their earlier values.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Shifting out the wire-type bits maps tag 16 to 2, which is mountsIdValue.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.mountSlot);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.mountsIdValue);
                        length -= num;
                        break;
                }
            }
        }
    }
}
