/*
 * Encodes and decodes an identifier (field 1) followed by a repeated list of ItemStack entries
 * (field 2), each entry written as its own tag, length prefix and body. The list is created in
 * both constructors and edited through the index and add/remove methods, each of which clears
 * cachedSize. ReadFrom appends decoded entries to the existing list, so decoding into an instance
 * that already holds entries keeps them.
 */
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace App.Entries
{
	 public class EntryList2:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int identifier;

		private List<Game.Items4.ItemStack> entries;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetIdentifier()
		{
			return this.identifier;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetIdentifier(int value)
		{
			this.identifier = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public List<Game.Items4.ItemStack> GetEntries()
		{
			// Returns a copy of the list, so adding to or removing from the result leaves this
			// message unchanged; use AddEntry or RemoveEntryAt to change it.
			return this.entries.ToList();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetEntries(List<Game.Items4.ItemStack> value)
		{
			// Stores the caller's list itself rather than a copy, so later edits made through that
			// reference change this message without clearing cachedSize.
			this.entries = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetEntryCount()
		{
			return this.entries.Count;
		}

		/// <summary>
		/// Index checking is that of List&lt;T&gt;: an index outside 0..Count-1 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Game.Items4.ItemStack GetEntry(int index)
		{
			return this.entries[index];
		}

		public void SetEntry(int index, Game.Items4.ItemStack entry)
		{
			this.entries[index] = entry;
			this.cachedSize = 0;
		}

		public void RemoveEntryAt(int index)
		{
			this.entries.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddEntry(Game.Items4.ItemStack entry)
		{
			this.entries.Add(entry);
			this.cachedSize = 0;
		}

		public EntryList2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.entries = new List<Game.Items4.ItemStack>();
		}

		public EntryList2(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.entries = new List<Game.Items4.ItemStack>();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetIdentifier());
				// Each entry adds its own tag 18 (field 2, wire type 2), a varint length and the
				// entry body. An empty list adds nothing beyond field 1.
				foreach (Game.Items4.ItemStack entry in this.entries)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(entry.ComputeSize());
					this.cachedSize += entry.ComputeSize();
				}
			}
			return this.cachedSize;
		}

		public byte[] ToBytes()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetIdentifier());
			// Entries are written in list order, and ReadFrom appends them in the same order, so a
			// round trip preserves the order.
			foreach (Game.Items4.ItemStack entry in this.entries)
			{
				Encoding.WireFormat.WriteVarint32(writer, 18);
				Encoding.WireFormat.WriteVarint32(writer, entry.ComputeSize());
				entry.Serialize(writer);
			}
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.identifier);
				}
				else
				{
					if (field == 2)
					{
						var length = 0;
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
						var entry = new Game.Items4.ItemStack();
						entry.Deserialize(reader, length);
						remaining -= length;
						// Appended rather than replaced: every field-2 occurrence becomes another
						// list element.
						this.entries.Add(entry);
					}
				}
			}
		}
	}
}
