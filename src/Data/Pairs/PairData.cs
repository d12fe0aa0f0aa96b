/*
 * Holds a two-field pair, an enum id and an integer value, and converts it to and from
 * protobuf-style tag/value bytes. Setters clear cachedSize so ComputeSize recounts, and Serialize
 * and ComputeSize cover both fields in the same order.
 */
namespace Data.Pairs
{
    public class PairData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, where 0 means it must be recounted.
        /// </summary>
        private	int	cachedSize;

        private	GameDefinitions.GameConstants2.PairType	pairId;
        private	int	pairValue;
        /// <summary>
        /// Sent as its integer in field 1, tag 8. Any integer read back is kept, even one without a
        /// named member.
        /// </summary>
        public	GameDefinitions.GameConstants2.PairType id
        {
            get
            {
                return this.pairId;
            }
            set
            {
                this.pairId = value;
                this.cachedSize = 0;
            }
        }
        public	int value
        {
            get
            {
                return this.pairValue;
            }
            set
            {
                this.pairValue = value;
                this.cachedSize = 0;
            }
        }
        public	PairData() 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public	PairData(	byte[]	data	) 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize( data );
        
        }

        /// <summary>
        /// Sums tag and value sizes for both fields when cachedSize is 0. Example: an id with
        /// integer 3 and a value of 10 need one byte each under base-128 varint encoding, plus one
        /// byte per tag, for 4 bytes in all.
        /// </summary>
        public	int ComputeSize()
        {
            if ( this.cachedSize == 0 )
            {
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 8 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( (int)(this.id) );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 16 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.value );
            }
            return this.cachedSize;
        }

        public	byte[]	Serialize()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.Serialize( writer );
            return stream.ToArray();
        
        }

        /// <summary>
        /// Writes both fields unconditionally, field 1 then field 2.
        /// </summary>
        public	void Serialize(	System.IO.BinaryWriter	writer	)
        {
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 8 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, (int)(this.id) );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 16 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.value );
        
        }

        public	void Deserialize(	byte[]	data	)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads tag/value pairs while remaining is above zero, subtracting each read's byte count.
        /// A field absent from the input keeps its current value.
        /// </summary>
        public	void Deserialize(	System.IO.BinaryReader	reader, int remaining	)
        {
            while ( remaining > 0 )
            {
                int tag = 0;
                remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out tag);
                byte	fieldNumber = (byte)(tag >> 3);
                switch ( (fieldNumber) )
                {
                case	1	:
                    {
                        // An out argument must match its parameter type, so the integer goes to a
                        // local before the enum cast.
                        int enumValue = 0;
                        remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out enumValue);
                        this.pairId = (GameDefinitions.GameConstants2.PairType) enumValue;
                        break;
                    }
                case	2	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.pairValue);
                    break;
                }
            }
        }
        
    
    }

}
