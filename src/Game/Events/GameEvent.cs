/*
 * Encodes a game event with an id, a type, a parameter and an optional nested Party2, using the
 * same tagged varint format as its peers. The type is written every time, while the id, parameter
 * and party go out only when flagged by their setters or by Deserialize. The party is embedded as
 * tag 34, then its byte length, then its own encoding, so ComputeSize and Serialize both ask the
 * party for its size. Deserialize gives the party exactly its prefixed byte count from the shared
 * reader.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Events
{
	public class GameEvent : App.Protocol.MessageBase
	{
		private int size;
		//hasId
		private bool hasEventId;
		//id
		private int eventId;
		//type
		private EventType eventType;
		private bool hasParam;
		private int param;
		private bool hasParty;
		private Game.Party.Party2 party;
		/// <summary>
		/// Sent as its integer code; Deserialize casts whatever integer it reads to this type, so a
		/// value outside 0 to 2 is stored as is.
		/// </summary>
		public enum EventType{
			ITEM = 0,
			FIGHT = 1,
			BUFF = 2,
		}
	
		public int GetEventId()
		{
			return eventId;
		}
		public void SetEventId(int value)
		{
			eventId = value;
			hasEventId = true;
			size = 0;
		}
	
		public EventType GetEventType()
		{
			return eventType;
		}
		/// <summary>
		/// Sets no presence flag because the type is encoded every time, as ITEM (0) when never
		/// set.
		/// </summary>
		public void SetEventType(EventType value)
		{
			eventType = value;
			size = 0;
		}
	
		public int GetParam()
		{
			return param;
		}
		public void SetParam(int value)
		{
			param = value;
			hasParam = true;
			size = 0;
		}
	
		public Game.Party.Party2 GetParty()
		{
			return party;
		}
		public void SetParty(Game.Party.Party2 value)
		{
			party = value;
			hasParty = true;
			size = 0;
		}

		public GameEvent()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public GameEvent(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				if(hasEventId)
				{
					size += Encoding.WireFormat.ComputeVarint32Size(8);
					size += Encoding.WireFormat.ComputeVarint32Size(GetEventId());
				}
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size((int)GetEventType());
				if(hasParam)
				{
					size += Encoding.WireFormat.ComputeVarint32Size(24);
					size += Encoding.WireFormat.ComputeVarint32Size(GetParam());
				}
				if(hasParty)
				{
					// Tag 34 is field 4 with wire type 2 (4 << 3 | 2): the tag, then the party's
					// byte count as a varint, then the party bytes. A 5-byte party adds 1 + 1 + 5
					// = 7.
					size += Encoding.WireFormat.ComputeVarint32Size(34);
					size += Encoding.WireFormat.ComputeVarint32Size(GetParty().ComputeSize());
					size += GetParty().ComputeSize();
				}
			}
			return size;
		}

		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}

		public void Serialize(BinaryWriter writer)
		{
			if(hasEventId)
			{
				Encoding.WireFormat.WriteVarint32(writer, 8);
				Encoding.WireFormat.WriteVarint32(writer, GetEventId());
			}
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, (int)GetEventType());
			if(hasParam)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, GetParam());
			}
			if(hasParty)
			{
				Encoding.WireFormat.WriteVarint32(writer, 34);
				// This prefix must equal what the party's Serialize writes, because readers use it
				// to find where the party ends.
				Encoding.WireFormat.WriteVarint32(writer, GetParty().ComputeSize());
				GetParty().Serialize(writer);
			}
		}

		public void Deserialize(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}

		public void Deserialize(BinaryReader reader, int length)
		{
			while(length > 0)
			{
				int tag;
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out eventId);
					hasEventId = true;
					break;
				case 2:
					int typeValue;
					length -= Encoding.WireFormat.ReadVarint32(reader, out typeValue);
					eventType = (EventType)typeValue;
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32(reader, out param);
					hasParam = true;
					break;
				case 4:
					int partyLength ;
					// Reads the party's byte count, lets Party2 consume exactly that many bytes
					// from the same reader, then subtracts them here.
					length -= Encoding.WireFormat.ReadVarint32(reader, out partyLength);
					// A fresh Party2 replaces any earlier one, so if field 4 repeats, only the
					// last one is kept.
					party = new Game.Party.Party2();
					party.Deserialize(reader, partyLength);
					length -= partyLength;
					hasParty = true;
					break;
				}
			}
		}

	}

}
