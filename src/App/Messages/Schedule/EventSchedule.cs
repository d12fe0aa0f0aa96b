/*
 * Holds a schedule entry: an index, a priority, a list of party members, a list of key/value
 * pairs, an end time and flags. It converts these to and from a tagged byte layout with fields 1
 * through 6. Scalars are plain varints, and each list element is nested, written as its tag, then
 * its own size as a varint, then its bytes. The writer, the size sum and the reader walk the
 * fields in the same order, and every mutator zeroes the cached size so that GetSerializedSize
 * recomputes lazily.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace App.Messages.Schedule {
	public class EventSchedule: App.Protocol.MessageBase {
		private int cachedSize;
		private int indexValue;
		private int priority;
		/// <summary>
		/// Starts empty in the constructor; SetSlots swaps in the caller's list instance, and
		/// GetSlots hands back a shallow copy.
		/// </summary>
		private List<Game.Members.PartyMember> slots;
		/// <summary>
		/// Follows the same pattern as slots, holding NamedValue3 entries that are each sized
		/// through their own GetSerializedSize.
		/// </summary>
		private List<App.Messages.NamedValue2.NamedValue3> values;
		private int endTimeValue;
		private int flags;
		public int index {
			get {
				return indexValue;
			}
			set {
				this.indexValue = value;
				this.cachedSize = 0;
			}
		}
		public int GetPriority() {
			return priority;
		}
		public void SetPriority(int value) {
			this.priority = value;
			this.cachedSize = 0;
		}
		public List<Game.Members.PartyMember> GetSlots() {
			return slots.ToList();
		}
		public void SetSlots(List<Game.Members.PartyMember> value) {
			this.slots = value;
			this.cachedSize = 0;
		}
		public int GetSlotCount() {
			return this.slots.Count;
		}
		public Game.Members.PartyMember GetSlot(int position) {
			return slots[position];
		}
		public void SetSlot(int position, Game.Members.PartyMember member) {
			this.slots[position] = member;
			this.cachedSize = 0;
		}
		public void RemoveSlot(int position) {
			this.slots.RemoveAt(position);
			this.cachedSize = 0;
		}
		public void AddSlot(Game.Members.PartyMember member) {
			this.slots.Add(member);
			this.cachedSize = 0;
		}
		public List<App.Messages.NamedValue2.NamedValue3> GetValues() {
			return values.ToList();
		}
		public void SetValues(List<App.Messages.NamedValue2.NamedValue3> value) {
			this.values = value;
			this.cachedSize = 0;
		}
		public int GetValueCount() {
			return this.values.Count;
		}
		public App.Messages.NamedValue2.NamedValue3 GetValue(int position) {
			return values[position];
		}
		public void SetValue(int position, App.Messages.NamedValue2.NamedValue3 namedValue) {
			this.values[position] = namedValue;
			this.cachedSize = 0;
		}
		public void RemoveValue(int position) {
			this.values.RemoveAt(position);
			this.cachedSize = 0;
		}
		public void AddValue(App.Messages.NamedValue2.NamedValue3 namedValue) {
			this.values.Add(namedValue);
			this.cachedSize = 0;
		}
		/// <summary>
		/// Lowercase property over endTimeValue, serialized as field 5.
		/// </summary>
		public int endtime {
			get {
				return endTimeValue;
			}
			set {
				this.endTimeValue = value;
				this.cachedSize = 0;
			}
		}
		public int GetFlags() {
			return flags;
		}
		public void SetFlags(int value) {
			this.flags = value;
			this.cachedSize = 0;
		}
		public EventSchedule() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
			slots = new List<Game.Members.PartyMember>();
			values = new List<App.Messages.NamedValue2.NamedValue3>();
		}
		public EventSchedule(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPriority());
				// Each member costs its tag, the varint of its size and the size itself; a 20-byte
				// member adds 1 + 1 + 20 = 22.
				foreach (var member in slots) {
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(member.ComputeSize());
					this.cachedSize += member.ComputeSize();
				}
				foreach (var namedValue in values) {
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
					// Calls the entry's size twice; the second call returns the figure the entry
					// cached on the first.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(namedValue.GetSerializedSize());
					this.cachedSize += namedValue.GetSerializedSize();
				}
				// Fields 5 and 6 follow the lists, so in the byte stream the end time and flags
				// come after all nested entries.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.endtime);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFlags());
			}
			return this.cachedSize;
		}
		public byte[] Serialize() {
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, index);
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetPriority());
			foreach (var member in slots) {
				Encoding.WireFormat.WriteVarint32(writer, 26);
				Encoding.WireFormat.WriteVarint32(writer, member.ComputeSize());
				// The length prefix comes from member.ComputeSize while member.Serialize writes
				// the body, so both must agree on the member's byte count.
				member.Serialize(writer);
			}
			foreach (var namedValue in values) {
				Encoding.WireFormat.WriteVarint32(writer, 34);
				Encoding.WireFormat.WriteVarint32(writer, namedValue.GetSerializedSize());
				namedValue.Serialize(writer);
			}
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, endtime);
			Encoding.WireFormat.WriteVarint32(writer, 48);
			Encoding.WireFormat.WriteVarint32(writer, this.GetFlags());
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Fields may arrive in any order; the lists only grow, and scalar fields keep the last
		/// value read.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				int memberLength;
				Game.Members.PartyMember member;
				int valueLength;
				App.Messages.NamedValue2.NamedValue3 namedValue;
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.priority);
					break;
				case 3:
					// The length prefix becomes the member's budget; afterwards remaining drops by
					// that length, so the loop resumes at the byte after the member.
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out memberLength);
					member = new Game.Members.PartyMember();
					member.Deserialize(reader, memberLength);
					remaining -= memberLength;
					slots.Add(member);
					break;
				case 4:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out valueLength);
					// A fresh entry is created for each occurrence, so repeated field 4 tags
					// append one entry each.
					namedValue = new App.Messages.NamedValue2.NamedValue3();
					namedValue.Deserialize(reader, valueLength);
					remaining -= valueLength;
					values.Add(namedValue);
					break;
				case 5:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.endTimeValue);
					break;
				case 6:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.flags);
					break;
				}
			}
		}
	}
}
