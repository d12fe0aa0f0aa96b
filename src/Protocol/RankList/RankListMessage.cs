/*
 * Pairs an integer rank value with a xNetwork.RankListType and encodes both as tagged varints: the
 * rank value as field 1 (tag 8) and the enum as field 2 (tag 16), written as its underlying
 * integer. Serialize and ComputeSize cast the enum to int. MergeFrom casts the decoded integer
 * back to the enum. Setters clear the cached size so ComputeSize recounts after a change.
 */
using UnityEngine;
using System.Linq;
using System.IO;

namespace Protocol.RankList
{
	public class RankListMessage: MessageBase {
		/// <summary>
		/// Zero means the encoded size is unknown. SetRankValue and SetRankListType reset it to
		/// zero.
		/// </summary>
		private int _cachedSize;
		private int _rankValue;
		private xNetwork.RankListType _rankListType;

		//属性1 rankValue
		[System.Runtime.CompilerServices.SpecialName]
		public int GetRankValue ()
		{
			return this._rankValue;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetRankValue (int value)
		{
			this._rankValue = value;
			this._cachedSize = 0;
		}
		//属性2 rankListType
		[System.Runtime.CompilerServices.SpecialName]
		public xNetwork.RankListType GetRankListType ()
		{
			return this._rankListType;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetRankListType (xNetwork.RankListType value)
		{
			this._rankListType = value;
			this._cachedSize = 0;
		}
		public RankListMessage ()
		{
			Bootstrapper.Bootstrap3.Initialize ();
		}

		public RankListMessage (byte[] bytes)
		{
			Bootstrapper.Bootstrap3.Initialize ();
			this.MergeFrom (bytes);
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ComputeSize ()
		{
			if (this._cachedSize == 0) {
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (8);
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (GetRankValue ());
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size (16);
				// The enum is sized through its int cast, matching the value Serialize writes for
				// field 2.
				this._cachedSize += Encoding.WireFormat.ComputeVarint32Size ((int)GetRankListType ());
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
			Encoding.WireFormat.WriteVarint32 (bw, 8);
			Encoding.WireFormat.WriteVarint32 (bw, this.GetRankValue ());
			Encoding.WireFormat.WriteVarint32 (bw, 16);
			// The enum is written as its integer value after tag 16, so the wire carries only the
			// number and not the member name.
			Encoding.WireFormat.WriteVarint32 (bw, (int)GetRankListType ());
		}

		public void MergeFrom (byte[] bytes)
		{
			BinaryReader bytereader = new BinaryReader (new MemoryStream (bytes));
			this.MergeFrom (bytereader, bytes.Length);
		}

		public void MergeFrom (BinaryReader reader, int length)
		{
			while (length > 0) {
				int rawtag;
				length -= Encoding.WireFormat.ReadVarint32 (reader, out rawtag);
				byte fieldNumber = (byte)(rawtag >> 3);
				// Holds the decoded integer for field 2 before it is cast to the enum.
				int rawType;
				byte fieldId = fieldNumber;
				if (fieldId == 1) {
					length -= Encoding.WireFormat.ReadVarint32 (reader, out _rankValue);
				} else if (fieldId == 2) {
					// The cast accepts any integer, so a value that names no member of
					// RankListType is stored as it is.
					length -= Encoding.WireFormat.ReadVarint32 (reader, out rawType);
					_rankListType = (xNetwork.RankListType)rawType;
				}


			}
		}
	}
}
