/*
 * Encodes a party roster: the party id and capacity are always written, then each member follows
 * as a nested score message under field 3 with its length in front. Serialize takes each prefix
 * from the member's ComputeSize, so a member's encoding must be exactly that long. Deserialize
 * decodes members one by one, giving each a budget equal to its prefix, and appends them. List
 * edits and setters clear the cached size.
 */
using Encoding;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace PartyRosters
{
public class PartyRoster : App.Protocol.MessageBase
{
	/// <summary>
	/// Zero means the size must be recomputed.
	/// </summary>
	private int __cachedSize;
	
	private int _PartyId;
	public int GetPartyId() { return _PartyId; }
	public void SetPartyId(int value) { _PartyId = value; __cachedSize = 0; }
	
	private int _Capacity;
	public int GetCapacity() { return _Capacity; }
	public void SetCapacity(int value) { _Capacity = value; __cachedSize = 0; }
	
	private List<App.Messages.Score3.ScoreMessage> _Members;
	/// <summary>
	/// Hands out a copy, so edits to it are not seen by this roster. SetMembers stores the given
	/// list itself, so the caller and the roster share it.
	/// </summary>
	public List<App.Messages.Score3.ScoreMessage> Members() { return _Members.ToList(); }
	public void SetMembers(List<App.Messages.Score3.ScoreMessage> value) { _Members = value; __cachedSize = 0; }
	
	public int GetMemberCount() { return _Members.Count; }
	public App.Messages.Score3.ScoreMessage GetMember(int index) { return _Members[index]; }
	public void SetMember(int index, App.Messages.Score3.ScoreMessage value) { _Members[index] = value; __cachedSize = 0; }
	public void RemoveMemberAt(int index) { _Members.RemoveAt(index); __cachedSize = 0; }
	public void AddMember(App.Messages.Score3.ScoreMessage value) { _Members.Add(value); __cachedSize = 0; }
	
	public PartyRoster() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Members = new List<App.Messages.Score3.ScoreMessage>();
	}
	
	public PartyRoster(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Members = new List<App.Messages.Score3.ScoreMessage>();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetPartyId());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(GetCapacity());
			
			// Per member: key 26, its size as a varint, then its body. With a one-byte key and
			// prefix, three members of 3 bytes each add 3 × (1 + 1 + 3) = 15 bytes.
			foreach(var msg in _Members)
			{
				__cachedSize += WireFormat.ComputeVarint32Size(26);
				__cachedSize += WireFormat.ComputeVarint32Size(msg.ComputeSize());
				__cachedSize += msg.ComputeSize();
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
		WireFormat.WriteVarint32(stream, GetPartyId());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, GetCapacity());
		
		foreach(var msg in _Members)
		{
			// The prefix comes first, so the reader knows where this member ends before decoding
			// it.
			WireFormat.WriteVarint32(stream, 26);
			WireFormat.WriteVarint32(stream, msg.ComputeSize());
			msg.Encode(stream);
		}
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	public void Deserialize(BinaryReader stream, int size) 
	{
		// Loops until the budget is used up; the budget comes from the array length or from a
		// parent's prefix.
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			int len;
			App.Messages.Score3.ScoreMessage submessage;
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _PartyId);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _Capacity);
				break;
			// Subtracting len after Decode accounts for the member body. The prefix itself was
			// already subtracted by the read above.
			case 3:
				size -= WireFormat.ReadVarint32(stream, out len);
				submessage = new App.Messages.Score3.ScoreMessage();
				submessage.Decode(stream, len);
				size -= len;
				_Members.Add(submessage);
				break;
			}
		}
	}
}
}
