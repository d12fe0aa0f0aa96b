/*
 * Describes a zone by an id, a state value and a list of GridPosition entries. The id and state
 * are always written as varints, and each position follows as a length-delimited entry under tag
 * 26. ComputeSize and Serialize both ask every position for its size, so the length prefixes match
 * the bytes written. Deserialize appends each position it reads to the existing list and sends
 * unknown field numbers to SkipField, which returns how many bytes it stepped over so the
 * remaining length stays correct.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Game.Zones
{
	public class Zone : App.Protocol.MessageBase
	{
		private int size;
		//id
		private int id;
		//state
		private int stateValue;
		//entrys
		private List<Game.Grid.GridPosition> positions;

		public int GetId()
		{
			return id;
		}
		public void SetId(int value)
		{
			id = value;
			size = 0;
		}
	
		public int state
		{
			get { return stateValue; }
			set { stateValue = value; size = 0;}
		}
	
		/// <summary>
		/// Returns a shallow copy of the list; the positions themselves are shared.
		/// </summary>
		public List<Game.Grid.GridPosition> GetPositions()
		{
			return positions.ToList();
		}
		/// <summary>
		/// Keeps the given list itself, not a copy.
		/// </summary>
		public void SetPositions(List<Game.Grid.GridPosition> value)
		{
			positions = value;
			size = 0;
		}
		public int GetPositionCount()
		{
			return positions.Count;
		}
		public Game.Grid.GridPosition GetPosition(int index)
		{
			return positions[index];
		}
		public void SetPosition(int index, Game.Grid.GridPosition position)
		{
			positions[index] = position;
			size = 0;
		}
		public void RemovePositionAt(int index)
		{
			positions.RemoveAt(index);
			size = 0;
		}
		public void AddPosition(Game.Grid.GridPosition position)
		{
			positions.Add(position);
			size = 0;
		}

		public Zone()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			// The list starts empty so the accessors and encoding work before any data is read.
			positions = new List<Game.Grid.GridPosition>();
		}

		public Zone(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			positions = new List<Game.Grid.GridPosition>();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(GetId());
				size += Encoding.WireFormat.ComputeVarint32Size(16);
				size += Encoding.WireFormat.ComputeVarint32Size(state);
				foreach(var position in positions)
				{
					// Tag 26 is field 3 with wire type 2. A position of x 1, y 2 is 4 bytes, so
					// each such entry adds 1 + 1 + 4 = 6.
					size += Encoding.WireFormat.ComputeVarint32Size(26);
					size += Encoding.WireFormat.ComputeVarint32Size(position.ComputeSize());
					size += position.ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, GetId());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, state);
			foreach(var position in positions)
			{
				Encoding.WireFormat.WriteVarint32(writer, 26);
				Encoding.WireFormat.WriteVarint32(writer, position.ComputeSize());
				position.Serialize(writer);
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
					length -= Encoding.WireFormat.ReadVarint32(reader, out id);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out stateValue);
					break;
				case 3:
					int positionLength ;
					Game.Grid.GridPosition position;
					// The prefix bounds the nested read: the position consumes exactly
					// positionLength bytes, and that count is then taken off.
					length -= Encoding.WireFormat.ReadVarint32(reader, out positionLength);
					position = new Game.Grid.GridPosition();
					position.Deserialize(reader, positionLength);
					length -= positionLength;
					positions.Add(position);
					break;
				default:
					length -= SkipField(reader, tag);
					break;
				}
			}
		}

		/// <summary>
		/// Consumes one field value after its tag and returns the number of bytes read, choosing
		/// how by the wire type in the tag's low three bits.
		/// </summary>
		private static int SkipField(BinaryReader reader, int tag)
		{
			switch (tag & 7)
			{
			case 0:
				int count = 0;
				byte b;
				// Counts varint bytes directly, since a byte with the 0x80 bit set is always
				// followed by another. The bytes 0xAC 0x02 count as two.
				do { b = reader.ReadByte(); count++; } while((b & 0x80) != 0);
				return count;
			case 1:
				reader.ReadBytes(8);
				return 8;
			case 2:
				int fieldLength;
				int read = Encoding.WireFormat.ReadVarint32(reader, out fieldLength);
				reader.ReadBytes(fieldLength);
				// Returns the prefix's own byte count plus the payload, so a 300-byte block
				// returns 2 + 300.
				return read + fieldLength;
			case 5:
				reader.ReadBytes(4);
				return 4;
			// Wire types other than 0, 1, 2 and 5 consume nothing and return zero.
			default:
				return 0;
			}
		}

	}

}
