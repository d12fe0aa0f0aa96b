/*
 * Carries an int kind and three optional strings: title, description and notice. Kind is always
 * encoded as field 1. Each string is encoded as field 2, 3 or 4 only when its presence flag is
 * set, either by its setter or by MergeFrom finding that field. Both constructors start all three
 * strings as empty, so a string that was never set or received reads as "" rather than null.
 * Setters zero cachedSize so that ComputeSize reflects the new values.
 */
using System.IO;

namespace App.Messages.Notice
{
  public class ArmyNotice : App.Protocol.MessageBase {
    private int cachedSize;

    private int kind_;
    public int GetKind() {
      return kind_;
    }
    public void SetKind(int value) {
      kind_ = value;
      cachedSize = 0;
    }

    /// <summary>
    /// Presence flag for the title. A title explicitly set to "" is still written, while an unset
    /// title is left out, even though both read back as "".
    /// </summary>
    private bool hasTitle;
    private string title_;
    public string GetTitle() {
      return title_;
    }
    public void SetTitle(string value) {
      title_ = value;
      hasTitle = true;
      cachedSize = 0;
    }

    private bool hasDescription;
    private string description_;
    public string description {
      get { return description_; }
      set { description_ = value; hasDescription = true; cachedSize = 0; }
    }

    private bool hasNotice;
    private string notice_;
    public string notice {
      get { return notice_; }
      set { notice_ = value; hasNotice = true; cachedSize = 0; }
    }

    public ArmyNotice() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      // Empty defaults are assigned before any parsing, so string fields absent from the data keep
      // the value "".
      title_ = "";
      description_ = "";
      notice_ = "";
    }

    public ArmyNotice(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      title_ = "";
      description_ = "";
      notice_ = "";
      MergeFrom(data);
    }

    /// <summary>
    /// With only kind set, the size is just one tag plus the kind varint. Each string whose flag is
    /// set adds its tag size plus ComputeStringSize of the string.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetKind());
      if (hasTitle) {
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(18);
        cachedSize_ += global::Encoding.WireFormat.ComputeStringSize(GetTitle());
      }
      if (hasDescription) {
        // Tag 26 decodes as field 3 because 26 >> 3 is 3.
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(26);
        cachedSize_ += global::Encoding.WireFormat.ComputeStringSize(description);
      }
      if (hasNotice) {
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(34);
        cachedSize_ += global::Encoding.WireFormat.ComputeStringSize(notice);
      }
      cachedSize = cachedSize_;
      return cachedSize_;
    }
 
    public byte[] ToByteArray()
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }


    /// <summary>
    /// Writes fields in ascending order from 1 to 4, the same order in which ComputeSize adds them.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetKind());
      if (hasTitle) {
        global::Encoding.WireFormat.WriteVarint32(writer, 18);
        global::Encoding.WireFormat.WriteString(writer, GetTitle());
      }
      if (hasDescription) {
        global::Encoding.WireFormat.WriteVarint32(writer, 26);
        global::Encoding.WireFormat.WriteString(writer, description);
      }
      if (hasNotice) {
        global::Encoding.WireFormat.WriteVarint32(writer, 34);
        global::Encoding.WireFormat.WriteString(writer, notice);
      }
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        // The field number comes from the upper bits of the tag. For example, 34 >> 3 is 4, which
        // reads notice and sets hasNotice.
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out kind_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadString(reader, out title_);
            hasTitle = true;
            break;
          }
          case 3: {
            // Parsing sets the flag, so a message that is read and then written again keeps field
            // 3 even when its string is empty.
            remaining -= global::Encoding.WireFormat.ReadString(reader, out description_);
            hasDescription = true;
            break;
          }
          case 4: {
            remaining -= global::Encoding.WireFormat.ReadString(reader, out notice_);
            hasNotice = true;
            break;
          }
        }
      }
    }
  }
}
