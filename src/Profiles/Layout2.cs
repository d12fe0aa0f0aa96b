/*
 * Holds a layout record of fourteen values, namely width, height, type, three margins, four
 * strings (label, hint, caption, footer) and four further integers, and converts it to and from a
 * tagged binary form through WireFormat. The setters clear cachedSize so GetSerializedSize
 * recomputes lazily. Serialize emits every field unconditionally, in field-number order 1 to 14,
 * and MergeFrom walks tag/value pairs and stores each value by its field number. The tag constants
 * in GetSerializedSize and Serialize and the case numbers in MergeFrom form one table, so any
 * added, removed or renumbered field must change in all three places at once.
 */
using System.IO;
using Encoding;

namespace Profiles
{
  public class Layout2:App.Protocol.MessageBase
  {

    /// <summary>
    /// Last size computed by GetSerializedSize; 0 marks it as stale, and each setter writes 0 here
    /// after storing its value.
    /// </summary>
    private int cachedSize;
    private int width;
    private int height;
    /// <summary>
    /// Backing store for the type property; MergeFrom assigns it directly, so the property setter
    /// does not run during parsing.
    /// </summary>
    private int typeValue;
    private int marginLeft;
    private int marginTop;
    private int marginRight;
    private string label;
    private string hint;
    private string caption;
    private string footer;
    private int weight;
    private int priority;
    private int cost;
    private int duration;

    #region 
    public int GetWidth()
    {
      return width;
    }

