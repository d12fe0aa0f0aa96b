using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Queries
{
	/// <summary>
	/// Message with a kind, two repeated int lists (ids, tags) and a mode; kind and mode are always
	/// written, the lists only as many times as they have elements.
	/// </summary>
	public class Query : awr.MessageBase
	{
		private int cachedSize = (int)0;
		private int kind = (int)0;
		public int GetKind()
		{
			return this.kind;
		}
		public void SetKind(int value)
		{
			this.kind = value;
			this.cachedSize = (int)0;
		}
		private List<int> ids = null;
		/// <summary>
		/// Returns a copy; edits go through AddId, SetId or RemoveIdAt so the size cache is
		/// cleared.
		/// </summary>
		public List<int> GetIds()
		{
			return this.ids.ToList<int>();
		}
		/// <summary>
		/// Keeps the passed list itself; editing it afterwards changes what is written without
		/// clearing cachedSize.
		/// </summary>
		public void SetIds(List<int> value)
		{
			this.ids = value;
			this.cachedSize = (int)0;
		}
		public int GetIdCount()
		{
			return this.ids.Count;
		}
		public int GetId(int index)
		{
			return this.ids[(int)index];
		}
		public void SetId(int index, int value)
		{
			this.ids[(int)index] = (int)value;
			this.cachedSize = (int)0;
		}
		public void RemoveIdAt(int index)
		{
			this.ids.RemoveAt((int)index);
			this.cachedSize = (int)0;
		}
		public void AddId(int value)
		{
			this.ids.Add(item: value);
			this.cachedSize = (int)0;
		}
		/// <summary>
		/// Tags here are data values of field 3, not wire tags.
		/// </summary>
		private List<int> tags = null;
		public List<int> GetTags()
		{
			return this.tags.ToList<int>();
		}
		public void SetTags(List<int> value)
		{
			this.tags = value;
			this.cachedSize = (int)0;
		}
		public int GetTagCount()
		{
			return this.tags.Count;
		}
		public int GetTag(int index)
		{
			return this.tags[(int)index];
		}
		public void SetTag(int index, int value)
		{
			this.tags[(int)index] = (int)value;
			this.cachedSize = (int)0;
		}
		public void RemoveTagAt(int index)
		{
			this.tags.RemoveAt((int)index);
			this.cachedSize = (int)0;
		}
		public void AddTag(int value)
		{
			this.tags.Add(item: value);
			this.cachedSize = (int)0;
		}
		private int mode = (int)0;
		public int GetMode()
		{
			return this.mode;
		}
		public void SetMode(int value)
		{
			this.mode = value;
			this.cachedSize = (int)0;
		}
		public Query() : base()
		{
			this.ids = new List<int>();
			this.tags = new List<int>();
		}
		public Query(byte[] data) : base()
		{
			this.ids = new List<int>();
			this.tags = new List<int>();
			this.MergeFrom((byte[])data);
		}
		public int CalculateSize()
		{
			if (((int)this.cachedSize == (int)0))
			{
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)8);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetKind());
				// Each id adds its own tag 16 plus varint; with ids 1, 2 and tags 7 this loop and
				// the next add 4 + 2 bytes.
				foreach (int i in this.ids)
				{
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)16);
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)i);
				}
				foreach (int j in this.tags)
				{
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)24);
					this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)j);
				}
				// Mode is written last as field 4 with tag 32, after both lists, matching WriteTo.
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)32);
				this.cachedSize += (int)Encoding.WireFormat.ComputeVarint32Size((int)this.GetMode());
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
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetKind());
			foreach (int i in this.ids)
			{
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)16);
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)i);
			}
			foreach (int j in this.tags)
			{
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)24);
				Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)j);
			}
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)32);
			Encoding.WireFormat.WriteVarint32((BinaryWriter)writer, (int)this.GetMode());
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader((System.IO.Stream)new MemoryStream((byte[])data));
			this.ReadFields((BinaryReader)reader, (int)data.Length);
		}
		/// <summary>
		/// Order on the wire does not matter for reading: each list field appends, and kind and
		/// mode take the last value seen.
		/// </summary>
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
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.kind);
					break;
				case (int)2:
					int idValue;
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out idValue);
					// Appends to the existing list, so merging into a filled Query adds to it.
					this.ids.Add(item: idValue);
					break;
				case (int)3:
					int tagValue;
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out tagValue);
					this.tags.Add(item: tagValue);
					break;
				case (int)4:
					limit -= (int)Encoding.WireFormat.ReadVarint32((BinaryReader)reader, out this.mode);
					break;
				}
			}
		}
	}
}
