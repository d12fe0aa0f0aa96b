/*
 * Encodes and decodes three fixed-layout records, PlayerRecord, ScoreRecord and ItemRecord, in
 * protobuf wire format through App.Net.Codec.VarintCodec. Each record keeps its values in private
 * backing fields. Their setters clear a cached byte count, so GetSerializedSize recomputes the
 * total only after a change. WriteTo emits every field, zero or not, as a tag followed by its
 * value in ascending field-number order, and Serialize gathers that output into a byte array.
 * MergeFrom reads tag and value pairs until its byte budget is spent and overwrites whichever
 * field each tag names. The three methods list the same fields and tags, so any field change must
 * be made in all three.
 */
using UnityEngine;

namespace Game.Players2
{
	/// <summary>
	/// Ten fields numbered 1 to 10: field 2 (name) is a length-delimited string and the other nine
	/// are varint ints. Properties cover fields 1 to 4 and Get/Set method pairs cover 5 to 10, but
	/// every setter follows the same rule of clearing _serializedSize.
	/// </summary>
	public class PlayerRecord : Runtime2.MessageBase
	{
		/// <summary>
		/// Cached result of GetSerializedSize, where 0 means not yet computed or cleared by a
		/// setter. Only GetSerializedSize reads it; WriteTo and Serialize never consult it.
		/// </summary>
		private int _serializedSize;

		private int _id;
		public int id
		{
			get { return _id; }
			// Storing the value and zeroing the cache go together; a setter that skipped the reset
			// would leave GetSerializedSize returning the size for the old value.
			set { _id = value; _serializedSize = 0; }
		}

		private string _name;
		public string name
		{
			get { return _name; }
			set { _name = value; _serializedSize = 0; }
		}

		private int _type;
		public int type
		{
			get { return _type; }
			set { _type = value; _serializedSize = 0; }
		}

		private int _score;
		public int score
		{
			get { return _score; }
			set { _score = value; _serializedSize = 0; }
		}

		private int _stat5;
		/// <summary>
		/// Fields 5 to 10 are reached only through these method pairs, not properties;
		/// GetSerializedSize and WriteTo call the getters, while MergeFrom writes _stat5 to _stat10
		/// directly.
		/// </summary>
		public int GetStat5() { return _stat5; }
		public void SetStat5(int value) { _stat5 = value; _serializedSize = 0; }

		private int _stat6;
		public int GetStat6() { return _stat6; }
		public void SetStat6(int value) { _stat6 = value; _serializedSize = 0; }

		private int _stat7;
		public int GetStat7() { return _stat7; }
		public void SetStat7(int value) { _stat7 = value; _serializedSize = 0; }

		private int _stat8;
		public int GetStat8() { return _stat8; }
		public void SetStat8(int value) { _stat8 = value; _serializedSize = 0; }

		private int _stat9;
		public int GetStat9() { return _stat9; }
		public void SetStat9(int value) { _stat9 = value; _serializedSize = 0; }

		private int _stat10;
		public int GetStat10() { return _stat10; }
		public void SetStat10(int value) { _stat10 = value; _serializedSize = 0; }

        /// <summary>
        /// Bootstrap3.EnsureInitialized runs before any field is touched, in both constructors.
        /// </summary>
        public PlayerRecord()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		/// <summary>
		/// Decodes data as one whole message, so the array must hold exactly one encoded record;
		/// fields whose tags are absent keep their defaults, 0 for the ints and null for name.
		/// </summary>
		public PlayerRecord(byte[] data)
		{
			// Initialization comes first, so decoding never runs ahead of EnsureInitialized.
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.MergeFrom(data);
		}

