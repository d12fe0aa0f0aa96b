/*
 * Holds two strings, text and value, as fields 1 and 2, and converts them to and from bytes.
 * ComputeSize and WriteTo walk the same tags, 10 and 18, in the same order. The size sum is cached
 * in _save_flag until a setter clears it.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Label
{
	public class Label2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private string _Text;
		private string _value;
  	public string GetText() { return _Text; }
  	public void SetText(string value)
  	{
	  	_Text = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// The setter clears the cached size, just as SetText does.
  	/// </summary>
  	public string value { get {return _value; } set { _value = value; _save_flag = 0; } }
  	public Label2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Label2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			// Tag 10 is field 1 shifted left by three with low bits 2; tag 18 is field 2 formed
  			// the same way.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 10);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( GetText());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 18);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( value);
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
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 10);
        Encoding.WireFormat.WriteString(serialized_writer, GetText());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 18);
        Encoding.WireFormat.WriteString(serialized_writer, value);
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
            // 10 >> 3 is 1 and 18 >> 3 is 2, which select text and value respectively.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _Text);
                    break;
                case 2:
                    // A repeated field overwrites the earlier string.
                    byte_length -= Encoding.WireFormat.ReadString( d, out _value);
                    break;
            }
        }
	}
}
}
