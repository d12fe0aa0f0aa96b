/*
 * Encodes a scene kind and a scene id as varint fields 1 and 2, both always written. Setters clear
 * the cached size, ComputeSize rebuilds it from the two keys and values, and Deserialize fills
 * fields by number until its byte budget is spent.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace Scene2
{
public class SceneInfo : App.Protocol.MessageBase
{
	/// <summary>
	/// Zero means recompute. The value is never zero once computed, since both keys take bytes.
	/// </summary>
	private int __cachedSize;
	
	private int _SceneKind;
	public int GetSceneKind() { return _SceneKind; }
	public void SetSceneKind(int value) { _SceneKind = value; __cachedSize = 0; }
	
	private int _SceneId;
	public int sceneId {
		get { return _SceneId; }
		set { _SceneId = value; __cachedSize = 0; }
	}
	
	public SceneInfo() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
	}
	
	public SceneInfo(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			// Keys 8 and 16 decode to fields 1 and 2 (value >> 3).
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetSceneKind());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(sceneId);
		}
		return __cachedSize;
	}
	
	/// <summary>
	/// Wraps the writer overload and returns the bytes written.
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
		WireFormat.WriteVarint32(stream, GetSceneKind());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, sceneId);
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	/// <summary>
	/// size counts the unread bytes, and each read subtracts what it consumed.
	/// </summary>
	public void Deserialize(BinaryReader stream, int size) 
	{
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			// Dropping the low three bits of the key leaves the field number.
			byte field_tag = (byte)(key>>3);
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _SceneKind);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _SceneId);
				break;
			}
		}
	}
}
}
