/*
 * Carries the requirements for unlocking a lesson: a lesson type, a function-unlock type, and five
 * integer thresholds for level, stars, score, gold and gems. All seven are serialized as varints
 * in field order 1 to 7 and read back by field number through VarintCodec. Setters clear
 * cachedSize, and MergeFrom clears it before decoding, so ComputeSize recounts after either kind
 * of change. The two enum fields travel as their underlying integer values.
 */
namespace App.Lessons {
    public class LessonUnlock : Runtime2.MessageBase {
        /// <summary>
        /// Cached result of ComputeSize; zero marks it as stale.
        /// </summary>
        private int cachedSize;
		private GameDefinitions.GameConstants2.LessonType lessonType;
        private int requiredLevel;
		private GameDefinitions.GameConstants2.FunctionUnlockType functionUnlockType;
        private int requiredStars;
        private int requiredScore;
        private int requiredGold;
        private int requiredGems;

		public GameDefinitions.GameConstants2.LessonType GetLessonType() {
            return lessonType;
        }

        public void SetLessonType(GameDefinitions.GameConstants2.LessonType value) {
			lessonType = value;
            cachedSize = 0;
        }

        public int GetRequiredLevel() {
            return requiredLevel;
        }

        public void SetRequiredLevel(int value) {
            requiredLevel = value;
            cachedSize = 0;
        }

		public GameDefinitions.GameConstants2.FunctionUnlockType GetFunctionUnlockType() {
			return functionUnlockType;
		}

		public void SetFunctionUnlockType(GameDefinitions.GameConstants2.FunctionUnlockType value) {
			functionUnlockType = value;
			cachedSize = 0;
		}

        public int GetRequiredStars() {
            return requiredStars;
        }

        public void SetRequiredStars(int value) {
            requiredStars = value;
            cachedSize = 0;
        }

        public int GetRequiredScore() {
            return requiredScore;
        }

        public void SetRequiredScore(int value) {
            requiredScore = value;
            cachedSize = 0;
        }

        public int GetRequiredGold() {
            return requiredGold;
        }

        public void SetRequiredGold(int value) {
            requiredGold = value;
            cachedSize = 0;
        }

        public int GetRequiredGems() {
            return requiredGems;
        }

        public void SetRequiredGems(int value) {
            requiredGems = value;
            cachedSize = 0;
        }

        /// <summary>
        /// Both constructors call Bootstrapper.Bootstrap3.EnsureInitialized first, so in the
        /// byte-array form it runs before MergeFrom touches any field.
        /// </summary>
        public LessonUnlock() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public LessonUnlock(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int ComputeSize() {
            // Every field here uses varint wire type 0, so each tag is the field number times 8:
            // 8, 16, 24 up to 56 for fields 1 to 7. Each tag fits in one varint byte, so with all
            // seven values below 128 the total is 7 tag bytes plus 7 value bytes = 14.
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
				// The enum is cast to int so that its underlying value is sized exactly as WriteTo
				// emits it.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) GetLessonType());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredLevel());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) GetFunctionUnlockType());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredStars());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredScore());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredGold());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetRequiredGems());
            }
            return cachedSize;
        }

        public byte[] ToByteArray() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);
            WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer) {
            // Fields go out in the fixed order 1 to 7, each as a tag followed by its value; zero
            // values are written rather than skipped.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) GetLessonType());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredLevel());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) GetFunctionUnlockType());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredStars());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredScore());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredGold());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetRequiredGems());
        }

        /// <summary>
        /// The whole array is treated as one message, with data.Length as the byte budget for the
        /// decode loop. MemoryStream rejects a null array before any reading happens.
        /// </summary>
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(System.IO.BinaryReader reader, int contentSize) {
            // The cache is cleared first because decoded values go straight into the fields
            // without passing through the setters; without this, ComputeSize could return a size
            // from before the merge.
            cachedSize = 0;
            while (contentSize > 0) {
                int identity;
                int consumedBytes = App.Net.Codec.VarintCodec.ReadVarint32(reader, out identity);
                contentSize -= consumedBytes;
                // identity >> 3 gives the field number; for example, tag 24 gives 3, the
                // function-unlock type. The low three wire-type bits are not consulted when
                // choosing a case.
                byte fieldNumber = (byte) (identity >> 3);
                switch (fieldNumber) {
                    case 1: {
                        int lessonTypeValue; 
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lessonTypeValue);
                        // A cast from int to an enum does not check the value against the enum's
                        // named members, so any decoded number is stored as is.
                        lessonType = (GameDefinitions.GameConstants2.LessonType) lessonTypeValue;
                        break;
                    }
                    case 2: {
                        // Integer fields read straight into their backing fields. Fields missing
                        // from the input keep their previous values, and a repeated field number
                        // leaves the last one read.
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out requiredLevel);
                        break;
                    }
                    case 3: {
                        int functionUnlockTypeValue;
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out functionUnlockTypeValue);
                        functionUnlockType = (GameDefinitions.GameConstants2.FunctionUnlockType) functionUnlockTypeValue;
                        break;
                    }
                    case 4: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out requiredStars);
                        break;
                    }
                    case 5: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out requiredScore);
                        break;
                    }
                    case 6: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out requiredGold);
                        break;
                    }
                    case 7: {
                        contentSize -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out requiredGems);
                        break;
                    }
                }
            }
        }

    }
}
