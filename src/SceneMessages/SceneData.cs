/*
 * Holds a scene record of twenty-two fields (sceneId, twenty ints and one string at field 5) and
 * turns it into protobuf-style tag/value pairs and back. Setters zero cachedSize so CalculateSize
 * recounts after a change, and CalculateSize and WriteTo walk fields 1 to 22 in one order with
 * matching tags. MergeFrom consumes a byte budget pair by pair; unlike the other message classes
 * here it switches on the whole shifted tag and has a default branch that steps over unknown field
 * numbers by wire type. GetSceneEntryId and GetReviveCost are fixed aliases for fields 2 and 21.
 */
using System.IO;
using App.Net.Codec;

namespace SceneMessages {
  public class SceneData : Runtime2.MessageBase {
    /// <summary>
    /// Encoded length cache; 0 means it must be recomputed, and every setter, string or int, puts
    /// it back to 0.
    /// </summary>
    private int cachedSize;
    /// <summary>
    /// Field 1, exposed as the sceneId property while the other fields use Get/Set methods.
    /// </summary>
    private int sceneIdValue;
    private int attribute2;
    private int attribute3;
    private int attribute4;
    /// <summary>
    /// The only non-int field: field 5 is a string, written under tag 42 and read with ReadString.
    /// </summary>
    private string attribute5;
    /// <summary>
    /// attribute6 to attribute22 are varint fields 6 to 22; each suffix is its field number, so
    /// attribute17's tag is 17 &lt;&lt; 3 = 136.
    /// </summary>
    private int attribute6;
    private int attribute7;
    private int attribute8;
    private int attribute9;
    private int attribute10;
    private int attribute11;
    private int attribute12;
    private int attribute13;
    private int attribute14;
    private int attribute15;
    private int attribute16;
    private int attribute17;
    private int attribute18;
    private int attribute19;
    private int attribute20;
    private int attribute21;
    private int attribute22;

