/*
 * Holds one progress record (thirteen integer fields including the id, plus three nested
 * DurationMessage values) and converts it to and from a tagged varint byte stream. ComputeSize,
 * WriteTo and MergeFrom all walk fields 1 to 16 in the same order. The nested messages at fields
 * 8, 9 and 10 are written as a length followed by their own bytes, obtained through
 * GetEncodedSize, Serialize and Deserialize. Every setter zeroes cachedSize, and MergeFrom does
 * too, so the cached total is recounted after any change made through them.
 */
namespace App.Progress {
    public class ProgressRecord : Runtime2.MessageBase {
        /// <summary>
        /// Zero marks the size as not yet computed. All 16 tags cost at least one byte, so a
        /// computed total is never zero.
        /// </summary>
        private int cachedSize;
        private int identifier;
        private int startTime;
        private int endTime;
        private int score;
        private int level;
        private int combo;
        private int rank;
        /// <summary>
        /// These three references start out null. ComputeSize and WriteTo call into each one, so
        /// origin, extraData and target must all be assigned, through the setters or MergeFrom,
        /// before sizing or writing.
        /// </summary>
        private App.Net.Timing.DurationMessage origin;
        private App.Net.Timing.DurationMessage extraData;
        private App.Net.Timing.DurationMessage target;

        private int hits;
        private int misses;
        private int stars;
        private int lives;
        private int coins;
        private int shield;

		public int id 
		{
			get { return identifier; }
			set {
				identifier = value;
				cachedSize = 0;
			}
		}

		public int GetStartTime() {
            return startTime;
        }

		public void SetStartTime(int value) {
			startTime = value;
			cachedSize = 0;
		}

		public int GetEndTime() {
            return endTime;
        }

		public void SetEndTime(int value) {
			endTime = value;
			cachedSize = 0;
		}

		public int GetScore() {
            return score;
        }

		public void SetScore(int value) {
			score = value;
			cachedSize = 0;
		}

		public int GetLevel() {
            return level;
        }

		public void SetLevel(int value) {
			level = value;
			cachedSize = 0;
		}

		public int GetCombo() {
            return combo;
        }

		public void SetCombo(int value) {
			combo = value;
			cachedSize = 0;
		}

		public int GetRank() {
            return rank;
        }

		public void SetRank(int value) {
			rank = value;
			cachedSize = 0;
		}

		/// <summary>
		/// Assigning a new nested message clears the cache. Changes made inside a DurationMessage
		/// that is already assigned do not touch cachedSize.
		/// </summary>
		public App.Net.Timing.DurationMessage Origin
		{
			get { return origin; }
			set {
				origin = value;
				cachedSize = 0;
			}
		}

		public App.Net.Timing.DurationMessage GetExtraData() {
            return extraData;
        }

		public void SetExtraData(App.Net.Timing.DurationMessage value) {
			extraData = value;
			cachedSize = 0;
		}

		public App.Net.Timing.DurationMessage Target
		{
			get { return target; }
			set {
				target = value;
				cachedSize = 0;
			}
		}

		public int GetHits() {
            return hits;
        }

		public void SetHits(int value) {
			hits = value;
			cachedSize = 0;
		}

		public int GetMisses() {
            return misses;
        }

		public void SetMisses(int value) {
			misses = value;
			cachedSize = 0;
		}

		public int GetStars() {
            return stars;
        }

		public void SetStars(int value) {
			stars = value;
			cachedSize = 0;
		}

		public int GetLives() {
            return lives;
        }

		public void SetLives(int value) {
			lives = value;
			cachedSize = 0;
		}

		public int GetCoins() {
            return coins;
        }

		public void SetCoins(int value) {
			coins = value;
			cachedSize = 0;
		}

		public int GetShield() {
            return shield;
        }

		public void SetShield(int value) {
			shield = value;
			cachedSize = 0;
		}

