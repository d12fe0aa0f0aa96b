/*
 * Stores an index and a value as integer fields 1 and 2, and converts them to and from bytes.
 * Batch2 embeds one of these per entry behind a length prefix taken from ComputeSize. That prefix
 * stays correct only because ComputeSize sums the same tags and values that WriteTo writes, with
 * the total cached in _save_flag until a setter clears it.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Tally
{
	public class Tally2 : global::App.Protocol.MessageBase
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
  	/// Changing value resets this entry's cached size.
  	/// </summary>
  	public int value { get {return _value; } set { _value = value; _save_flag = 0; } }
  	public Tally2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Tally2(byte[] data)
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
  	/// <summary>
  	/// When called from Batch2, byte_length is the entry's prefix. Reading therefore stops at the
  	/// end of this entry and leaves the next one in the shared reader.
  	/// </summary>
  	public void MergeFrom(BinaryReader d, int byte_length)
  	{
  		int x;
        while (byte_length > 0)
        {
            byte_length -= Encoding.WireFormat.ReadVarint32( d, out x);
            // 8 >> 3 is 1, selecting the index, and 16 >> 3 is 2, selecting value.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Index);
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _value);
                    break;
            }
        }
	}
}
}
