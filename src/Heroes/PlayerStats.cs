/*
 * Holds a player's id, name, level and five further integer stats, and converts them to and from a
 * tagged binary form through the static WireFormat helpers. Every setter clears cachedSize, so
 * GetSerializedSize recomputes the byte count lazily on its next call. Serialize writes all eight
 * fields as tag-then-value pairs in field order, and MergeFrom reads such pairs back, choosing the
 * target field from the number stored in each tag. GetSerializedSize, Serialize and MergeFrom must
 * agree on every tag and field number, so changing a field means editing all three together.
 */
using System.IO;
using Encoding;

namespace Heroes
{
  public class PlayerStats:App.Protocol.MessageBase
  {

    /// <summary>
    /// Byte count last computed by GetSerializedSize; 0 means it must be recomputed, which is why
    /// every setter and MergeFrom reset it.
    /// </summary>
    private int cachedSize;
    private int uidValue;
    private string nameValue;
    private int lvValue;
    /// <summary>
    /// Backing fields for the accessor pairs below; MergeFrom fills them directly through out
    /// parameters, bypassing the setters.
    /// </summary>
    private int experience;
    private int gold;
    private int health;
    private int mana;
    private int stamina;

    #region 
    ///<summary>
    ///Id
    ///</summary>
    public int uid
    {
      get{return uidValue;}
      set{uidValue=value;cachedSize=0;}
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
    public int lv
    {
      get{return lvValue;}
      set{lvValue=value;cachedSize=0;}
    }
    #endregion

    #region 
    public int GetExperience()
    {
      return experience;
    }

    public void SetExperience(int value)
    {
      experience=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetGold()
    {
      return gold;
    }

    public void SetGold(int value)
    {
      gold=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetHealth()
    {
      return health;
    }

    public void SetHealth(int value)
    {
      health=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetMana()
    {
      return mana;
    }

    public void SetMana(int value)
    {
      mana=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetStamina()
    {
      return stamina;
    }

    public void SetStamina(int value)
    {
      stamina=value;
      cachedSize=0;
    }
    #endregion


    /// <summary>
    /// Calls the bootstrap initializer before anything else; all fields start at their defaults, 0
    /// for the integers and null for the name.
    /// </summary>
    public PlayerStats()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public PlayerStats(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      // Initialization runs first, then the whole array is parsed into the fresh object.
      MergeFrom(data);
    }

    /// <summary>
    /// Sums the size of each field's tag and value, each Compute call matching the Write call at
    /// the same position in Serialize, so the total equals the length Serialize produces.
    /// </summary>
    public int GetSerializedSize()
    {
      if(cachedSize==0)
        {
          // Each tag is the field number times 8 plus a three-bit code: MergeFrom recovers the
          // number with tag>>3, e.g. 18>>3 is 2 for name, and the code is 0 for the integer fields
          // (8, 24, 32...) and 2 for the string (18).
          cachedSize+=WireFormat.ComputeVarint32Size(8);
          cachedSize+=WireFormat.ComputeVarint32Size(uid);
          cachedSize+=WireFormat.ComputeVarint32Size(18);
          cachedSize+=WireFormat.ComputeStringSize(name);
          cachedSize+=WireFormat.ComputeVarint32Size(24);
          cachedSize+=WireFormat.ComputeVarint32Size(lv);
          cachedSize+=WireFormat.ComputeVarint32Size(32);
          cachedSize+=WireFormat.ComputeVarint32Size(GetExperience());
          cachedSize+=WireFormat.ComputeVarint32Size(40);
          cachedSize+=WireFormat.ComputeVarint32Size(GetGold());
          cachedSize+=WireFormat.ComputeVarint32Size(48);
          cachedSize+=WireFormat.ComputeVarint32Size(GetHealth());
          cachedSize+=WireFormat.ComputeVarint32Size(56);
          cachedSize+=WireFormat.ComputeVarint32Size(GetMana());
          cachedSize+=WireFormat.ComputeVarint32Size(64);
          cachedSize+=WireFormat.ComputeVarint32Size(GetStamina());
        }

      // While no setter or merge has run since the last computation, the cached total is returned
      // without recomputing.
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
    /// Writes the fields in ascending field-number order with no overall length prefix, so a reader
    /// must be told how many bytes belong to this message, as MergeFrom's remaining argument is.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
      WireFormat.WriteVarint32(writer,8);
      WireFormat.WriteVarint32(writer,uid);
      WireFormat.WriteVarint32(writer,18);
      WireFormat.WriteString(writer,name);
      WireFormat.WriteVarint32(writer,24);
      WireFormat.WriteVarint32(writer,lv);
      WireFormat.WriteVarint32(writer,32);
      WireFormat.WriteVarint32(writer,GetExperience());
      WireFormat.WriteVarint32(writer,40);
      WireFormat.WriteVarint32(writer,GetGold());
      WireFormat.WriteVarint32(writer,48);
      WireFormat.WriteVarint32(writer,GetHealth());
      WireFormat.WriteVarint32(writer,56);
      WireFormat.WriteVarint32(writer,GetMana());
      WireFormat.WriteVarint32(writer,64);
      WireFormat.WriteVarint32(writer,GetStamina());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader=new BinaryReader(new MemoryStream(data));
      // The array length is the byte budget, so parsing stops once the whole array has been
      // consumed.
      MergeFrom(reader,data.Length);
    }

    /// <summary>
    /// Reads tag/value pairs until remaining reaches zero or below; each WireFormat read returns
    /// the bytes it consumed, which is subtracted. Fields present in the data overwrite current
    /// values and absent ones keep theirs, so merging into a populated object updates only what the
    /// data carries.
    /// </summary>
    public void MergeFrom(BinaryReader reader,int remaining)
    {
      // Cleared up front so the next size query reflects the merged values.
      cachedSize=0;
      while(remaining>0)
      {
        int tag;
        remaining-=WireFormat.ReadVarint32(reader,out tag);
        // Shifting away the low three bits leaves the field number, e.g. tag 24 gives 3, which
        // selects lv.
        byte fieldNumber=(byte)(tag>>3);
        switch(fieldNumber)
        {
          case 1:
            remaining-=WireFormat.ReadVarint32(reader,out uidValue);
            break;
          case 2:
            remaining-=WireFormat.ReadString(reader,out nameValue);
            break;
          case 3:
            remaining-=WireFormat.ReadVarint32(reader,out lvValue);
            break;
          case 4:
            remaining-=WireFormat.ReadVarint32(reader,out experience);
            break;
          case 5:
            remaining-=WireFormat.ReadVarint32(reader,out gold);
            break;
          case 6:
            remaining-=WireFormat.ReadVarint32(reader,out health);
            break;
          case 7:
            remaining-=WireFormat.ReadVarint32(reader,out mana);
            break;
          case 8:
            remaining-=WireFormat.ReadVarint32(reader,out stamina);
            break;
        }
      }
    }
  }
}
