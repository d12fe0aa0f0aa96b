/*
 * Holds a purchase record of three integers (id, rmb and a bonus) and converts it to and from
 * protobuf-style tag/value bytes. Setters clear cachedSize so ComputeSize recounts lazily.
 * Serialize writes the fields as 1, 2, 3 with tags 8, 16 and 24, and Deserialize reads tags until
 * its byte budget is spent.
 */
namespace Data.Purchases
{
    public class PurchaseData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, where 0 means stale; each setter resets it.
        /// </summary>
        private	int	cachedSize;

        /// <summary>
        /// Backing fields for wire fields 1 to 3 in declaration order. Deserialize writes them
        /// through out arguments rather than the setters.
        /// </summary>
        private	int	idValue;
        private	int	rmbAmount;
        private	int	bonus;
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
        public	int rmb
        {
            get
            {
                return this.rmbAmount;
            }
            set
            {
                this.rmbAmount = value;
                this.cachedSize = 0;
            }
        }
        public	int GetBonus()
        {
            return this.bonus;
        }
        public	void SetBonus(	int	a	)
        {
            this.bonus = a;
            this.cachedSize = 0;
        }
        public	PurchaseData() 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public	PurchaseData(	byte[]	data	) 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize( data );
        
        }

        /// <summary>
        /// Recounts only when cachedSize is 0, adding tag and value sizes in Serialize's order.
        /// Example: id 1, rmb 6 and bonus 0 are written as six one-byte varints, 6 bytes in all.
        /// </summary>
        public	int ComputeSize()
        {
            if ( this.cachedSize == 0 )
            {
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 8 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.id );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 16 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.rmb );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 24 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetBonus() );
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
        /// Writes all three fields, zeros included. When reading, the byte count must come from
        /// elsewhere, as Deserialize's remaining does.
        /// </summary>
        public	void Serialize(	System.IO.BinaryWriter	writer	)
        {
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 8 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.id );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 16 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.rmb );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 24 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetBonus() );
        
        }

        public	void Deserialize(	byte[]	data	)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads tag/value pairs while remaining is above zero, subtracting the byte count each
        /// read returns. A repeated field ends with its last value, and a missing one keeps its
        /// current value.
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
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.idValue);
                    break;
                case	2	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.rmbAmount);
                    break;
                case	3	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.bonus);
                    break;
                }
            }
        }
        
    
    }

}
