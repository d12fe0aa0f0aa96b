/*
 * Pairs an integer id with a nested BattleReport and converts both to and from a tag-prefixed
 * varint byte stream. Both fields are written every time. Field 2 goes out as a length from the
 * report's ComputeSize, followed by the report's own Serialize output. Setters zero cachedSize so
 * SerializedSize recomputes on its next read, and Deserialize replaces the report whenever field 2
 * arrives.
 */
using System.IO;
using App.Protocol;
using System.Linq;

namespace App.Protocol.Profile
{
    public class PlayerMessage : MessageBase
    {
        private int cachedSize = 0;
        private int id;
        public int Id {
          get {return this.id;}
          set {
            this.id = value;
            this.cachedSize = 0;
          }
        }

        /// <summary>
        /// Null under the parameterless constructor. SerializedSize and Serialize call into it
        /// without a check, so it must be assigned before either is used.
        /// </summary>
        private global::Protocol.Battle.BattleReport profile;
        public global::Protocol.Battle.BattleReport Profile {
          get {return this.profile;}
          set {
            this.profile = value;
            this.cachedSize = 0;
          }
        }

        /*初始化空白类型*/
        public PlayerMessage() : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public PlayerMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            if (this.cachedSize == 0) {
                // Tag 8 is field 1 as a varint, and tag 18 is field 2 length-delimited (2 << 3 |
                // 2). The report adds its tag, a varint of its size and then the size itself.
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Id);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Profile.ComputeSize());
                this.cachedSize += Profile.ComputeSize();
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
        /// The field 2 prefix comes from ComputeSize and must match the bytes the report's
        /// Serialize writes, because the reader trusts that prefix.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Id);
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(18));
            global::Encoding.WireFormat.WriteVarint32(_writer, Profile.ComputeSize());
            Profile.Serialize(_writer);
        }

        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes counts the unread bytes of this message. Each read subtracts what it consumed,
        /// and the loop stops at zero or below.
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
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.id);
                        break;
                    }
                    // A new BattleReport replaces any earlier one and is decoded from exactly
                    // length bytes. That length is then taken off the budget whole.
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out length);
                        profile = new global::Protocol.Battle.BattleReport();
                        profile.Deserialize(_reader, length);
                        bssBytes -= length ;
                        break;
                    }
                }
            }
        }
    }
}
