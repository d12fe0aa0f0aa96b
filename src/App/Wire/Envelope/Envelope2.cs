/*
 * Wraps a Header2 message together with sequence, retry and optional checksum integers, and
 * converts the whole to bytes and back. The header is embedded as tag 10, then its size, then its
 * own bytes. For that reason ComputeSize and WriteTo both ask the header for its size, and the
 * reader hands exactly that many bytes to a fresh Header2. The checksum is emitted only after
 * SetChecksum or a read has marked it present.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Envelope
{
	public class Envelope2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private App.Wire.Header.Header2 _Header;
		private int _Sequence;
		private int _Retries;
		private int _Checksum;
  	public App.Wire.Header.Header2 GetHeader() { return _Header; }
  	public void SetHeader(App.Wire.Header.Header2 value)
  	{
	  	_Header = value;
	  	_save_flag = 0;
  	}
  	public int GetSequence() { return _Sequence; }
  	public void SetSequence(int value)
  	{
	  	_Sequence = value;
	  	_save_flag = 0;
  	}
  	public int GetRetries() { return _Retries; }
  	public void SetRetries(int value)
  	{
	  	_Retries = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// Nothing shown here sets this back to false, so a checksum explicitly set to zero is still
  	/// written.
  	/// </summary>
  	private bool _has_Checksum = false;
  	public int GetChecksum() { return _Checksum; }
  	public void SetChecksum(int value)
  	{
	  	_Checksum = value;
	  	_has_Checksum = true;
	  	_save_flag = 0;
  	}
  	public Envelope2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Envelope2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 10);
  			// A header must be set before sizing or writing, because both paths call into it
  			// without a null check.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetHeader().ComputeSize());
  			_save_flag += GetHeader().ComputeSize();
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 16);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetSequence());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 24);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetRetries());
  			// Tag 32 is field 4; an absent checksum adds nothing to the size, which matches the
  			// guarded write.
  			if (_has_Checksum) {
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( 32);
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetChecksum());
  			}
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
        // This length prefix must equal the byte count that the header's WriteTo then emits, or
        // the reader would split the stream at the wrong point.
        Encoding.WireFormat.WriteVarint32( serialized_writer, GetHeader().ComputeSize());
  		GetHeader().WriteTo(serialized_writer);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 16);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetSequence());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 24);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetRetries());
  		if (_has_Checksum)
  		{
  			Encoding.WireFormat.WriteVarint32( serialized_writer, 32);
  		
  			Encoding.WireFormat.WriteVarint32( serialized_writer, GetChecksum());
  		}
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
                    // A header read from the stream replaces any previous one rather than merging
                    // into it.
                    _Header = new App.Wire.Header.Header2();
                    _Header.MergeFrom(d, Header_length);
                    // The nested read consumed exactly Header_length bytes from the shared reader,
                    // so that amount is subtracted here.
                    byte_length -= Header_length;
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Sequence);
                    break;
                case 3:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Retries);
                    break;
                case 4:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Checksum);
                    _has_Checksum = true;
                    break;
            }
        }
	}
}
}