    public void SetWidth(int value)
    {
      width=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetHeight()
    {
      return height;
    }

    public void SetHeight(int value)
    {
      height=value;
      cachedSize=0;
    }
    #endregion

    #region 
    /// <summary>
    /// Exposed as a property rather than a Get/Set pair, but it behaves the same way: reading
    /// returns the stored value and writing also clears the cached size.
    /// </summary>
    public int type
    {
      get{return typeValue;}
      set{typeValue=value;cachedSize=0;}
    }
    #endregion

    #region 
    public int GetMarginLeft()
    {
      return marginLeft;
    }

    public void SetMarginLeft(int value)
    {
      marginLeft=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetMarginTop()
    {
      return marginTop;
    }

    public void SetMarginTop(int value)
    {
      marginTop=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetMarginRight()
    {
      return marginRight;
    }

    public void SetMarginRight(int value)
    {
      marginRight=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetLabel()
    {
      return label;
    }

    public void SetLabel(string value)
    {
      label=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetHint()
    {
      return hint;
    }

    public void SetHint(string value)
    {
      hint=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetCaption()
    {
      return caption;
    }

    public void SetCaption(string value)
    {
      caption=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetFooter()
    {
      return footer;
    }

    public void SetFooter(string value)
    {
      footer=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetWeight()
    {
      return weight;
    }

    public void SetWeight(int value)
    {
      weight=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetPriority()
    {
      return priority;
    }

    public void SetPriority(int value)
    {
      priority=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetCost()
    {
      return cost;
    }

    public void SetCost(int value)
    {
      cost=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetDuration()
    {
      return duration;
    }

    public void SetDuration(int value)
    {
      duration=value;
      cachedSize=0;
    }
    #endregion


    /// <summary>
    /// Calls the bootstrap initializer; every field starts at 0 or null until set or merged.
    /// </summary>
    public Layout2()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public Layout2(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      // Initialization must precede parsing, so MergeFrom runs only after it returns.
      MergeFrom(data);
    }

    /// <summary>
    /// Computes the sum of tag size plus value size for all fourteen fields, in the same order and
    /// with the same tags Serialize writes, so the result equals the byte length of Serialize's
    /// output.
    /// </summary>
    public int GetSerializedSize()
    {
      if(cachedSize==0)
        {
          // Integer tags are field number times 8: 8, 16, 24 up to 48 for fields 1 to 6, then 88
          // to 112 for fields 11 to 14; tag>>3 in MergeFrom turns each back into its field number.
          cachedSize+=WireFormat.ComputeVarint32Size(8);
          cachedSize+=WireFormat.ComputeVarint32Size(GetWidth());
          cachedSize+=WireFormat.ComputeVarint32Size(16);
          cachedSize+=WireFormat.ComputeVarint32Size(GetHeight());
          cachedSize+=WireFormat.ComputeVarint32Size(24);
          cachedSize+=WireFormat.ComputeVarint32Size(type);
          cachedSize+=WireFormat.ComputeVarint32Size(32);
          cachedSize+=WireFormat.ComputeVarint32Size(GetMarginLeft());
          cachedSize+=WireFormat.ComputeVarint32Size(40);
          cachedSize+=WireFormat.ComputeVarint32Size(GetMarginTop());
          cachedSize+=WireFormat.ComputeVarint32Size(48);
          cachedSize+=WireFormat.ComputeVarint32Size(GetMarginRight());
          // String tags carry 2 in the low three bits: 58 is 7 times 8 plus 2, so 58>>3 gives 7
          // (label), and 66, 74 and 82 give 8, 9 and 10.
          cachedSize+=WireFormat.ComputeVarint32Size(58);
          cachedSize+=WireFormat.ComputeStringSize(GetLabel());
          cachedSize+=WireFormat.ComputeVarint32Size(66);
          cachedSize+=WireFormat.ComputeStringSize(GetHint());
          cachedSize+=WireFormat.ComputeVarint32Size(74);
          cachedSize+=WireFormat.ComputeStringSize(GetCaption());
          cachedSize+=WireFormat.ComputeVarint32Size(82);
          cachedSize+=WireFormat.ComputeStringSize(GetFooter());
          cachedSize+=WireFormat.ComputeVarint32Size(88);
          cachedSize+=WireFormat.ComputeVarint32Size(GetWeight());
          cachedSize+=WireFormat.ComputeVarint32Size(96);
          cachedSize+=WireFormat.ComputeVarint32Size(GetPriority());
          cachedSize+=WireFormat.ComputeVarint32Size(104);
          cachedSize+=WireFormat.ComputeVarint32Size(GetCost());
          cachedSize+=WireFormat.ComputeVarint32Size(112);
          cachedSize+=WireFormat.ComputeVarint32Size(GetDuration());
        }

      // Returns the stored value without recomputing as long as no setter has cleared it since the
      // last call.
      return cachedSize;
    }

    /// <summary>
    /// Builds the encoding in a fresh memory stream and returns its contents as a new array; the
    /// object's own state is not changed.
    /// </summary>
    public byte[] Serialize()
    {
      MemoryStream stream=new MemoryStream();
      BinaryWriter writer=new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Writes tag then value for each field in ascending order; nothing marks where the message
    /// ends, so the caller or reader must track the length separately.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
      WireFormat.WriteVarint32(writer,8);
      WireFormat.WriteVarint32(writer,GetWidth());
      WireFormat.WriteVarint32(writer,16);
      WireFormat.WriteVarint32(writer,GetHeight());
      WireFormat.WriteVarint32(writer,24);
      WireFormat.WriteVarint32(writer,type);
      WireFormat.WriteVarint32(writer,32);
      WireFormat.WriteVarint32(writer,GetMarginLeft());
      WireFormat.WriteVarint32(writer,40);
      WireFormat.WriteVarint32(writer,GetMarginTop());
      WireFormat.WriteVarint32(writer,48);
      WireFormat.WriteVarint32(writer,GetMarginRight());
      // The four string fields follow the same pattern as the integers but use WriteString for the
      // value after their tag.
      WireFormat.WriteVarint32(writer,58);
      WireFormat.WriteString(writer,GetLabel());
      WireFormat.WriteVarint32(writer,66);
      WireFormat.WriteString(writer,GetHint());
      WireFormat.WriteVarint32(writer,74);
      WireFormat.WriteString(writer,GetCaption());
      WireFormat.WriteVarint32(writer,82);
      WireFormat.WriteString(writer,GetFooter());
      WireFormat.WriteVarint32(writer,88);
      WireFormat.WriteVarint32(writer,GetWeight());
      WireFormat.WriteVarint32(writer,96);
      WireFormat.WriteVarint32(writer,GetPriority());
      WireFormat.WriteVarint32(writer,104);
      WireFormat.WriteVarint32(writer,GetCost());
      WireFormat.WriteVarint32(writer,112);
      WireFormat.WriteVarint32(writer,GetDuration());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader=new BinaryReader(new MemoryStream(data));
      // Hands the full array length to the bounded overload, which stops when that many bytes have
      // been consumed.
      MergeFrom(reader,data.Length);
    }

    /// <summary>
    /// Reads pairs while remaining stays above zero, subtracting the byte count each WireFormat
    /// read reports. Each matched field overwrites its current value; fields absent from the data
    /// keep whatever they held before the merge.
    /// </summary>
    public void MergeFrom(BinaryReader reader,int remaining)
    {
      while(remaining>0)
      {
        int tag;
        remaining-=WireFormat.ReadVarint32(reader,out tag);
        // The shift strips the three low bits, e.g. tag 58 yields 7 and the string branch for
        // label is taken.
        byte fieldNumber=(byte)(tag>>3);
        switch(fieldNumber)
        {
          case 1:
            remaining-=WireFormat.ReadVarint32(reader,out width);
            break;
          case 2:
            remaining-=WireFormat.ReadVarint32(reader,out height);
            break;
          case 3:
            remaining-=WireFormat.ReadVarint32(reader,out typeValue);
            break;
          case 4:
            remaining-=WireFormat.ReadVarint32(reader,out marginLeft);
            break;
          case 5:
            remaining-=WireFormat.ReadVarint32(reader,out marginTop);
            break;
          case 6:
            remaining-=WireFormat.ReadVarint32(reader,out marginRight);
            break;
          case 7:
            // Cases 7 to 10 read strings, matching the low-bit code 2 that Serialize gives their
            // tags.
            remaining-=WireFormat.ReadString(reader,out label);
            break;
          case 8:
            remaining-=WireFormat.ReadString(reader,out hint);
            break;
          case 9:
            remaining-=WireFormat.ReadString(reader,out caption);
            break;
          case 10:
            remaining-=WireFormat.ReadString(reader,out footer);
            break;
          case 11:
            remaining-=WireFormat.ReadVarint32(reader,out weight);
            break;
          case 12:
            remaining-=WireFormat.ReadVarint32(reader,out priority);
            break;
          case 13:
            remaining-=WireFormat.ReadVarint32(reader,out cost);
            break;
          case 14:
            remaining-=WireFormat.ReadVarint32(reader,out duration);
            break;
        }
      }
    }
  }
}
