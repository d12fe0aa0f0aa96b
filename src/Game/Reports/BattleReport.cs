/*
 * Holds a list of Position3 entries and an integer result, and converts them to and from a
 * key-plus-varint wire format. Each position is written under key 10 (field 1, length-delimited)
 * as its size from Position3.ComputeSize followed by its body. result is always written under key
 * 16. Deserialize reads each size back and lets a new Position3 parse exactly that many bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Reports
{
	public class BattleReport : App.Protocol.MessageBase
	{
		/// <summary>
		/// 0 means not yet computed; the always-written result key and value keep any computed size
		/// at least 2.
		/// </summary>
		private int cachedSize;
		/// <summary>
		/// SetPositions stores the given list itself, while GetPositions returns a copy.
		/// </summary>
		private List<Game.Positions.Position3> positions;
		public List<Game.Positions.Position3> GetPositions()
		{
			return Enumerable.ToList(positions);
		}

		public void SetPositions(List<Game.Positions.Position3> value)
		{
			positions = value;
			cachedSize = 0;
		}

		public int CountPositions()
		{
			return positions.Count;
		}

		public Game.Positions.Position3 GetPositionAt(int index)
		{
			return positions[index];
		}

		public void SetPositionAt(int index, Game.Positions.Position3 value)
		{
			positions[index] = value;
			cachedSize = 0;
		}

		public void RemovePositionAt(int index)
		{
			positions.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddPosition(Game.Positions.Position3 value)
		{
			positions.Add(value);
			cachedSize = 0;
		}

		private int resultValue;
		public int result
		{
			get
			{
				return resultValue;
			}

			set
			{
				resultValue = value;
				cachedSize = 0;
			}
		}

		public BattleReport()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			positions = new List<Game.Positions.Position3>();
		}

		public BattleReport(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			positions = new List<Game.Positions.Position3>();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: one position of size 5 and result 1 gives 1 + 1 + 5 = 7 for the entry and 2 for
		/// result, 9 in all.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				foreach (var i_ in positions)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_.ComputeSize());
					cachedSize += i_.ComputeSize();
				}

				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(result);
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
			foreach (var i_ in positions)
			{
				Encoding.WireFormat.WriteVarint32(bw, 10);
				Encoding.WireFormat.WriteVarint32(bw, i_.ComputeSize());
				i_.Serialize(bw);
			}

			Encoding.WireFormat.WriteVarint32(bw, 16);
			Encoding.WireFormat.WriteVarint32(bw, result);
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
						{
							int length;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out length);
							var item = new Game.Positions.Position3();
							item.Deserialize(br, length);
							// The nested parse does not update len_, so the prefix length is
							// subtracted here.
							len_ -= length;
							positions.Add(item);
							break;
						}

					case 2:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out resultValue);
						break;
				}
			}
		}
	}
}
