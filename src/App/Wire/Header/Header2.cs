/*
 * Carries a version, flags, sender and recipient, plus three optional integers, and converts them
 * to and from bytes. Fields 1 to 4 are always emitted. Fields 5, 6 and 7 are emitted only when
 * their _has_ flag is true, which their setter or a read sets. ComputeSize sums tag and value
 * sizes into the cached _save_flag in the same order WriteTo writes them, and any setter clears
 * that cache. Envelope2 and Record2 embed this message and use its ComputeSize as the length
 * prefix, so it must match WriteTo exactly.
 */
using System.Linq;
using System.IO;

namespace App.Wire.Header
{
	public class Header2 : global::App.Protocol.MessageBase
	{
		/// <summary>
		/// Holds the cached encoded size; any setter resets it to zero so the next ComputeSize
		/// recounts.
		/// </summary>
		private int _save_flag;
		private int _Version;
		private int _Flags;
		private string _Sender;
		private string _Recipient;
		/// <summary>
		/// These presence flags decide whether the optional fields are sized and written. Once set,
		/// they stay true for the life of the object.
		/// </summary>
		private bool _has_Priority = false;
		private int _Priority;
		private bool _has_Ttl = false;
		private int _Ttl;
		private bool _has_Hops = false;
		private int _Hops;
  	public int GetVersion() { return _Version; }
  	public void SetVersion(int value)
  	{
	  	_Version = value;
	  	_save_flag = 0;
  	}
  	public int GetFlags() { return _Flags; }
  	public void SetFlags(int value)
  	{
	  	_Flags = value;
	  	_save_flag = 0;
  	}
  	public string GetSender() { return _Sender; }
  	public void SetSender(string value)
  	{
	  	_Sender = value;
	  	_save_flag = 0;
  	}
  	public string GetRecipient() { return _Recipient; }
  	public void SetRecipient(string value)
  	{
	  	_Recipient = value;
	  	_save_flag = 0;
  	}
  	public int GetPriority() { return _Priority; }
  	public void SetPriority(int value)
  	{
	  	_Priority = value;
	  	_has_Priority = true;
	  	_save_flag = 0;
  	}
  	public int GetTtl() { return _Ttl; }
  	public void SetTtl(int value)
  	{
	  	_Ttl = value;
	  	_has_Ttl = true;
	  	_save_flag = 0;
  	}
  	public int GetHops() { return _Hops; }
  	public void SetHops(int value)
  	{
	  	_Hops = value;
	  	_has_Hops = true;
	  	_save_flag = 0;
  	}
  	public Header2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  	}
  	public Header2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 8);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetVersion());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 16);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetFlags());
  			// Tags 26 and 34 are fields 3 and 4 with low bits 2, used for the two strings; the
  			// integer tags keep their low bits zero.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 26);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( GetSender());
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 34);
  			_save_flag += Encoding.WireFormat.ComputeStringSize( GetRecipient());
  			// Tags 40, 48 and 56 are fields 5, 6 and 7. Each pair is counted only under the same
  			// flag that guards its write.
  			if (_has_Priority) {
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( 40);
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetPriority());
  			}
  			if (_has_Ttl) {
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( 48);
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetTtl());
  			}
  			if (_has_Hops) {
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( 56);
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetHops());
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
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 8);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetVersion());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 16);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetFlags());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 26);
        Encoding.WireFormat.WriteString(serialized_writer, GetSender());
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 34);
        Encoding.WireFormat.WriteString(serialized_writer, GetRecipient());
  		// An unset optional field is left out entirely, so a fresh reader keeps its default of
  		// zero and its flag stays false.
  		if (_has_Priority)
  		{
  			Encoding.WireFormat.WriteVarint32( serialized_writer, 40);
  			Encoding.WireFormat.WriteVarint32( serialized_writer, GetPriority());
  		}
  		if (_has_Ttl)
  		{
  			Encoding.WireFormat.WriteVarint32( serialized_writer, 48);
  			Encoding.WireFormat.WriteVarint32( serialized_writer, GetTtl());
  		}
  		if (_has_Hops)
  		{
  			Encoding.WireFormat.WriteVarint32( serialized_writer, 56);
  			Encoding.WireFormat.WriteVarint32( serialized_writer, GetHops());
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
            // Each read helper's return value is taken as the bytes it consumed and subtracted, so
            // the loop ends when this message's share of the stream is used.
            byte_length -= Encoding.WireFormat.ReadVarint32( d, out x);
            // For tag 56, 56 >> 3 is 7, which selects Hops.
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d,  out _Version);
                    break;
                case 2:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Flags);
                    break;
                case 3:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _Sender);
                    break;
                case 4:
                    byte_length -= Encoding.WireFormat.ReadString( d, out _Recipient);
                    break;
                case 5:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Priority);
                    // Reading an optional field marks it present, so writing the message again
                    // keeps that field.
                    _has_Priority = true;
                    break;
                case 6:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d,  out _Ttl);
                    _has_Ttl = true;
                    break;
                case 7:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d,  out _Hops);
                    _has_Hops = true;
                    break;
            }
        }
	}
}
}
