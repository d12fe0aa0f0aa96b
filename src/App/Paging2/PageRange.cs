/*
 * Holds a start, an end and a list of page numbers as a record of tagged varints. The setters and
 * list mutators clear cachedSize. WriteTo emits start (tag 8) and end (tag 16), then one entry
 * with tag 24 for each page, and CalculateSize sums the same pieces. Reading appends pages to the
 * current list and overwrites start and end.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace App.Paging2
{
	public class PageRange : App.Protocol.MessageBase
	{
		/// <summary>
		/// Zero stands for a stale length; CalculateSize recomputes only when it finds 0.
		/// </summary>
		private int cachedSize = 0;
		private int start = 0;
		public int GetStart()
		{
			return this.start;
		}
		public void SetStart(int value)
		{
			this.start = value;
			this.cachedSize = 0;
		}
		private int end = 0;
		public int GetEnd()
		{
			return this.end;
		}
		public void SetEnd(int value)
		{
			this.end = value;
			this.cachedSize = 0;
		}
		private List<int> pages = null;
		public List<int> GetPages()
		{
			// Returns a copy, so callers can change the result without affecting the pages that
			// are written.
			return this.pages.ToList<int>();
		}
		/// <summary>
		/// Keeps the caller's list rather than a copy, so edits made later through that reference
		/// do not clear cachedSize.
		/// </summary>
		public void SetPages(List<int> value)
		{
			this.pages = value;
			this.cachedSize = 0;
		}
		public int GetPageCount()
		{
			return this.pages.Count;
		}
		public int GetPage(int index)
		{
			return this.pages[index];
		}
		public void SetPage(int index, int value)
		{
			this.pages[index] = value;
			this.cachedSize = 0;
		}
		public void RemovePageAt(int index)
		{
			this.pages.RemoveAt(index);
			this.cachedSize = 0;
		}
		public void AddPage(int value)
		{
			this.pages.Add(value);
			this.cachedSize = 0;
		}
		public PageRange() : base()
		{
			this.pages = new List<int>();
		}
		public PageRange(byte[] data) : base()
		{
			// The list is created before MergeFrom because ReadFields adds pages into it.
			this.pages = new List<int>();
			this.MergeFrom(data);
		}
		public int CalculateSize()
		{
			if ((this.cachedSize == 0))
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStart());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetEnd());
				// Each page costs its own tag and a varint, with no packed form, so three pages
				// each below 128 add 3 * (1 + 1) = 6 bytes.
				foreach (int page in this.pages)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(page);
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetStart());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetEnd());
			foreach (int page in this.pages)
			{
				Encoding.WireFormat.WriteVarint32(writer, 24);
				Encoding.WireFormat.WriteVarint32(writer, page);
			}
		}
		public void MergeFrom(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFields(reader, data.Length);
		}
		public void ReadFields(BinaryReader reader, int limit)
		{
			// Clears the cached length first, because the values read below make any earlier total
			// stale.
			this.cachedSize = 0;
			while (limit > 0)
			{
				int tag;
				limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				byte field = (byte)(tag >> 3);
				switch ((int)field)
				{
				case 1:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.start);
					break;
				case 2:
					limit -= Encoding.WireFormat.ReadVarint32(reader, out this.end);
					break;
				case 3:
					int page;
					limit -= Encoding.WireFormat.ReadVarint32(reader, out page);
					// Repeated field 3 entries build up in the order they appear in the stream.
					this.pages.Add(page);
					break;
				}
			}
		}
	}
}
