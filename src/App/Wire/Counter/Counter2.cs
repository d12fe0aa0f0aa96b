/*
 * Holds an index and a value as two integer fields, tags 8 and 16, and converts them to and from
 * bytes. Setters clear the cached size in _save_flag, and ComputeSize rebuilds it from the same
 * tag and value sequence that WriteTo emits, so the two stay in step.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Counter
{
	public class Counter2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private int _Index;
		private int _value;
  	public int GetIndex() { return _Index; }
  	public void SetIndex(int value)
  	{
	  	_Index = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// This is a lower-case property rather than a Get/Set pair, but its setter still clears the
  	/// cached size.
  	/// </summary>
  	public int value { get {return _value; } set { _value = value; _save_flag = 0; } }
  	public Counter2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Counter2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 8);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetIndex());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 16);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( value);
  		}
  		return _save_flag;
  	}
  	public byte[]  ToByteArray()
  	{
  		MemoryStream serialized_stream = new MemoryStream();
  		BinaryWriter serialized_writer = new BinaryWriter(serialized_stream);
  		WriteTo(serialized_writer);
  		return serialized_stream.ToArray();
  	}
  	public void WriteTo(BinaryWriter serialized_writer)
  	{
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 8);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetIndex());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 16);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, value);
  	}
  	public void MergeFrom(byte[]  data)
  	{
  		BinaryReader d = new BinaryReader(new MemoryStream(data));
  		MergeFrom(d, data.Length);
  	}
  	public void MergeFrom(BinaryReader d, int byte_length)
  	{
  		int x;
        while (byte_length > 0)
        {
            byte_length -= Encoding.WireFormat.ReadVarint32( d, out x);
            // Tag 16 shifted right by three gives 2 and selects value; tag 8 gives 1 and selects
            // the index.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Index);
                    break;
                case 2:
                    // A later occurrence of the same field overwrites the earlier one.
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _value);
                    break;
            }
        }
	}
}
}
