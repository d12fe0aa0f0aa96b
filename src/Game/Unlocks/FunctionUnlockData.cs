/*
 * Stores one function-unlock record (an id, two strings, a level and an enum type) and converts it
 * to and from a tagged binary form built from VarintCodec calls. Every setter zeroes __cachedSize
 * so that ComputeSize recounts on its next call. Serialize writes the five fields as key/value
 * pairs in field order 1 to 5. Deserialize walks the same pairs back and picks the field from each
 * key's field number. The byte[] constructor chains to the default one, so EnsureInitialized runs
 * before any bytes are decoded.
 */
using System.IO;
using App.Net.Codec;
using GameDefinitions;
using Runtime2;

namespace Game.Unlocks {
  public class FunctionUnlockData : MessageBase {

    // message fields
    private int __id;
    private string __des;
    private string __icon;
    private int __unlock_level;
    private GameConstants2.FunctionUnlockType __unlock_type;

    // cached serialized size
    private int __cachedSize = 0;

    public int id {
      get { return __id; }
      set {
        __id = value;
        __cachedSize = 0;
      }
    }

    public string Description {
      get { return __des; }
      set {
        __des = value;
        __cachedSize = 0;
      }
    }

    public string GetIcon() {
      return __icon;
    }

    public void SetIcon(string value) {
      __icon = value;
      __cachedSize = 0;
    }

    public int GetUnlockLevel() {
      return __unlock_level;
    }

    public void SetUnlockLevel(int value) {
      __unlock_level = value;
      __cachedSize = 0;
    }

    public GameConstants2.FunctionUnlockType GetUnlockType() {
      return __unlock_type;
    }

    public void SetUnlockType(GameConstants2.FunctionUnlockType value) {
      __unlock_type = value;
      __cachedSize = 0;
    }

    /// <summary>
    /// EnsureInitialized is called before any field is touched, and the byte[] constructor reaches
    /// it through this().
    /// </summary>
    public FunctionUnlockData() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public FunctionUnlockData(byte[] bytes) : this() {
      Deserialize(bytes);
    }

    // get the serialized size
    public int ComputeSize() {
      // Zero means "not yet computed", and it is the value every setter stores; the sum below is
      // kept and returned until a setter zeroes it again.
      if (__cachedSize == 0) {
        // Each key is the field number times eight plus a type in the low three bits: 8 is field 1
        // with type 0, 18 is field 2 with type 2 for a string, 40 is field 5 with type 0.
        __cachedSize += VarintCodec.VarintSize32(8);
        __cachedSize += VarintCodec.VarintSize32(id);
        __cachedSize += VarintCodec.VarintSize32(18);
        __cachedSize += VarintCodec.StringSize(Description);
        __cachedSize += VarintCodec.VarintSize32(26);
        __cachedSize += VarintCodec.StringSize(GetIcon());
        __cachedSize += VarintCodec.VarintSize32(32);
        __cachedSize += VarintCodec.VarintSize32(GetUnlockLevel());
        __cachedSize += VarintCodec.VarintSize32(40);
        __cachedSize += VarintCodec.VarintSize32((int)GetUnlockType());
      }
      return __cachedSize;
    }

    // get the serialized bytes
    public byte[] Serialize() {
      // Fills a growable MemoryStream and returns a copy of exactly the bytes written to it.
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    // get the serialized bytes
    public void Serialize(BinaryWriter writer) {
      // Every field is written whether or not it holds a default, in the same order and with the
      // same keys that ComputeSize sums, so the two must change together.
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, id);
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, Description);
      VarintCodec.WriteVarint32(writer, 26);
      VarintCodec.WriteString(writer, GetIcon());
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, GetUnlockLevel());
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, (int)GetUnlockType());
    }

    // merge from serialized bytes
    public void Deserialize(byte[] bytes) {
      // The whole array's length becomes the byte budget for the loop below.
      BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
      Deserialize(reader, bytes.Length);
    }

    // merge from byte buffer
    public void Deserialize(BinaryReader reader, int remain) {
      // remain counts the bytes not yet decoded; each Read call returns how many bytes it
      // consumed, and the loop stops once remain reaches zero or below.
      while (remain > 0) {
        int readByte;
        remain -= VarintCodec.ReadVarint32(reader, out readByte);
        // Shifting off the low three bits leaves the field number, e.g. 18 >> 3 = 2 selects
        // Description; the type bits are not checked.
        byte tag = (byte)(readByte >> 3);
        switch (tag) {
        case 1: {
          // Values go straight into the backing fields rather than through the setters, and a
          // field whose key is absent keeps its current value.
          remain -= VarintCodec.ReadVarint32(reader, out __id);
          break;
        }
        case 2: {
          remain -= VarintCodec.ReadString(reader, out __des);
          break;
        }
        case 3: {
          remain -= VarintCodec.ReadString(reader, out __icon);
          break;
        }
        case 4: {
          remain -= VarintCodec.ReadVarint32(reader, out __unlock_level);
          break;
        }
        case 5: {
          int value;
          remain -= VarintCodec.ReadVarint32(reader, out value);
          // The decoded integer is cast to the enum as is, and C# allows a value that names no
          // member.
          __unlock_type = (GameConstants2.FunctionUnlockType)value;
          break;
        }
        }
      }
    }

  }
}
