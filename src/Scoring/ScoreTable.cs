/*
 * Holds a score record, a required score and bonus, two integer lists and an optional extra value,
 * and converts it to and from a tagged binary form through WireFormat. The lists are created empty
 * in both constructors, and the list accessors and mutators clear cachedSize so the size is
 * recomputed lazily. Each list element is written as its own tag/value pair, and MergeFrom appends
 * each such pair to its list, while single-value fields are overwritten. The extra value is
 * written only after SetExtra or a parse has set hasExtra.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Encoding;

namespace Scoring
{
  public class ScoreTable:App.Protocol.MessageBase
  {

    /// <summary>
    /// Size cached by GetSerializedSize; 0 marks it stale, and every mutator below resets it.
    /// </summary>
    private int cachedSize;
    private int score;
    /// <summary>
    /// Repeated values under field 2; the secondary list plays the same role for field 3.
    /// </summary>
    private List<int> primaryValues;
    private List<int> secondaryValues;
    private int bonus;
    private bool hasExtra;
    private int extra;

    #region 
    public int GetScore()
    {
      return score;
    }

    public void SetScore(int value)
    {
      score=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public List<int> GetPrimaryValues()
    {
      // Returns a copy made by ToList, so changing the returned list leaves this object untouched.
      return primaryValues.ToList();
    }

    public void SetPrimaryValues(List<int> value)
    {
      // Stores the given list itself, not a copy.
      primaryValues=value;
      cachedSize=0;
    }

    public int PrimaryCount()
    {
      return primaryValues.Count;
    }

    public int GetPrimaryAt(int index)
    {
      // Uses the List indexer, which throws ArgumentOutOfRangeException for an index outside 0 to
      // Count minus 1.
      return primaryValues[index];
    }

    public void SetPrimaryAt(int index,int value)
    {
      primaryValues[index]=value;
      cachedSize=0;
    }

    public void RemovePrimaryAt(int index)
    {
      // Removing shifts later elements down one place, so their indices fall by one.
      primaryValues.RemoveAt(index);
      cachedSize=0;
    }

    public void AddPrimary(int value)
    {
      primaryValues.Add(value);
      cachedSize=0;
    }
    #endregion

    #region 
    public List<int> GetSecondaryValues()
    {
      return secondaryValues.ToList();
    }

    public void SetSecondaryValues(List<int> value)
    {
      secondaryValues=value;
      cachedSize=0;
    }

    public int SecondaryCount()
    {
      return secondaryValues.Count;
    }

    public int GetSecondaryAt(int index)
    {
      return secondaryValues[index];
    }

    public void SetSecondaryAt(int index,int value)
    {
      secondaryValues[index]=value;
      cachedSize=0;
    }

    public void RemoveSecondaryAt(int index)
    {
      secondaryValues.RemoveAt(index);
      cachedSize=0;
    }

    public void AddSecondary(int value)
    {
      secondaryValues.Add(value);
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetBonus()
    {
      return bonus;
    }

    public void SetBonus(int value)
    {
      bonus=value;
      cachedSize=0;
    }
    #endregion

    #region 
    public int GetExtra()
    {
      return extra;
    }

    public void SetExtra(int value)
    {
      extra=value;
      // Marks extra present so it is counted and written from now on; no member shown clears the
      // flag.
      hasExtra=true;
      cachedSize=0;
    }
    #endregion


    public ScoreTable()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      // Both lists are created here, so the accessors and loops that read them do not meet null
      // unless a null list is set later.
      primaryValues=new List<int>();
      secondaryValues=new List<int>();
    }

    public ScoreTable(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      primaryValues=new List<int>();
      secondaryValues=new List<int>();
      MergeFrom(data);
    }

    public int GetSerializedSize()
    {
      if(cachedSize==0)
        {
          cachedSize+=WireFormat.ComputeVarint32Size(8);
          cachedSize+=WireFormat.ComputeVarint32Size(GetScore());
          // Each element adds its own tag (16) and value, so a list of two values costs two tags;
          // an empty list adds nothing.
          foreach(int primaryValue in primaryValues)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(16);
              cachedSize+=WireFormat.ComputeVarint32Size(primaryValue);
            }

          foreach(int secondaryValue in secondaryValues)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(24);
              cachedSize+=WireFormat.ComputeVarint32Size(secondaryValue);
            }

          // Bonus is always counted with tag 32, while extra with tag 40 is counted only when
          // hasExtra is set, the same condition Serialize uses.
          cachedSize+=WireFormat.ComputeVarint32Size(32);
          cachedSize+=WireFormat.ComputeVarint32Size(GetBonus());
          if(hasExtra)
            {
              cachedSize+=WireFormat.ComputeVarint32Size(40);
              cachedSize+=WireFormat.ComputeVarint32Size(GetExtra());
            }

        }

      // The cached total is returned until a setter or list mutator clears it.
      return cachedSize;
    }

    public byte[] Serialize()
    {
      MemoryStream stream=new MemoryStream();
      BinaryWriter writer=new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    public void Serialize(BinaryWriter writer)
    {
      WireFormat.WriteVarint32(writer,8);
      WireFormat.WriteVarint32(writer,GetScore());
      // For primaryValues [3, 7], this loop writes tag 16, value 3, tag 16, value 7, keeping the
      // list order.
      foreach(int primaryValue in primaryValues)
        {
          WireFormat.WriteVarint32(writer,16);
          WireFormat.WriteVarint32(writer,primaryValue);
        }

      foreach(int secondaryValue in secondaryValues)
        {
          WireFormat.WriteVarint32(writer,24);
          WireFormat.WriteVarint32(writer,secondaryValue);
        }

      WireFormat.WriteVarint32(writer,32);
      WireFormat.WriteVarint32(writer,GetBonus());
      if(hasExtra)
        {
          WireFormat.WriteVarint32(writer,40);
          WireFormat.WriteVarint32(writer,GetExtra());
        }

    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader=new BinaryReader(new MemoryStream(data));
      MergeFrom(reader,data.Length);
    }

    /// <summary>
    /// Reads pairs while remaining stays above zero, subtracting the bytes each read reports.
    /// Scores, bonus and extra overwrite their fields, but list values append, so merging into an
    /// object that already holds data grows the lists.
    /// </summary>
    public void MergeFrom(BinaryReader reader,int remaining)
    {
      while(remaining>0)
      {
        int tag;
        remaining-=WireFormat.ReadVarint32(reader,out tag);
        byte fieldNumber=(byte)(tag>>3);
        switch(fieldNumber)
        {
          case 1:
            remaining-=WireFormat.ReadVarint32(reader,out score);
            break;
          case 2:
            int primaryValue;
            remaining-=WireFormat.ReadVarint32(reader,out primaryValue);
            // Appends rather than replaces: data carrying two field-2 values, 3 and 7, merged into
            // a table whose primary list is [1] leaves it as [1, 3, 7].
            primaryValues.Add(primaryValue);
            break;
          case 3:
            int secondaryValue;
            remaining-=WireFormat.ReadVarint32(reader,out secondaryValue);
            secondaryValues.Add(secondaryValue);
            break;
          case 4:
            remaining-=WireFormat.ReadVarint32(reader,out bonus);
            break;
          case 5:
            remaining-=WireFormat.ReadVarint32(reader,out extra);
            // A parsed extra value is marked present, so it is written on the next Serialize.
            hasExtra=true;
            break;
        }
      }
    }
  }
}
