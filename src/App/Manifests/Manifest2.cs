using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Manifests
{
	/// <summary>
	/// Message with seven scalar fields, a string name, a repeated list of length-prefixed
	/// ScoreTable parts and a repeated list of int codes; all scalars and the name are always
	/// written.
	/// </summary>
	public class Manifest2 : awr.MessageBase
	{
		private int cachedSize = (int)0;
		private int version = (int)0;
		public int GetVersion()
		{
			return this.version;
		}
		public void SetVersion(int value)
		{
			this.version = value;
			this.cachedSize = (int)0;
		}
		private int level = (int)0;
		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
				this.cachedSize = (int)0;
			}
		}
		private int priority = (int)0;
		public int GetPriority()
		{
			return this.priority;
		}
		public void SetPriority(int value)
		{
			this.priority = value;
			this.cachedSize = (int)0;
		}
		/// <summary>
		/// Starts null; it is passed as is to ComputeStringSize and WriteString, so a null name
		/// depends on how those handle it.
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
				this.cachedSize = (int)0;
			}
		}
		private int size = (int)0;
		public int GetSize()
		{
			return this.size;
		}
		public void SetSize(int value)
		{
			this.size = value;
			this.cachedSize = (int)0;
		}
		private int weight = (int)0;
		public int GetWeight()
		{
			return this.weight;
		}
		public void SetWeight(int value)
		{
			this.weight = value;
			this.cachedSize = (int)0;
		}
		private int rank = (int)0;
		public int GetRank()
		{
			return this.rank;
		}
		public void SetRank(int value)
		{
			this.rank = value;
			this.cachedSize = (int)0;
		}
		/// <summary>
		/// Parts are nested messages; each is prefixed by its size, so GetSerializedSize must match
		/// what its Serialize emits.
		/// </summary>
		private List<Scoring.ScoreTable> parts = null;
		/// <summary>
		/// Copies the list but not the tables in it; changing a table in place leaves this
		/// message's cachedSize stale.
		/// </summary>
		public List<Scoring.ScoreTable> GetParts()
		{
			return this.parts.ToList<Scoring.ScoreTable>();
		}
		public void SetParts(List<Scoring.ScoreTable> value)
		{
			this.parts = value;
			this.cachedSize = (int)0;
		}
		public int GetPartCount()
		{
			return this.parts.Count;
		}
		public Scoring.ScoreTable GetPart(int index)
		{
			return this.parts[(int)index];
		}
		public void SetPart(int index, Scoring.ScoreTable value)
		{
			this.parts[(int)index] = value;
			this.cachedSize = (int)0;
		}
		public void RemovePartAt(int index)
		{
			this.parts.RemoveAt((int)index);
			this.cachedSize = (int)0;
		}
		public void AddPart(Scoring.ScoreTable value)
		{
			this.parts.Add(item: value);
			this.cachedSize = (int)0;
		}
		private List<int> codes = null;
		public List<int> GetCodes()
		{
			return this.codes.ToList<int>();
		}
		public void SetCodes(List<int> value)
		{
			this.codes = value;
			this.cachedSize = (int)0;
		}
		public int GetCodeCount()
		{
			return this.codes.Count;
		}
		public int GetCode(int index)
		{
			return this.codes[(int)index];
		}
		public void SetCode(int index, int value)
		{
			this.codes[(int)index] = (int)value;
			this.cachedSize = (int)0;
		}
		public void RemoveCodeAt(int index)
		{
			this.codes.RemoveAt((int)index);
			this.cachedSize = (int)0;
		}
		public void AddCode(int value)
		{
			this.codes.Add(item: value);
			this.cachedSize = (int)0;
		}
		public Manifest2() : base()
		{
			this.parts = new List<Scoring.ScoreTable>();
			this.codes = new List<int>();
		}
		public Manifest2(byte[] data) : base()
		{
			this.parts = new List<Scoring.ScoreTable>();
			this.codes = new List<int>();
			this.MergeFrom((byte[])data);
		}
		public int CalculateSize()
		{
			if (((int)this.cachedSize == (int)0))
			{
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)8);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetVersion());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)16);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.Level);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)24);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetPriority());
				// Tag 34 is field 4 with wire type 2 (4 << 3 | 2), a length-delimited string.
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)34);
				// Uses the property name rather than the field; both read nameValue.
				this.cachedSize += (int)Encoding.WireFormat.ComputeStringSize(name);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)40);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetSize());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)48);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetWeight());
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)56);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetRank());
				foreach (Scoring.ScoreTable part in this.parts)
				{
					// Tag 66 is field 8 with wire type 2 (8 << 3 | 2); each part adds tag, its
					// size as a varint and its bytes, so a 10-byte part costs 1+1+10 = 12.
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)66);
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)part.GetSerializedSize());
					this.cachedSize += (int)part.GetSerializedSize();
				}
				foreach (int code in this.codes)
				{
					// Tag 72 is field 9 with wire type 0; each code adds its own tag and value.
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)72);
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)code);
				}
			}
			return this.cachedSize;
		}
		public byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter((System.IO.Stream)stream);
			this.WriteTo((BinaryWriter)writer);
			return stream.ToArray();
		}
		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)8);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetVersion());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)16);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.Level);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)24);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetPriority());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)34);
			// Write order must stay in step with CalculateSize so the two agree on the byte count.
			Encoding.WireFormat.WriteString((BinaryWriter)writer, (string)this.name);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)40);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetSize());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)48);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetWeight());
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)56);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetRank());
			foreach (Scoring.ScoreTable part in this.parts)
			{
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)66);
				// The size is written before the part's own bytes so a reader can bound the nested
				// read.
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)part.GetSerializedSize());
				part.Serialize((BinaryWriter)writer);
			}
			foreach (int code in this.codes)
			{
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)72);
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)code);
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader((System.IO.Stream)new MemoryStream((byte[])data));
			this.ReadFields((BinaryReader)reader, (int)data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			while (limit > (int)0)
			{
				int tag;
				limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out tag);
				byte field = (byte)(tag >> (int)3);
				switch ((int)field)
				{
				case (int)1:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.version);
					break;
				case (int)2:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.level);
					break;
				case (int)3:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.priority);
					break;
				case (int)4:
					// ReadString returns the bytes it used, including its length prefix, so limit
					// stays in step.
					limit -= (int)Encoding.WireFormat.ReadString((BinaryReader)reader, out this.nameValue);
					break;
				case (int)5:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.size);
					break;
				case (int)6:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.weight);
					break;
				case (int)7:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.rank);
					break;
				case (int)8:
					int length;
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out length);
					Scoring.ScoreTable part = new Scoring.ScoreTable();
					// The part reads exactly length bytes from the shared reader; limit is then
					// reduced by the same count so the outer loop resumes at the next tag.
					part.MergeFrom(reader, length);
					limit -= (int)length;
					this.parts.Add(item: part);
					break;
				// Codes append; field numbers above 9 read no value.
				case (int)9:
					int code;
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out code);
					this.codes.Add(item: code);
					break;
				}
			}
		}
	}
}
