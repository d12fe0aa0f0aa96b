/*
 * Log record encoded in the same tagged varint form as the other messages, using field numbers 1
 * to 11. Fields 1 to 4 (time, uid, type and client type) are always written. Fields 5 to 11 are
 * written only after their setter or MergeFrom sets the matching has-flag, so an optional field
 * never set is left out rather than sent as zero. Every setter clears the cached size so
 * CalculateSize recomputes it.
 */
using System;
using System.IO;

public class LogEntryMessage : MessageBase 
{
  public LogEntryMessage()
  {
  }
  public LogEntryMessage(byte[] bb)
  {
    MergeFrom(bb);
  }
  /// <summary>
  /// Cached encoded size; zero means stale, and every setter resets it.
  /// </summary>
  private int __elementTotalSize = 0;

  /// <summary>
  /// These numeric values are what gets encoded, so changing one changes the bytes written and how
  /// stored bytes are read back.
  /// </summary>
  public enum SlogType
  {
    REGISTER = 1,
    LOGIN = 2,
    LOGOUT = 3,
    CONSUME_SELL = 100,
    CONSUME_MISSION = 101,
    CONSUME_MARGE = 102,
    NO_TYPE = 99,
  }

  public enum ClientType
  {
    CLIENT_WEB = 1,
    CLIENT_IOS = 2,
    CLIENT_ANDROID = 3,
  }

  private uint _time;
  public uint time
  {
    get { return _time; }
    set { _time = value; __elementTotalSize = 0; }
  }
  private int _uid;
  public int uid
  {
    get { return _uid; }
    set { _uid = value; __elementTotalSize = 0; }
  }
  private SlogType _type;
  public SlogType type
  {
    get { return _type; }
    set { _type = value; __elementTotalSize = 0; }
  }
  private ClientType _client;
  public ClientType GetClientType()
  {
    return _client;
  }
  public void SetClientType(ClientType value)
  {
    _client = value;
    __elementTotalSize = 0;
  }
  /// <summary>
  /// Has-flags are set by setters and by MergeFrom and are never cleared, so an optional field set
  /// to 0 is still written.
  /// </summary>
  private bool __hasvalue1;
  private int _value1;
  public int value1
  {
    get { return _value1; }
    set { _value1 = value; __hasvalue1 = true; __elementTotalSize = 0; }
  }
  private bool __hasvalue2;
  private int _value2;
  public int value2
  {
    get { return _value2; }
    set { _value2 = value; __hasvalue2 = true; __elementTotalSize = 0; }
  }
  private bool __hascap;
  private int _cap;
  public int GetSeventhValue()
  {
    return _cap;
  }
  public void SetSeventhValue(int value)
  {
    _cap = value;
    __hascap = true;
    __elementTotalSize = 0;
  }
  private bool __haslvl;
  private int _lvl;
  public int GetEighthValue()
  {
    return _lvl;
  }
  public void SetEighthValue(int value)
  {
    _lvl = value;
    __haslvl = true;
    __elementTotalSize = 0;
  }
  private bool __hasreqdata;
  private byte[] _reqdata;
  public byte[] GetPayload()
  {
    return _reqdata;
  }
  public void SetPayload(byte[] value)
  {
    _reqdata = value;
    __hasreqdata = true;
    __elementTotalSize = 0;
  }
  private bool __hasuuid;
  private System.String _uuid;
  public System.String GetMessage()
  {
    return _uuid;
  }
  public void SetMessage(System.String value)
  {
    _uuid = value;
    __hasuuid = true;
    __elementTotalSize = 0;
  }
  private bool __hashpid;
  private System.String _hpid;
  public System.String GetNote()
  {
    return _hpid;
  }
  public void SetNote(System.String value)
  {
    _hpid = value;
    __hashpid = true;
    __elementTotalSize = 0;
  }

