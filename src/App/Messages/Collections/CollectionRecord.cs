/*
 * Holds two integers plus one growable list of integers and one of strings, and converts them to
 * and from a tagged varint byte layout. Every mutator clears the cached size, and
 * GetSerializedSize recomputes it lazily. Serialize writes the fields in the same order the size
 * is summed: code, total, each number, then each text. Deserialize reads tags until its byte
 * budget runs out, routing each one by field number and appending list items as they arrive.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace App.Messages.Collections {
	public class CollectionRecord: App.Protocol.MessageBase {
		/// <summary>
		/// Byte count from the last GetSerializedSize call; zero means not yet computed. A computed
		/// size is never zero, because the two fixed tags alone add bytes.
		/// </summary>
		private int cachedSize;
		private int code;
		private int total;
		private List<int> numbers;
		private List<string> texts;
		public int GetCode() {
			return code;
		}
		public void SetCode(int value) {
			this.code = value;
			this.cachedSize = 0;
		}
		public int GetTotal() {
			return total;
		}
		public void SetTotal(int value) {
			this.total = value;
			this.cachedSize = 0;
		}
		/// <summary>
		/// Returns a shallow copy, so adding to or removing from the result leaves this record's
		/// list and cached size untouched.
		/// </summary>
		public List<int> GetNumbers() {
			return numbers.ToList();
		}
		/// <summary>
		/// Keeps the given list instance itself rather than a copy.
		/// </summary>
		public void SetNumbers(List<int> value) {
			this.numbers = value;
			this.cachedSize = 0;
		}
		public int GetNumberCount() {
			return this.numbers.Count;
		}
		public int GetNumber(int position) {
			return numbers[position];
		}
		public void SetNumber(int position, int number) {
			this.numbers[position] = number;
			this.cachedSize = 0;
		}
		public void RemoveNumber(int position) {
			this.numbers.RemoveAt(position);
			this.cachedSize = 0;
		}
		public void AddNumber(int number) {
			this.numbers.Add(number);
			this.cachedSize = 0;
		}
		public List<string> GetTexts() {
			return texts.ToList();
		}
		public void SetTexts(List<string> value) {
			this.texts = value;
			this.cachedSize = 0;
		}
		public int GetTextCount() {
			return this.texts.Count;
		}
		public string GetText(int position) {
			return texts[position];
		}
		public void SetText(int position, string text) {
			this.texts[position] = text;
			this.cachedSize = 0;
		}
		public void RemoveText(int position) {
			this.texts.RemoveAt(position);
			this.cachedSize = 0;
		}
		public void AddText(string text) {
			this.texts.Add(text);
			this.cachedSize = 0;
		}
		public CollectionRecord() {
			// Runs before the lists exist; the byte-array constructor chains here, so it also runs
			// before Deserialize.
			Bootstrapper.Bootstrap3.EnsureInitialized();
			numbers = new List<int>();
			texts = new List<string>();
		}
		public CollectionRecord(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				// Example: code 2, total 130 and numbers [7] give 1 + 1 + 1 + 2 + 1 + 1 = 7 bytes,
				// since 130 needs two seven-bit varint groups.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCode());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTotal());
				foreach (var number in numbers) {
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(number);
				}
				foreach (var text in texts) {
					// Tag 34 shifted right by three gives field 4, which matches the reader's case
					// for texts; each text pays for its own tag.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
					this.cachedSize += Encoding.WireFormat.ComputeStringSize(text);
				}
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetCode());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetTotal());
			foreach (var number in numbers) {
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, number);
			}
			foreach (var text in texts) {
				Encoding.WireFormat.WriteVarint32(writer, 34);
				Encoding.WireFormat.WriteString(writer, text);
			}
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Reads tags until remaining reaches zero; each read reports the bytes it consumed, and
		/// those are subtracted. Scalars are overwritten and list items appended, so deserializing
		/// into a filled record adds to its lists.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Only the field number is kept; the low three bits of the tag are not examined.
				var fieldNumber = (byte) (tag >> 3);
				int number;
				string text;
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.code);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.total);
					break;
				case 3:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out number);
					numbers.Add(number);
					break;
				case 4:
					remaining -= Encoding.WireFormat.ReadString(reader, out text);
					texts.Add(text);
					break;
				}
			}
		}
	}
}
