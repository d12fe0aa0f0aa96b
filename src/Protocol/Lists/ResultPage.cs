/*
 * Carries a page number, a page size and a list of Range2 items, with conversion to and from a
 * tagged varint byte stream. The two ints are written unconditionally as fields 1 and 2. Each item
 * follows as field 3 with a byte-length prefix taken from the item's ComputeSize.
 * GetSerializedSize mirrors WriteTo and caches its sum until a setter or list method resets it.
 * MergeFrom overwrites the ints and appends parsed items, so parsing into a non-empty instance
 * adds to what is already there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Protocol.Lists {
  public class ResultPage : App.Protocol.MessageBase {
    /// <summary>
    /// Size cache shared by GetSerializedSize and every mutator; 0 forces a recompute. Changing a
    /// Range2 obtained through GetItemAt does not reset it.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetPageNumber() {
      return pageNumber_;
    }
    public void SetPageNumber(int value) {
      pageNumber_ = value;
      memoizedSerializedSize = 0;
    }
    private int pageNumber_;
    public int GetPageSize() {
      return pageSize_;
    }
    public void SetPageSize(int value) {
      pageSize_ = value;
      memoizedSerializedSize = 0;
    }
    private int pageSize_;
    public List<App.Wire.Range.Range2> GetItems() {
      // Copy of the list, so callers can reorder or filter it freely; the Range2 instances are the
      // same objects this message holds.
      return new List<App.Wire.Range.Range2>(items_);
    }
    public void SetItems(List<App.Wire.Range.Range2> value) {
      // The passed list becomes the backing store directly, and GetItemCount, AddItem and WriteTo
      // all operate on it afterwards.
      items_ = value;
      memoizedSerializedSize = 0;
    }
    public int GetItemCount() {
      return items_.Count;
    }
    public App.Wire.Range.Range2 GetItemAt(int index) {
      return items_[index];
    }
    public void SetItemAt(int index, App.Wire.Range.Range2 value) {
      items_[index] = value;
      memoizedSerializedSize = 0;
    }
    public void RemoveItemAt(int index) {
      items_.RemoveAt(index);
      memoizedSerializedSize = 0;
    }
    public void AddItem(App.Wire.Range.Range2 value) {
      items_.Add(value);
      memoizedSerializedSize = 0;
    }
    private List<App.Wire.Range.Range2> items_;

    public ResultPage() {
      Bootstrapper.Bootstrap3.Initialize();
      items_ = new System.Collections.Generic.List<App.Wire.Range.Range2>();
    }
    /// <summary>
    /// Creates the empty item list first so that MergeFrom has somewhere to append parsed items.
    /// </summary>
    public ResultPage(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      items_ = new System.Collections.Generic.List<App.Wire.Range.Range2>();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        // Each term here pairs with one write in WriteTo. The tags 8 and 16 decode in MergeFrom as
        // fields 1 and 2, since 8 >> 3 is 1 and 16 >> 3 is 2.
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetPageNumber());
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetPageSize());
        foreach (App.Wire.Range.Range2 element in items_) {
          // For an item of 5 bytes this adds the size of tag 26, then the size of the varint 5,
          // then 5 more.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(element.ComputeSize());
          memoizedSerializedSize += element.ComputeSize();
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
    /// <summary>
    /// Writes page number and page size even when zero, then items in list order.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetPageNumber());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, GetPageSize());
      foreach (App.Wire.Range.Range2 element in items_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // A parent reader uses this length to bound the item's MergeFrom, so it has to match what
        // element.WriteTo produces.
        Encoding.WireFormat.WriteVarint32(writer, element.ComputeSize());
        element.WriteTo(writer);
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// Reads until the limit byte budget reaches 0 or below, subtracting each varint's consumed
    /// length and each item's declared size.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        // The field number is the tag with its low three bits shifted away; casting to byte keeps
        // only the low 8 bits of it.
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out pageNumber_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out pageSize_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            
            App.Wire.Range.Range2 element = new App.Wire.Range.Range2();
            // Passing size keeps the nested item from reading past its own bytes on the shared
            // reader.
            element.MergeFrom(reader, size);
            limit -= size;
            items_.Add(element);
            break;
            }
        }
      }
    }
    
  }
}