		/// <summary>
		/// Sums the encoded size of each tag and value in the same order WriteTo writes them,
		/// caching the sum so later calls skip the work until a setter clears it. Each tag is
		/// (field number &lt;&lt; 3) | wire type: 8 is field 1 as a varint (1 &lt;&lt; 3 | 0) and
		/// 18 is field 2 length-delimited (2 &lt;&lt; 3 | 2). Every field counts even when it is 0
		/// or empty, matching WriteTo, which writes them all.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			// Entering this block means the cache is 0, so the += chain below starts from zero and
			// yields a fresh total.
			if (this._serializedSize == 0)
			{
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
				// name uses StringSize instead of VarintSize32 because field 2 is
				// length-delimited, as the wire type 2 in tag 18 says.
				this._serializedSize += App.Net.Codec.VarintCodec.StringSize(this.name);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.type);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.score);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat5());
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat6());
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat7());
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat8());
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat9());
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
				this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat10());
			}
			// Returns the cached sum, whether it was just computed or left from an earlier call.
			return this._serializedSize;
		}

		/// <summary>
		/// Encodes into a fresh MemoryStream on every call and returns a copy of its bytes; it
		/// calls WriteTo directly and doesn't use the cached size.
		/// </summary>
		public byte[] Serialize()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream ();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			WriteTo(bw);
			return ms.ToArray();
		}

		/// <summary>
		/// Writes all ten fields at the writer's current position, each as a tag varint then its
		/// value, in field order 1 to 10, with no length prefix for the record as a whole. The
		/// caller keeps ownership of bw and must know the byte count to decode with MergeFrom(br,
		/// length); GetSerializedSize walks the same tags and values.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter bw)
		{
			// Tags run 8, 18, 24 up to 80: field n as a varint is n << 3, so field 10 gives 80;
			// only field 2 adds wire type 2, giving 18 instead of 16.
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.id);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 18);
			App.Net.Codec.VarintCodec.WriteString(bw, this.name);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.type);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.score);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat5());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat6());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat7());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 64);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat8());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 72);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat9());
			App.Net.Codec.VarintCodec.WriteVarint32(bw, 80);
			App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat10());
		}

		/// <summary>
		/// Treats the whole array as one message: the budget passed on is protobuf.Length, so any
		/// bytes after the record are read as more fields.
		/// </summary>
		public void MergeFrom(byte[] protobuf)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(protobuf));
			MergeFrom(br, protobuf.Length);
		}

        /// <summary>
        /// Merges rather than resets: each tag found overwrites its field, a field seen twice keeps
        /// the last value, and fields with no tag in the input keep what they held. length is the
        /// byte budget; each Read call's return value is taken as the bytes it consumed and
        /// subtracted, and the loop stops once the budget reaches 0 or below. Values go straight
        /// into the backing fields via out, not through the setters.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader br, int length)
		{
			while (length > 0)
			{
				int num;
				// Reads the tag; read is its encoded length, one byte for any tag below 128 under
				// varint encoding, and it leaves the budget before the value is read.
				int read = App.Net.Codec.VarintCodec.ReadVarint32(br, out num);
				length -= read;

				// The field number is the tag shifted right by 3, dropping the wire-type bits: tag
				// 18 gives 2, tag 80 gives 10. The decoder is picked by field number alone, so
				// case 2 reads a string whatever wire type the tag carried.
				byte id = (byte)(num >> 3);
				switch (id)
				{
					// out writes straight into _id; the same pattern fills each field below.
					case 1: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._id); break;
					case 2: length -= App.Net.Codec.VarintCodec.ReadString(br, out this._name); break;
					case 3: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._type); break;
					case 4: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._score); break;
					case 5: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat5); break;
					case 6: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat6); break;
					case 7: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat7); break;
					case 8: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat8); break;
					case 9: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat9); break;
					case 10: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat10); break;
				}
			}
		}
	}
}
namespace Game.Scores
{
    /// <summary>
    /// Same ten fields with the same numbers, types and tags as PlayerRecord, so bytes from either
    /// record's WriteTo decode field for field in the other's MergeFrom.
    /// </summary>
    public class ScoreRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// Size cache under the same rule: 0 means recompute, and each setter below resets it.
        /// </summary>
        private int _serializedSize;

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; _serializedSize = 0; }
        }

        private int _type;
        public int type
        {
            get { return _type; }
            set { _type = value; _serializedSize = 0; }
        }

        private int _score;
        public int score
        {
            get { return _score; }
            // score is field 4, tag 32 (4 << 3), written as a plain varint like the other ints.
            set { _score = value; _serializedSize = 0; }
        }

        private int _stat5;
        public int GetStat5() { return _stat5; }
        public void SetStat5(int value) { _stat5 = value; _serializedSize = 0; }

        private int _stat6;
        public int GetStat6() { return _stat6; }
        public void SetStat6(int value) { _stat6 = value; _serializedSize = 0; }

        private int _stat7;
        public int GetStat7() { return _stat7; }
        public void SetStat7(int value) { _stat7 = value; _serializedSize = 0; }

        private int _stat8;
        public int GetStat8() { return _stat8; }
        public void SetStat8(int value) { _stat8 = value; _serializedSize = 0; }

        private int _stat9;
        public int GetStat9() { return _stat9; }
        public void SetStat9(int value) { _stat9 = value; _serializedSize = 0; }

        private int _stat10;
        public int GetStat10() { return _stat10; }
        public void SetStat10(int value) { _stat10 = value; _serializedSize = 0; }

        public ScoreRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Decodes data through MergeFrom(byte[]) right after initialization, so a record built
        /// this way holds exactly the fields the bytes carried and defaults elsewhere.
        /// </summary>
        public ScoreRecord(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }

        /// <summary>
        /// Cached size sum in WriteTo order, reused until a setter zeroes it. Tag 24 below is field
        /// 3 as a varint (3 &lt;&lt; 3), 32 is field 4, and so on up to 80 for field 10.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public int GetSerializedSize()
        {
            if (this._serializedSize == 0)
            {
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
                // StringSize accounts for field 2, the one length-delimited field in this record.
                this._serializedSize += App.Net.Codec.VarintCodec.StringSize(this.name);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.type);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.score);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat5());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat6());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat7());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat8());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat9());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat10());
            }
            return this._serializedSize;
        }

        /// <summary>
        /// Each call re-encodes the current field values from scratch through WriteTo.
        /// </summary>
        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            WriteTo(bw);
            return ms.ToArray();
        }

        /// <summary>
        /// Emits tags and values unconditionally, so a default record still produces all ten
        /// tag/value pairs; the output is a bare field sequence that MergeFrom can read back given
        /// its byte count.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter bw)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.id);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 18);
            App.Net.Codec.VarintCodec.WriteString(bw, this.name);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.type);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.score);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat5());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat6());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat7());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat8());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat9());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat10());
        }

        /// <summary>
        /// The budget is the full array length, so the array must contain this record and nothing
        /// after it.
        /// </summary>
        public void MergeFrom(byte[] protobuf)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(protobuf));
            MergeFrom(br, protobuf.Length);
        }

        /// <summary>
        /// Same loop as PlayerRecord.MergeFrom: subtract the tag's byte count, pick the field by
        /// tag &gt;&gt; 3, subtract the value's byte count, and repeat while budget remains.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader br, int length)
        {
            while (length > 0)
            {
                int num;
                int read = App.Net.Codec.VarintCodec.ReadVarint32(br, out num);
                length -= read;

                // Truncated to a byte; the field numbers matched here are 1 to 10.
                byte id = (byte)(num >> 3);
                switch (id)
                {
                    case 1: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._id); break;
                    // Field 2 is the only string, decoded by ReadString, whose return value is
                    // again taken as the bytes consumed.
                    case 2: length -= App.Net.Codec.VarintCodec.ReadString(br, out this._name); break;
                    case 3: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._type); break;
                    case 4: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._score); break;
                    case 5: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat5); break;
                    case 6: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat6); break;
                    case 7: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat7); break;
                    case 8: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat8); break;
                    case 9: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat9); break;
                    case 10: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat10); break;
                }
            }
        }
    }
}
namespace Game.Items3
{
    /// <summary>
    /// Thirty-four numbered fields: strings at 2 (name), 3 (des) and 10 (icon), an ItemType enum at
    /// 4, and ints everywhere else. The layout differs from PlayerRecord and ScoreRecord from field
    /// 3 onward. From field 16 on the tags reach 128 and above, which take two varint bytes each.
    /// </summary>
    public class ItemRecord : Runtime2.MessageBase
    {
        private int _serializedSize;

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; _serializedSize = 0; }
        }

        /// <summary>
        /// Second string field, number 3; like name it is sized through StringSize and written with
        /// WriteString.
        /// </summary>
        private string _des;
        public string des
        {
            get { return _des; }
            set { _des = value; _serializedSize = 0; }
        }

        /// <summary>
        /// Field 4, stored as the ItemType enum but sent as its int value. GetKind and GetItemType
        /// read the same field; SetKind is the only setter.
        /// </summary>
        private GameDefinitions.GameConstants2.ItemType _kind;
        public GameDefinitions.GameConstants2.ItemType GetKind() { return _kind; }
        public GameDefinitions.GameConstants2.ItemType GetItemType() { return _kind; }
        public void SetKind(GameDefinitions.GameConstants2.ItemType value) { _kind = value; _serializedSize = 0; }

        private int _stat5;
        public int GetStat5() { return _stat5; }
        public void SetStat5(int value) { _stat5 = value; _serializedSize = 0; }

        private int _stat6;
        public int GetStat6() { return _stat6; }
        public void SetStat6(int value) { _stat6 = value; _serializedSize = 0; }

        private int _stat7;
        public int GetStat7() { return _stat7; }
        public void SetStat7(int value) { _stat7 = value; _serializedSize = 0; }

        private int _stat8;
        public int GetStat8() { return _stat8; }
        public void SetStat8(int value) { _stat8 = value; _serializedSize = 0; }

        private int _stat9;
        public int GetStat9() { return _stat9; }
        public void SetStat9(int value) { _stat9 = value; _serializedSize = 0; }

        /// <summary>
        /// icon is field 10, a string here, though field 10 is an int in the other two records.
        /// </summary>
        private string _icon;
        public string icon
        {
            get { return _icon; }
            set { _icon = value; _serializedSize = 0; }
        }

        /// <summary>
        /// lv is field 11, tag 88 (11 &lt;&lt; 3).
        /// </summary>
        private int _lv;
        public int lv
        {
            get { return _lv; }
            set { _lv = value; _serializedSize = 0; }
        }

        // Callers name the id and the level in this form as well.
        public int Id { get { return id; } }
        public int Level { get { return lv; } }

        private int _stat12;
        public int GetStat12() { return _stat12; }
        /// <summary>
        /// GetQuality returns the same field 12 value as GetStat12, and GetStackLimit returns field
        /// 5, the value GetStat5 returns; neither has a setter of its own, so SetStat12 and
        /// SetStat5 change them.
        /// </summary>
        public int GetQuality() { return _stat12; }
        public int GetStackLimit() { return _stat5; }
        public void SetStat12(int value) { _stat12 = value; _serializedSize = 0; }

        private int _stat13;
        public int GetStat13() { return _stat13; }
        public void SetStat13(int value) { _stat13 = value; _serializedSize = 0; }

        private int _stat14;
        public int GetStat14() { return _stat14; }
        public void SetStat14(int value) { _stat14 = value; _serializedSize = 0; }

        private int _stat15;
        public int GetStat15() { return _stat15; }
        public void SetStat15(int value) { _stat15 = value; _serializedSize = 0; }

        private int _stat16;
        public int GetStat16() { return _stat16; }
        public void SetStat16(int value) { _stat16 = value; _serializedSize = 0; }

        private int _stat17;
        public int GetStat17() { return _stat17; }
        public void SetStat17(int value) { _stat17 = value; _serializedSize = 0; }

        private int _stat18;
        public int GetStat18() { return _stat18; }
        public void SetStat18(int value) { _stat18 = value; _serializedSize = 0; }

        private int _stat19;
        public int GetStat19() { return _stat19; }
        public void SetStat19(int value) { _stat19 = value; _serializedSize = 0; }

        private int _stat20;
        public int GetStat20() { return _stat20; }
        public void SetStat20(int value) { _stat20 = value; _serializedSize = 0; }

        private int _stat21;
        public int GetStat21() { return _stat21; }
        public void SetStat21(int value) { _stat21 = value; _serializedSize = 0; }

        private int _stat22;
        public int GetStat22() { return _stat22; }
        public void SetStat22(int value) { _stat22 = value; _serializedSize = 0; }

        private int _stat23;
        public int GetStat23() { return _stat23; }
        public void SetStat23(int value) { _stat23 = value; _serializedSize = 0; }

        private int _stat24;
        public int GetStat24() { return _stat24; }
        public void SetStat24(int value) { _stat24 = value; _serializedSize = 0; }

        private int _stat25;
        public int GetStat25() { return _stat25; }
        public void SetStat25(int value) { _stat25 = value; _serializedSize = 0; }

        private int _stat26;
        public int GetStat26() { return _stat26; }
        public void SetStat26(int value) { _stat26 = value; _serializedSize = 0; }

        private int _stat27;
        public int GetStat27() { return _stat27; }
        public void SetStat27(int value) { _stat27 = value; _serializedSize = 0; }

        /// <summary>
        /// type is field 28 (tag 224 = 28 &lt;&lt; 3), declared after stat27 so that declaration
        /// order still follows field numbers.
        /// </summary>
        private int _type;
        public int type
        {
            get { return _type; }
            set { _type = value; _serializedSize = 0; }
        }

        private int _stat29;
        public int GetStat29() { return _stat29; }
        public void SetStat29(int value) { _stat29 = value; _serializedSize = 0; }

        // A merge (IT_Merge) recipe as the compound window reads it: Stat14 is the item it makes,
        // then (id, count) pairs of what it uses, the first pair (Stat15, Stat16) being the item
        // it upgrades and the second (Stat17, Stat18) the first material.
        public int GetResultItemId() { return _stat14; }
        /// <summary>
        /// These getters have no setters of their own; SetStat15 to SetStat18 change what they
        /// return, and SetStat14 changes GetResultItemId.
        /// </summary>
        public int GetMergeSourceId() { return _stat15; }
        public int GetMergeSourceCount() { return _stat16; }
        public int GetMaterialId() { return _stat17; }
        public int GetMaterialCount() { return _stat18; }

        /// <summary>
        /// mountsId, partnerId and talismanId are fields 30, 31 and 33, with stat32 and stat34
        /// beside them; all are plain varint ints.
        /// </summary>
        private int _mountsId;
        public int mountsId
        {
            get { return _mountsId; }
            set { _mountsId = value; _serializedSize = 0; }
        }

        private int _partnerId;
        public int partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; _serializedSize = 0; }
        }

        private int _stat32;
        public int GetStat32() { return _stat32; }
        public void SetStat32(int value) { _stat32 = value; _serializedSize = 0; }

        private int _talismanId;
        public int talismanId
        {
            get { return _talismanId; }
            set { _talismanId = value; _serializedSize = 0; }
        }

        private int _stat34;
        public int GetStat34() { return _stat34; }
        public void SetStat34(int value) { _stat34 = value; _serializedSize = 0; }

        public ItemRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Decodes data as one complete ItemRecord; when their tags are absent, the three strings
        /// stay null, the ints stay 0 and _kind stays the ItemType value 0.
        /// </summary>
        public ItemRecord(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }

        /// <summary>
        /// Same cached sum as in the other records, over 34 tag/value pairs. Tags 8 to 120 cover
        /// fields 1 to 15 and fit in one varint byte. From 128 (field 16, 16 &lt;&lt; 3) up to 272
        /// (field 34) each tag needs two, since one varint byte holds 7 bits and so at most 127.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public int GetSerializedSize()
        {
            if (this._serializedSize == 0)
            {
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
                this._serializedSize += App.Net.Codec.VarintCodec.StringSize(this.name);
                // Tag 26 is field 3 with wire type 2 (24 + 2), so des is sized through StringSize.
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
                this._serializedSize += App.Net.Codec.VarintCodec.StringSize(this.des);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                // The enum is sized as its int value, the same cast WriteTo uses.
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32((int)this.GetKind());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat5());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat6());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat7());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat8());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat9());
                // Tag 82 is field 10 with wire type 2 (80 + 2), so icon is sized through
                // StringSize.
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(82);
                this._serializedSize += App.Net.Codec.VarintCodec.StringSize(this.icon);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.lv);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat12());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(104);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat13());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(112);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat14());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(120);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat15());
                // Tag 128 is the first two-byte tag in this list; every later tag is two bytes as
                // well.
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(128);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat16());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(136);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat17());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(144);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat18());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(152);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat19());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(160);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat20());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(168);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat21());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(176);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat22());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(184);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat23());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(192);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat24());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(200);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat25());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(208);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat26());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(216);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat27());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(224);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.type);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(232);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat29());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(240);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.mountsId);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(248);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.partnerId);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(256);
                // Tag 256 is field 32 (32 << 3), sized like the surrounding int fields.
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat32());
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(264);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.talismanId);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(272);
                this._serializedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetStat34());
            }
            return this._serializedSize;
        }

        /// <summary>
        /// Re-encodes all 34 fields on each call into a fresh stream and returns its contents.
        /// </summary>
        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            WriteTo(bw);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes in field order 1 to 34. The tag values here must stay equal to those in
        /// GetSerializedSize, and each field's number must match its MergeFrom case, or decoding
        /// puts values in the wrong fields.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter bw)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.id);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 18);
            App.Net.Codec.VarintCodec.WriteString(bw, this.name);
            // des and icon, like name, are written by WriteString after their wire-type-2 tags 26
            // and 82.
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 26);
            App.Net.Codec.VarintCodec.WriteString(bw, this.des);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, (int)this.GetKind());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat5());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat6());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat7());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat8());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat9());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 82);
            App.Net.Codec.VarintCodec.WriteString(bw, this.icon);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 88);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.lv);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 96);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat12());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 104);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat13());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 112);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat14());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 120);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat15());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 128);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat16());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 136);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat17());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 144);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat18());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 152);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat19());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 160);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat20());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 168);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat21());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 176);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat22());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 184);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat23());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 192);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat24());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 200);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat25());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 208);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat26());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 216);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat27());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 224);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.type);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 232);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat29());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 240);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.mountsId);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 248);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.partnerId);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 256);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat32());
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 264);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.talismanId);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, 272);
            App.Net.Codec.VarintCodec.WriteVarint32(bw, this.GetStat34());
        }

        /// <summary>
        /// Wraps the array and decodes with a budget of its full length.
        /// </summary>
        public void MergeFrom(byte[] protobuf)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(protobuf));
            MergeFrom(br, protobuf.Length);
        }

        /// <summary>
        /// Reads tag/value pairs until the budget is spent, overwriting each field named by tag
        /// &gt;&gt; 3. Absent fields keep earlier values, so calling it twice merges two inputs,
        /// with later values winning.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader br, int length)
        {
            while (length > 0)
            {
                int num;
                int read = App.Net.Codec.VarintCodec.ReadVarint32(br, out num);
                length -= read;

                // Field numbers 1 to 34 fit in the byte cast.
                byte id = (byte)(num >> 3);
                // Holding variable for field 4: out needs a variable of exactly type int, so the
                // value is read here and then cast to ItemType.
                int valueint32;
                switch (id)
                {
                    case 1: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._id); break;
                    case 2: length -= App.Net.Codec.VarintCodec.ReadString(br, out this._name); break;
                    case 3: length -= App.Net.Codec.VarintCodec.ReadString(br, out this._des); break;
                    case 4:
                        {
                            length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out valueint32);
                            // The cast accepts any int, whether or not ItemType names it.
                            this._kind = (GameDefinitions.GameConstants2.ItemType)valueint32;
                            break;
                        }
                    case 5: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat5); break;
                    case 6: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat6); break;
                    case 7: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat7); break;
                    case 8: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat8); break;
                    case 9: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat9); break;
                    // Case 10 reads a string, unlike field 10 in PlayerRecord and ScoreRecord.
                    case 10: length -= App.Net.Codec.VarintCodec.ReadString(br, out this._icon); break;
                    case 11: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._lv); break;
                    case 12: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat12); break;
                    case 13: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat13); break;
                    case 14: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat14); break;
                    case 15: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat15); break;
                    case 16: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat16); break;
                    case 17: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat17); break;
                    case 18: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat18); break;
                    case 19: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat19); break;
                    case 20: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat20); break;
                    case 21: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat21); break;
                    case 22: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat22); break;
                    case 23: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat23); break;
                    case 24: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat24); break;
                    case 25: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat25); break;
                    case 26: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat26); break;
                    case 27: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat27); break;
                    // Case 28 fills _type; the cases follow the same numbering as the tags in
                    // WriteTo.
                    case 28: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._type); break;
                    case 29: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat29); break;
                    case 30: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._mountsId); break;
                    case 31: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._partnerId); break;
                    case 32: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat32); break;
                    case 33: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._talismanId); break;
                    // Field 34, tag 272, is the highest number this record reads or writes.
                    case 34: length -= App.Net.Codec.VarintCodec.ReadVarint32(br, out this._stat34); break;
                }
            }
        }
    }
}
