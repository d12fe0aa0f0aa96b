/*
 * Encodes and decodes a progress record with eight fields. Total, num and window are always
 * written; limit, percent and delay are written only when their presence flag is set. Steps
 * (nested BattleInfo messages) and marks (integers) are repeated fields, with one tag per element.
 * Every mutator clears cachedSize so GetSerializedSize recomputes, and WriteTo emits fields in the
 * same order the size is summed. ReadFrom dispatches on field number, appends repeated elements to
 * the existing lists, and hands any other field number to SkipField, which consumes the value
 * according to its wire type.
 */
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace App.Progress2
{
	 public class Progress3:App.Protocol.MessageBase
	{
		private int cachedSize;

		private int total;

		/// <summary>
		/// Repeated nested messages. The list is created in both constructors, and SetSteps can
		/// swap in a caller's list in its place.
		/// </summary>
		private List<Game.Battle.BattleInfo> steps;

		private int numValue;

		private int window;

		/// <summary>
		/// Presence flags are set by SetLimit, the percent setter, SetDelay or ReadFrom, and the
		/// shown code never clears them, so a value of 0 that was explicitly set is still written.
		/// </summary>
		private bool hasLimit;

		private int limit;

		private bool hasPercent;

		private int percentValue;

		private bool hasDelay;

		private int delay;

		/// <summary>
		/// Repeated integers, each sent with its own tag 64 rather than as one packed block.
		/// </summary>
		private List<int> marks;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetTotal()
		{
			return this.total;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTotal(int value)
		{
			this.total = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public List<Game.Battle.BattleInfo> GetSteps()
		{
			// Returns a copy of the list, so edits to the result reach neither this message nor
			// its cachedSize.
			return this.steps.ToList();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSteps(List<Game.Battle.BattleInfo> value)
		{
			this.steps = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetStepCount()
		{
			return this.steps.Count;
		}

		public Game.Battle.BattleInfo GetStep(int index)
		{
			return this.steps[index];
		}

		public void SetStep(int index, Game.Battle.BattleInfo step)
		{
			this.steps[index] = step;
			this.cachedSize = 0;
		}

		public void RemoveStepAt(int index)
		{
			this.steps.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddStep(Game.Battle.BattleInfo step)
		{
			this.steps.Add(step);
			this.cachedSize = 0;
		}

		/// <summary>
		/// num is exposed as a property but behaves like the Get/Set pairs: assigning it clears
		/// cachedSize.
		/// </summary>
		public int num
		{
			get
			{
				return this.numValue;
			}

			set
			{
				this.numValue = value;
				this.cachedSize = 0;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetWindow()
		{
			return this.window;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetWindow(int value)
		{
			this.window = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetLimit()
		{
			return this.limit;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetLimit(int value)
		{
			this.limit = value;
			this.hasLimit = true;
			this.cachedSize = 0;
		}

		/// <summary>
		/// Assigning percent also raises hasPercent, so the field is encoded from then on.
		/// </summary>
		public int percent
		{
			get
			{
				return this.percentValue;
			}

			set
			{
				this.percentValue = value;
				this.hasPercent = true;
				this.cachedSize = 0;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetDelay()
		{
			return this.delay;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetDelay(int value)
		{
			this.delay = value;
			this.hasDelay = true;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public List<int> GetMarks()
		{
			return this.marks.ToList();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetMarks(List<int> value)
		{
			this.marks = value;
			this.cachedSize = 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetMarkCount()
		{
			return this.marks.Count;
		}

		public int GetMark(int index)
		{
			return this.marks[index];
		}

		public void SetMark(int index, int mark)
		{
			this.marks[index] = mark;
			this.cachedSize = 0;
		}

		public void RemoveMarkAt(int index)
		{
			this.marks.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddMark(int mark)
		{
			this.marks.Add(mark);
			this.cachedSize = 0;
		}

		public Progress3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.steps = new List<Game.Battle.BattleInfo>();
			this.marks = new List<int>();
		}

		public Progress3(byte[] data)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.steps = new List<Game.Battle.BattleInfo>();
			this.marks = new List<int>();
			this.FromBytes(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetTotal());
				foreach (Game.Battle.BattleInfo step in this.steps)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(step.ComputeSize());
					this.cachedSize += step.ComputeSize();
				}
				// num (tag 24) and window (tag 32) are counted unconditionally, even when 0.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.num);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWindow());
				// Tags 40, 48 and 56 are fields 5, 6 and 7 with wire type 0. Each pair counts only
				// when its flag is set, matching WriteTo.
				if (this.hasLimit)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLimit());
				}
				if (this.hasPercent)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.percent);
				}
				if (this.hasDelay)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(56);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDelay());
				}
				// With marks [1, 2], this adds the size of tag 64 twice, plus the varint size of
				// each value.
				foreach (int mark in this.marks)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(64);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(mark);
				}
			}
			return this.cachedSize;
		}

		public byte[] ToBytes()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		public void WriteTo(BinaryWriter writer)
		{
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetTotal());
			foreach (Game.Battle.BattleInfo step in this.steps)
			{
				Encoding.WireFormat.WriteVarint32(writer, 18);
				Encoding.WireFormat.WriteVarint32(writer, step.ComputeSize());
				step.Serialize(writer);
			}
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.num);
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWindow());
			if (this.hasLimit)
			{
				Encoding.WireFormat.WriteVarint32(writer, 40);
				Encoding.WireFormat.WriteVarint32(writer, this.GetLimit());
			}
			if (this.hasPercent)
			{
				Encoding.WireFormat.WriteVarint32(writer, 48);
				Encoding.WireFormat.WriteVarint32(writer, this.percent);
			}
			if (this.hasDelay)
			{
				Encoding.WireFormat.WriteVarint32(writer, 56);
				Encoding.WireFormat.WriteVarint32(writer, this.GetDelay());
			}
			// One tag plus one varint per mark, in list order.
			foreach (int mark in this.marks)
			{
				Encoding.WireFormat.WriteVarint32(writer, 64);
				Encoding.WireFormat.WriteVarint32(writer, mark);
			}
		}

		public void FromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			this.ReadFrom(reader, data.Length);
		}

		/// <summary>
		/// Consumes the value of an unrecognised field and returns how many bytes it used, so
		/// ReadFrom can keep remaining in step. Wire type 0 reads one varint. Wire type 2 reads a
		/// varint length and then that many bytes; for example, length 5 with a one-byte prefix
		/// returns 6. Wire types 1 and 5 read a fixed 8 or 4 bytes. Any other wire type consumes
		/// nothing and returns 0.
		/// </summary>
		private int SkipField(BinaryReader reader, int wireType)
		{
			var size = 0;
			if (wireType == 0)
			{
				var ignored = 0;
				size = Encoding.WireFormat.ReadVarint32(reader, out ignored);
			}
			else if (wireType == 2)
			{
				var length = 0;
				size = Encoding.WireFormat.ReadVarint32(reader, out length);
				reader.ReadBytes(length);
				size += length;
			}
			else if (wireType == 1 || wireType == 5)
			{
				size = wireType == 1 ? 8 : 4;
				reader.ReadBytes(size);
			}
			return size;
		}

		public void ReadFrom(BinaryReader reader, int remaining)
		{
			while (remaining > 0)
			{
				var tag = 0;
				var tagSize = Encoding.WireFormat.ReadVarint32(reader, out tag);
				remaining -= tagSize;
				// The field number is the tag shifted right by three; the wire type (tag & 7) is
				// used only when skipping.
				var fieldNumber = (byte)(tag >> 3);
				var field = fieldNumber;
				if (field == 1)
				{
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.total);
				}
				else
				{
					if (field == 2)
					{
						var length = 0;
						remaining -= Encoding.WireFormat.ReadVarint32(reader, out length);
						var step = new Game.Battle.BattleInfo();
						step.Deserialize(reader, length);
						remaining -= length;
						// Each field-2 occurrence adds a BattleInfo decoded from exactly length
						// bytes, and existing steps are kept.
						this.steps.Add(step);
					}
					else
					{
						if (field == 3)
						{
							remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.numValue);
						}
						else
						{
							if (field == 4)
							{
								remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.window);
							}
							else
							{
								if (field == 5)
								{
									remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.limit);
									// Decoded optional fields set their presence flag, so a
									// re-encode writes them back.
									this.hasLimit = true;
								}
								else
								{
									if (field == 6)
									{
										remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.percentValue);
										this.hasPercent = true;
									}
									else
									{
										if (field == 7)
										{
											remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.delay);
											this.hasDelay = true;
										}
										else
										{
											if (field == 8)
											{
												var mark = 0;
												remaining -= Encoding.WireFormat.ReadVarint32(reader, out mark);
												// Each field-8 occurrence appends one mark.
												this.marks.Add(mark);
											}
											else
											{
												// For example, tag 74 gives field 9 and wire type 2,
												// so SkipField reads a length and skips that many
												// bytes.
												remaining -= this.SkipField(reader, tag & 7);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
