/*
 * Encodes a kind, two integer lists and a mode as a record of tagged varints. WriteTo and
 * CalculateSize follow the same order: kind (tag 8), each id (tag 16), each entry of tags (tag
 * 24), then mode (tag 32). Mode therefore follows the lists on the wire even though it is a single
 * value. Every setter and list mutator clears cachedSize. ReadFields dispatches on the field
 * number, appending ids and tags and overwriting kind and mode.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Queries
{
	public class Query : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero marks the length as unknown, and any mutator sets it back to zero.
		/// </summary>
		private int cachedSize = 0;
		private int kind = 0;
		public int GetKind()
		{
			return this.kind;
		}
		public void SetKind(int value)
		{
			this.kind = value;
			this.cachedSize = 0;
		}
		private List<int> ids = null;
		public List<int> GetIds()
		{
			return this.ids.ToList<int>();
		}
		/// <summary>
		/// Stores the caller's list as it is, so later edits made through that reference are not
		/// followed by a cache reset.
		/// </summary>
		public void SetIds(List<int> value)
		{
			this.ids = value;
			this.cachedSize = 0;
		}
		public int GetIdCount()
		{
			return this.ids.Count;
		}
		public int GetId(int index)
		{
			return this.ids[index];
		}
		public void SetId(int index, int value)
		{
			this.ids[index] = value;
			this.cachedSize = 0;
		}
		public void RemoveIdAt(int index)
		{
			this.ids.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddId(int value)
		{
			this.ids.Add(item: value);
			this.cachedSize = 0;
		}
		/// <summary>
		/// Holds the values of field 3; these are data entries, not the wire tags that ReadFields
		/// decodes.
		/// </summary>
		private List<int> tags = null;
		public List<int> GetTags()
		{
			return this.tags.ToList<int>();
		}
		public void SetTags(List<int> value)
		{
			this.tags = value;
			this.cachedSize = 0;
		}
		public int GetTagCount()
		{
			return this.tags.Count;
		}
		public int GetTag(int index)
		{
			return this.tags[index];
		}
		public void SetTag(int index, int value)
		{
			this.tags[index] = value;
			this.cachedSize = 0;
		}
		public void RemoveTagAt(int index)
		{
			this.tags.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddTag(int value)
		{
			this.tags.Add(item: value);
			this.cachedSize = 0;
		}
		private int mode = 0;
		public int GetMode()
		{
			return this.mode;
		}
		public void SetMode(int value)
		{
			this.mode = value;
			this.cachedSize = 0;
		}
		public Query() : base()
		{
			this.ids = new List<int>();
			this.tags = new List<int>();
		}
		/// <summary>
		/// Both lists are created before MergeFrom, which appends into them.
		/// </summary>
		public Query(byte[] data) : base()
		{
			this.ids = new List<int>();
			this.tags = new List<int>();
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetKind());
				// Each id adds its own tag plus its varint. An empty list adds 0 bytes, and the
				// ids 1 and 200 add (1 + 1) + (1 + 2) = 5 bytes with standard varints.
				foreach (int i in this.ids)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(i);
				}
				foreach (int j in this.tags)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(j);
				}
				// Mode is always counted, even when it is 0, to match the unconditional write in
				// WriteTo.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMode());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetKind());
			foreach (int i in this.ids)
			{
				Encoding.WireFormat.WriteVarint32(writer, 16);
				Encoding.WireFormat.WriteVarint32(writer, i);
			}
			foreach (int j in this.tags)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, j);
			}
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, this.GetMode());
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
				// Shifting right by three keeps the field number, so 16 gives 2 and 32 gives 4.
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.kind);
					break;
				case 2:
					int idValue;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out idValue);
					// Field 2 entries are appended in stream order, so duplicate ids are kept and
					// existing ids stay in place.
					this.ids.Add(item: idValue);
					break;
				case 3:
					int tagValue;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out tagValue);
					this.tags.Add(item: tagValue);
					break;
				case 4:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.mode);
					break;
				}
			}
		}
	}
}
