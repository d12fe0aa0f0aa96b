/*
 * Encodes a roster slot of a slot index, a rank, a label string and an amount as tag-prefixed
 * fields and decodes them back. Setters clear the cached size, and GetSerializedSize re-sums in
 * the order Serialize writes. MergeFrom routes each tag by tag >> 3, reading field 3 as a string
 * and the rest as varints.
 */
namespace Protocol.Roster
{
	public class RosterSlot : App.Protocol.MessageBase
	{
		#region member fields

		/// <summary>
		/// Cached encoded length, stale when 0.
		/// </summary>
		private int __pbn__size;
		private int _slotIndex;
		private int _rank;
		private string _label;
		private int _amount;

		#endregion

		// Properties
		public  int GetSlotIndex()
		{
			return _slotIndex;
		}
		public  void SetSlotIndex(int value)
		{
			this._slotIndex = value;
			this.__pbn__size = 0;
		}
		public  int rank
		{
			get
			{
				return _rank;
			}
			set
			{
				this._rank = value;
				this.__pbn__size = 0;
			}
		}
		public  string GetLabel()
		{
			return _label;
		}
		public  void SetLabel(string value)
		{
			this._label = value;
			this.__pbn__size = 0;
		}
		public  int GetAmount()
		{
			return _amount;
		}
		public  void SetAmount(int value)
		{
			this._amount = value;
			this.__pbn__size = 0;
		}
		public RosterSlot()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public RosterSlot(byte[] buffer)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(buffer);
		}
		public  int GetSerializedSize()
		{
			// A nonzero cache is returned without re-summing; the setters are what put it back to
			// 0.
			if (this.__pbn__size == 0)
			{
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 8 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetSlotIndex() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 16 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( rank );
				// 26 = 3 << 3 | 2 marks the label as length-prefixed; it sits between varint tags
				// 16 (field 2) and 32 (field 4).
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 26 );
				this.__pbn__size += Encoding.WireFormat.ComputeStringSize( GetLabel() );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( 32 );
				this.__pbn__size += Encoding.WireFormat.ComputeVarint32Size( GetAmount() );
			}
			return this.__pbn__size;
		}
		public byte[] Serialize()
		{
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(output);
			this.Serialize(bw);
			return output.ToArray();
		}

		/// <summary>
		/// Writes the four fields in field-number order regardless of their values, in step with
		/// the sums in GetSerializedSize.
		/// </summary>
		public void Serialize(System.IO.BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32( bw, 8 );
			Encoding.WireFormat.WriteVarint32(bw, GetSlotIndex() );
			Encoding.WireFormat.WriteVarint32( bw, 16 );
			Encoding.WireFormat.WriteVarint32(bw, rank );
			Encoding.WireFormat.WriteVarint32( bw, 26 );
			Encoding.WireFormat.WriteString(bw, GetLabel() );
			Encoding.WireFormat.WriteVarint32( bw, 32 );
			Encoding.WireFormat.WriteVarint32(bw, GetAmount() );
		}
		public void MergeFrom(byte[] buffer)
		{
			System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));
			this.MergeFrom(reader, buffer.Length);
		}
		/// <summary>
		/// Fields may arrive in any order, and missing ones keep their old values, since each case
		/// overwrites only its own field.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int readSize)
		{
			while (readSize > 0)
			{
				int key; readSize -= Encoding.WireFormat.ReadVarint32(reader, out key);
				byte fieldId = (byte)(key >> 3);
				switch (fieldId)
				{
					case 1:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _slotIndex);
						break;
					case 2:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _rank);
						break;
					case 3:
						// ReadString reports the bytes it consumed, so readSize stays in step with
						// the reader's position.
						readSize -= Encoding.WireFormat.ReadString( reader, out _label);
						break;
					case 4:
						readSize -= Encoding.WireFormat.ReadVarint32( reader, out _amount);
						break;
				}
			}
		}
	}
}
