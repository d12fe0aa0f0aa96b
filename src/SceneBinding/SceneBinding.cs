/*
 * Binds a character and a slot to an optional scene id, encoded as varint fields 1, 2 and 3.
 * Character id and slot are always written. The scene id is written only once it has been assigned
 * or decoded, and it reads -1 until then. Setters clear the cached size so that ComputeSize
 * recomputes it, and Serialize writes the keys ComputeSize counts, in the same order.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace SceneBinding
{
public class SceneBinding : App.Protocol.MessageBase
{
	private int __cachedSize;
	
	private int _CharacterId;
	public int GetCharacterId() { return _CharacterId; }
	public void SetCharacterId(int value) { _CharacterId = value; __cachedSize = 0; }
	
	private int _Slot;
	public int GetSlot() { return _Slot; }
	public void SetSlot(int value) { _Slot = value; __cachedSize = 0; }
	
	/// <summary>
	/// Field 3 is included in the size and the output only while this is true. Assigning sceneId
	/// sets it, even when the value assigned is -1.
	/// </summary>
	private bool _HasSceneId;
	private int _SceneId;
	public int sceneId {
		get { return _SceneId; }
		set { _SceneId = value; _HasSceneId = true; __cachedSize = 0; }
	}
	
	public SceneBinding() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		// Default value read by sceneId when field 3 was never set or received.
		_SceneId = -1;
	}
	
	public SceneBinding(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_SceneId = -1;
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetCharacterId());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(GetSlot());
			// When the scene id is unset, ComputeSize counts only the key and value bytes of
			// fields 1 and 2.
			if(_HasSceneId)
			{
				__cachedSize += WireFormat.ComputeVarint32Size(24);
				__cachedSize += WireFormat.ComputeVarint32Size(sceneId);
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
		WireFormat.WriteVarint32(stream, GetCharacterId());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, GetSlot());
		if(_HasSceneId)
		{
			WireFormat.WriteVarint32(stream, 24);
			WireFormat.WriteVarint32(stream, sceneId);
		}
	}
	
	public void Deserialize(byte[] data) 
	{
		BinaryReader stream = new BinaryReader(new MemoryStream(data));
		Deserialize(stream, data.Length);
	}
	
	/// <summary>
	/// size is the byte count still to be read. The byte-array overload passes the whole array
	/// length.
	/// </summary>
	public void Deserialize(BinaryReader stream, int size) 
	{
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			byte field_tag = (byte)(key>>3);
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _CharacterId);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _Slot);
				break;
			// Receiving field 3 also sets the flag, so a decoded scene id is written again by
			// Serialize.
			case 3:
				size -= WireFormat.ReadVarint32(stream, out _SceneId);
				_HasSceneId = true;
				break;
			}
		}
	}
}
}
