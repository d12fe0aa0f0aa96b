/*
 * Encodes and decodes a message with one always-written int (kind, field 1) and six optional
 * fields. Fields 2 to 6 are ints and field 7 is a string, and each optional field has a flag that
 * controls whether it is counted and written. Setters store the value, raise the field's flag and
 * zero cachedSize, and GetSerializedSize then recounts the fields whose flags are set. Serialize
 * writes those fields in field order. Deserialize sets each flag as its field is read, so a
 * decoded object writes back the fields that were present. Three wrapper getters expose kind,
 * bonus and tier under the names the army views use.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Profile2
{
    public class ProfileRecord : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero means the size must be recounted. A computed value is at least 2 bytes, since kind
        /// and its tag are always included.
        /// </summary>
        private Int32 cachedSize;

        /// <summary>
        /// Field 1, and the only field written unconditionally. With nothing else set, the message
        /// is tag 8 plus kind's varint.
        /// </summary>
        private Int32 kind;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetKind()
        {
            return kind;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetKind(Int32 value)
        {
            kind = value;
            cachedSize = 0;
        }
        
        private Int32 level;

        /// <summary>
        /// Each has-flag is set by its setter or by decoding its field, and nothing in the class
        /// clears it. The matching field is written only while the flag is true, and its getter
        /// returns 0 when unset.
        /// </summary>
        private bool hasLevel;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetLevel()
        {
            return level;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLevel(Int32 value)
        {
            level = value;
            hasLevel = true;
            cachedSize = 0;
        }
        
        private Int32 rank;

        private bool hasRank;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetRank()
        {
            return rank;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetRank(Int32 value)
        {
            rank = value;
            hasRank = true;
            cachedSize = 0;
        }
        
        private Int32 score;

        private bool hasScore;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetScore()
        {
            return score;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetScore(Int32 value)
        {
            score = value;
            hasScore = true;
            cachedSize = 0;
        }
        
        private Int32 bonus;

        private bool hasBonus;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetBonus()
        {
            return bonus;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetBonus(Int32 value)
        {
            bonus = value;
            hasBonus = true;
            cachedSize = 0;
        }
        
        private Int32 tier;

        private bool hasTier;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetTier()
        {
            return tier;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTier(Int32 value)
        {
            tier = value;
            hasTier = true;
            cachedSize = 0;
        }
        
        private string label;

        /// <summary>
        /// label stays null until it is set or decoded. While hasLabel is false, GetSerializedSize
        /// and Serialize skip it, so an unset null label never reaches the string helpers.
        /// </summary>
        private bool hasLabel;

        [System.Runtime.CompilerServices.SpecialName]
        public string GetLabel()
        {
            return label;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLabel(string value)
        {
            label = value;
            hasLabel = true;
            cachedSize = 0;
        }

        // The army views read the kind as the army id.
        public Int32 GetArmyId()
        {
            return GetKind();
        }

        // The army view's cost tip shows when this is 1, as the main HUD's army tip does for the
        // bonus (GetBonus).
        public Int32 GetCostState()
        {
            return GetBonus();
        }

        // The time at which the army exit cooldown ends (the army view counts down to it; 0 is no
        // cooldown): the tier field, the one int field no other reader names; the choice is ours.
        public Int32 GetExitClearTime()
        {
            return GetTier();
        }

        public ProfileRecord()
        {
            Bootstrapper.Bootstrap3.Import();
        }
        
        /// <summary>
        /// Decodes into a fresh object, so every flag starts false and is raised only for fields
        /// present in the bytes.
        /// </summary>
        public ProfileRecord(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Example: kind 3 and level 12 with the rest unset gives tag 8 (1) + 3 (1) + tag
                // 16 (1) + 12 (1) = 4 bytes.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
                if (hasLevel)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(16); // tag 16
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
                }
                if (hasRank)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRank());
                }
                if (hasScore)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(32); // tag 32
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetScore());
                }
                if (hasBonus)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(40); // tag 40
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetBonus());
                }
                if (hasTier)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(48); // tag 48
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTier());
                }
                if (hasLabel)
                {
                    // Tag 58 is field 7 with wire type 2, length-delimited. What follows the tag
                    // is counted by ComputeStringSize.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(58); // tag 58
                    cachedSize += Encoding.WireFormat.ComputeStringSize(GetLabel());
                }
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
            // The fields and conditions must match GetSerializedSize, whose result a parent writes
            // as this message's length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetKind());
            if (hasLevel)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 16); // tag is 16
                Encoding.WireFormat.WriteVarint32(qryInst, GetLevel());
            }
            if (hasRank)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
                Encoding.WireFormat.WriteVarint32(qryInst, GetRank());
            }
            if (hasScore)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 32); // tag is 32
                Encoding.WireFormat.WriteVarint32(qryInst, GetScore());
            }
            if (hasBonus)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 40); // tag is 40
                Encoding.WireFormat.WriteVarint32(qryInst, GetBonus());
            }
            if (hasTier)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 48); // tag is 48
                Encoding.WireFormat.WriteVarint32(qryInst, GetTier());
            }
            if (hasLabel)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 58); // tag is 58
                Encoding.WireFormat.WriteString(qryInst, GetLabel());
            }
            return ;
        }
        
        public void Deserialize(byte[] qryInst)
        {
            BinaryReader binRead=new BinaryReader(new MemoryStream(qryInst));
            Deserialize(binRead, qryInst.Length);
        }
        
        public void Deserialize(System.IO.BinaryReader binRead, Int32 msgStrLen)
        {
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // The tag shifted right three bits is the field number: 48 gives field 6, with
                // wire type 48 & 7 = 0.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        // kind has no flag, so if field 1 is absent from the input it stays 0 and
                        // is still written on Serialize.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out kind);
                        break;
                    
                    case 2:                
                        // Decoding raises the flag as well, so a field present in the input, even
                        // with value 0, is written again by Serialize.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out level);
                        hasLevel = true;
                        break;
                    
                    case 3:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out rank);
                        hasRank = true;
                        break;
                    
                    case 4:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out score);
                        hasScore = true;
                        break;
                    
                    case 5:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out bonus);
                        hasBonus = true;
                        break;
                    
                    case 6:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out tier);
                        hasTier = true;
                        break;
                    
                    case 7:                
                        // ReadString's return value is subtracted from the budget in the same way
                        // as a varint read.
                        msgStrLen -= Encoding.WireFormat.ReadString(binRead, out label);
                        hasLabel = true;
                        break;
                }
            }
            return ;
        }
    }
    
}
