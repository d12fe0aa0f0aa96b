/*
 * Encodes a movement order in which uid and path are written every time. The move type is written
 * only after it has been set through the property or read from field 3. Both constructors default
 * the type to WALK, so a command that never sets it reads back as WALK even though nothing is
 * sent. ComputeSize and Serialize walk the same fields in the same order, and setters reset
 * cachedSize so the next size call recomputes.
 */
namespace Protocol.Movement
{
	public class MoveCommand : App.Protocol.MessageBase
	{
		public enum MoveType
		{
			/// <summary>
			/// WALK is explicitly 1, which makes TELEPORT 2; 0 names no member.
			/// </summary>
			WALK = 1,
			TELEPORT
		}

		private int cachedSize;

		private int uidValue;

		public int uid
		{
			get
			{
				return this.uidValue;
			}
			set
			{
				this.uidValue = value;
				this.cachedSize = 0;
			}
		}

		private Game.Geometry.Point2D path;

		/// <summary>
		/// Set by the type setter or by decoding field 3; it decides whether tag 24 is emitted.
		/// </summary>
		private bool hasType;

		[System.Runtime.CompilerServices.SpecialName]
		public Game.Geometry.Point2D GetPath()
		{
			return this.path;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetPath(Game.Geometry.Point2D value)
		{
			this.path = value;
			this.cachedSize = 0;
		}

		public MoveCommand.MoveType type
		{
			get
			{
				return this.moveType;
			}
			set
			{
				this.moveType = value;
				this.hasType = true;
				this.cachedSize = 0;
			}
		}

		private MoveCommand.MoveType moveType;

		public MoveCommand()
		{
			this.moveType = MoveCommand.MoveType.WALK;
		}

		public MoveCommand(byte[] data)
		{
			this.moveType = MoveCommand.MoveType.WALK;
			this.Deserialize(data);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize()
		{
			if (this.cachedSize == 0)
			{
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.uid);
				// Tag 18 marks field 2 as length-delimited. Path must be non-null here and in
				// Serialize, because its ComputeSize is called directly.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPath().ComputeSize());
				this.cachedSize += this.GetPath().ComputeSize();
				if (this.hasType)
				{
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					// For example, uid 10, a 4-byte path and type TELEPORT give 1+1 + 1+1+4 + 1+1
					// = 10 bytes.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)this.type);
				}
			}
			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter stream = new System.IO.BinaryWriter(memoryStream);
			this.Serialize(stream);
			return memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter stream)
		{
			Encoding.WireFormat.WriteVarint32(stream, 8);
			Encoding.WireFormat.WriteVarint32(stream, this.uid);
			Encoding.WireFormat.WriteVarint32(stream, 18);
			Encoding.WireFormat.WriteVarint32(stream, this.GetPath().ComputeSize());
			this.GetPath().Serialize(stream);
			if (this.hasType)
			{
				Encoding.WireFormat.WriteVarint32(stream, 24);
				Encoding.WireFormat.WriteVarint32(stream, (int)this.type);
			}
		}

		public void Deserialize(byte[] data)
		{
			this.Deserialize(new System.IO.BinaryReader(new System.IO.MemoryStream(data)), data.Length);
		}

		public void Deserialize(System.IO.BinaryReader parser, int count)
		{
			while (count > 0)
			{
				int tag;
				count -= Encoding.WireFormat.ReadVarint32(parser, out tag);
				byte field = (byte)(tag >> 3);
				switch (field)
				{
				case 1:
				{
					count -= Encoding.WireFormat.ReadVarint32(parser, out this.uidValue);
					break;
				}
				case 2:
				{
					int length;
					count -= Encoding.WireFormat.ReadVarint32(parser, out length);
					this.path = new Game.Geometry.Point2D();
					// A new Point2D is created for each field 2 and filled by MergeFrom from
					// exactly the prefixed number of bytes.
					this.path.MergeFrom(parser, length);
					count -= length;
					break;
				}
				case 3:
				{
					int value;
					count -= Encoding.WireFormat.ReadVarint32(parser, out value);
					// Cast with no range check, and hasType is set so re-encoding keeps the field.
					this.moveType = (MoveCommand.MoveType)value;
					this.hasType = true;
					break;
				}
				}
			}
		}
	}
}