  public int CalculateSize()
  {
    if (__elementTotalSize == 0)
    {
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(8);
      // A uint is zero-extended to ulong, so this count matches what WriteUVarint32 writes, at
      // most five bytes.
      __elementTotalSize += Encoding.WireFormat.ComputeVarint64Size(time);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(16);
      // uid and the other ints use the signed path, where a negative value costs ten bytes both
      // here and in WriteTo.
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(uid);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(24);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size((int)type);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(32);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size((int)GetClientType());
      // Example: time 1, uid 5, LOGIN, CLIENT_WEB and only value1 = 300 set gives eight one-byte
      // parts plus 1 + 2 for field 5, which is 11 bytes.
      if (__hasvalue1)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(40);
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(value1);
      }
      if (__hasvalue2)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(48);
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(value2);
      }
      if (__hascap)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(56);
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(GetSeventhValue());
      }
      if (__haslvl)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(64);
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(GetEighthValue());
      }
      // Tags 74, 82 and 90 are field numbers 9, 10 and 11 shifted left by three and ORed with wire
      // type 2, the length-prefixed kind.
      if (__hasreqdata)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(74);
        // SetPayload(null) still marks the field present, and then value.Length throws
        // NullReferenceException here and in WriteTo.
        __elementTotalSize += Encoding.WireFormat.ComputeBytesSize(GetPayload());
      }
      if (__hasuuid)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(82);
        __elementTotalSize += Encoding.WireFormat.ComputeStringSize(GetMessage());
      }
      if (__hashpid)
      {
        __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(90);
        __elementTotalSize += Encoding.WireFormat.ComputeStringSize(GetNote());
      }
    }
    return __elementTotalSize;
  }
  public byte[] ToByteArray()
  {
    MemoryStream ms = new MemoryStream();
    BinaryWriter output = new BinaryWriter(ms);
    WriteTo(output);
    return ms.ToArray();
  }
  public void WriteTo(BinaryWriter output)
  {
    Encoding.WireFormat.WriteVarint32(output, 8);
    // time is written unsigned, so values above int.MaxValue take five bytes instead of ten.
    Encoding.WireFormat.WriteUVarint32(output, time);
    Encoding.WireFormat.WriteVarint32(output, 16);
    Encoding.WireFormat.WriteVarint32(output, uid);
    Encoding.WireFormat.WriteVarint32(output, 24);
    Encoding.WireFormat.WriteVarint32(output, (int)type);
    Encoding.WireFormat.WriteVarint32(output, 32);
    Encoding.WireFormat.WriteVarint32(output, (int)GetClientType());
    if (__hasvalue1)
    {
      Encoding.WireFormat.WriteVarint32(output, 40);
      Encoding.WireFormat.WriteVarint32(output, value1);
    }
    if (__hasvalue2)
    {
      Encoding.WireFormat.WriteVarint32(output, 48);
      Encoding.WireFormat.WriteVarint32(output, value2);
    }
    if (__hascap)
    {
      Encoding.WireFormat.WriteVarint32(output, 56);
      Encoding.WireFormat.WriteVarint32(output, GetSeventhValue());
    }
    if (__haslvl)
    {
      Encoding.WireFormat.WriteVarint32(output, 64);
      Encoding.WireFormat.WriteVarint32(output, GetEighthValue());
    }
    if (__hasreqdata)
    {
      Encoding.WireFormat.WriteVarint32(output, 74);
      Encoding.WireFormat.WriteBytes(output, GetPayload());
    }
    if (__hasuuid)
    {
      Encoding.WireFormat.WriteVarint32(output, 82);
      Encoding.WireFormat.WriteString(output, GetMessage());
    }
    if (__hashpid)
    {
      Encoding.WireFormat.WriteVarint32(output, 90);
      Encoding.WireFormat.WriteString(output, GetNote());
    }
  }
  /// <summary>
  /// The whole array is treated as one message, so count starts at its length.
  /// </summary>
  public void MergeFrom(byte[] bb)
  {
    BinaryReader br = new BinaryReader(new MemoryStream(bb));
    MergeFrom(br, bb.Length);
  }
  /// <summary>
  /// Fields present in the bytes overwrite the backing fields and set their has-flags; fields
  /// absent from the bytes keep whatever the object already held.
  /// </summary>
  public void MergeFrom(BinaryReader br, int count)
  {
    int tag;
    while (count > 0)
    {
      count -= Encoding.WireFormat.ReadVarint32(br, out tag);
      // Only the field number selects a case; the wire type in the low three bits is not checked.
      byte field = (byte)(tag >> 3);
      switch (field)
      {
        case 1: count -= Encoding.WireFormat.ReadUVarint32(br, out this._time); break;
        case 2: count -= Encoding.WireFormat.ReadVarint32(br, out this._uid); break;
        // Any int read is cast to the enum, including values that no enum member names.
        case 3: int _type;count -= Encoding.WireFormat.ReadVarint32(br, out _type); this._type = (SlogType)_type; break;
        case 4: int _client;count -= Encoding.WireFormat.ReadVarint32(br, out _client); this._client = (ClientType)_client; break;
        case 5: count -= Encoding.WireFormat.ReadVarint32(br, out this._value1); this.__hasvalue1 = true;break;
        case 6: count -= Encoding.WireFormat.ReadVarint32(br, out this._value2); this.__hasvalue2 = true;break;
        case 7: count -= Encoding.WireFormat.ReadVarint32(br, out this._cap); this.__hascap = true;break;
        case 8: count -= Encoding.WireFormat.ReadVarint32(br, out this._lvl); this.__haslvl = true;break;
        // ReadBytes throws EndOfStreamException when the length prefix points past the available
        // data.
        case 9: count -= Encoding.WireFormat.ReadBytes(br, out this._reqdata); this.__hasreqdata = true;break;
        case 10: count -= Encoding.WireFormat.ReadString(br, out this._uuid); this.__hasuuid = true;break;
        case 11: count -= Encoding.WireFormat.ReadString(br, out this._hpid); this.__hashpid = true;break;
      }
    }
  }
}
