/*
 * Holds a start and an end integer as fields 1 and 2, tags 8 and 16, and converts them to and from
 * bytes. Setters clear the cached size in _save_flag. ComputeSize refills it by summing each tag
 * and value size in the order WriteTo writes them.
 */
using System;
using System.Linq;
using System.IO;

namespace App.Wire.Range
{
	public class Range2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private int _Start;
		private int _End;
  	public int GetStart() { return _Start; }
  	/// <summary>
  	/// Nothing ties start to end; any pair of integers is accepted and written as given.
  	/// </summary>
  	public void SetStart(int value)
  	{
	  	_Start = value;
	  	_save_flag = 0;
  	}
  	public int GetEnd() { return _End; }
  	public void SetEnd(int value)
  	{
	  	_End = value;
	  	_save_flag = 0;
  	}
  	public Range2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Range2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			// The sum is taken only when the cache is zero, so repeated calls between setter calls
  			// return the stored total.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 8);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetStart());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 16);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetEnd());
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
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetStart());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 16);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetEnd());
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
            // The low three bits of the tag are ignored; only x >> 3 decides the field, 1 for
            // start and 2 for end.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Start);
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _End);
                    break;
            }
        }
	}
}
}