        public ProgressRecord() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ProgressRecord(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int ComputeSize() {
            // Integer fields use tag field << 3 with wire type 0, for example 56 for field 7. The
            // nested fields use wire type 2, so field 8 gets 8 << 3 | 2 = 66, followed by 74 and
            // 82 for fields 9 and 10.
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStartTime());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetEndTime());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetScore());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetLevel());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCombo());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRank());
				// A nested field costs its tag, a varint holding its encoded length, and then the
				// length itself. For an encoded size of 5 that is 1 + 1 + 5 = 7 bytes.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(66);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Origin.GetEncodedSize());
				cachedSize += Origin.GetEncodedSize();
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(74);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetExtraData().GetEncodedSize());
				cachedSize += GetExtraData().GetEncodedSize();
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(82);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Target.GetEncodedSize());
				cachedSize += Target.GetEncodedSize();
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetHits());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMisses());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(104);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStars());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(112);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetLives());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(120);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCoins());
				// Tag 128 for field 16 is above 127, so it takes two varint bytes, unlike the
				// single-byte tags before it.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(128);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetShield());
            }
            return cachedSize;
        }

        public byte[] ToByteArray() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);
            WriteTo(writer);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// All 16 fields are written in order, with no zero values skipped. Each nested message is
        /// preceded by its GetEncodedSize, so the reader knows how many bytes to pass to
        /// Deserialize.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStartTime());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetEndTime());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetScore());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetLevel());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCombo());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRank());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 66);
			// This length prefix must equal the number of bytes Serialize writes, because
			// MergeFrom subtracts exactly this count from its budget after decoding the nested
			// message.
			App.Net.Codec.VarintCodec.WriteVarint32(writer, Origin.GetEncodedSize());
			Origin.Serialize(writer);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 74);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetExtraData().GetEncodedSize());
			GetExtraData().Serialize(writer);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 82);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, Target.GetEncodedSize());
			Target.Serialize(writer);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetHits());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 96);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetMisses());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 104);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStars());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 112);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetLives());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 120);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCoins());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 128);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetShield());
        }

        /// <summary>
        /// The full array is decoded as one message, and its length serves as the byte budget.
        /// </summary>
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// The cache is cleared first. Tags are then read one after another until contentSize,
        /// reduced by every byte consumed, reaches zero or below. Fields absent from the input keep
        /// their existing values.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int contentSize) {
            cachedSize = 0;
            while (contentSize > 0) {
                int identity;
                int consumedBytes = App.Net.Codec.VarintCodec.ReadVarint32(reader, out identity);
                contentSize -= consumedBytes;
                // The field number comes from the tag's upper bits; for example, 128 >> 3 = 16
                // selects shield and 66 >> 3 = 8 selects origin.
                byte fieldNumber = (byte) (identity >> 3);
                switch (fieldNumber) {
                    case 1: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out identifier);
                        break;
                    }
                    case 2: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out startTime);
                        break;
                    }
                    case 3: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out endTime);
                        break;
                    }
                    case 4: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out score);
                        break;
                    }
                    case 5: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out level);
                        break;
                    }
                    case 6: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out combo);
                        break;
                    }
                    case 7: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rank);
                        break;
                    }
                    case 8: {
                        // The length prefix is read first and its own bytes are subtracted. A
                        // fresh DurationMessage then decodes SubsContentSize bytes, and that count
                        // is subtracted as well. Any origin held before is replaced, not merged
                        // into, and fields 9 and 10 follow the same steps.
                        int SubsContentSize;
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out SubsContentSize);
                        origin = new App.Net.Timing.DurationMessage();
                        origin.Deserialize(reader, SubsContentSize);
                        contentSize -= SubsContentSize;
                        break;
                    }
                    case 9: {
                        int SubsContentSize;
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out SubsContentSize);
                        extraData = new App.Net.Timing.DurationMessage();
                        extraData.Deserialize(reader, SubsContentSize);
                        contentSize -= SubsContentSize;
                        break;
                    }
                    case 10: {
                        int SubsContentSize;
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out SubsContentSize);
                        target = new App.Net.Timing.DurationMessage();
                        target.Deserialize(reader, SubsContentSize);
                        contentSize -= SubsContentSize;
                        break;
                    }
                    case 11: {
                        // Fields 11 to 16 are plain varints again; if a field number appears
                        // twice, the last value read is kept.
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out hits);
                        break;
                    }
                    case 12: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out misses);
                        break;
                    }
                    case 13: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stars);
                        break;
                    }
                    case 14: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lives);
                        break;
                    }
                    case 15: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out coins);
                        break;
                    }
                    case 16: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out shield);
                        break;
                    }
                }
            }
        }

    }
}
