/*
 * Holds an item record of three integers and two strings and converts it to and from a
 * protocol-buffers-style byte stream. Each setter stores its value and clears cachedSize.
 * ComputeSize rebuilds that cache by mirroring the calls WriteTo makes, and WriteTo emits all five
 * fields in field order. MergeFrom reads tags until its byte budget is spent, storing the fields
 * it recognises, and the byte-array constructor and ToByteArray wrap MergeFrom and WriteTo.
 */
using System.IO;
namespace App.Items6
{
    public class ItemInfo : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached encoded length; zero means stale, and every setter writes zero here so
        /// ComputeSize recomputes.
        /// </summary>
        private int cachedSize;
        private int itemId;
        private int kind;
        private string itemName;
        private string itemIcon;
        private int rank;

        public int id
        {
            get {
                return itemId;
            }
            set {
                itemId = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetKind()
        {
            return kind;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetKind(int value)
        {
            kind = value;
            cachedSize = 0;
        }

        public string name
        {
            get {
                return itemName;
            }
            set {
                itemName = value;
                cachedSize = 0;
            }
        }

        public string icon
        {
            get {
                return itemIcon;
            }
            set {
                itemIcon = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetRank()
        {
            return rank;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetRank(int value)
        {
            rank = value;
            cachedSize = 0;
        }

        public ItemInfo() : base()
        {
            this.cachedSize = 0;
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ItemInfo(byte[] data) : this()
        {
            this.MergeFrom(data);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Each tag is the field number shifted left three bits plus the wire type: 26 is 3 <<
            // 3 | 2 and 34 is 4 << 3 | 2, marking the two strings as length-delimited, while 8, 16
            // and 40 are varint fields 1, 2 and 5.
            if (this.cachedSize == 0)
            {
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetKind());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
                // This sum mirrors WriteTo call for call, VarintSize32 against WriteVarint32 and
                // StringSize against WriteString; a field added to one method belongs at the same
                // position in the other.
                this.cachedSize += App.Net.Codec.VarintCodec.StringSize(this.name);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34);
                this.cachedSize += App.Net.Codec.VarintCodec.StringSize(this.icon);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetRank());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            // Returns a copy of the stream contents after WriteTo; ComputeSize is not consulted,
            // so the cache plays no part here.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            // Every field is written, zero or not, so the output always holds five tags in
            // ascending field order.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetKind());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
            App.Net.Codec.VarintCodec.WriteString(writer, this.name);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 34);
            App.Net.Codec.VarintCodec.WriteString(writer, this.icon);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetRank());
        }

        public void MergeFrom(byte[] data)
        {
            // A null array throws from the MemoryStream constructor; an empty one makes the budget
            // zero, so no field changes.
            System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                // ReadVarint32 and ReadString return the bytes they consumed, which are taken off
                // the budget; the loop ends once it reaches zero or below.
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);

                // Fields absent from the input keep their earlier values, because only the case
                // that matches a tag assigns anything.
                switch (fieldNumber)
                {
                    case 1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.itemId);
                        break;
                    case 2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.kind);
                        break;
                    case 3:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out this.itemName);
                        break;
                    case 4:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out this.itemIcon);
                        break;
                    case 5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.rank);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
