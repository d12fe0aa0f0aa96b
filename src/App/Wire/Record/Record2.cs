/*
 * Bundles a Header2 message with a string payload and two integers, and converts them to and from
 * bytes. The header is written as tag 10, then its size, then its own bytes. The reader uses that
 * size to give a new Header2 exactly its share of the stream. ComputeSize mirrors WriteTo field by
 * field and caches the total in _save_flag, which each setter clears.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Record
{
	public class Record2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private App.Wire.Header.Header2 _Header;
		private string _data;
		private int _Kind;
  	public App.Wire.Header.Header2 GetHeader() { return _Header; }
  	public void SetHeader(App.Wire.Header.Header2 value)
  	{
	  	_Header = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// Inside MergeFrom(byte[] data), the name data refers to that parameter, not to this property.
  	/// </summary>
  	public string data { get {return _data; } set { _data = value; _save_flag = 0; } }
  	public int GetKind() { return _Kind; }
  	public void SetKind(int value)
  	{
	  	_Kind = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// Although declared among the accessors, this is written last, as field 4 with tag 32.
  	/// </summary>
  	private int _Rank;
  	public int GetRank() { return _Rank; }
  	public void SetRank(int value)
  	{
	  	_Rank = value;
	  	_save_flag = 0;
  	}
  	public Record2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Record2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 10);
  			// A header must be set first, because sizing and writing both call its ComputeSize
  			// directly.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetHeader().ComputeSize());
  			_save_flag += GetHeader().ComputeSize();
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 18);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( data);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 24);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetKind());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 32);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetRank());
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
  		// This prefix must match the bytes the header's WriteTo emits next, or the reader would
  		// misplace every later field.
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetHeader().ComputeSize());
  		GetHeader().WriteTo(serialized_writer);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 18);
        Encoding.WireFormat.WriteString(serialized_writer, data);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 24);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetKind());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 32);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetRank());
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
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    int Header_length;
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out Header_length);
                    // A header read from the stream replaces any existing one instead of merging
                    // into it.
                    _Header = new App.Wire.Header.Header2();
                    _Header.MergeFrom(d, Header_length);
                    // The nested merge consumed Header_length bytes from the shared reader, so the
                    // outer count drops by that amount.
                    byte_length -= Header_length;
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _data);
                    break;
                case 3:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Kind);
                    break;
                case 4:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Rank);
                    break;
            }
        }
	}
}
}
