/*
 * Holds a title and an ordered list of Label2 entries, and converts them to and from a
 * protobuf-style tagged byte stream. The setters and list mutators zero __cachedSize, and
 * ComputeSize then rebuilds the total on its next read by summing the tag, length prefix and
 * payload of each field. ToByteArray runs WriteTo, which writes the title under tag 10 and then
 * each item under tag 18 with a size prefix. MergeFrom reverses this: it reads tags until its byte
 * budget is used up and appends each decoded item to the current list.
 */
using App.Wire.Label;
using Encoding;
namespace App.Bag
{
	public class Inventory3 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero means the size has not been computed yet. Each mutator resets it so that the next
		/// ComputeSize read recounts.
		/// </summary>
		private int __cachedSize = 0;
		private string title_ = default(string);
		private global::System.Collections.Generic.List<Label2> items_ = new global::System.Collections.Generic.List<Label2>();
		
		public string Title {
			get { return title_; }
			set { title_ = value; __cachedSize = 0; }
		}
		public global::System.Collections.Generic.List<Label2> Items {
			// Returns a new list on each call, so adding to or removing from it leaves items_
			// unchanged. Use AddItem, SetItem or RemoveItemAt to change the message.
			get { return global::System.Linq.Enumerable.ToList(items_); }
			// Stores the given list itself, not a copy.
			set { items_ = value; __cachedSize = 0; }
		}
		public int ItemCount { 
			get { return items_.Count; } 
		}
		public Label2 GetItem(int index) {
			return items_[index];
		}
		public void SetItem(int index, Label2 val) {
			items_[index] = val;
			__cachedSize = 0;
		}
		public void RemoveItemAt(int index) {
			items_.RemoveAt(index);
			__cachedSize = 0;
		}
		public void AddItem(Label2 val) {
			items_.Add(val);
			__cachedSize = 0;
		}
		
		public Inventory3() { }
		
		public Inventory3(byte[] data) {
			MergeFrom(data);
		}
		
		public int ComputeSize {
			get {
				if (__cachedSize == 0) {
					__cachedSize += WireFormat.ComputeVarint32Size(10);
					__cachedSize += WireFormat.ComputeStringSize(Title);
					foreach (Label2 element in items_) {
						// Each item costs its tag, a varint holding its own size, and then that
						// many bytes. For an item whose size is 5, that is 1 + 1 + 5 = 7 bytes.
						__cachedSize += WireFormat.ComputeVarint32Size(18);
						__cachedSize += WireFormat.ComputeVarint32Size(element.ComputeSize());
						__cachedSize += element.ComputeSize();
					}
				}
				return __cachedSize;
			}
		}
		
		public byte[] ToByteArray() {
			global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream();
			global::System.IO.BinaryWriter __output = new global::System.IO.BinaryWriter(ms);
			WriteTo(__output);
			return ms.ToArray();
		}
		
		public void WriteTo(global::System.IO.BinaryWriter __output) {
			WireFormat.WriteVarint32(__output, 10);
			WireFormat.WriteString(__output, Title);
			foreach (Label2 element in items_) {
				WireFormat.WriteVarint32(__output, 18);
				// This prefix must equal the number of bytes element.WriteTo writes, because
				// MergeFrom gives exactly that many bytes to the nested reader.
				WireFormat.WriteVarint32(__output, element.ComputeSize());
				element.WriteTo(__output);
			}
		}
		
		public void MergeFrom(byte[] data) {
			global::System.IO.BinaryReader input = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
			MergeFrom(input, data.Length);
		}
		
		public void MergeFrom(global::System.IO.BinaryReader input, int length) {
			__cachedSize = 0;
			// length is the remaining byte budget, and each read subtracts the count of bytes it
			// consumed.
			while (length > 0) {
				int tag;
				length -= WireFormat.ReadVarint32(input, out tag);
				// The low three bits hold the wire type, and shifting them off leaves the field
				// number. For example, tag 18 gives field 2.
				byte fieldNumber = (byte)(tag >> 3);
				int len;
				switch (fieldNumber) {
				case 1:
					length -= WireFormat.ReadString(input, out title_);
					break;
				case 2:
					{
						length -= WireFormat.ReadVarint32(input, out len);
						Label2 subBuilder = new Label2();
						// The nested reader consumes len bytes, and subtracting len afterwards
						// keeps the outer budget in step with it.
						subBuilder.MergeFrom(input, len);
						length -= len;
						// Items are appended rather than replaced, so merging the same bytes twice
						// duplicates the items.
						items_.Add(subBuilder);
						break;
					}
				}
			}
		}
    }
}
