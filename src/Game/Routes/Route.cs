/*
 * Holds an index and a list of integer points, exposed through the property named value, and
 * converts them to and from a key-plus-varint wire format. index is always written under key 8.
 * Each point gets its own key 16, so Deserialize rebuilds the list by appending once for every
 * field 2 it meets, keeping both order and duplicates.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Routes
{
	public class Route : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int index;
		private List<int> points;
		public int GetIndex()
		{
			return index;
		}

		public void SetIndex(int value)
		{
			index = value;
			cachedSize = 0;
		}

		/// <summary>
		/// The getter returns a copy, while the setter keeps the given list itself and clears
		/// cachedSize.
		/// </summary>
		public List<int> value
		{
			get
			{
				return Enumerable.ToList(points);
			}

			set
			{
				points = value;
				cachedSize = 0;
			}
		}

		public int CountPoints()
		{
			return points.Count;
		}

		/// <summary>
		/// Here index is the parameter, which hides the field of the same name.
		/// </summary>
		public int GetPointAt(int index)
		{
			return points[index];
		}

		public void SetPointAt(int index, int value)
		{
			points[index] = value;
			cachedSize = 0;
		}

		public void RemovePointAt(int index)
		{
			points.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddPoint(int value)
		{
			points.Add(value);
			cachedSize = 0;
		}

		public Route()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			points = new List<int>();
		}

		public Route(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			points = new List<int>();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: index 2 and points 7 and 200 give 2 bytes for the index, 2 for the first point
		/// and 3 for the second (200 needs two 7-bit groups), so 7.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetIndex());
				foreach (var i_ in points)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_);
				}
			}

			return cachedSize;
		}

		public Byte[] Serialize()
		{
			var MemStream_ = new MemoryStream();
			var BinaryWriter_ = new BinaryWriter(MemStream_);
			Serialize(BinaryWriter_);
			return MemStream_.ToArray();
		}

		public void Serialize(BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32(bw, 8);
			Encoding.WireFormat.WriteVarint32(bw, GetIndex());
			foreach (var i_ in points)
			{
				Encoding.WireFormat.WriteVarint32(bw, 16);
				Encoding.WireFormat.WriteVarint32(bw, i_);
			}
		}

		public void Deserialize(System.Byte[] bytes_)
		{
			var BinaryReader_ = new BinaryReader(new MemoryStream(bytes_));
			Deserialize(BinaryReader_, bytes_.Length);
		}

		public void Deserialize(BinaryReader br, int len_)
		{
			while (len_ > 0)
			{
				int i_;
				len_ -= Encoding.WireFormat.ReadVarint32(br, out i_);
				int btag_ = (byte)(i_ >> 3);
				switch (btag_)
				{
					case 1:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out index);
						break;
					case 2:
						{
							int i;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out i);
							points.Add(i);
							break;
						}
				}
			}
		}
	}
}
