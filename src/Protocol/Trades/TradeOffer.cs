/*
 * Holds an offer id, an item id and an optional InventoryBag, encoded as tagged varints. The two
 * ids are fields 1 and 2 and are always written. The bag is field 3, written with a length prefix
 * from its CalculateSize only when hasItem_ is set. GetSerializedSize follows WriteTo and caches
 * the sum until a setter resets it, and MergeFrom overwrites each field it finds.
 */
using System.IO;
using System.Linq;
namespace Protocol.Trades {
  public class TradeOffer : App.Protocol.MessageBase {
    /// <summary>
    /// 0 means recompute; cleared by SetOfferId, by the itemId setter and by SetItem.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetOfferId() {
      return offerId_;
    }
    public void SetOfferId(int value) {
      offerId_ = value;
      memoizedSerializedSize = 0;
    }
    private int offerId_;
    /// <summary>
    /// Property rather than getter and setter methods. It has no presence flag because field 2 is
    /// written unconditionally.
    /// </summary>
    public int itemId {
      get { return itemId_; }
      set {
        itemId_ = value;
        memoizedSerializedSize = 0;
      }
    }
    private int itemId_;
    public App.Inventory.Bags.InventoryBag GetItem() {
      return item_;
    }
    public void SetItem(App.Inventory.Bags.InventoryBag value) {
      // No null check: a null bag still sets hasItem_, and the next size or write call then calls
      // CalculateSize on null.
      item_ = value;
      hasItem_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasItem_;
    private App.Inventory.Bags.InventoryBag item_;

    public TradeOffer() {
      Bootstrapper.Bootstrap3.Initialize();
    }
    /// <summary>
    /// Parses data into a new offer; empty input leaves both ids 0 and no bag.
    /// </summary>
    public TradeOffer(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetOfferId());
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        // Uses the property, which returns itemId_, the same value WriteTo emits for field 2.
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(itemId);
        if (hasItem_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          // A bag whose CalculateSize is 15 adds the size of tag 26, the size of the varint 15 and
          // 15.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetItem().CalculateSize());
          memoizedSerializedSize += GetItem().CalculateSize();
        }
      }
      return memoizedSerializedSize;
    }
    
    public byte[] ToBytes() {
      MemoryStream buffer = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(buffer);
      WriteTo(writer);
      return buffer.ToArray();
    }
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetOfferId());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, itemId);
      if (hasItem_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // This prefix bounds the bag's Deserialize on the reading side, so it has to equal the
        // bytes Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, GetItem().CalculateSize());
        GetItem().Serialize(writer);
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// Reads fields until limit bytes are used. A second field 3 replaces the bag rather than
    /// merging into it.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out offerId_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out itemId_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            {
            App.Inventory.Bags.InventoryBag element = new App.Inventory.Bags.InventoryBag();
            // The bag is confined to its size bytes on the shared reader before the outer budget
            // is reduced.
            element.Deserialize(reader, size);
            limit -= size;
            item_ = element;
            hasItem_ = true;
            break;
            }
            }
        }
      }
    }
    
  }
}
