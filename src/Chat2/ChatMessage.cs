/*
 * Carries a chat message as five fields written in a fixed order: sender, channel and timestamp as
 * varints, the text as a string under field 4, and flags under field 5. Every field is always
 * written, even when its value is zero. Setters clear the cached size, ComputeSize adds up each
 * key and value length, and Serialize emits the same sequence. Deserialize assigns fields by
 * number as they arrive, so the field order in the input does not matter.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace Chat2
{
public class ChatMessage : App.Protocol.MessageBase
{
	/// <summary>
	/// Cached byte length of the encoded message. Zero means it is stale, and each setter resets
	/// it.
	/// </summary>
	private int __cachedSize;
	
	private int _SenderId;
	public int GetSenderId() { return _SenderId; }
	public void SetSenderId(int value) { _SenderId = value; __cachedSize = 0; }
	
	private int _Channel;
	public int GetChannel() { return _Channel; }
	public void SetChannel(int value) { _Channel = value; __cachedSize = 0; }
	
	private int _Timestamp;
	public int GetTimestamp() { return _Timestamp; }
	public void SetTimestamp(int value) { _Timestamp = value; __cachedSize = 0; }
	
	private string _Text;
	public string GetText() { return _Text; }
	public void SetText(string value) { _Text = value; __cachedSize = 0; }
	
	private int _Flags;
	public int GetFlags() { return _Flags; }
	public void SetFlags(int value) { _Flags = value; __cachedSize = 0; }
	
	public ChatMessage() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}
	
	public ChatMessage(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetSenderId());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(GetChannel());
			__cachedSize += WireFormat.ComputeVarint32Size(24);
			__cachedSize += WireFormat.ComputeVarint32Size(GetTimestamp());
			// Key 34 decodes to field 4 (34 >> 3) with low bits 2 (34 & 7), unlike the other keys
			// here, whose low bits are 0.
			__cachedSize += WireFormat.ComputeVarint32Size(34);
			__cachedSize += WireFormat.ComputeStringSize(GetText());
			__cachedSize += WireFormat.ComputeVarint32Size(40);
			__cachedSize += WireFormat.ComputeVarint32Size(GetFlags());
		}
		return __cachedSize;
	}
	
	/// <summary>
	/// Builds the encoding in memory and returns an array of the bytes written.
	/// </summary>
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
		WireFormat.WriteVarint32(stream, GetSenderId());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, GetChannel());
		WireFormat.WriteVarint32(stream, 24);
		WireFormat.WriteVarint32(stream, GetTimestamp());
		WireFormat.WriteVarint32(stream, 34);
		WireFormat.WriteString(stream, GetText());
		WireFormat.WriteVarint32(stream, 40);
		WireFormat.WriteVarint32(stream, GetFlags());
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	/// <summary>
	/// size is the number of bytes this message occupies. Each read subtracts what it consumed, and
	/// the loop ends at zero or below. A string read subtracts its whole encoded length.
	/// </summary>
	public void Deserialize(BinaryReader stream, int size) 
	{
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			// For example, key 40 yields field 5.
			byte field_tag = (byte)(key>>3);
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _SenderId);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _Channel);
				break;
			case 3:
				size -= WireFormat.ReadVarint32(stream, out _Timestamp);
				break;
			case 4:
				size -= WireFormat.ReadString(stream, out _Text);
				break;
			case 5:
				size -= WireFormat.ReadVarint32(stream, out _Flags);
				break;
			}
		}
	}
}
}
