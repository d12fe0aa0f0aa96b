/*
 * Represents a party as lists of PartyMember and ItemStack entries plus a level and an optional
 * experience value, in the same tagged format. Each member is written as tag 10 and each item as
 * tag 18, followed by a length prefix from the child's ComputeSize and then the child's bytes, so
 * both lists round-trip in order as repeated entries. Level is always written; experience only
 * after its setter or Deserialize has flagged it. Mutators clear the cached size, and Deserialize
 * appends to the existing lists instead of replacing them.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Game.Party
{
	public class Party2 : App.Protocol.MessageBase
	{
		private int size;
		//entrys
		private List<Game.Members.PartyMember> members;
		//items
		private List<Game.Items4.ItemStack> items;
		//lv
		private int lvValue;
		//hasExp
		private bool hasExp;
		//exp
		private int expValue;

		/// <summary>
		/// Returns a shallow copy: adding to or removing from the result leaves the party
		/// unchanged, but the member objects are shared.
		/// </summary>
		public List<Game.Members.PartyMember> GetMembers()
		{
			return members.ToList();
		}
		/// <summary>
		/// Keeps the caller's list itself, not a copy as GetMembers returns.
		/// </summary>
		public void SetMembers(List<Game.Members.PartyMember> value)
		{
			members = value;
			size = 0;
		}
		public int GetMemberCount()
		{
			return members.Count;
		}
		public Game.Members.PartyMember GetMember(int index)
		{
			return members[index];
		}
		public void SetMember(int index, Game.Members.PartyMember member)
		{
			members[index] = member;
			size = 0;
		}
		public void RemoveMemberAt(int index)
		{
			members.RemoveAt(index);
			size = 0;
		}
		public void AddMember(Game.Members.PartyMember member)
		{
			members.Add(member);
			size = 0;
		}
	
		/// <summary>
		/// The getter returns a copy like GetMembers, while the setter stores the given list
		/// itself.
		/// </summary>
		public List<Game.Items4.ItemStack> item
		{
			get { return items.ToList(); }
			set { items = value; size = 0;}
		}
	
		public int GetItemCount()
		{
			return items.Count;
		}
		public Game.Items4.ItemStack GetItem(int index)
		{
			return items[index];
		}
		public void SetItem(int index, Game.Items4.ItemStack itemStack)
		{
			items[index] = itemStack;
			size = 0;
		}
		public void RemoveItemAt(int index)
		{
			items.RemoveAt(index);
			size = 0;
		}
		public void AddItem(Game.Items4.ItemStack itemStack)
		{
			items.Add(itemStack);
			size = 0;
		}
	
		public int lv
		{
			get { return lvValue; }
			set { lvValue = value; size = 0;}
		}
	
		public int exp
		{
			get { return expValue; }
			set { expValue = value; hasExp = true; size = 0;}
		}

		/// <summary>
		/// Both lists start empty so the count, add and encode paths work before any data arrives.
		/// </summary>
		public Party2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			members = new List<Game.Members.PartyMember>();
			items = new List<Game.Items4.ItemStack>();
		}

		public Party2(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			members = new List<Game.Members.PartyMember>();
			items = new List<Game.Items4.ItemStack>();
			Deserialize(data);
		}

		public int ComputeSize()
		{
			if(size == 0)
			{
				foreach(var member in members)
				{
					// Tag 10 is field 1 with wire type 2. Each member adds its tag, the varint of
					// its size and its own bytes, so a 4-byte member adds 1 + 1 + 4 = 6.
					size += Encoding.WireFormat.ComputeVarint32Size(10);
					size += Encoding.WireFormat.ComputeVarint32Size(member.ComputeSize());
					size += member.ComputeSize();
				}
				foreach(var itemStack in items)
				{
					// Tag 18 is field 2, length-delimited, with the same layout as members.
					size += Encoding.WireFormat.ComputeVarint32Size(18);
					size += Encoding.WireFormat.ComputeVarint32Size(itemStack.ComputeSize());
					size += itemStack.ComputeSize();
				}
				size += Encoding.WireFormat.ComputeVarint32Size(24);
				size += Encoding.WireFormat.ComputeVarint32Size(lv);
				if(hasExp)
				{
					// Tag 32 is field 4 as a varint, counted only when hasExp is set.
					size += Encoding.WireFormat.ComputeVarint32Size(32);
					size += Encoding.WireFormat.ComputeVarint32Size(exp);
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
			// Writes members, then items, then level, then experience; Deserialize accepts these
			// entries in any order.
			foreach(var member in members)
			{
				Encoding.WireFormat.WriteVarint32(writer, 10);
				Encoding.WireFormat.WriteVarint32(writer, member.ComputeSize());
				member.Serialize(writer);
			}
			foreach(var itemStack in items)
			{
				Encoding.WireFormat.WriteVarint32(writer, 18);
				Encoding.WireFormat.WriteVarint32(writer, itemStack.ComputeSize());
				itemStack.Serialize(writer);
			}
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, lv);
			if(hasExp)
			{
				Encoding.WireFormat.WriteVarint32(writer, 32);
				Encoding.WireFormat.WriteVarint32(writer, exp);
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
					// Each field-1 entry becomes a new member appended to the list, and the member
					// consumes exactly memberLength bytes from the shared reader.
					int memberLength ;
					Game.Members.PartyMember member;
					length -= Encoding.WireFormat.ReadVarint32(reader, out memberLength);
					member = new Game.Members.PartyMember();
					member.Deserialize(reader, memberLength);
					length -= memberLength;
					members.Add(member);
					break;
				case 2:
					int itemLength ;
					Game.Items4.ItemStack itemStack;
					length -= Encoding.WireFormat.ReadVarint32(reader, out itemLength);
					itemStack = new Game.Items4.ItemStack();
					itemStack.Deserialize(reader, itemLength);
					length -= itemLength;
					items.Add(itemStack);
					break;
				case 3:
					// Sets the level without a flag because the level is always written.
					length -= Encoding.WireFormat.ReadVarint32(reader, out lvValue);
					break;
				case 4:
					length -= Encoding.WireFormat.ReadVarint32(reader, out expValue);
					hasExp = true;
					break;
				}
			}
		}

	}

}
