/*
 * Pairs an integer key with an integer value and converts the pair to and from tagged varints: key
 * as field 1 (tag 8) and value as field 2 (tag 16). Serialize writes both fields in that order.
 * ComputeSize totals the same four varints and caches the result until SetKey or SetValue clears
 * it. MergeFrom reads tag/value pairs within a byte budget and assigns each value by its field
 * number.
 */
using UnityEngine;
using System.Linq;
using System.IO;

namespace Protocol.KeyValue
{
	public class KeyValueMessage: MessageBase {
		/// <summary>
		/// Cached encoded size. Zero means stale, so both setters set it back to zero.
		/// </summary>
		private int _cachedSize;
		private int _key;
		private int _value;

		//属性1 key
		[System.Runtime.CompilerServices.SpecialName]
		public int GetKey ()
		{
			return this._key;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetKey (int value)
		{
			this._key = value;
			this._cachedSize = 0;
		}
		//属性2 value
		[System.Runtime.CompilerServices.SpecialName]
		public int GetValue ()
		{
			return this._value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetValue (int value)
		{
			this._value = value;
			this._cachedSize = 0;
		}
		public KeyValueMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
		}

		public KeyValueMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				// The tag and value of each field are sized separately and summed in the same
				// order that Serialize writes them.
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetKey ());
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetValue ());
			}
			return this._cachedSize;
		}

		public byte[] Serialize ()
		{
			MemoryStream ms = new MemoryStream ();
			BinaryWriter writer = new BinaryWriter (ms);
			this.Serialize (writer);
			return ms.ToArray ();
		}

		public void Serialize (BinaryWriter bw)
		{
			// Both fields are written even at their default of zero, so the output never leaves
			// out the key or the value.
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetKey ());
			Encoding.WireFormat.WriteVarint32 (bw, 16);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetValue ());
		}

		public void MergeFrom (byte[] bytes)
		{
			// The whole array is read as one message, with its length used as the byte budget.
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			// Each iteration reads a tag and then, for field 1 or 2, a value. The byte count each
			// read returns comes off length until it reaches zero.
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				// Dropping the low three bits leaves the field number: 8 gives 1 (key) and 16
				// gives 2 (value). A duplicate keeps the later value.
				byte fieldNumber = (byte)(rawtag >> 3);
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _key);
				} else if (fieldId == 2) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _value);
				}
			}
		}
	}
}
