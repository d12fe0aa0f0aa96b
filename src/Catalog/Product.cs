/*
 * Holds a product message and converts it to and from a tagged varint byte stream. Each setter and
 * list helper stores its change and resets cachedSize to zero, so the next ComputeSize call
 * recounts the encoded length. Serialize writes each nested PlayerRecord after a length prefix
 * taken from its ComputeSize, so that count must match what PlayerRecord.Serialize emits. Width,
 * Height and Depth are always written. The other scalars are written only after a setter or
 * Deserialize has marked them present, and both lists repeat one tagged entry per element.
 * Deserialize reads tags until its byte budget is used up and dispatches on the field number.
 */
#pragma warning disable 0219, 1591

#region Designer generated code

using scg = global::System.Collections.Generic;
using sio = global::System.IO;
using wf = global::Encoding.WireFormat;
using App.Protocol;
namespace Catalog {
  public class Product : MessageBase {
    /// <summary>
    /// Encoded byte length from the last ComputeSize call, where zero means it must be recounted;
    /// because three tagged fields are always counted, a computed size is not zero.
    /// </summary>
    private int cachedSize;
    /// <summary>
    /// Width, Height and Depth carry no presence flag and are encoded even when zero.
    /// </summary>
    public int Width {
      get { return width; }
      set { width = value;cachedSize = 0; }
    }
    private int width;
    public int Height {
      get { return height; }
      set { height = value;cachedSize = 0; }
    }
    private int height;
    public int Depth {
      get { return depth; }
      set { depth = value;cachedSize = 0; }
    }
    private int depth;
    public string Label {
      get { return label; }
      set { label = value;hasLabel = true;cachedSize = 0; }
    }
    /// <summary>
    /// Set by the Label setter or by reading field 4, and Label is encoded only when it is set; an
    /// empty label that was assigned is still written, while the default one is skipped.
    /// </summary>
    private bool hasLabel;
    private string label = "";
    public int Weight {
      get { return weight; }
      set { weight = value;hasWeight = true;cachedSize = 0; }
    }
    private bool hasWeight;
    private int weight;
    public int Length {
      get { return length; }
      set { length = value;hasLength = true;cachedSize = 0; }
    }
    private bool hasLength;
    private int length;
    public int Quantity {
      get { return quantity; }
      set { quantity = value;hasQuantity = true;cachedSize = 0; }
    }
    private bool hasQuantity;
    private int quantity;
    public int Discount {
      get { return discount; }
      set { discount = value;hasDiscount = true;cachedSize = 0; }
    }
    private bool hasDiscount;
    private int discount;
    public int Tax {
      get { return tax; }
      set { tax = value;hasTax = true;cachedSize = 0; }
    }
    private bool hasTax;
    private int tax;
    /// <summary>
    /// The getter returns a copy, so adding to it changes nothing here; use AddItem and the other
    /// helpers, which also reset cachedSize. The setter keeps the list passed in.
    /// </summary>
    public scg::List<PlayerRecord> Items {
      get { return new scg::List<PlayerRecord>(items); }
      set { items = value;cachedSize = 0; }
    }
    private scg::List<PlayerRecord> items = new scg::List<PlayerRecord>();
    public int ItemCount { get { return items.Count; } }
    public PlayerRecord GetItem(int a){return items[a];}
    public void SetItem(int a,PlayerRecord b){items[a] = b;cachedSize = 0;}
    public void RemoveItemAt(int a){items.RemoveAt(a);cachedSize = 0;}
    public void AddItem(PlayerRecord a){items.Add(a);cachedSize = 0;}
    public scg::List<int> Codes {
      get { return new scg::List<int>(codes); }
      set { codes = value;cachedSize = 0; }
    }
    private scg::List<int> codes = new scg::List<int>();
    public int CodeCount { get { return codes.Count; } }
    public int GetCode(int a){return codes[a];}
    public void SetCode(int a,int b){codes[a] = b;cachedSize = 0;}
    public void RemoveCodeAt(int a){codes.RemoveAt(a);cachedSize = 0;}
    public void AddCode(int a){codes.Add(a);cachedSize = 0;}
    public int Priority {
      get { return priority; }
      set { priority = value;hasPriority = true;cachedSize = 0; }
    }
    private bool hasPriority;
    /// <summary>
    /// Stays -1 and is not written until the setter or field 11 marks it present.
    /// </summary>
    private int priority = -1;
    public int Grade {
      get { return grade; }
      set { grade = value;hasGrade = true;cachedSize = 0; }
    }
    private bool hasGrade;
    private int grade = -1;
    public Product() { Bootstrapper.Bootstrap3.Initialize(); }
    public Product(byte[] bytes) { Bootstrapper.Bootstrap3.Initialize();Deserialize(bytes); }
    /// <summary>
    /// Sums tag and value sizes under the same conditions Serialize uses; the order does not change
    /// the total, so Weight counted here after Label matches Serialize writing it last. Example:
    /// Width 1, Height 2, Depth 300 and nothing else gives 1+1+1+1+1+2 = 7 bytes, since 300 needs
    /// two varint bytes.
    /// </summary>
    public int ComputeSize() { if (cachedSize != 0) return cachedSize;cachedSize = 0;
      cachedSize += wf.ComputeVarint32Size(8);
      cachedSize += wf.ComputeVarint32Size(Width);
      cachedSize += wf.ComputeVarint32Size(16);
      cachedSize += wf.ComputeVarint32Size(Height);
      cachedSize += wf.ComputeVarint32Size(24);
      cachedSize += wf.ComputeVarint32Size(Depth);
      if(hasLabel) {
        // 34 is field 4 shifted left three bits plus wire type 2 for a length-prefixed value
        // (4*8+2); the varint tags here are field*8, such as 104 for field 13.
        cachedSize += wf.ComputeVarint32Size(34);
        cachedSize += wf.ComputeStringSize(Label);
      }
      if(hasWeight) {
        cachedSize += wf.ComputeVarint32Size(104);
        cachedSize += wf.ComputeVarint32Size(Weight);
      }
      if(hasLength) {
        cachedSize += wf.ComputeVarint32Size(40);
        cachedSize += wf.ComputeVarint32Size(Length);
      }
      if(hasQuantity) {
        cachedSize += wf.ComputeVarint32Size(48);
        cachedSize += wf.ComputeVarint32Size(Quantity);
      }
      if(hasDiscount) {
        cachedSize += wf.ComputeVarint32Size(56);
        cachedSize += wf.ComputeVarint32Size(Discount);
      }
      if(hasTax) {
        cachedSize += wf.ComputeVarint32Size(64);
        cachedSize += wf.ComputeVarint32Size(Tax);
      }
      // Each element costs its tag, a varint holding its own size, and that many bytes.
      foreach(PlayerRecord item in items) {
        cachedSize += wf.ComputeVarint32Size(74);
        cachedSize += wf.ComputeVarint32Size(item.ComputeSize());
        cachedSize += item.ComputeSize();
      }
      // One tag per code rather than a packed block, so an empty list adds nothing.
      foreach(int code in codes) {
        cachedSize += wf.ComputeVarint32Size(80);
        cachedSize += wf.ComputeVarint32Size(code);
      }
      if(hasPriority) {
        cachedSize += wf.ComputeVarint32Size(88);
        cachedSize += wf.ComputeVarint32Size(Priority);
      }
      if(hasGrade) {
        cachedSize += wf.ComputeVarint32Size(96);
        cachedSize += wf.ComputeVarint32Size(Grade);
      }
      return cachedSize;
    }
    /// <summary>
    /// Encodes into a new in-memory stream and returns its bytes.
    /// </summary>
    public byte[] Serialize() { sio::MemoryStream stream = new sio::MemoryStream();Serialize(new sio::BinaryWriter(stream));return stream.ToArray(); }
    /// <summary>
    /// Writes fields in ascending field order except Weight (field 13), which goes after Grade;
    /// Deserialize dispatches on field number, so the order does not affect reading.
    /// </summary>
    public void Serialize(sio::BinaryWriter output) {
      wf.WriteVarint32(output, 8);
      wf.WriteVarint32(output, Width);
      wf.WriteVarint32(output, 16);
      wf.WriteVarint32(output, Height);
      wf.WriteVarint32(output, 24);
      wf.WriteVarint32(output, Depth);
      if(hasLabel) {
        wf.WriteVarint32(output, 34);
        wf.WriteString(output, Label);
      }
      if(hasLength) {
        wf.WriteVarint32(output, 40);
        wf.WriteVarint32(output, Length);
      }
      if(hasQuantity) {
        wf.WriteVarint32(output, 48);
        wf.WriteVarint32(output, Quantity);
      }
      if(hasDiscount) {
        wf.WriteVarint32(output, 56);
        wf.WriteVarint32(output, Discount);
      }
      if(hasTax) {
        wf.WriteVarint32(output, 64);
        wf.WriteVarint32(output, Tax);
      }
      foreach(PlayerRecord item in items) {
        wf.WriteVarint32(output, 74);
        // The length prefix comes from ComputeSize, so the item must not change between this call
        // and the Serialize call that follows.
        wf.WriteVarint32(output, item.ComputeSize());
        item.Serialize(output);
      }
      foreach(int code in codes) {
        wf.WriteVarint32(output, 80);
        wf.WriteVarint32(output, code);
      }
      if(hasPriority) {
        wf.WriteVarint32(output, 88);
        wf.WriteVarint32(output, Priority);
      }
      if(hasGrade) {
        wf.WriteVarint32(output, 96);
        wf.WriteVarint32(output, Grade);
      }
      if(hasWeight) {
        wf.WriteVarint32(output, 104);
        wf.WriteVarint32(output, Weight);
      }
    }
    /// <summary>
    /// Treats the whole array as one message, so the byte budget is its length.
    /// </summary>
    public void Deserialize(byte[] bytes) { sio::BinaryReader input = new sio::BinaryReader(new sio::MemoryStream(bytes));
      Deserialize(input, bytes.Length);}
    /// <summary>
    /// length is the number of bytes belonging to this message; every read subtracts what it
    /// consumed, and the loop ends once it reaches zero or below. Items and codes are appended, so
    /// calling this on a filled instance adds to what it already holds.
    /// </summary>
    public void Deserialize(sio::BinaryReader input, int length) { int tag;
      while (length > 0) {
      length -= wf.ReadVarint32(input, out tag);
      // The field number is the tag shifted right three bits, which drops the wire type; for
      // example, tag 74 gives 9, a PlayerRecord.
      switch((byte)(tag >> 3)){case 1:{
        length -= wf.ReadVarint32(input, out width);
        break;}
      case 2:{
        length -= wf.ReadVarint32(input, out height);
        break;}
      case 3:{
        length -= wf.ReadVarint32(input, out depth);
        break;}
      case 4:{
        hasLabel = true;
        length -= wf.ReadString(input, out label);
        break;}
      case 5:{
        hasLength = true;
        // this.length is the Length field, while the bare name is the parameter that counts
        // remaining bytes.
        length -= wf.ReadVarint32(input, out this.length);
        break;}
      case 6:{
        hasQuantity = true;
        length -= wf.ReadVarint32(input, out quantity);
        break;}
      case 7:{
        hasDiscount = true;
        length -= wf.ReadVarint32(input, out discount);
        break;}
      case 8:{
        hasTax = true;
        length -= wf.ReadVarint32(input, out tax);
        break;}
      case 9:{
        int size;
        length -= wf.ReadVarint32(input, out size);
        PlayerRecord item = new PlayerRecord();
        // The child reads exactly size bytes from the shared reader, so this method subtracts size
        // itself rather than using a count returned by the child.
        item.Deserialize(input, size);
        length -= size;
        items.Add(item);
        break;}
      case 10:{
        int code;
        length -= wf.ReadVarint32(input, out code);
        codes.Add(code);
        break;}
      case 11:{
        hasPriority = true;
        length -= wf.ReadVarint32(input, out priority);
        break;}
      case 12:{
        hasGrade = true;
        length -= wf.ReadVarint32(input, out grade);
        break;}
      case 13:{
        hasWeight = true;
        length -= wf.ReadVarint32(input, out weight);
        break;}}
      }
    }
  }
}

#endregion Designer generated code
