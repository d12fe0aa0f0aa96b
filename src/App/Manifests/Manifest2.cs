/*
 * Holds six integers, a name string, a list of ScoreTable parts and a list of integer codes, and
 * encodes them as pairs of tag and value. Every mutator, including the Level and name property
 * setters, clears cachedSize so that CalculateSize recomputes from scratch. WriteTo always emits
 * the six integers and the name as fields 1 to 7, with the name as field 4. It then writes one
 * length-prefixed block per part and one tagged varint per code. CalculateSize adds the same
 * pieces in the same order. ReadFields reverses the process, building each ScoreTable from the
 * shared reader and appending parts and codes to the existing lists.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Manifests
{
	public class Manifest2 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero marks the length as unknown; CalculateSize reuses any nonzero value until a mutator
		/// clears it.
		/// </summary>
		private int cachedSize = 0;
		private int version = 0;
		public int GetVersion()
		{
			return this.version;
		}
		public void SetVersion(int value)
		{
			this.version = value;
			this.cachedSize = 0;
		}
		private int level = 0;
		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
				this.cachedSize = 0;
			}
		}
		private int priority = 0;
		public int GetPriority()
		{
			return this.priority;
		}
		public void SetPriority(int value)
		{
			this.priority = value;
			this.cachedSize = 0;
		}
		/// <summary>
		/// Starts null and, unlike the integers, sits behind a property with no presence flag:
		/// field 4 is sized and written on every call, whatever its value.
		/// </summary>
		private string nameValue = null;
		public string name
		{
			get
			{
				return this.nameValue;
			}
			set
			{
				this.nameValue = value;
				this.cachedSize = 0;
			}
		}
		private int size = 0;
		public int GetSize()
		{
			return this.size;
		}
		public void SetSize(int value)
		{
			this.size = value;
			this.cachedSize = 0;
		}
		private int weight = 0;
		public int GetWeight()
		{
			return this.weight;
		}
		public void SetWeight(int value)
		{
			this.weight = value;
			this.cachedSize = 0;
		}
		private int rank = 0;
		public int GetRank()
		{
			return this.rank;
		}
		public void SetRank(int value)
		{
			this.rank = value;
			this.cachedSize = 0;
		}
		private List<Scoring.ScoreTable> parts = null;
		/// <summary>
		/// Returns a new list that holds the same ScoreTable references. Reordering the copy has no
		/// effect here, but changing one of its elements changes this message without clearing
		/// cachedSize.
		/// </summary>
		public List<Scoring.ScoreTable> GetParts()
		{
			return this.parts.ToList<Scoring.ScoreTable>();
		}
		/// <summary>
		/// Stores the given list itself, so later edits made through the caller's reference change
		/// what is written without clearing cachedSize.
		/// </summary>
		public void SetParts(List<Scoring.ScoreTable> value)
		{
			this.parts = value;
			this.cachedSize = 0;
		}
		public int GetPartCount()
		{
			return this.parts.Count;
		}
		public Scoring.ScoreTable GetPart(int index)
		{
			return this.parts[index];
		}
		public void SetPart(int index, Scoring.ScoreTable value)
		{
			this.parts[index] = value;
			this.cachedSize = 0;
		}
		public void RemovePartAt(int index)
		{
			this.parts.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddPart(Scoring.ScoreTable value)
		{
			this.parts.Add(item: value);
			this.cachedSize = 0;
		}
		private List<int> codes = null;
		public List<int> GetCodes()
		{
			return this.codes.ToList<int>();
		}
		/// <summary>
		/// Like SetParts, this keeps the caller's list rather than a copy.
		/// </summary>
		public void SetCodes(List<int> value)
		{
			this.codes = value;
			this.cachedSize = 0;
		}
		public int GetCodeCount()
		{
			return this.codes.Count;
		}
		public int GetCode(int index)
		{
			return this.codes[index];
		}
		public void SetCode(int index, int value)
		{
			this.codes[index] = value;
			this.cachedSize = 0;
		}
		public void RemoveCodeAt(int index)
		{
			this.codes.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddCode(int value)
		{
			this.codes.Add(item: value);
			this.cachedSize = 0;
		}
		/// <summary>
		/// Both lists must exist before any list method or ReadFields runs, because those methods
		/// and field cases 8 and 9 dereference them.
		/// </summary>
		public Manifest2() : base()
		{
			this.parts = new List<Scoring.ScoreTable>();
			this.codes = new List<int>();
		}
		/// <summary>
		/// The lists are created before MergeFrom because ReadFields appends into them.
		/// </summary>
		public Manifest2(byte[] data) : base()
		{
			this.parts = new List<Scoring.ScoreTable>();
			this.codes = new List<int>();
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetVersion());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.Level);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPriority());
				// 34 is field 4 with low bits 2 (4*8+2). No separate length term is added for the
				// string, so its whole encoded size comes from ComputeStringSize.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(name);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSize());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWeight());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(56);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRank());
				foreach (Scoring.ScoreTable part in this.parts)
				{
					// 66 is field 8 with low bits 2 (8*8+2). Each part adds a tag, a varint of
					// GetSerializedSize and that many bytes. For example, a part of 5 bytes costs
					// 1 + 1 + 5 = 7 bytes with standard varints.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(66);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(part.GetSerializedSize());
					this.cachedSize += part.GetSerializedSize();
				}
				foreach (int code in this.codes)
				{
					// 72 is field 9 with low bits 0 (9*8). Each code repeats its own tag, and an
					// empty list adds nothing.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(72);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(code);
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.Level);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetPriority());
			Encoding.WireFormat.WriteVarint32(writer, 34);
			Encoding.WireFormat.WriteString(writer, this.name);
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSize());
			Encoding.WireFormat.WriteVarint32(writer, 48);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWeight());
			Encoding.WireFormat.WriteVarint32(writer, 56);
			Encoding.WireFormat.WriteVarint32(writer, this.GetRank());
			foreach (Scoring.ScoreTable part in this.parts)
			{
				Encoding.WireFormat.WriteVarint32(writer, 66);
				Encoding.WireFormat.WriteVarint32(writer, part.GetSerializedSize());
				// The length written just before this comes from GetSerializedSize, so
				// part.Serialize must emit exactly that many bytes for ReadFields to find the next
				// tag.
				part.Serialize(writer);
			}
			foreach (int code in this.codes)
			{
				Encoding.WireFormat.WriteVarint32(writer, 72);
				Encoding.WireFormat.WriteVarint32(writer, code);
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.version);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
					break;
				case 3:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.priority);
					break;
				case 4:
					// The return value of ReadString is subtracted like the varint reads, so it
					// stands for every byte consumed for the string.
					limit -= Encoding.WireFormat.ReadString(reader, out this.nameValue);
					break;
				case 5:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.size);
					break;
				case 6:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.weight);
					break;
				case 7:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.rank);
					break;
				case 8:
					int length;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out length);
					Scoring.ScoreTable part = new Scoring.ScoreTable();
					// The nested read shares this reader, and limit drops by the declared length
					// rather than by what MergeFrom reports, so the two must agree to keep the
					// outer loop in line.
					part.MergeFrom(reader, length);
					limit -= length;
					// Parts and codes are appended, so MergeFrom on a filled message extends both
					// lists while the scalar fields are overwritten.
					this.parts.Add(item: part);
					break;
				case 9:
					int code;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out code);
					this.codes.Add(item: code);
					break;
				}
			}
		}
	}
}
