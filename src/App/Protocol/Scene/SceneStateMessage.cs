/*
 * Holds a key, a nested Party2, a scene id and an optional battle id, and converts them to and
 * from a tag-prefixed varint byte stream. Fields 1 to 3 are written every time. Field 2 is a
 * nested record, sized by ComputeSize and written by its own Serialize. Field 4 goes out only once
 * battleId has been set or decoded. Setters zero cachedSize so SerializedSize recomputes on its
 * next read, and Deserialize overwrites each field as its tag arrives.
 */
using System.IO;
using App.Protocol;
using System.Linq;

namespace App.Protocol.Scene
{
    public class SceneStateMessage : MessageBase
    {
        private int cachedSize = 0;
        private int key;
        public int Key {
          get {return this.key;}
          set {
            this.key = value;
            this.cachedSize = 0;
          }
        }

        /// <summary>
        /// Null under the parameterless constructor. SerializedSize and Serialize use it without a
        /// check, so it must be assigned first.
        /// </summary>
        private global::Game.Party.Party2 info;
        public global::Game.Party.Party2 Info {
          get {return this.info;}
          set {
            this.info = value;
            this.cachedSize = 0;
          }
        }

        /// <summary>
        /// sceneId has no presence flag, so it is written even when zero.
        /// </summary>
        private int sceneIdValue;
        public int sceneId {
          get {return this.sceneIdValue;}
          set {
            this.sceneIdValue = value;
            this.cachedSize = 0;
          }
        }

        /// <summary>
        /// Set true by the battleId setter or a field 4 decode, and never cleared.
        /// </summary>
        private bool hasBattleId;
        private int battleIdValue;
        public int battleId {
          get {return this.battleIdValue;}
          set {
            this.battleIdValue = value;
            this.hasBattleId = true;
            this.cachedSize = 0;
          }
        }

        /*初始化空白类型*/
        public SceneStateMessage() : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public SceneStateMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            // Each tag is the field number shifted left by three, combined with the wire type.
            // Tags 8 and 24 are fields 1 and 3 as varints, tag 18 is field 2 length-delimited, and
            // tag 32 is field 4. With Key 1, a 4-byte Info, sceneId 7 and no battle id, the total
            // is 1 + 1 + 1 + 1 + 4 + 1 + 1 = 10.
            if (this.cachedSize == 0) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Key);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Info.ComputeSize());
                this.cachedSize += Info.ComputeSize();
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.sceneId);
                if (this.hasBattleId) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.battleId);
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
        /// The order is fields 1, 2 and 3, then field 4 if flagged, the same order SerializedSize
        /// counts.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Key);
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(18));
            global::Encoding.WireFormat.WriteVarint32(_writer, Info.ComputeSize());
            Info.Serialize(_writer);
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(24));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.sceneId);
            if (this.hasBattleId) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(32));
                global::Encoding.WireFormat.WriteVarint32(_writer, this.battleId);
            }
        }

        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes counts this message's unread bytes, and each case subtracts what it consumed.
        /// </summary>
        public void Deserialize(BinaryReader _reader, int bssBytes) {
            while (bssBytes > 0) {
                int rawFieldNumberTag;
                int readNum= global::Encoding.WireFormat.ReadVarint32(_reader, out rawFieldNumberTag);
                bssBytes -= readNum;
                byte rawFieldNumTag = (byte)(rawFieldNumberTag >> 3);
                int length;
                switch (rawFieldNumTag) {
                    case 1:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.key);
                        break;
                    }
                    // Info is rebuilt from exactly length bytes, and length is then taken off the
                    // budget whole, so Party2.Deserialize must consume that many bytes.
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out length);
                        info = new global::Game.Party.Party2();
                        info.Deserialize(_reader, length);
                        bssBytes -= length ;
                        break;
                    }
                    case 3:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.sceneIdValue);
                        break;
                    }
                    // Decoding field 4 sets hasBattleId, so a serialized copy of a decoded message
                    // keeps the battle id.
                    case 4:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.battleIdValue);
                        hasBattleId = true;
                        break;
                    }
                }
            }
        }
    }
}
