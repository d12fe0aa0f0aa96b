/*
 * Holds one condition record of nine fields (an integer number, an icon string, an enum type and
 * six further integers) and converts it to and from protobuf-style tag/value bytes. Setters clear
 * cachedSize so ComputeSize recounts lazily. Serialize writes every field in field-number order,
 * and Deserialize reads tags until its byte budget is spent. ComputeSize and Serialize must list
 * the same fields in the same order for the count to match the output.
 */
namespace Data.Conditions
{
    public class ConditionData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, where 0 means it must be recounted. Every
        /// setter and Deserialize reset it to 0.
        /// </summary>
        private	int	cachedSize;

        /// <summary>
        /// Backing fields in declaration order carry wire field numbers 1 to 9. Deserialize writes
        /// them directly through out arguments.
        /// </summary>
        private	int	numberValue;
        private	string	iconValue;
        private	int	threshold;
        /// <summary>
        /// Field 4, sent as its integer. Deserialize casts whatever integer arrives, including
        /// numbers with no named member.
        /// </summary>
        private	GameDefinitions.GameConstants2.ConditionType	conditionType;
        private	int	amount;
        private	int	quantity;
        private	int	minimum;
        private	int	maximum;
        private	int	step;
        /// <summary>
        /// Each setter here, whether property or Set method, clears cachedSize even if the value is
        /// unchanged.
        /// </summary>
        public	int number
        {
            get
            {
                return this.numberValue;
            }
            set
            {
                this.numberValue = value;
                this.cachedSize = 0;
            }
        }
        public	string icon
        {
            get
            {
                return this.iconValue;
            }
            set
            {
                this.iconValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetThreshold()
        {
            return this.threshold;
        }
        public	void SetThreshold(	int	a	)
        {
            this.threshold = a;
            this.cachedSize = 0;
        }
        public	GameDefinitions.GameConstants2.ConditionType GetConditionType()
        {
            return this.conditionType;
        }
        public	void SetConditionType(	GameDefinitions.GameConstants2.ConditionType	a	)
        {
            this.conditionType = a;
            this.cachedSize = 0;
        }
        public	int GetAmount()
        {
            return this.amount;
        }
        public	void SetAmount(	int	a	)
        {
            this.amount = a;
            this.cachedSize = 0;
        }
        public	int GetQuantity()
        {
            return this.quantity;
        }
        public	void SetQuantity(	int	a	)
        {
            this.quantity = a;
            this.cachedSize = 0;
        }
        public	int GetMinimum()
        {
            return this.minimum;
        }
        public	void SetMinimum(	int	a	)
        {
            this.minimum = a;
            this.cachedSize = 0;
        }
        public	int GetMaximum()
        {
            return this.maximum;
        }
        public	void SetMaximum(	int	a	)
        {
            this.maximum = a;
            this.cachedSize = 0;
        }
        public	int GetStep()
        {
            return this.step;
        }
        public	void SetStep(	int	a	)
        {
            this.step = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Runs EnsureInitialized and leaves fields at their defaults, with icon null.
        /// </summary>
        public	ConditionData() 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs EnsureInitialized, then decodes the whole array. An empty array leaves the
        /// defaults.
        /// </summary>
        public	ConditionData(	byte[]	data	) 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize( data );
        
        }

        /// <summary>
        /// Returns the encoded length. Only when cachedSize is 0 does it sum tag size plus value
        /// size for each field, in Serialize's order. Example: with every integer below 128, the
        /// eight varint fields cost 2 bytes each, 16 in all, plus 1 for tag 18 and StringSize for
        /// icon.
        /// </summary>
        public	int ComputeSize()
        {
            if ( this.cachedSize == 0 )
            {
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 8 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.number );
                // Tag 18 = 2 << 3 | 2 marks icon as length-delimited; every other tag here has
                // wire type 0.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 18 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.StringSize( this.icon );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 24 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetThreshold() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 32 );
                // Sized by its integer value, the same cast Serialize writes.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( (int)(this.GetConditionType()) );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 40 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetAmount() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 48 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetQuantity() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 56 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetMinimum() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 64 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetMaximum() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 72 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetStep() );
            }
            return this.cachedSize;
        }

        /// <summary>
        /// Writes into a fresh MemoryStream and returns its bytes, so the length is whatever
        /// Serialize emits.
        /// </summary>
        public	byte[]	Serialize()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.Serialize( writer );
            return stream.ToArray();
        
        }

        /// <summary>
        /// Writes all nine fields unconditionally, zeros included, in field-number order. No end
        /// marker is written, so a reader must be given the byte count.
        /// </summary>
        public	void Serialize(	System.IO.BinaryWriter	writer	)
        {
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 8 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.number );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 18 );
            App.Net.Codec.VarintCodec.WriteString( writer, this.icon );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 24 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetThreshold() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 32 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, (int)(this.GetConditionType()) );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 40 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetAmount() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 48 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetQuantity() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 56 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetMinimum() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 64 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetMaximum() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 72 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetStep() );
        
        }

        public	void Deserialize(	byte[]	data	)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads tag/value pairs while remaining is above zero, subtracting each read's returned
        /// byte count. Only field numbers 1 to 9 are matched. Fields absent from the input keep
        /// their current values, and a repeated field keeps its last value.
        /// </summary>
        public	void Deserialize(	System.IO.BinaryReader	reader, int remaining	)
        {
            // Cleared first because the reads below store into backing fields without going
            // through the setters.
            this.cachedSize = 0;
            while ( remaining > 0 )
            {
                int tag = 0;
                remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out tag);
                // The field number is the tag without its low three wire-type bits; tag 18 gives 2
                // (icon).
                byte	fieldNumber = (byte)(tag >> 3);
                switch ( (fieldNumber) )
                {
                case	1	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.numberValue);
                    break;
                case	2	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadString( reader, out this.iconValue);
                    break;
                case	3	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.threshold);
                    break;
                case	4	:
                    {
                        // Read into an int local because an out argument must match its parameter
                        // type exactly, then cast to the enum.
                        int enumValue = 0;
                        remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out enumValue);
                        this.conditionType = (GameDefinitions.GameConstants2.ConditionType) enumValue;
                        break;
                    }
                case	5	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.amount);
                    break;
                case	6	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.quantity);
                    break;
                case	7	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.minimum);
                    break;
                case	8	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.maximum);
                    break;
                case	9	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.step);
                    break;
                }
            }
        }
        
    
    }

}
