/*
 * Encodes and decodes a message of three always-present ints, fields 1 to 3, each written as a tag
 * followed by a varint. Setters, including the uid property, zero cachedSize so GetSerializedSize
 * recounts. Serialize writes fields 1, 2 and 3 in order, and Deserialize reads tags within a byte
 * budget straight into the fields.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Stamp
{
    public class StampRecord : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero means not computed. A computed size is at least 6 bytes.
        /// </summary>
        private Int32 cachedSize;

        private Int32 horizontal;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetHorizontal()
        {
            return horizontal;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetHorizontal(Int32 value)
        {
            horizontal = value;
            cachedSize = 0;
        }
        
        private Int32 vertical;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetVertical()
        {
            return vertical;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetVertical(Int32 value)
        {
            vertical = value;
            cachedSize = 0;
        }
        
        private Int32 userId;

        /// <summary>
        /// uid reads and writes userId, which is field 3. Its setter zeroes cachedSize like the Set
        /// methods do.
        /// </summary>
        public Int32 uid
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
                cachedSize = 0;
            }
        }
        public StampRecord()
        {
            Bootstrapper.Bootstrap3.Import();
        }
        
        public StampRecord(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Example: horizontal 10, vertical 200 and uid 1 give 1+1 + 1+2 + 1+1 = 7 bytes,
                // since 200 needs two varint bytes.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetHorizontal());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16); // tag 16
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVertical());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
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
            // Must match GetSerializedSize in order and content, since a parent writes that size
            // as the length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetHorizontal());
            Encoding.WireFormat.WriteVarint32(qryInst, 16); // tag is 16
            Encoding.WireFormat.WriteVarint32(qryInst, GetVertical());
            Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
            Encoding.WireFormat.WriteVarint32(qryInst, uid);
            return ;
        }
        
        public void Deserialize(byte[] qryInst)
        {
            BinaryReader binRead=new BinaryReader(new MemoryStream(qryInst));
            Deserialize(binRead, qryInst.Length);
        }
        
        public void Deserialize(System.IO.BinaryReader binRead, Int32 msgStrLen)
        {
            // Loops while bytes remain in the budget. Each read subtracts the bytes it consumed.
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out horizontal);
                        break;
                    
                    case 2:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out vertical);
                        break;
                    
                    case 3:
                        // Decoding writes userId directly instead of going through uid, so the
                        // setter's cache reset does not run.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out userId);
                        break;
                }
            }
            return ;
        }
    }
    
}
