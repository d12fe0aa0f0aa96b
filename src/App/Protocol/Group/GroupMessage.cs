/*
 * Holds a group record made of an integer id, an optional name and a list of Profile3 entries, and
 * converts it to and from a tag-prefixed varint byte stream laid out as protobuf wire format.
 * Every setter and list method sets cachedSize back to zero, so SerializedSize recomputes on its
 * next read. Serialize writes field 1 first. It writes field 2 only if a name was assigned, then
 * each member as a length-prefixed field 3 record. Deserialize reads tags until its byte budget is
 * spent and appends decoded members to the existing list.
 */
using System.IO;
using App.Protocol;
using System.Collections.Generic;
using System.Linq;
using App.Profiles3;

namespace App.Protocol.Group
{
    public class GroupMessage : MessageBase
    {
        /// <summary>
        /// Zero means no size has been computed yet. SerializedSize fills it on demand, and any
        /// change made through this class sets it back to zero.
        /// </summary>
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
        /// Set by the Name setter or by decoding field 2, and never cleared, so any assignment at
        /// all makes Serialize emit field 2.
        /// </summary>
        private bool hasName;
        private string name;
        public string Name {
          get {return this.name;}
          set {
            this.name = value;
            this.hasName = true;
            this.cachedSize = 0;
          }
        }

        private List<Profile3> members;
        /// <summary>
        /// The getter hands out a new list made by ToList, so edits to that list do not reach the
        /// message. The setter keeps the caller's list itself, so the caller's later edits to it do
        /// reach the message, but without clearing cachedSize.
        /// </summary>
        public List<Profile3> Members {
          get {return members.ToList();}
          set {
            this.members = value;
            this.cachedSize = 0;
          }
        }
        public int MemberCount {
          get {return members.Count;}
        }
        public Profile3 GetMember(int index){return members[index];}
        public void SetMember(int index, Profile3 value) {
            this.members[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveMember(int index){
            this.members.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddMember(Profile3 value){
            this.members.Add(value);
            this.cachedSize = 0;
        }

        /*初始化空白类型*/
        public GroupMessage() : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            members= new List<Profile3>();
        }

        public GroupMessage(byte[] data) : base() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.members = new List<Profile3>();
            Deserialize(data);
        }

        public int SerializedSize {
          get {
            // The sum mirrors Serialize field for field. Each member adds tag 26 (3 << 3 | 2), a
            // varint of its ComputeSize and then ComputeSize itself. With Id 5, no name and no
            // members, it is one byte for tag 8 plus one for the value 5, giving 2.
            if (this.cachedSize == 0) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Id);
                if (hasName) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                    this.cachedSize += global::Encoding.WireFormat.ComputeStringSize(Name);
                }
                foreach (Profile3 msg in members) {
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
        /// Fields go out in the order 1, 2, then every member. A member's length prefix must equal
        /// the bytes WriteTo emits, because the reader subtracts that prefix instead of counting
        /// what it actually consumed.
        /// </summary>
        public void Serialize(BinaryWriter _writer) {
            global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(8));
            global::Encoding.WireFormat.WriteVarint32(_writer, this.Id);
            if (hasName) {
                global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(18));
                global::Encoding.WireFormat.WriteString(_writer, Name);
            }
            foreach (global::App.Profiles3.Profile3 element in members) {
              global::Encoding.WireFormat.WriteVarint32(_writer, unchecked(26));
              global::Encoding.WireFormat.WriteVarint32(_writer, element.ComputeSize);
              element.WriteTo(_writer);
            }
        }

        /// <summary>
        /// The whole array is treated as one message, so its length becomes the byte budget.
        /// </summary>
        public void Deserialize(byte[] data) {
            BinaryReader _reader = new BinaryReader(new MemoryStream(data));
            Deserialize(_reader, data.Length);
        }

        /// <summary>
        /// bssBytes is the number of unread bytes in this message. Each read subtracts what it
        /// consumed, and the loop ends once the count reaches zero or below.
        /// </summary>
        public void Deserialize(BinaryReader _reader, int bssBytes) {
            this.cachedSize = 0;
            while (bssBytes > 0) {
                int rawFieldNumberTag;
                int readNum= global::Encoding.WireFormat.ReadVarint32(_reader, out rawFieldNumberTag);
                bssBytes -= readNum;
                // Shifting right by three drops the wire type and leaves the field number. For
                // example, tag 18 gives 18 >> 3 = 2, the name.
                byte rawFieldNumTag = (byte)(rawFieldNumberTag >> 3);
                int length;
				global::App.Profiles3.Profile3 subBuilder = null;
                switch (rawFieldNumTag) {
                    case 1:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out this.id);
                        break;
                    }
                    case 2:{
                        bssBytes -= global::Encoding.WireFormat.ReadString(_reader, out this.name);
                        hasName = true;
                        break;
                    }
                    // A field 3 record is a varint length followed by one Profile3. MergeFrom
                    // fills a fresh instance from that many bytes, and the instance is appended,
                    // so decoding twice into one object accumulates members.
                    case 3:{
                        bssBytes -= global::Encoding.WireFormat.ReadVarint32(_reader, out length);
						subBuilder = new Profile3();
						subBuilder.MergeFrom(_reader, length);
						bssBytes -= length;
						this.members.Add(subBuilder);
                        break;
                    }
                }
            }
        }
    }
}
