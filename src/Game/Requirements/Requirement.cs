/*
 * Describes a requirement with a mandatory id and five optional integers, type, number, threshold,
 * limit and cap, as fields 1 to 6. Each optional field has a has-flag that its setter or MergeFrom
 * sets. ByteSize and WriteTo include a field only when its flag is set, so a field never set costs
 * no bytes. MergeFrom also passes over field numbers it does not know, using the wire type in the
 * tag's low three bits to decide how many bytes to skip.
 */
using System.IO;

namespace Game.Requirements
{
    public class Requirement : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means the size must be recomputed. Every setter clears it.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// id has no flag and is always written, even when it is zero.
        /// </summary>
        private int id;
        public int GetId()
        {
            return id;
        }
        public void SetId(int newId)
        {
            id = newId;
            cachedSize = 0;
        }
        /// <summary>
        /// Set together with typeValue and never cleared. Once set, type stays in the output even
        /// if it is later assigned -1 again.
        /// </summary>
        private bool hasType;
        private int typeValue;
        public int type
        {
            get
            {
                return typeValue;
            }
            set
            {
                typeValue = value;
                hasType = true;
                cachedSize = 0;
            }
        }
        private bool hasNumber;
        private int numberValue;
        public int number
        {
            get
            {
                return numberValue;
            }
            set
            {
                numberValue = value;
                hasNumber = true;
                cachedSize = 0;
            }
        }
        /// <summary>
        /// threshold has no constructor default, so it starts at 0. type, number, limit and cap
        /// start at -1.
        /// </summary>
        private bool hasThreshold;
        private int threshold;
        public int GetThreshold()
        {
            return threshold;
        }
        public void SetThreshold(int newThreshold)
        {
            threshold = newThreshold;
            hasThreshold = true;
            cachedSize = 0;
        }
        private bool hasLimit;
        private int limit;
        public int GetLimit()
        {
            return limit;
        }
        public void SetLimit(int newLimit)
        {
            limit = newLimit;
            hasLimit = true;
            cachedSize = 0;
        }
        private bool hasCap;
        private int cap;
        public int GetCap()
        {
            return cap;
        }
        public void SetCap(int newCap)
        {
            cap = newCap;
            hasCap = true;
            cachedSize = 0;
        }

        public Requirement()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // These -1 defaults are what the getters return for fields never set. They do not set
            // the has-flags, so they are not written.
            this.typeValue = -1;
            this.numberValue = -1;
            this.limit = -1;
            this.cap = -1;
        }

        public Requirement(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.typeValue = -1;
            this.numberValue = -1;
            this.limit = -1;
            this.cap = -1;
            // The defaults go in before FromBytes, so fields missing from the data keep -1 rather
            // than 0.
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // For id 7 with only type 2 set, in one-byte varints, the bytes are tag 8, 7, tag
                // 16, 2, for a total of 4. Setting cap as well adds tag 48 (6 << 3) and its value.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetId());
                if (this.hasType)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.type);
                }
                if (this.hasNumber)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.number);
                }
                if (this.hasThreshold)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetThreshold());
                }
                if (this.hasLimit)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLimit());
                }
                if (this.hasCap)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCap());
                }
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            // Fields are written in ascending number order, and each optional field is gated by
            // the same flag ByteSize checks.
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetId());
            if (hasType)
            {
                Encoding.WireFormat.WriteVarint32(writer, 16);
                Encoding.WireFormat.WriteVarint32(writer, type);
            }
            if (hasNumber)
            {
                Encoding.WireFormat.WriteVarint32(writer, 24);
                Encoding.WireFormat.WriteVarint32(writer, number);
            }
            if (hasThreshold)
            {
                Encoding.WireFormat.WriteVarint32(writer, 32);
                Encoding.WireFormat.WriteVarint32(writer, this.GetThreshold());
            }
            if (hasLimit)
            {
                Encoding.WireFormat.WriteVarint32(writer, 40);
                Encoding.WireFormat.WriteVarint32(writer, this.GetLimit());
            }
            if (hasCap)
            {
                Encoding.WireFormat.WriteVarint32(writer, 48);
                Encoding.WireFormat.WriteVarint32(writer, this.GetCap());
            }
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader binaryReader, int length)
        {
            int tag;
            // Each field read here also sets its flag, so a value decoded from bytes is written
            // back on re-encoding even when it equals the default.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(binaryReader, out tag);
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.id);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.typeValue);
                        this.hasType = true;
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.numberValue);
                        this.hasNumber = true;
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.threshold);
                        this.hasThreshold = true;
                        break;
                    case 5:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.limit);
                        this.hasLimit = true;
                        break;
                    case 6:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.cap);
                        this.hasCap = true;
                        break;
                    default:
                        // The low three bits of the tag give the wire type. For example, tag 58 is
                        // field 7 with wire type 2 (7 << 3 | 2).
                        int wireType = tag & 7;
                        if (wireType == 0)
                        {
                            int skippedValue;
                            // Wire type 0 is a varint, read only to move past it.
                            length -= Encoding.WireFormat.ReadVarint32(binaryReader, out skippedValue);
                        }
                        else if (wireType == 1)
                        {
                            // Wire type 1 is a fixed 8-byte value.
                            binaryReader.ReadBytes(8);
                            length -= 8;
                        }
                        else if (wireType == 2)
                        {
                            int skippedSize;
                            // Wire type 2 is a varint length followed by that many bytes. Both the
                            // length's own bytes and the payload are taken off length.
                            length -= Encoding.WireFormat.ReadVarint32(binaryReader, out skippedSize);
                            binaryReader.ReadBytes(skippedSize);
                            length -= skippedSize;
                        }
                        else if (wireType == 5)
                        {
                            // Wire type 5 is a fixed 4-byte value. For any other wire type,
                            // nothing past the tag is consumed.
                            binaryReader.ReadBytes(4);
                            length -= 4;
                        }
                        break;
                }
            }
        }

    }
}
