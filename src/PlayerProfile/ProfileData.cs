/*
 * Encodes a player profile in four fields that are always written: level, job, nickname and title
 * id. The job enum travels as its integer value under field 2 and is cast back on decode. The
 * nickname is written as a string under key 26. Setters clear the cached size, and Serialize must
 * emit exactly what ComputeSize counts.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace PlayerProfile
{
public class ProfileData : App.Protocol.MessageBase
{
	private int __cachedSize;
	
	private int _Level;
	public int GetLevel() { return _Level; }
	public void SetLevel(int value) { _Level = value; __cachedSize = 0; }
	
	/// <summary>
	/// Encoded through an int cast. Decoding casts any received integer back, and C# enum casts
	/// accept values that have no named member.
	/// </summary>
	private xNetwork.JobType _Job;
	public xNetwork.JobType job {
		get { return _Job; }
		set { _Job = value; __cachedSize = 0; }
	}
	
	private string _Nickname;
	public string GetNickname() { return _Nickname; }
	public void SetNickname(string value) { _Nickname = value; __cachedSize = 0; }
	
	private int _TitleId;
	public int GetTitleId() { return _TitleId; }
	public void SetTitleId(int value) { _TitleId = value; __cachedSize = 0; }
	
	public ProfileData() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}
	
	public ProfileData(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetLevel());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size((int)job);
			// Key 26 is field 3 with low bits 2 (26 & 7). Key 32 is field 4 with low bits 0.
			__cachedSize += WireFormat.ComputeVarint32Size(26);
			__cachedSize += WireFormat.ComputeStringSize(GetNickname());
			__cachedSize += WireFormat.ComputeVarint32Size(32);
			__cachedSize += WireFormat.ComputeVarint32Size(GetTitleId());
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
		WireFormat.WriteVarint32(stream, GetLevel());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, (int)job);
		WireFormat.WriteVarint32(stream, 26);
		WireFormat.WriteString(stream, GetNickname());
		WireFormat.WriteVarint32(stream, 32);
		WireFormat.WriteVarint32(stream, GetTitleId());
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	public void Deserialize(BinaryReader stream, int size) 
	{
		// Reads keys and values until size, the number of bytes left, drops to zero or below.
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			// Holds the raw job number before it is cast to JobType.
			int value;
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _Level);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out value);
				_Job = (xNetwork.JobType)value;
				break;
			case 3:
				size -= WireFormat.ReadString(stream, out _Nickname);
				break;
			case 4:
				size -= WireFormat.ReadVarint32(stream, out _TitleId);
				break;
			}
		}
	}
}
}
