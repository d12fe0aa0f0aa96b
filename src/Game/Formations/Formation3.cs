/*
 * Holds a formation's six integer settings and a list of nested UnitState effects, and converts
 * them to and from a key-plus-varint wire format. All six settings are always sized and written,
 * even when 0, under keys 8 through 48 (fields 1 to 6). Effects follow under key 58 as
 * length-prefixed nested messages. Setters clear cachedSize so ComputeSize recomputes, Serialize
 * emits exactly what ComputeSize counts, and Deserialize reads until its length budget is spent.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Formations
{
	public class Formation3 : App.Protocol.MessageBase
	{
		/// <summary>
		/// 0 marks the size as not yet computed; a real size is never 0, because six keys and six
		/// values are always counted, at least 12 bytes.
		/// </summary>
		private int cachedSize;
		private int width;
		public int GetWidth()
		{
			return width;
		}

		public void SetWidth(int value)
		{
			width = value;
			cachedSize = 0;
		}

		private int depth;
		public int GetDepth()
		{
			return depth;
		}

		public void SetDepth(int value)
		{
			depth = value;
			cachedSize = 0;
		}

		private int spacing;
		public int GetSpacing()
		{
			return spacing;
		}

		public void SetSpacing(int value)
		{
			spacing = value;
			cachedSize = 0;
		}

		private int energyValue;
		public int energy
		{
			get
			{
				return energyValue;
			}

			set
			{
				energyValue = value;
				cachedSize = 0;
			}
		}

		private int angle;
		public int GetAngle()
		{
			return angle;
		}

		public void SetAngle(int value)
		{
			angle = value;
			cachedSize = 0;
		}

		private int offset;
		public int GetOffset()
		{
			return offset;
		}

		public void SetOffset(int value)
		{
			offset = value;
			cachedSize = 0;
		}

		/// <summary>
		/// SetEffects keeps the passed list itself, while GetEffects returns a copy, so adding to
		/// or removing from the copy does not reach this object.
		/// </summary>
		private List<global::Protocol.Units.UnitState> effects;
		public List<global::Protocol.Units.UnitState> GetEffects()
		{
			return Enumerable.ToList(effects);
		}

		public void SetEffects(List<global::Protocol.Units.UnitState> value)
		{
			effects = value;
			cachedSize = 0;
		}

		public int CountEffects()
		{
			return effects.Count;
		}

		public global::Protocol.Units.UnitState GetEffectAt(int index)
		{
			return effects[index];
		}

		public void SetEffectAt(int index, global::Protocol.Units.UnitState value)
		{
			effects[index] = value;
			cachedSize = 0;
		}

		public void RemoveEffectAt(int index)
		{
			effects.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddEffect(global::Protocol.Units.UnitState value)
		{
			effects.Add(value);
			cachedSize = 0;
		}

		public Formation3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			effects = new List<global::Protocol.Units.UnitState>();
		}

		public Formation3(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			effects = new List<global::Protocol.Units.UnitState>();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: all settings 0 and no effects gives six one-byte keys plus six one-byte values,
		/// so 12; one effect whose own size is 3 adds 1 for key 58, 1 for the prefix and 3 for the
		/// body, giving 17.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetWidth());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetDepth());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSpacing());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(energy);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetAngle());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetOffset());
				foreach (var i_ in effects)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(58);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_.ComputeSize());
					cachedSize += i_.ComputeSize();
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
			Encoding.WireFormat.WriteVarint32(bw, GetWidth());
			Encoding.WireFormat.WriteVarint32(bw, 16);
			Encoding.WireFormat.WriteVarint32(bw, GetDepth());
			Encoding.WireFormat.WriteVarint32(bw, 24);
			Encoding.WireFormat.WriteVarint32(bw, GetSpacing());
			Encoding.WireFormat.WriteVarint32(bw, 32);
			Encoding.WireFormat.WriteVarint32(bw, energy);
			Encoding.WireFormat.WriteVarint32(bw, 40);
			Encoding.WireFormat.WriteVarint32(bw, GetAngle());
			Encoding.WireFormat.WriteVarint32(bw, 48);
			Encoding.WireFormat.WriteVarint32(bw, GetOffset());
			foreach (var i_ in effects)
			{
				Encoding.WireFormat.WriteVarint32(bw, 58);
				// Each effect's prefix comes from its ComputeSize, which must equal the bytes its
				// Serialize writes next.
				Encoding.WireFormat.WriteVarint32(bw, i_.ComputeSize());
				i_.Serialize(bw);
			}
		}

		public void Deserialize(System.Byte[] bytes_)
		{
			var BinaryReader_ = new BinaryReader(new MemoryStream(bytes_));
			Deserialize(BinaryReader_, bytes_.Length);
		}

		/// <summary>
		/// Each read returns the bytes it consumed, which are taken off len_; a scalar field seen
		/// twice keeps its last value, and fields may arrive in any order.
		/// </summary>
		public void Deserialize(BinaryReader br, int len_)
		{
			while (len_ > 0)
			{
				int i_;
				len_ -= Encoding.WireFormat.ReadVarint32(br, out i_);
				// Shifting off the wire-type bits turns key 48 into field 6 and key 58 into field
				// 7.
				int btag_ = (byte)(i_ >> 3);
				switch (btag_)
				{
					case 1:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out width);
						break;
					case 2:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out depth);
						break;
					case 3:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out spacing);
						break;
					case 4:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out energyValue);
						break;
					case 5:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out angle);
						break;
					case 6:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out offset);
						break;
					case 7:
						{
							int length;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out length);
							var item = new global::Protocol.Units.UnitState();
							// The child consumes exactly length bytes, and this method's len_ does
							// not see those reads, so the same count is deducted next.
							item.Deserialize(br, length);
							len_ -= length;
							effects.Add(item);
							break;
						}
				}
			}
		}
	}
}
