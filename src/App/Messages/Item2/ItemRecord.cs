/*
 * Holds an item type, a uid and a quantity, and encodes each as a tag followed by a varint in
 * field order 1, 2, 3. All three fields are always written, so there are no presence flags. Every
 * setter, including the uid property setter, zeroes cachedSize so that the next ComputeSize call
 * recomputes. MergeFrom decodes either a byte array or a reader with a byte budget, subtracting
 * the length of each read until the budget is used up.
 */
using System.IO;

namespace App.Messages.Item2
{
  public class ItemRecord : App.Protocol.MessageBase {
    private int cachedSize;

    private int itemType_;
    public int GetItemType() {
      return itemType_;
    }
    public void SetItemType(int value) {
      itemType_ = value;
      cachedSize = 0;
    }

    private int uid_;
    public int uid {
      get { return uid_; }
      set { uid_ = value; cachedSize = 0; }
    }

    private int quantity_;
    public int GetQuantity() {
      return quantity_;
    }
    public void SetQuantity(int value) {
      quantity_ = value;
      cachedSize = 0;
    }

    public ItemRecord() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public ItemRecord(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Returns the cached length when it is nonzero. Otherwise it adds the three tag sizes and the
    /// three value sizes in the same order that WriteTo emits them.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetItemType());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(uid);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(24);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetQuantity());
      cachedSize = cachedSize_;
      return cachedSize_;
    }
 
    /// <summary>
    /// Runs WriteTo into a fresh MemoryStream and returns the stream's contents. ComputeSize is not
    /// consulted, so the array length comes from what WriteTo actually wrote.
    /// </summary>
    public byte[] ToByteArray()
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }


    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetItemType());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, uid);
      global::Encoding.WireFormat.WriteVarint32(writer, 24);
      global::Encoding.WireFormat.WriteVarint32(writer, GetQuantity());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    /// <summary>
    /// remaining is the number of bytes the loop may consume. Each ReadVarint32 returns how many
    /// bytes it read, and that count is subtracted, so the loop stops once the budget reaches zero.
    /// Fields that do not appear in the input keep their current values.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out itemType_);
            break;
          }
          case 2: {
            // Parsing writes straight into the uid property's backing field rather than going
            // through its setter.
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out uid_);
            break;
          }
          case 3: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out quantity_);
            break;
          }
        }
      }
    }
  }
}
