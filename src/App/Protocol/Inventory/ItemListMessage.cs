/*
 * Carries two integer values and a list of ScoreEntry items, and converts them to and from a
 * tag-prefixed varint byte stream. Fields 1 and 2 are written every time, even at zero. Each item
 * then follows as a field 3 record, prefixed by its ComputeSize and written by WriteTo. Setters
 * and the item methods zero cachedSize so SerializedSize recomputes on demand. Deserialize reads
 * tags until its byte budget is spent, overwriting the two values and appending items.
 */
using System.IO;
using App.Protocol;
using System.Collections.Generic;
using System.Linq;
using App.Scores3;

namespace App.Protocol.Inventory
{
    public class ItemListMessage : MessageBase
    {
        /// <summary>
        /// Zero marks the size as not yet computed.
        /// </summary>
        private int cachedSize = 0;
        private int value1;
        public int Value1 {
          get {return this.value1;}
          set {
            this.value1 = value;
            this.cachedSize = 0;
          }
        }

        private int value2;
        public int Value2 {
          get {return this.value2;}
          set {
            this.value2 = value;
            this.cachedSize = 0;
          }
        }

        private List<ScoreEntry> items;
        /// <summary>
        /// Reads copy the list with ToList, while the setter stores the given reference. Edits made
        /// through AddItem, SetItem, RemoveItem or the setter clear the cached size.
        /// </summary>
        public List<ScoreEntry> Items {
          get {return items.ToList();}
          set {
            this.items = value;
            this.cachedSize = 0;
          }
        }
        public int ItemCount {
          get {return items.Count;}
        }
        public ScoreEntry GetItem(int index){return items[index];}
        public void SetItem(int index, ScoreEntry value) {
            this.items[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveItem(int index){
            this.items.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddItem(ScoreEntry value){
            this.items.Add(value);
            this.cachedSize = 0;
        }

        /*初始化空白类型*/
        public ItemListMessage() : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            items= new List<ScoreEntry>();
        }

        public ItemListMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.items = new List<ScoreEntry>();
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            // Tags 8 and 16 are fields 1 and 2 with wire type 0 (1 << 3 and 2 << 3). Tag 26 is
            // field 3 with wire type 2. With Value1 1, Value2 300 and no items, the sum is 1 + 1 +
            // 1 + 2 = 5, since 300 needs two varint bytes.
            if (this.cachedSize == 0) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Value1);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Value2);
                foreach (ScoreEntry msg in items) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(msg.ComputeSize);
                    this.cachedSize += msg.ComputeSize;
                }
            }
            return this.cachedSize;
          }
        }

        public byte[] Serialize() {
            MemoryStream msData = new MemoryStream();
            BinaryWriter _writer = new BinaryWriter(msData);
            Serialize(_writer);
            return msData.ToArray();
        }

        /// <summary>
        /// Fields are written in number order with no presence check on Value1 or Value2, matching
        /// the count in SerializedSize.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Value1);
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(16));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Value2);
            foreach (global::App.Scores3.ScoreEntry element in items) {
              global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(26));
              global::Encoding.WireFormat.WriteVarint32(_writer, element.ComputeSize);
              element.WriteTo(_writer);
            }
        }

        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes counts the bytes of this message still unread. Each case subtracts what its
        /// reads consumed, and the loop stops at zero or below.
        /// </summary>
        public void Deserialize(BinaryReader _reader, int bssBytes) {
            while (bssBytes > 0) {
                int rawFieldNumberTag;
                int readNum= global::Encoding.WireFormat.ReadVarint32(_reader, out rawFieldNumberTag);
                bssBytes -= readNum;
                // Shifting right by three drops the wire type, so tag 16 gives field 2.
                byte rawFieldNumTag = (byte)(rawFieldNumberTag >> 3);
                int length;
				global::App.Scores3.ScoreEntry subBuilder = null;
                switch (rawFieldNumTag) {
                    case 1:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.value1);
                        break;
                    }
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.value2);
                        break;
                    }
                    // length is the byte count of one ScoreEntry and is subtracted whole after
                    // MergeFrom. MergeFrom must therefore consume exactly that many bytes for the
                    // next tag to line up. Decoded items are appended, not swapped in.
                    case 3:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out length);
						subBuilder = new ScoreEntry();
						subBuilder.MergeFrom(_reader, length);
						bssBytes -= length;
						this.items.Add(subBuilder);
                        break;
                    }
                }
            }
        }
    }
}
