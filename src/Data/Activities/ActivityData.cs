/*
 * Holds one activity record of seventeen fields (integers, an enum and two strings) and converts
 * it to and from a protobuf-style stream of tag/value pairs. Each setter stores its value and
 * clears cachedSize, and ComputeSize rebuilds that byte count only when it is zero. Serialize
 * writes every field in field-number order, and Deserialize reads tags until its byte budget is
 * spent, storing recognized fields and skipping unknown ones by wire type. ComputeSize and
 * Serialize walk the same fields in the same order, so a new field must be added to both and to
 * the Deserialize switch.
 */
namespace Data.Activities
{
    public class ActivityData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, with 0 meaning not yet counted. Every setter
        /// and Deserialize set it back to 0. A real total is never 0 because each varint tag takes
        /// at least one byte, so 0 is free to serve as the marker.
        /// </summary>
        private	int	cachedSize;

        /// <summary>
        /// The backing fields below hold wire field numbers 1 to 17 in the order declared.
        /// Deserialize fills them through out arguments, so their values can change without a
        /// setter running.
        /// </summary>
        private	int	idValue;
        private	int	groupId;
        private	int	startTimeValue;
        private	int	interval;
        private	int	endTimeValue;
        private	int	sortOrder;
        private	int	flags;
        /// <summary>
        /// Kept as an enum but carried on the wire as its integer in field 8. C# lets an enum hold
        /// a number with no named member, so any integer Deserialize reads is kept and written back
        /// out unchanged.
        /// </summary>
        private	GameDefinitions.GameConstants2.FunctionUnlockType	unlockType;
        /// <summary>
        /// Field 9 is the first length-delimited field. Its tag 74 is 9 &lt;&lt; 3 | 2, and wire
        /// type 2 signals a length-prefixed string.
        /// </summary>
        private	string	titleValue;
        private	string	descriptionValue;
        /// <summary>
        /// tierOne through tierSeven are fields 11 to 17. Their tags run 88, 96 … 136: each field
        /// number is shifted left three bits, with wire type 0.
        /// </summary>
        private	int	tierOne;
        private	int	tierTwo;
        private	int	tierThree;
        private	int	tierFour;
        private	int	tierFive;
        private	int	tierSix;
        private	int	tierSeven;
        /// <summary>
        /// The properties and Get/Set pairs behave alike. Each setter clears cachedSize, even when
        /// the new value equals the old, so the next ComputeSize recounts.
        /// </summary>
        public	int id
        {
            get
            {
                return this.idValue;
            }
            set
            {
                this.idValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetGroupId()
        {
            return this.groupId;
        }
        public	void SetGroupId(	int	a	)
        {
            this.groupId = a;
            this.cachedSize = 0;
        }
        public	int starttime
        {
            get
            {
                return this.startTimeValue;
            }
            set
            {
                this.startTimeValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetInterval()
        {
            return this.interval;
        }
        public	void SetInterval(	int	a	)
        {
            this.interval = a;
            this.cachedSize = 0;
        }
        public	int endtime
        {
            get
            {
                return this.endTimeValue;
            }
            set
            {
                this.endTimeValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetSortOrder()
        {
            return this.sortOrder;
        }
        public	void SetSortOrder(	int	a	)
        {
            this.sortOrder = a;
            this.cachedSize = 0;
        }
        public	int GetFlags()
        {
            return this.flags;
        }
        public	void SetFlags(	int	a	)
        {
            this.flags = a;
            this.cachedSize = 0;
        }
        public	GameDefinitions.GameConstants2.FunctionUnlockType GetUnlockType()
        {
            return this.unlockType;
        }
        public	void SetUnlockType(	GameDefinitions.GameConstants2.FunctionUnlockType	a	)
        {
            this.unlockType = a;
            this.cachedSize = 0;
        }
        public	string title
        {
            get
            {
                return this.titleValue;
            }
            set
            {
                this.titleValue = value;
                this.cachedSize = 0;
            }
        }
        public	string des
        {
            get
            {
                return this.descriptionValue;
            }
            set
            {
                this.descriptionValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetTierOne()
        {
            return this.tierOne;
        }
        public	void SetTierOne(	int	a	)
        {
            this.tierOne = a;
            this.cachedSize = 0;
        }
        public	int GetTierTwo()
        {
            return this.tierTwo;
        }
        public	void SetTierTwo(	int	a	)
        {
            this.tierTwo = a;
            this.cachedSize = 0;
        }
        public	int GetTierThree()
        {
            return this.tierThree;
        }
        public	void SetTierThree(	int	a	)
        {
            this.tierThree = a;
            this.cachedSize = 0;
        }
        public	int GetTierFour()
        {
            return this.tierFour;
        }
        public	void SetTierFour(	int	a	)
        {
            this.tierFour = a;
            this.cachedSize = 0;
        }
        public	int GetTierFive()
        {
            return this.tierFive;
        }
        public	void SetTierFive(	int	a	)
        {
            this.tierFive = a;
            this.cachedSize = 0;
        }
        public	int GetTierSix()
        {
            return this.tierSix;
        }
        public	void SetTierSix(	int	a	)
        {
            this.tierSix = a;
            this.cachedSize = 0;
        }
        public	int GetTierSeven()
        {
            return this.tierSeven;
        }
        public	void SetTierSeven(	int	a	)
        {
            this.tierSeven = a;
            this.cachedSize = 0;
        }
        /// <summary>
        /// Calls Bootstrapper.Bootstrap3.EnsureInitialized and leaves every field at its default: 0
        /// for integers, the enum's zero value and null strings.
        /// </summary>
        public	ActivityData() 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs EnsureInitialized before decoding the whole array. An empty array leaves every
        /// field at its default.
        /// </summary>
        public	ActivityData(	byte[]	data	) 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize( data );
        
        }

        /// <summary>
        /// Returns the encoded byte length, recounting only when cachedSize is 0. For each field it
        /// adds the size of the tag varint and then the value's size, using StringSize for the two
        /// strings, in exactly the order Serialize writes them. Example: id = 300 adds 1 byte for
        /// tag 8 and 2 for the value, since 300 exceeds 127 under base-128 varint encoding.
        /// </summary>
        public	int ComputeSize()
        {
            // Zero means stale: a setter or Deserialize has run since the last count, so the sum
            // starts again from 0.
            if ( this.cachedSize == 0 )
            {
                // Tag 8 is field 1 shifted left three bits with wire type 0, a varint.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 8 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.id );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 16 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetGroupId() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 24 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.starttime );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 32 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetInterval() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 40 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.endtime );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 48 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetSortOrder() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 56 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetFlags() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 64 );
                // The enum is sized by its integer value, the same cast Serialize uses.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( (int)(this.GetUnlockType()) );
                // Tag 74 = 9 << 3 | 2 marks title as length-delimited. StringSize supplies the
                // size of what WriteString emits for it.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 74 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.StringSize( this.title );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 82 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.StringSize( this.des );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 88 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierOne() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 96 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierTwo() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 104 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierThree() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 112 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierFour() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 120 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierFive() );
                // Tag 128 (16 << 3) is the first tag above 127, so it and 136 each take two bytes
                // under base-128 varint encoding.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 128 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierSix() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 136 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetTierSeven() );
            }
            // Unchanged since the last count when no setter or Deserialize has run.
            return this.cachedSize;
        }

        /// <summary>
        /// Writes the message into a fresh MemoryStream through the overload below and returns the
        /// bytes. ComputeSize is not consulted, so the array length is whatever Serialize emits.
        /// </summary>
        public	byte[]	Serialize()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.Serialize( writer );
            return stream.ToArray();
        
        }

        /// <summary>
        /// Writes all seventeen fields unconditionally, defaults and zeros included, each as a tag
        /// varint followed by its value, in field-number order. Nothing marks the end, so a reader
        /// needs the byte count from outside, as Deserialize's remaining parameter shows.
        /// ComputeSize must add the same pieces so its total matches what is written here.
        /// </summary>
        public	void Serialize(	System.IO.BinaryWriter	writer	)
        {
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 8 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.id );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 16 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetGroupId() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 24 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.starttime );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 32 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetInterval() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 40 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.endtime );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 48 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetSortOrder() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 56 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetFlags() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 64 );
            // Cast to int because the codec writes 32-bit integers; Deserialize casts it back to
            // the enum.
            App.Net.Codec.VarintCodec.WriteVarint32( writer, (int)(this.GetUnlockType()) );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 74 );
            App.Net.Codec.VarintCodec.WriteString( writer, this.title );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 82 );
            App.Net.Codec.VarintCodec.WriteString( writer, this.des );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 88 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierOne() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 96 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierTwo() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 104 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierThree() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 112 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierFour() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 120 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierFive() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 128 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierSix() );
            // Field 17, tag 136 = 17 << 3, is the last value written.
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 136 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetTierSeven() );
        
        }

        /// <summary>
        /// Treats the whole array as one message, so data.Length is the byte budget for the loop.
        /// </summary>
        public	void Deserialize(	byte[]	data	)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Decodes tag/value pairs while remaining, the bytes this message may still consume, is
        /// above zero. Each codec read returns a count that is subtracted from remaining. Fields
        /// absent from the input keep their current values, and a field that repeats ends with its
        /// last value. Example: bytes 08 05 read tag 8, giving field 8 &gt;&gt; 3 = 1, store
        /// idValue = 5, and take remaining from 2 to 0.
        /// </summary>
        public	void Deserialize(	System.IO.BinaryReader	reader, int remaining	)
        {
            // Cleared before any read so ComputeSize cannot return the previous contents' length,
            // even if a read below throws partway through.
            this.cachedSize = 0;
            while ( remaining > 0 )
            {
                int tag = 0;
                remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out tag);
                // The low three bits of a tag are the wire type and the rest is the field number.
                // For example, tag 74 gives 74 >> 3 = 9 (title) and 74 & 7 = 2.
                byte	fieldNumber = (byte)(tag >> 3);
                switch ( (fieldNumber) )
                {
                case	1	:
                    // Writes into the backing fields directly; cachedSize is cleared once before the loop.
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.idValue);
                    break;
                case	2	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.groupId);
                    break;
                case	3	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.startTimeValue);
                    break;
                case	4	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.interval);
                    break;
                case	5	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.endTimeValue);
                    break;
                case	6	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.sortOrder);
                    break;
                case	7	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.flags);
                    break;
                case	8	:
                    {
                        // An out argument must have exactly the parameter's type, so the integer
                        // is read into a local and then cast to the enum.
                        int enumValue = 0;
                        remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out enumValue);
                        this.unlockType = (GameDefinitions.GameConstants2.FunctionUnlockType) enumValue;
                        break;
                    }
                case	9	:
                    // ReadString's return is subtracted like every other read, so it must count
                    // the length prefix as well as the text bytes.
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadString( reader, out this.titleValue);
                    break;
                case	10	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadString( reader, out this.descriptionValue);
                    break;
                case	11	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierOne);
                    break;
                case	12	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierTwo);
                    break;
                case	13	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierThree);
                    break;
                case	14	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierFour);
                    break;
                case	15	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierFive);
                    break;
                case	16	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierSix);
                    break;
                case	17	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.tierSeven);
                    break;
                // Unknown field numbers are skipped by their wire type so the next tag still lines
                // up. Wire type 0 reads and discards a varint, 1 skips 8 bytes, 2 reads a length
                // and skips that many bytes, and 5 skips 4 bytes.
                default	:
                    {
                        int skipped = 0;
                        switch ( tag & 7 )
                        {
                        case	0	:
                            remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out skipped);
                            break;
                        case	1	:
                            reader.ReadBytes( 8 );
                            remaining = remaining - 8;
                            break;
                        case	2	:
                            // Example: an unknown field 20 with tag 162 (20 << 3 | 2) and length 3
                            // costs remaining 2 bytes of tag, 1 of length and 3 of payload.
                            remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out skipped);
                            reader.ReadBytes( skipped );
                            remaining = remaining - skipped;
                            break;
                        case	5	:
                            reader.ReadBytes( 4 );
                            remaining = remaining - 4;
                            break;
                        }
                        break;
                    }
                }
            }
        }
        
    
    }

}
