/*
 * Holds a battle record of three integers and converts it to and from a stream of tagged varints.
 * Field 1 is always written. Fields 2 and 3 are written only after their setter or Deserialize has
 * flagged them present. Every setter clears the cached size so ComputeSize recounts, and
 * Deserialize reads tags until the byte count it was given is used up.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace Game.Battle
{
	public class BattleInfo : App.Protocol.MessageBase
	{
		/// <summary>
		/// Cached encoded byte count. Zero means not yet computed, so each setter resets it to
		/// force a recount.
		/// </summary>
		private int size;
		//battleId
		private int battleIdValue;
		private bool hasExtra;
		private int extra;
		//hasValue
		private bool hasValue;
		//value
		private int valueField;

		public int battleId
		{
			get { return battleIdValue; }
			set { battleIdValue = value; size = 0;}
		}

		public int GetExtra()
		{
			return extra;
		}
		public void SetExtra(int value)
		{
			extra = value;
			hasExtra = true;
			size = 0;
		}
	
		public int value
		{
			get { return valueField; }
			set { valueField = value; hasValue = true; size = 0;}
		}

		public BattleInfo()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public BattleInfo(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				// Tag 8 is field 1 with wire type 0 (1 << 3 | 0) and takes one byte, so a battleId
				// of 300 adds 1 + 2 = 3 bytes.
				size += Encoding.WireFormat.ComputeVarint32Size(8);
				size += Encoding.WireFormat.ComputeVarint32Size(battleId);
				if(hasExtra)
				{
					// Tag 16 is field 2 as a varint, counted only when extra was set or read.
					size += Encoding.WireFormat.ComputeVarint32Size(16);
					size += Encoding.WireFormat.ComputeVarint32Size(GetExtra());
				}
				if(hasValue)
				{
					size += Encoding.WireFormat.ComputeVarint32Size(24);
					size += Encoding.WireFormat.ComputeVarint32Size(value);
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
			Encoding.WireFormat.WriteVarint32(writer, battleId);
			if(hasExtra)
			{
				Encoding.WireFormat.WriteVarint32(writer, 16);
				Encoding.WireFormat.WriteVarint32(writer, GetExtra());
			}
			if(hasValue)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, value);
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
				// ReadVarint32 returns the number of bytes it consumed, and that count is taken
				// off the remaining length so the loop stops at the end of the message.
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// The low three bits hold the wire type, so shifting by three leaves the field
				// number: tag 24 gives field 3.
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
					length -= Encoding.WireFormat.ReadVarint32(reader, out battleIdValue);
					break;
				case 2:
					length -= Encoding.WireFormat.ReadVarint32(reader, out extra);
					hasExtra = true;
					break;
				case 3:
					length -= Encoding.WireFormat.ReadVarint32(reader, out valueField);
					hasValue = true;
					break;
				}
			}
		}

	}

}
