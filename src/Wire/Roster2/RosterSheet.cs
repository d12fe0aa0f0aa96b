/*
 * Encodes and decodes a message with an int field 1, a repeated list of nested
 * PlayerProfile.PlayerProfileData records as field 2, and an int field 3, using tag-prefixed
 * varints. Setters and list mutators zero cachedSize, and GetSerializedSize recomputes from the
 * current fields. Serialize writes field 1, then every member, then field 3, matching the order
 * that the size counts. Deserialize resets the cache and then reads tags within a byte budget,
 * appending nested members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Roster2
{
    public class RosterSheet : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero means stale. A computed value is at least 4 bytes, since fields 1 and 3 and their
        /// tags are always counted.
        /// </summary>
        private Int32 cachedSize;

        private Int32 primary;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetPrimary()
        {
            return primary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetPrimary(Int32 value)
        {
            primary = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Created empty by the constructor. Deserialize appends without clearing, so members
        /// already present remain.
        /// </summary>
        private System.Collections.Generic.List<PlayerProfile.PlayerProfileData> members;

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.List<PlayerProfile.PlayerProfileData> GetMembers()
        {
            // Shallow copy: the list is new, but the member objects are the same.
            return members.ToList();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMembers(System.Collections.Generic.List<PlayerProfile.PlayerProfileData> value)
        {
            // Keeps the given list object itself.
            members = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetMemberCount()
        {
            return members.Count;
        }

        public PlayerProfile.PlayerProfileData GetMember(Int32 index)
        {
            return members[index];
        }

        public void SetMember(Int32 index, PlayerProfile.PlayerProfileData member)
        {
            members[index] = member;
            cachedSize = 0;
        }

        public void RemoveMember(Int32 index)
        {
            members.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddMember(PlayerProfile.PlayerProfileData member)
        {
            members.Add(member);
            cachedSize = 0;
        }
        
        private Int32 tertiary;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetTertiary()
        {
            return tertiary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTertiary(Int32 value)
        {
            tertiary = value;
            cachedSize = 0;
        }

        public RosterSheet()
        {
            Bootstrapper.Bootstrap3.Import();
            
            members = new System.Collections.Generic.List<PlayerProfile.PlayerProfileData>();
        }
        
        /// <summary>
        /// Chaining to this() ensures members is non-null before decoding appends to it.
        /// </summary>
        public RosterSheet(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPrimary());
                foreach (var item in members)
                {
                    // Tag 18 is field 2 with wire type 2. Each member costs its tag, a varint
                    // length and its body.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18); // tag 18
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
                    cachedSize += item.GetSerializedSize();
                }
                // tertiary is counted after the members, matching where Serialize writes it.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTertiary());
            }
            return cachedSize;
        }
        
        public byte[] Serialize()
        {
            MemoryStream qryInst = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(qryInst);
            Serialize(binWriter);
            return qryInst.ToArray();
        }
        
        public void Serialize(System.IO.BinaryWriter qryInst)
        {
            // Layout and order must agree with GetSerializedSize, which a parent uses as this
            // message's length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetPrimary());
            foreach (var item in members)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 18); // tag is 18
                // The length written must equal the bytes item.Serialize produces next.
                Encoding.WireFormat.WriteVarint32(qryInst, item.GetSerializedSize());
                item.Serialize(qryInst);
            }
            Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
            Encoding.WireFormat.WriteVarint32(qryInst, GetTertiary());
            return ;
        }
        
        public void Deserialize(byte[] qryInst)
        {
            BinaryReader binRead=new BinaryReader(new MemoryStream(qryInst));
            Deserialize(binRead, qryInst.Length);
        }
        
        public void Deserialize(System.IO.BinaryReader binRead, Int32 msgStrLen)
        {
            // The reads below write into the fields directly and bypass the setters, so this reset
            // keeps GetSerializedSize from returning a size counted before decoding.
            cachedSize = 0;
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // Field number from the tag: 24 shifted right three bits gives 3.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out primary);
                        break;
                    
                    case 2:
                        Int32 memberLen;
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out memberLen);
                        // Throws if the member length is negative or exceeds the bytes left in
                        // this message.
                        if (memberLen < 0 || memberLen > msgStrLen)
                        {
                            throw new InvalidDataException("Nested record length out of range");
                        }
                        PlayerProfile.PlayerProfileData member = new PlayerProfile.PlayerProfileData();
                        // The member reads exactly memberLen bytes from the shared reader, and the
                        // parent subtracts that length itself.
                        member.Deserialize(binRead, memberLen);
                        msgStrLen -= memberLen;
                        members.Add(member);
                        break;
                    
                    case 3:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out tertiary);
                        break;
                }
            }
            return ;
        }
    }
    
}
