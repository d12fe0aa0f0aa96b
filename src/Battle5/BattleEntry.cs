/*
 * Encodes and decodes a battle entry as tagged varint fields. Player id and battle id are always
 * written, and the scene id is written only once it has been assigned. Setters clear the cached
 * size so that ComputeSize recomputes it. Serialize writes the same keys that ComputeSize counts,
 * and Deserialize reads keys until its byte budget reaches zero.
 */
using Encoding;
using System.Linq;
using System.IO;
namespace Battle5
{
public class BattleEntry : App.Protocol.MessageBase
{
	/// <summary>
	/// Zero means the size has not been computed yet. A computed size is never zero, because each
	/// field adds at least its key byte.
	/// </summary>
	private int __cachedSize;
	
	private int _PlayerId;
	public int GetPlayerId() { return _PlayerId; }
	public void SetPlayerId(int value) { _PlayerId = value; __cachedSize = 0; }
	
	private int _BattleId;
	public int battleId {
		get { return _BattleId; }
		set { _BattleId = value; __cachedSize = 0; }
	}
	
	/// <summary>
	/// Set by the sceneId setter or by decoding field 3. While it is false, field 3 is left out of
	/// both the size and the output.
	/// </summary>
	private bool _HasSceneId;
	private int _SceneId;
	public int sceneId {
		get { return _SceneId; }
		set { _SceneId = value; _HasSceneId = true; __cachedSize = 0; }
	}
	
	public BattleEntry() 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		// sceneId reads -1 until field 3 is assigned or decoded.
		_SceneId = -1;
	}
	
	public BattleEntry(byte[] data) 
	{
		Bootstrapper.Bootstrap3.EnsureInitialized();
		_SceneId = -1;
		Deserialize(data);
	}
	
	public int ComputeSize()
	{
		if(__cachedSize == 0)
		{
			// Key 8 is field 1 (8 >> 3) with the low three bits zero. Keys 16 and 24 likewise give
			// fields 2 and 3.
			__cachedSize += WireFormat.ComputeVarint32Size(8);
			__cachedSize += WireFormat.ComputeVarint32Size(GetPlayerId());
			__cachedSize += WireFormat.ComputeVarint32Size(16);
			__cachedSize += WireFormat.ComputeVarint32Size(battleId);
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
		WireFormat.WriteVarint32(stream, GetPlayerId());
		WireFormat.WriteVarint32(stream, 16);
		WireFormat.WriteVarint32(stream, battleId);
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
	
	public void Deserialize(BinaryReader stream, int size) 
	{
		// size counts the bytes still unread, and each read subtracts the bytes it consumed. For a
		// top-level call, this budget is the whole array length.
		while(size > 0)
		{
			int key;
			size -= WireFormat.ReadVarint32(stream, out key);
			
			// Only the field number is used, because the low three bits of the key are dropped;
			// for example, key 24 gives 3.
			byte field_tag = (byte)(key>>3);
			switch(field_tag)
			{
			case 1:
				size -= WireFormat.ReadVarint32(stream, out _PlayerId);
				break;
			case 2:
				size -= WireFormat.ReadVarint32(stream, out _BattleId);
				break;
			case 3:
				size -= WireFormat.ReadVarint32(stream, out _SceneId);
				_HasSceneId = true;
				break;
			}
		}
	}
}
}
