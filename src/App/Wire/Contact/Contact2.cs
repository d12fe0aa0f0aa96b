/*
 * Carries two integers, three strings and a score, and converts them to and from bytes as six
 * tagged fields written in the fixed order 1 to 6. WriteTo and ComputeSize walk the same fields
 * with the same tags, so the cached size in _save_flag matches the bytes written, and every setter
 * clears that cache. MergeFrom reads tags until the given byte count is used up and routes each
 * value by field number. Fields may therefore arrive in any order, and a repeated field keeps its
 * last value.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Contact
{
	public class Contact2 : global::App.Protocol.MessageBase
	{
		/// <summary>
		/// Holds the summed encoded size once it has been computed; zero marks it as needing a
		/// recount.
		/// </summary>
		private int _save_flag;
		private int _Group;
		private int _Rank;
		private string _attr1;
		private string _attr2;
		private string _attr3;
		private int _Score;
  	public int GetGroup() { return _Group; }
  	public void SetGroup(int value)
  	{
	  	_Group = value;
	  	_save_flag = 0;
  	}
  	public int GetRank() { return _Rank; }
  	public void SetRank(int value)
  	{
	  	_Rank = value;
	  	_save_flag = 0;
  	}
  	public string attr1 { get {return _attr1; } set { _attr1 = value; _save_flag = 0; } }
  	public string attr2 { get {return _attr2; } set { _attr2 = value; _save_flag = 0; } }
  	public string attr3 { get {return _attr3; } set { _attr3 = value; _save_flag = 0; } }
  	public int GetScore() { return _Score; }
  	public void SetScore(int value)
  	{
	  	_Score = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// Fields start at their defaults, which are zero for the integers and null for the strings,
  	/// until they are set or read.
  	/// </summary>
  	public Contact2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Contact2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			// Each tag is the field number shifted left by three. Tags 8, 16 and 48 carry integers
  			// with low bits zero, while 26, 34 and 42 carry strings with low bits 2.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 8);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetGroup());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 16);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetRank());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 26);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( attr1);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 34);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( attr2);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 42);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( attr3);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 48);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetScore());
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
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetGroup());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 16);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetRank());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 26);
        Encoding.WireFormat.WriteString(serialized_writer, attr1);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 34);
        Encoding.WireFormat.WriteString(serialized_writer, attr2);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 42);
        Encoding.WireFormat.WriteString(serialized_writer, attr3);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 48);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetScore());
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
            // byte_length shrinks by the byte count each read helper reports, so every field read
            // must be subtracted or the loop would run past this message.
            byte_length -= Encoding.WireFormat.ReadVarint32( d, out x);
            // Only the bits above the lowest three pick the field; for tag 42, 42 >> 3 is 5, which
            // selects attr3.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Group);
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Rank);
                    break;
                case 3:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _attr1);
                    break;
                case 4:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _attr2);
                    break;
                case 5:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _attr3);
                    break;
                case 6:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Score);
                    break;
            }
        }
	}
}
}
