/*
 * Writes a revision number as varint field 1, then each player message as a length-delimited field
 * 2 entry. WriteTo and CalculateSize walk the same fields in the same order. The size stays cached
 * in cachedSize until a setter or list mutator clears it. MergeFrom overwrites revision and
 * appends each decoded message to items, so decoding into a non-empty instance keeps the earlier
 * entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
namespace Inventory
{
    public class ItemSet : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
        private int revision;
        public int GetRevision()
        {
            return revision;
        }

        public void SetRevision(int value)
        { 
            revision = value;
 
            cachedSize = 0;
        }
        
        /// <summary>
        /// Created empty by both constructors and null only if SetItems is given null. GetItems
        /// returns a shallow copy, while SetItems keeps the caller's instance, whose later edits do
        /// not clear cachedSize.
        /// </summary>
        private List<App.Messages.Player.PlayerMessage> items;
        public List<App.Messages.Player.PlayerMessage> GetItems()
        {
            return items.ToList();
        }

        public void SetItems(List<App.Messages.Player.PlayerMessage> value)
        {
            items = value;
            cachedSize = 0;
        }

        public int GetItemCount()
        {
            return items.Count;
        }
   
        public App.Messages.Player.PlayerMessage GetItem(int index)
        {
            return items[index];
        }
 
        public void SetItem(int index, App.Messages.Player.PlayerMessage value)
        {
            items[index] = value;
            cachedSize = 0;
        }
        
        public void RemoveItem(int index)
        {
            items.RemoveAt(index);
            cachedSize = 0;
        }
 
        public void AddItem(App.Messages.Player.PlayerMessage value)
        {
            items.Add(value);
            cachedSize = 0;
        }
 
        public ItemSet()
        {
            items = new List<App.Messages.Player.PlayerMessage>();
        }
        
        public ItemSet(byte[] data)
        {
            items = new List<App.Messages.Player.PlayerMessage>();
            MergeFrom(data);
        }

        /// <summary>
        /// Revision adds tag 8 plus its varint. Each item adds tag 18, the varint of its
        /// ComputeSize and the body itself. With revision 3 and items of 4 and 200 bytes, where the
        /// length 200 needs two varint bytes and everything else one, the sum is
        /// 2+(1+1+4)+(1+2+200)=211.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                foreach (var item in items)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 2);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    cachedSize += item.ComputeSize();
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
            Encoding.WireFormat.WriteVarint32(writer, GetRevision());
            foreach (var item in items)
            {
                Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 2);
                Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                // Encode must write the number of bytes ComputeSize just reported, because readers
                // rely on that number as the length prefix.
                item.Encode(writer);
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Consumes tag and value pairs until the byte budget in remaining is used up. Each item is
        /// decoded from exactly its length prefix, and then that length is subtracted, which
        /// requires Decode to consume the same amount.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out revision);
                        break;
                    case 2:
                        int length;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
                        var item = new App.Messages.Player.PlayerMessage();
                        item.Decode(reader, length);
                        remaining -= length;
                        items.Add(item);
                        break;
                }
            }
        }
    }
}
