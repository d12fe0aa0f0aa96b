/*
 * Holds one ranking row, with a rank, name and points that are always encoded plus six optional
 * string fields, and converts it to and from a tagged binary form through WireFormat. Each
 * optional string has a paired bool that its setter and MergeFrom set to true, and
 * GetSerializedSize and Serialize include an optional field only when its flag is set. The setters
 * clear cachedSize so the size is recomputed lazily. Tags, field numbers and flags must stay
 * consistent across GetSerializedSize, Serialize and MergeFrom.
 */
using System.IO;
using Encoding;

namespace Ranking
{
  public class RankEntry:App.Protocol.MessageBase
  {

    /// <summary>
    /// Size cached by GetSerializedSize; 0 means it is stale and must be recomputed.
    /// </summary>
    private int cachedSize;
    private int rankValue;
    private string nameValue;
    private int points;
    /// <summary>
    /// Each has-flag records whether its string was ever given a value; once true, no member shown
    /// here sets it back to false.
    /// </summary>
    private bool hasTitle;
    private string title;
    private bool hasSubtitle;
    private string subtitle;
    private bool hasDescription;
    private string description;
    private bool hasTag;
    private string tag;
    private bool hasIcon;
    private string icon;
    private bool hasLink;
    private string link;

    #region 
    public int rank
    {
      get{return rankValue;}
      set{rankValue=value;cachedSize=0;}
    }
    #endregion

    #region 
    public string name
    {
      get{return nameValue;}
      set{nameValue=value;cachedSize=0;}
    }
    #endregion

    #region 
    public int GetPoints()
    {
      return points;
    }

    public void SetPoints(int value)
    {
      points=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetTitle()
    {
      return title;
    }

    /// <summary>
    /// Setting the title, even to null, marks it present, so it will be counted and written from
    /// then on.
    /// </summary>
    public void SetTitle(string value)
    {
      title=value;
      hasTitle=true;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetSubtitle()
    {
      return subtitle;
    }

    public void SetSubtitle(string value)
    {
      subtitle=value;
      hasSubtitle=true;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetDescription()
    {
      return description;
    }

    public void SetDescription(string value)
    {
      description=value;
      hasDescription=true;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetTag()
    {
      return tag;
    }

    public void SetTag(string value)
    {
      tag=value;
      hasTag=true;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetIcon()
    {
      return icon;
    }

    public void SetIcon(string value)
    {
      icon=value;
      hasIcon=true;
      cachedSize=0;
    }
    #endregion

    #region 
    public string GetLink()
    {
      return link;
    }

    public void SetLink(string value)
    {
      link=value;
      hasLink=true;
      cachedSize=0;
    }
    #endregion


    /// <summary>
    /// Calls the bootstrap initializer; rank and points start at 0, name and the optional strings
    /// at null, and every has-flag at false.
    /// </summary>
    public RankEntry()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public RankEntry(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      // Parsing runs after initialization and sets the has-flag of each optional field it reads.
      MergeFrom(data);
    }

    /// <summary>
    /// The first three fields are always counted; each optional one adds its tag and string size
    /// only when its flag is set, mirroring the branches in Serialize so the total matches the
    /// written length.
    /// </summary>
    public int GetSerializedSize()
    {
      if(cachedSize==0)
        {
          cachedSize+=WireFormat.ComputeVarint32Size(8);
          cachedSize+=WireFormat.ComputeVarint32Size(rank);
          cachedSize+=WireFormat.ComputeVarint32Size(18);
          cachedSize+=WireFormat.ComputeStringSize(name);
          cachedSize+=WireFormat.ComputeVarint32Size(24);
          cachedSize+=WireFormat.ComputeVarint32Size(GetPoints());
          if(hasTitle)
            {
              // Optional string tags are field number times 8 plus 2: 34>>3 gives 4 (title), and
              // 42, 50, 58, 66 and 74 give 5 to 9.
              cachedSize+=WireFormat.ComputeVarint32Size(34);
              cachedSize+=WireFormat.ComputeStringSize(GetTitle());
            }

          if(hasSubtitle)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(42);
              cachedSize+=WireFormat.ComputeStringSize(GetSubtitle());
            }

          if(hasDescription)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(50);
              cachedSize+=WireFormat.ComputeStringSize(GetDescription());
            }

          if(hasTag)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(58);
              cachedSize+=WireFormat.ComputeStringSize(GetTag());
            }

          if(hasIcon)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(66);
              cachedSize+=WireFormat.ComputeStringSize(GetIcon());
            }

          if(hasLink)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(74);
              cachedSize+=WireFormat.ComputeStringSize(GetLink());
            }

        }

      // Returns the cached total until a setter clears it.
      return cachedSize;
    }