    public int sceneId {
      get { return sceneIdValue; }
      set {
        sceneIdValue = value;
        cachedSize = 0;
      }
    }
    public int GetAttribute2() {
      return attribute2;
    }
    public void SetAttribute2(int value) {
      attribute2 = value;
      cachedSize = 0;
    }
    // The scene entry (TownInstanceTable id) that a special scene (80001-80003) is played in:
    // SceneManager loads that entry's scene name. Which field holds it nothing names; field 2,
    // the first int after the key and read nowhere else, is chosen.
    public int GetSceneEntryId() {
      // Returns the same field as GetAttribute2, so SetAttribute2 changes what this reports.
      return attribute2;
    }
    public int GetAttribute3() {
      return attribute3;
    }
    public void SetAttribute3(int value) {
      attribute3 = value;
      cachedSize = 0;
    }
    public int GetAttribute4() {
      return attribute4;
    }
    public void SetAttribute4(int value) {
      attribute4 = value;
      cachedSize = 0;
    }
    public string GetAttribute5() {
      return attribute5;
    }
    /// <summary>
    /// Clears the cache like the int setters, since the string's length changes the encoded size.
    /// </summary>
    public void SetAttribute5(string value) {
      attribute5 = value;
      cachedSize = 0;
    }
    public int GetAttribute6() {
      return attribute6;
    }
    public void SetAttribute6(int value) {
      attribute6 = value;
      cachedSize = 0;
    }
    public int GetAttribute7() {
      return attribute7;
    }
    public void SetAttribute7(int value) {
      attribute7 = value;
      cachedSize = 0;
    }
    public int GetAttribute8() {
      return attribute8;
    }
    public void SetAttribute8(int value) {
      attribute8 = value;
      cachedSize = 0;
    }
    public int GetAttribute9() {
      return attribute9;
    }
    public void SetAttribute9(int value) {
      attribute9 = value;
      cachedSize = 0;
    }
    public int GetAttribute10() {
      return attribute10;
    }
    public void SetAttribute10(int value) {
      attribute10 = value;
      cachedSize = 0;
    }
    public int GetAttribute11() {
      return attribute11;
    }
    public void SetAttribute11(int value) {
      attribute11 = value;
      cachedSize = 0;
    }
    public int GetAttribute12() {
      return attribute12;
    }
    public void SetAttribute12(int value) {
      attribute12 = value;
      cachedSize = 0;
    }
    public int GetAttribute13() {
      return attribute13;
    }
    public void SetAttribute13(int value) {
      attribute13 = value;
      cachedSize = 0;
    }
    public int GetAttribute14() {
      return attribute14;
    }
    public void SetAttribute14(int value) {
      attribute14 = value;
      cachedSize = 0;
    }
    public int GetAttribute15() {
      return attribute15;
    }
    public void SetAttribute15(int value) {
      attribute15 = value;
      cachedSize = 0;
    }
    public int GetAttribute16() {
      return attribute16;
    }
    public void SetAttribute16(int value) {
      attribute16 = value;
      cachedSize = 0;
    }
    public int GetAttribute17() {
      return attribute17;
    }
    public void SetAttribute17(int value) {
      attribute17 = value;
      cachedSize = 0;
    }
    public int GetAttribute18() {
      return attribute18;
    }
    public void SetAttribute18(int value) {
      attribute18 = value;
      cachedSize = 0;
    }
    public int GetAttribute19() {
      return attribute19;
    }
    public void SetAttribute19(int value) {
      attribute19 = value;
      cachedSize = 0;
    }
    public int GetAttribute20() {
      return attribute20;
    }
    public void SetAttribute20(int value) {
      attribute20 = value;
      cachedSize = 0;
    }
    public int GetAttribute21() {
      return attribute21;
    }
    public void SetAttribute21(int value) {
      attribute21 = value;
      cachedSize = 0;
    }
    public int GetAttribute22() {
      return attribute22;
    }
    public void SetAttribute22(int value) {
      attribute22 = value;
      cachedSize = 0;
    }
    // The world boss's revive cost, which the revive button offers. Attribute 20 is the revive
    // delay; nothing names the cost's column, so the one after the delay is chosen.
    public int GetReviveCost() {
      // Reads through GetAttribute21, so it reports whatever SetAttribute21 last stored or
      // MergeFrom last read for field 21.
      return GetAttribute21();
    }

