/*
 * Holds an index, a total, a list of SizeMessage rooms and an optional extra integer, and converts
 * them to and from a tag-prefixed varint byte stream. Index and total are always written as fields
 * 1 and 2. Each room then follows as a length-prefixed field 3 record using ComputeSize and
 * Encode. Field 4 comes last, and only once Extra has been assigned or decoded. Setters and room
 * methods zero cachedSize so SerializedSize recomputes on demand. Deserialize appends rooms to the
 * existing list and overwrites the scalar fields.
 */
using System;
using System.IO;
using App.Protocol;
using System.Collections.Generic;
using System.Linq;
using App.Messages.Size;

namespace App.Protocol.Room
{
    public class RoomListMessage : MessageBase
    {
        /// <summary>
        /// Zero is the not-computed marker, which every change made through this class restores.
        /// </summary>
        private int cachedSize = 0;
        private int index;
        public int Index {
          get {return this.index;}
          set {
            this.index = value;
            this.cachedSize = 0;
          }
        }

        private int total;
        public int Total {
          get {return this.total;}
          set {
            this.total = value;
            this.cachedSize = 0;
          }
        }

        private List<SizeMessage> rooms;
        /// <summary>
        /// ToList gives the caller a copy, while the setter keeps the given list itself.
        /// </summary>
        public List<SizeMessage> Rooms {
          get {return rooms.ToList();}
          set {
            this.rooms = value;
            this.cachedSize = 0;
          }
        }
        public int RoomCount {
          get {return rooms.Count;}
        }
        public SizeMessage GetRoom(int index){return rooms[index];}
        public void SetRoom(int index, SizeMessage value) {
            this.rooms[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveRoom(int index){
            this.rooms.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddRoom(SizeMessage value){
            this.rooms.Add(value);
            this.cachedSize = 0;
        }

        /// <summary>
        /// Turns true on the first Extra assignment or field 4 decode and is never reset, so field
        /// 4 stays in the output from then on.
        /// </summary>
        private bool hasExtra;
        private int extra;
        public int Extra {
          get {return this.extra;}
          set {
            this.extra = value;
            this.hasExtra = true;
            this.cachedSize = 0;
          }
        }

        /*初始化空白类型*/
        public RoomListMessage() : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            rooms= new List<SizeMessage>();
        }

        public RoomListMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.rooms = new List<SizeMessage>();
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            // Each room adds tag 26, a varint of its ComputeSize and the size itself, and field 4
            // uses tag 32 (4 << 3). With Index 0, Total 2, one 10-byte room and no extra, the
            // total is 1 + 1 + 1 + 1 + 1 + 1 + 10 = 16.
            if (this.cachedSize == 0) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Index);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Total);
                foreach (SizeMessage msg in rooms) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(msg.ComputeSize());
                    this.cachedSize += msg.ComputeSize();
                }
                if (this.hasExtra) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Extra);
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
        /// The write order matches SerializedSize: fields 1 and 2, every room, then the optional
        /// field 4.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Index);
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(16));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Total);
            foreach (global::App.Messages.Size.SizeMessage element in rooms) {
              global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(26));
              global::Encoding.WireFormat.WriteVarint32(_writer, element.ComputeSize());
              element.Encode(_writer);
            }
            if (this.hasExtra) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(32));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.Extra);
            }
        }

        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes is the remaining byte count of this message and drives the loop. A scalar field
        /// seen twice keeps its last value, while rooms accumulate.
        /// </summary>
        public void Deserialize(BinaryReader _reader, int bssBytes) {
            while (bssBytes > 0) {
                int rawFieldNumberTag;
                int readNum= global::Encoding.WireFormat.ReadVarint32(_reader, out rawFieldNumberTag);
                bssBytes -= readNum;
                byte rawFieldNumTag = (byte)(rawFieldNumberTag >> 3);
                int length;
				global::App.Messages.Size.SizeMessage subBuilder = null;
                switch (rawFieldNumTag) {
                    case 1:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.index);
                        break;
                    }
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.total);
                        break;
                    }
                    // The room length is subtracted whole after Decode, so Decode must read
                    // exactly that many bytes for the next tag to be found.
                    case 3:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out length);
						subBuilder = new SizeMessage();
						subBuilder.Decode(_reader, length);
						bssBytes -= length;
						this.rooms.Add(subBuilder);
                        break;
                    }
                    // Decoding field 4 also sets hasExtra, so a decoded message writes the extra
                    // value back out when serialized again.
                    case 4:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.extra);
                        hasExtra = true;
                        break;
                    }
                }
            }
        }
    }
}