    public byte[] Serialize()
    {
      MemoryStream stream=new MemoryStream();
      BinaryWriter writer=new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Always writes rank, name and points, then each optional string whose flag is set, in
    /// ascending field order. With only the title set, the output is tags 8, 18, 24 and 34 with
    /// their values and nothing more.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
      WireFormat.WriteVarint32(writer,8);
      WireFormat.WriteVarint32(writer,rank);
      WireFormat.WriteVarint32(writer,18);
      WireFormat.WriteString(writer,name);
      WireFormat.WriteVarint32(writer,24);
      WireFormat.WriteVarint32(writer,GetPoints());
      // Skipped entirely when the flag is false, so an unset title takes no bytes at all.
      if(hasTitle)
        {
          WireFormat.WriteVarint32(writer,34);
          WireFormat.WriteString(writer,GetTitle());
        }

      if(hasSubtitle)
        {
          WireFormat.WriteVarint32(writer,42);
          WireFormat.WriteString(writer,GetSubtitle());
        }

      if(hasDescription)
        {
          WireFormat.WriteVarint32(writer,50);
          WireFormat.WriteString(writer,GetDescription());
        }

      if(hasTag)
        {
          WireFormat.WriteVarint32(writer,58);
          WireFormat.WriteString(writer,GetTag());
        }

      if(hasIcon)
        {
          WireFormat.WriteVarint32(writer,66);
          WireFormat.WriteString(writer,GetIcon());
        }

      if(hasLink)
        {
          WireFormat.WriteVarint32(writer,74);
          WireFormat.WriteString(writer,GetLink());
        }

    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader=new BinaryReader(new MemoryStream(data));
      // The whole array's length becomes the byte budget for the bounded overload.
      MergeFrom(reader,data.Length);
    }

    /// <summary>
    /// Consumes tag/value pairs until remaining reaches zero or below, subtracting what each read
    /// reports. Present fields overwrite current values and absent ones are left as they were.
    /// </summary>
    public void MergeFrom(BinaryReader reader,int remaining)
    {
      while(remaining>0)
      {
        int fieldTag;
        remaining-=WireFormat.ReadVarint32(reader,out fieldTag);
        // Dropping the low three bits leaves the field number, e.g. tag 34 becomes 4 and selects
        // title.
        byte fieldNumber=(byte)(fieldTag>>3);
        switch(fieldNumber)
        {
          case 1:
            remaining-=WireFormat.ReadVarint32(reader,out rankValue);
            break;
          case 2:
            remaining-=WireFormat.ReadString(reader,out nameValue);
            break;
          case 3:
            remaining-=WireFormat.ReadVarint32(reader,out points);
            break;
          case 4:
            remaining-=WireFormat.ReadString(reader,out title);
            // Marking the field present here means a parsed title is written again on the next
            // Serialize.
            hasTitle=true;
            break;
          case 5:
            remaining-=WireFormat.ReadString(reader,out subtitle);
            hasSubtitle=true;
            break;
          case 6:
            remaining-=WireFormat.ReadString(reader,out description);
            hasDescription=true;
            break;
          case 7:
            remaining-=WireFormat.ReadString(reader,out tag);
            hasTag=true;
            break;
          case 8:
            remaining-=WireFormat.ReadString(reader,out icon);
            hasIcon=true;
            break;
          case 9:
            remaining-=WireFormat.ReadString(reader,out link);
            hasLink=true;
            break;
        }
      }
    }
  }
}