    /// <summary>
    /// Runs Bootstrapper.Bootstrap3.EnsureInitialized and leaves all fields at 0 or null.
    /// </summary>
    public SceneData() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public SceneData(byte[] data) {
      // EnsureInitialized comes before MergeFrom so it has run before decoding starts.
      Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Sums tag size plus value size for all twenty-two fields, recomputing only when cachedSize is
    /// 0; each tag here must equal the one WriteTo uses for the same field.
    /// </summary>
    public int CalculateSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(sceneId);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetAttribute2());
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetAttribute3());
        cachedSize += VarintCodec.VarintSize32(32);
        cachedSize += VarintCodec.VarintSize32(GetAttribute4());
        // 42 = 5 << 3 | 2, the length-delimited wire type, so field 5 is sized with StringSize
        // rather than VarintSize32.
        cachedSize += VarintCodec.VarintSize32(42);
        cachedSize += VarintCodec.StringSize(GetAttribute5());
        cachedSize += VarintCodec.VarintSize32(48);
        cachedSize += VarintCodec.VarintSize32(GetAttribute6());
        cachedSize += VarintCodec.VarintSize32(56);
        cachedSize += VarintCodec.VarintSize32(GetAttribute7());
        cachedSize += VarintCodec.VarintSize32(64);
        cachedSize += VarintCodec.VarintSize32(GetAttribute8());
        cachedSize += VarintCodec.VarintSize32(72);
        cachedSize += VarintCodec.VarintSize32(GetAttribute9());
        cachedSize += VarintCodec.VarintSize32(80);
        cachedSize += VarintCodec.VarintSize32(GetAttribute10());
        cachedSize += VarintCodec.VarintSize32(88);
        cachedSize += VarintCodec.VarintSize32(GetAttribute11());
        cachedSize += VarintCodec.VarintSize32(96);
        cachedSize += VarintCodec.VarintSize32(GetAttribute12());
        cachedSize += VarintCodec.VarintSize32(104);
        cachedSize += VarintCodec.VarintSize32(GetAttribute13());
        cachedSize += VarintCodec.VarintSize32(112);
        cachedSize += VarintCodec.VarintSize32(GetAttribute14());
        cachedSize += VarintCodec.VarintSize32(120);
        cachedSize += VarintCodec.VarintSize32(GetAttribute15());
        cachedSize += VarintCodec.VarintSize32(128);
        cachedSize += VarintCodec.VarintSize32(GetAttribute16());
        cachedSize += VarintCodec.VarintSize32(136);
        cachedSize += VarintCodec.VarintSize32(GetAttribute17());
        cachedSize += VarintCodec.VarintSize32(144);
        cachedSize += VarintCodec.VarintSize32(GetAttribute18());
        cachedSize += VarintCodec.VarintSize32(152);
        cachedSize += VarintCodec.VarintSize32(GetAttribute19());
        // Tag 160 = 20 << 3 | 0 for field 20.
        cachedSize += VarintCodec.VarintSize32(160);
        cachedSize += VarintCodec.VarintSize32(GetAttribute20());
        cachedSize += VarintCodec.VarintSize32(168);
        cachedSize += VarintCodec.VarintSize32(GetAttribute21());
        // Field 22's tag, 176, closes the sequence; a new field would need its tag added here, in
        // WriteTo and in MergeFrom alike.
        cachedSize += VarintCodec.VarintSize32(176);
        cachedSize += VarintCodec.VarintSize32(GetAttribute22());
      }
      return cachedSize;
    }

    /// <summary>
    /// Writes into a new MemoryStream via WriteTo and returns a fresh array copied from it.
    /// </summary>
    public byte[] ToByteArray() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Emits fields 1 to 22 in ascending order, each as tag then value, including zero ints.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      // Tag 8 = 1 << 3 | 0 opens every encoding, followed by sceneId.
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, sceneId);
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, GetAttribute2());
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, GetAttribute3());
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, GetAttribute4());
      // Field 5 is the one string; WriteString pairs with ReadString in MergeFrom.
      VarintCodec.WriteVarint32(writer, 42);
      VarintCodec.WriteString(writer, GetAttribute5());
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, GetAttribute6());
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetAttribute7());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, GetAttribute8());
      VarintCodec.WriteVarint32(writer, 72);
      VarintCodec.WriteVarint32(writer, GetAttribute9());
      VarintCodec.WriteVarint32(writer, 80);
      VarintCodec.WriteVarint32(writer, GetAttribute10());
      VarintCodec.WriteVarint32(writer, 88);
      VarintCodec.WriteVarint32(writer, GetAttribute11());
      VarintCodec.WriteVarint32(writer, 96);
      VarintCodec.WriteVarint32(writer, GetAttribute12());
      VarintCodec.WriteVarint32(writer, 104);
      VarintCodec.WriteVarint32(writer, GetAttribute13());
      VarintCodec.WriteVarint32(writer, 112);
      VarintCodec.WriteVarint32(writer, GetAttribute14());
      VarintCodec.WriteVarint32(writer, 120);
      VarintCodec.WriteVarint32(writer, GetAttribute15());
      VarintCodec.WriteVarint32(writer, 128);
      VarintCodec.WriteVarint32(writer, GetAttribute16());
      VarintCodec.WriteVarint32(writer, 136);
      VarintCodec.WriteVarint32(writer, GetAttribute17());
      VarintCodec.WriteVarint32(writer, 144);
      VarintCodec.WriteVarint32(writer, GetAttribute18());
      VarintCodec.WriteVarint32(writer, 152);
      VarintCodec.WriteVarint32(writer, GetAttribute19());
      VarintCodec.WriteVarint32(writer, 160);
      VarintCodec.WriteVarint32(writer, GetAttribute20());
      VarintCodec.WriteVarint32(writer, 168);
      VarintCodec.WriteVarint32(writer, GetAttribute21());
      VarintCodec.WriteVarint32(writer, 176);
      VarintCodec.WriteVarint32(writer, GetAttribute22());
    }

    /// <summary>
    /// Uses the array's whole length as the budget for one message.
    /// </summary>
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }

    /// <summary>
    /// Reads pairs until length is 0 or below, subtracting the byte count each read returns; known
    /// fields overwrite their backing field and absent ones keep their values.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(reader, out tag);
        // Shifting out the wire-type bits leaves the field number, for example 176 >> 3 = 22.
        switch (tag >> 3) {
        case 1:
          length -= VarintCodec.ReadVarint32(reader, out sceneIdValue);
          break;
        case 2:
          // Field 2 is the value GetSceneEntryId returns.
          length -= VarintCodec.ReadVarint32(reader, out attribute2);
          break;
        case 3:
          length -= VarintCodec.ReadVarint32(reader, out attribute3);
          break;
        case 4:
          length -= VarintCodec.ReadVarint32(reader, out attribute4);
          break;
        case 5:
          // Field 5 is read as a string, consistent with tag 42 in WriteTo.
          length -= VarintCodec.ReadString(reader, out attribute5);
          break;
        case 6:
          length -= VarintCodec.ReadVarint32(reader, out attribute6);
          break;
        case 7:
          length -= VarintCodec.ReadVarint32(reader, out attribute7);
          break;
        case 8:
          length -= VarintCodec.ReadVarint32(reader, out attribute8);
          break;
        case 9:
          length -= VarintCodec.ReadVarint32(reader, out attribute9);
          break;
        case 10:
          length -= VarintCodec.ReadVarint32(reader, out attribute10);
          break;
        case 11:
          length -= VarintCodec.ReadVarint32(reader, out attribute11);
          break;
        case 12:
          length -= VarintCodec.ReadVarint32(reader, out attribute12);
          break;
        case 13:
          length -= VarintCodec.ReadVarint32(reader, out attribute13);
          break;
        case 14:
          length -= VarintCodec.ReadVarint32(reader, out attribute14);
          break;
        case 15:
          length -= VarintCodec.ReadVarint32(reader, out attribute15);
          break;
        case 16:
          length -= VarintCodec.ReadVarint32(reader, out attribute16);
          break;
        case 17:
          length -= VarintCodec.ReadVarint32(reader, out attribute17);
          break;
        case 18:
          length -= VarintCodec.ReadVarint32(reader, out attribute18);
          break;
        case 19:
          length -= VarintCodec.ReadVarint32(reader, out attribute19);
          break;
        case 20:
          length -= VarintCodec.ReadVarint32(reader, out attribute20);
          break;
        case 21:
          // Field 21 is the value GetReviveCost returns.
          length -= VarintCodec.ReadVarint32(reader, out attribute21);
          break;
        case 22:
          length -= VarintCodec.ReadVarint32(reader, out attribute22);
          break;
        // Any other field number is skipped by its wire type so the bytes that follow stay aligned
        // with the next tag.
        default:
          int skipped;
          // tag & 7 is the wire type; for tag 186 (field 23), 186 & 7 = 2 selects the
          // length-delimited branch.
          switch (tag & 7) {
          case 0:
            // Wire type 0: a varint is read and dropped, its byte count taken off the budget.
            length -= VarintCodec.ReadVarint32(reader, out skipped);
            break;
          case 1:
            // Wire type 1: a fixed 8-byte value, so 8 bytes are read and 8 taken off the budget.
            reader.ReadBytes(8);
            length -= 8;
            break;
          case 2:
            // Wire type 2: a varint length comes first, then that many bytes; for a length of 5
            // the budget drops by the length varint's size plus 5.
            length -= VarintCodec.ReadVarint32(reader, out skipped);
            reader.ReadBytes(skipped);
            length -= skipped;
            break;
          case 5:
            // Wire type 5: a fixed 4-byte value.
            reader.ReadBytes(4);
            length -= 4;
            break;
          }
          // Wire types 3, 4, 6 and 7 match no case, so for them only the tag's bytes come off the
          // budget.
          break;
        }
      }
    }
  }
}
