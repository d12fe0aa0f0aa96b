/*
 * Encodes a guild roster: guild id and capacity as varint fields 1 and 2, then one length-prefixed
 * nested ranking message per member under field 3. ComputeSize and Serialize walk the members in
 * the same order and must agree, since each member's ComputeSize becomes its length prefix.
 * Deserialize reads that prefix and gives the member's Decode exactly that byte count. Every
 * setter and list edit clears the cached size.
 */
using Encoding;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace Guild
{
public class GuildRoster : App.Protocol.MessageBase
{
	/// <summary>
	/// Zero means the size must be recomputed. A real size is at least 4 bytes, because the guild
	/// id and capacity are always written with their keys.
	/// </summary>
	private int __cachedSize;
	
	private int _GuildId;
	public int GetGuildId() { return _GuildId; }
	public void SetGuildId(int value) { _GuildId = value; __cachedSize = 0; }
	
	private int _Capacity;
	public int GetCapacity() { return _Capacity; }
	public void SetCapacity(int value) { _Capacity = value; __cachedSize = 0; }
	
	private List<App.Messages.Ranking2.RankingMessage> _Members;
	/// <summary>
	/// Returns a copy of the list, so changing it touches neither the roster nor its cached size.
	/// SetMembers, in turn, keeps the caller's list rather than copying it.
	/// </summary>
	public List<App.Messages.Ranking2.RankingMessage> Members() { return _Members.ToList(); }
	public void SetMembers(List<App.Messages.Ranking2.RankingMessage> value) { _Members = value; __cachedSize = 0; }
	
	public int GetMemberCount() { return _Members.Count; }
	public App.Messages.Ranking2.RankingMessage GetMember(int index) { return _Members[index]; }
	public void SetMember(int index, App.Messages.Ranking2.RankingMessage value) { _Members[index] = value; __cachedSize = 0; }
	public void RemoveMemberAt(int index) { _Members.RemoveAt(index); __cachedSize = 0; }
	public void AddMember(App.Messages.Ranking2.RankingMessage value) { _Members.Add(value); __cachedSize = 0; }
	
	public GuildRoster() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Members = new List<App.Messages.Ranking2.RankingMessage>();
	}
	
	public GuildRoster(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_Members = new List<App.Messages.Ranking2.RankingMessage>();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetGuildId());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(GetCapacity());
			
			// An empty roster adds nothing here, leaving only fields 1 and 2.
			foreach(var msg in _Members)
			{
				// Key 26 is field 3 (26 >> 3) with low bits 2 (26 & 7), which marks a
				// length-prefixed entry.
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
		WireFormat.WriteVarint32(stream, GetGuildId());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, GetCapacity());
		
		foreach(var msg in _Members)
		{
			WireFormat.WriteVarint32(stream, 26);
			// This prefix is the number of bytes Encode writes next. A mismatch would shift every
			// field after it for the reader.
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
		// size is the byte budget for this roster: the array length at top level, or the prefix a
		// parent read. It falls by each read's consumed count.
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			int len;
			App.Messages.Ranking2.RankingMessage submessage;
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _GuildId);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _Capacity);
				break;
			// New members are appended, so decoding into a roster that already holds members keeps
			// them.
			case 3:
				size -= WireFormat.ReadVarint32(stream, out len);
				submessage = new App.Messages.Ranking2.RankingMessage();
				submessage.Decode(stream, len);
				size -= len;
				_Members.Add(submessage);
				break;
			}
		}
	}
}
}
