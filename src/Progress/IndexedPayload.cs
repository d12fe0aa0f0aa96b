/*
 * Writes an index as varint field 1, a nested Batch2 payload as length-delimited field 2, and an
 * optional amount as varint field 3. The amount is written and counted only when hasAmount is set,
 * either by SetAmount or by decoding field 3; no member here clears it. CalculateSize caches its
 * total in cachedSize until a setter clears it. MergeFrom replaces the payload with a freshly
 * decoded Batch2 and skips unknown fields inline by wire type.
 */
using System;
using System.IO;
using System.Linq;
 
namespace Progress
{
    public class IndexedPayload : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        private int index;
        public int GetIndex()
        {
            return index;
        }

        public void SetIndex(int value)
        { 
            index = value;
 
            cachedSize = 0;
        }
        
        /// <summary>
        /// Null after the default constructor. CalculateSize and WriteTo call its methods without a
        /// check, so a payload must be set or decoded before either is used.
        /// </summary>
        private Batches.Batch2 payload;
        public Batches.Batch2 GetPayload()
        {
            return payload;
        }

        public void SetPayload(Batches.Batch2 value)
        {
            payload = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Distinguishes an amount set to 0 from one never set, so an explicit 0 still puts field 3
        /// on the wire.
        /// </summary>
        private bool hasAmount;
        private int amount;
        public int GetAmount()
        {
            return amount;
        }

        public void SetAmount(int value)
        { 
            amount = value;
            hasAmount = true;
            cachedSize = 0;
        }
 
        public IndexedPayload()
        {
        }
        
        public IndexedPayload(byte[] data)
        {
            MergeFrom(data);
        }

        /// <summary>
        /// Counts tag 8 and the index, then tag 18, the length varint and the payload body, then
        /// tag 24 and the amount when present. With index 1, a 6-byte payload, amount 2 and
        /// one-byte varints, the total is 2+(1+1+6)+2=12, or 10 without the amount.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetIndex());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 2);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPayload().GetSerializedSize());
                cachedSize += GetPayload().GetSerializedSize();
                if (hasAmount)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 0);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetAmount());
                }
            }
            return cachedSize;
        }
 
        public byte[] ToByteArray()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetIndex());
            Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 2);
            Encoding.WireFormat.WriteVarint32(writer, GetPayload().GetSerializedSize());
            // Serialize must emit exactly GetSerializedSize bytes, the length just written, or
            // readers will misplace the next tag.
            GetPayload().Serialize(writer);
            if (hasAmount)
            {
                Encoding.WireFormat.WriteVarint32(writer, 3 << 3 | 0);
                Encoding.WireFormat.WriteVarint32(writer, GetAmount());
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// A field number other than 1 to 3 is skipped according to its wire type.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                int length;
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out index);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
                        // Each field 2 occurrence replaces the whole payload instead of merging
                        // into the previous one.
                        payload = new Batches.Batch2();
                        payload.Deserialize(reader, length);
                        remaining -= length;
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out amount);
                        // Marking presence here lets a decoded amount survive a round trip through
                        // WriteTo, even when it is 0.
                        hasAmount = true;
                        break;
                    default:
                        // Wire types other than 0, 1, 2 and 5 match no case and consume nothing
                        // beyond the tag.
                        switch (tag & 7)
                        {
                            // An unknown varint is read until a byte lacks the 0x80 continuation
                            // bit, and one is subtracted per byte, so 0x96 0x01 costs 2.
                            case 0:
                            {
                                byte b;
                                do
                                {
                                    b = reader.ReadByte();
                                    remaining--;
                                } while ((b & 0x80) != 0);
                                break;
                            }
                            case 1:
                                reader.ReadBytes(8);
                                remaining -= 8;
                                break;
                            case 2:
                                // Both the prefix bytes and the body length are subtracted,
                                // because both were read from the stream.
                                remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
                                reader.ReadBytes(length);
                                remaining -= length;
                                break;
                            case 5:
                                reader.ReadBytes(4);
                                remaining -= 4;
                                break;
                        }
                        break;
                }
            }
        }
    }
}
