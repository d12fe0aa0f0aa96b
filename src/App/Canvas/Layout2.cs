/*
 * Holds a width, a height, a list of Requirement entries and an optional level, and converts them
 * to and from a stream of tagged varints. Every setter and list mutator clears cachedSize, so
 * CalculateSize recomputes the encoded length on its next call. WriteTo emits width, then height,
 * then each Requirement as a length-prefixed block, and adds level only when hasLevel is set.
 * ReadFields reads the same tags back and hands field 3 to Requirement.MergeFrom on the shared
 * reader. The byte[] constructor and MergeFrom both pass the array length to ReadFields as its
 * byte budget.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Canvas
{
	public class Layout2 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means the encoded length is not known yet; CalculateSize returns any nonzero value
		/// unchanged.
		/// </summary>
		private int cachedSize = 0;
		private int width = 0;
		public int GetWidth()
		{
			return this.width;
		}
		public void SetWidth(int value)
		{
			this.width = value;
			this.cachedSize = 0;
		}
		private int height = 0;
		public int GetHeight()
		{
			return this.height;
		}
		public void SetHeight(int value)
		{
			this.height = value;
			this.cachedSize = 0;
		}
		private List<Game.Requirements.Requirement> items = null;
		public List<Game.Requirements.Requirement> GetItems()
		{
			// Returns a shallow copy, so adding to or removing from the result does not change
			// this message or its cached size.
			return this.items.ToList<Game.Requirements.Requirement>();
		}
		/// <summary>
		/// Stores the caller's list itself rather than a copy, so later edits made through that
		/// reference reach this message without clearing cachedSize.
		/// </summary>
		public void SetItems(List<Game.Requirements.Requirement> value)
		{
			this.items = value;
			this.cachedSize = 0;
		}
		public int GetItemCount()
		{
			return this.items.Count;
		}
		public Game.Requirements.Requirement GetItem(int index)
		{
			return this.items[index];
		}
		public void SetItem(int index, Game.Requirements.Requirement value)
		{
			this.items[index] = value;
			this.cachedSize = 0;
		}
		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddItem(Game.Requirements.Requirement value)
		{
			this.items.Add(item: value);
			this.cachedSize = 0;
		}
		private int level = 0;
		/// <summary>
		/// Only SetLevel or reading field 4 sets this, and nothing clears it, so once it is set the
		/// level is written on every WriteTo, even when the level is 0.
		/// </summary>
		private bool hasLevel = false;
		public int GetLevel()
		{
			return this.level;
		}
		public void SetLevel(int value)
		{
			this.level = value;
			this.hasLevel = true;
			this.cachedSize = 0;
		}
		public Layout2() : base()
		{
			this.items = new List<Game.Requirements.Requirement>();
		}
		public Layout2(byte[] data) : base()
		{
			this.items = new List<Game.Requirements.Requirement>();
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				// 8 is field 1 shifted left by three; WriteTo writes the same value before width,
				// and ReadFields turns it back into field 1 with tag >> 3.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWidth());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHeight());
				foreach (Game.Requirements.Requirement item in this.items)
				{
					// 26 is field 3 with low bits 2 (3*8+2). Each Requirement costs its tag, a
					// varint of its ByteSize, and the ByteSize bytes themselves, which matches the
					// three writes in WriteTo.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ByteSize());
					this.cachedSize += item.ByteSize();
				}
				if (this.hasLevel)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());
				}
			}
			return this.cachedSize;
		}
		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}
		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWidth());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetHeight());
			foreach (Game.Requirements.Requirement item in this.items)
			{
				Encoding.WireFormat.WriteVarint32(writer, 26);
				// The length prefix tells ReadFields exactly how many bytes to hand to
				// Requirement.MergeFrom.
				Encoding.WireFormat.WriteVarint32(writer, item.ByteSize());
				item.WriteTo(writer);
			}
			if (this.hasLevel)
			{
				Encoding.WireFormat.WriteVarint32(writer, 32);
				Encoding.WireFormat.WriteVarint32(writer, this.GetLevel());
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			// limit counts the bytes still belonging to this message. Each read subtracts the byte
			// count that ReadVarint32 returns, so the loop ends once the budget reaches 0 or drops
			// below it.
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.width);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.height);
					break;
				case 3:
					int length;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out length);
					Game.Requirements.Requirement item = new Game.Requirements.Requirement();
					// This nested read uses the same reader, and limit then drops by the declared
					// length rather than by a count from MergeFrom. The nested read must therefore
					// consume exactly length bytes, or the outer budget falls out of line.
					item.MergeFrom(reader, length);
					limit -= length;
					// Entries are appended, not replaced, so merging into a message that already
					// has items keeps the old items ahead of the new ones.
					this.items.Add(item: item);
					break;
				case 4:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
					this.hasLevel = true;
					break;
				}
			}
		}
	}
}
