/*
 * Encodes a result code, a list of nested mail messages and an optional rank. Each list entry is
 * written as key 18, then the entry's own ComputeSize as a length prefix, then the entry's
 * encoding. Deserialize reads that length and hands exactly that many bytes to a fresh entry's
 * Decode. Rank is written only after SetRank or after decoding field 3. Setters and list edits
 * clear the cached size, so the next ComputeSize rebuilds it.
 */
using Encoding;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace Friends2
{
public class FriendList : App.Protocol.MessageBase
{
	private int __cachedSize;
	
	private int _Code;
	public int GetCode() { return _Code; }
	public void SetCode(int value) { _Code = value; __cachedSize = 0; }
	
	private List<App.Messages.Mail.MailMessage> _Friends;
	/// <summary>
	/// The getter returns a copy, so edits to the returned list leave this message unchanged; use
	/// AddFriend and the other methods to change entries. The setter keeps the given list itself,
	/// not a copy.
	/// </summary>
	public List<App.Messages.Mail.MailMessage> friends {
		get{ return _Friends.ToList(); }
		set { _Friends = value; __cachedSize = 0; }
	}
	
	public int GetFriendCount() { return _Friends.Count; }
	public App.Messages.Mail.MailMessage GetFriend(int index) { return _Friends[index]; }
	public void SetFriend(int index, App.Messages.Mail.MailMessage value) { _Friends[index] = value; __cachedSize = 0; }
	public void RemoveFriendAt(int index) { _Friends.RemoveAt(index); __cachedSize = 0; }
	public void AddFriend(App.Messages.Mail.MailMessage value) { _Friends.Add(value); __cachedSize = 0; }
	
	/// <summary>
	/// Stays false until SetRank is called or field 3 is decoded, so a rank that was never set is
	/// not encoded. A rank set to 0 is still written once this flag is true.
	/// </summary>
	private bool _HasRank;
	private int _Rank;
	public int GetRank() { return _Rank; }
	public void SetRank(int value) { _Rank = value; _HasRank = true; __cachedSize = 0; }
	
	public FriendList() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Friends = new List<App.Messages.Mail.MailMessage>();
	}
	
	public FriendList(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Friends = new List<App.Messages.Mail.MailMessage>();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetCode());
			
			// Each entry costs its key, its length prefix and its body. With a one-byte key and
			// prefix, a 5-byte entry adds 1 + 1 + 5 = 7 bytes.
			foreach(var msg in _Friends)
			{
				__cachedSize += WireFormat.ComputeVarint32Size(18);
				__cachedSize += WireFormat.ComputeVarint32Size(msg.ComputeSize());
				__cachedSize += msg.ComputeSize();
			}
			if(_HasRank)
			{
				__cachedSize += WireFormat.ComputeVarint32Size(24);
				__cachedSize += WireFormat.ComputeVarint32Size(GetRank());
			}
		}
		return __cachedSize;
	}
	
	public byte[] Serialize() 
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		Serialize(writer);
		return stream.ToArray();
	}
	
	public void Serialize(BinaryWriter stream) 
	{
		WireFormat.WriteVarint32(stream, 8);
		WireFormat.WriteVarint32(stream, GetCode());
		
		foreach(var msg in _Friends)
		{
			WireFormat.WriteVarint32(stream, 18);
			// The prefix must equal the number of bytes Encode writes next, or a reader would
			// split the following fields at the wrong place.
			WireFormat.WriteVarint32(stream, msg.ComputeSize());
			msg.Encode(stream);
		}
		if(_HasRank)
		{
			WireFormat.WriteVarint32(stream, 24);
			WireFormat.WriteVarint32(stream, GetRank());
		}
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	public void Deserialize(BinaryReader stream, int size) 
	{
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			int len;
			App.Messages.Mail.MailMessage submessage;
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _Code);
				break;
			// Reads the length prefix, decodes exactly that many bytes as a new entry, then
			// subtracts them from size. Entries are appended, so decoding into a list that already
			// has entries keeps the old ones.
			case 2:
				size -= WireFormat.ReadVarint32(stream, out len);
				submessage = new App.Messages.Mail.MailMessage();
				submessage.Decode(stream, len);
				size -= len;
				_Friends.Add(submessage);
				break;
			case 3:
				size -= WireFormat.ReadVarint32(stream, out _Rank);
				_HasRank = true;
				break;
			}
		}
	}
}
}
