/*
 * Holds one item record of thirteen fields (an id, icon and des strings, and ten further integers)
 * and converts it to and from protobuf-style tag/value bytes. Setters clear cachedSize so
 * ComputeSize recounts only after a change. Serialize writes every field in field-number order,
 * and Deserialize reads tags until its byte budget runs out. A field added to one of ComputeSize,
 * Serialize and the Deserialize switch must be added to all three with the same tag.
 */
namespace Data.Items
{
    public class ItemData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length from the last ComputeSize, with 0 meaning stale. A real count is never 0
        /// since every tag varint takes at least one byte.
        /// </summary>
        private	int	cachedSize;

        /// <summary>
        /// Backing fields in declaration order carry wire field numbers 1 to 13.
        /// </summary>
        private	int	idValue;
        /// <summary>
        /// Fields 2 and 3 are the only length-delimited ones, with tags 18 = 2 &lt;&lt; 3 | 2 and
        /// 26 = 3 &lt;&lt; 3 | 2.
        /// </summary>
        private	string	iconValue;
        private	string	descriptionValue;
        private	int	numValue;
        private	int	stars;
        private	int	rarity;
        /// <summary>
        /// Exposed as value1 and sent as field 7. secondValue is value2, field 9, with quality as
        /// field 8 between them.
        /// </summary>
        private	int	firstValue;
        private	int	quality;
        private	int	secondValue;
        private	int	slot;
        private	int	capacity;
        private	int	weight;
        private	int	price;
        /// <summary>
        /// Every setter, whether property or Set method, clears cachedSize even when the value is
        /// unchanged, so the next ComputeSize recounts.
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
        public	int num
        {
            get
            {
                return this.numValue;
            }
            set
            {
                this.numValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetStars()
        {
            return this.stars;
        }
        public	void SetStars(	int	a	)
        {
            this.stars = a;
            this.cachedSize = 0;
        }
        public	int GetRarity()
        {
            return this.rarity;
        }
        public	void SetRarity(	int	a	)
        {
            this.rarity = a;
            this.cachedSize = 0;
        }
        public	int value1
        {
            get
            {
                return this.firstValue;
            }
            set
            {
                this.firstValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetQuality()
        {
            return this.quality;
        }
        public	void SetQuality(	int	a	)
        {
            this.quality = a;
            this.cachedSize = 0;
        }
        public	int value2
        {
            get
            {
                return this.secondValue;
            }
            set
            {
                this.secondValue = value;
                this.cachedSize = 0;
            }
        }
        public	int GetSlot()
        {
            return this.slot;
        }
        public	void SetSlot(	int	a	)
        {
            this.slot = a;
            this.cachedSize = 0;
        }
        public	int GetCapacity()
        {
            return this.capacity;
        }
        public	void SetCapacity(	int	a	)
        {
            this.capacity = a;
            this.cachedSize = 0;
        }
        public	int GetWeight()
        {
            return this.weight;
        }
        public	void SetWeight(	int	a	)
        {
            this.weight = a;
            this.cachedSize = 0;
        }
        public	int GetPrice()
        {
            return this.price;
        }
        public	void SetPrice(	int	a	)
        {
            this.price = a;
            this.cachedSize = 0;
        }
        /// <summary>
        /// Runs EnsureInitialized; integers start at 0 and both strings at null.
        /// </summary>
        public	ItemData() 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs EnsureInitialized, then decodes the whole array; any field missing from it keeps
        /// its default.
        /// </summary>
        public	ItemData(	byte[]	data	) 
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize( data );
        
        }

        /// <summary>
        /// Returns the encoded length. When cachedSize is 0 it recounts by adding each field's tag
        /// size and value size in Serialize's order. Example: id = 300 costs 1 byte for tag 8 plus
        /// 2 for the value under base-128 varint encoding, since 300 exceeds 127.
        /// </summary>
        public	int ComputeSize()
        {
            if ( this.cachedSize == 0 )
            {
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 8 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.id );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 18 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.StringSize( this.icon );
                // des is length-delimited like icon, so StringSize sizes it.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 26 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.StringSize( this.des );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 32 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.num );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 40 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetStars() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 48 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetRarity() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 56 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.value1 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 64 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetQuality() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 72 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.value2 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 80 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetSlot() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 88 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetCapacity() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 96 );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetWeight() );
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( 104 );
                // Field 13, price, closes the count, matching the last write in Serialize.
                this.cachedSize = this.cachedSize + App.Net.Codec.VarintCodec.VarintSize32( this.GetPrice() );
            }
            return this.cachedSize;
        }

        /// <summary>
        /// Writes into a fresh MemoryStream through the overload below and returns its bytes.
        /// </summary>
        public	byte[]	Serialize()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.Serialize( writer );
            return stream.ToArray();
        
        }

        /// <summary>
        /// Writes all thirteen fields unconditionally in field-number order, defaults included. No
        /// end marker is written, so the reader must be told the byte count, as Deserialize's
        /// remaining parameter is.
        /// </summary>
        public	void Serialize(	System.IO.BinaryWriter	writer	)
        {
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 8 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.id );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 18 );
            App.Net.Codec.VarintCodec.WriteString( writer, this.icon );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 26 );
            App.Net.Codec.VarintCodec.WriteString( writer, this.des );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 32 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.num );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 40 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetStars() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 48 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetRarity() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 56 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.value1 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 64 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetQuality() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 72 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.value2 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 80 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetSlot() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 88 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetCapacity() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 96 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetWeight() );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, 104 );
            App.Net.Codec.VarintCodec.WriteVarint32( writer, this.GetPrice() );
        
        }

        public	void Deserialize(	byte[]	data	)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.Deserialize( reader, data.Length );
        }
        
        /// <summary>
        /// Reads tag/value pairs while remaining is above zero, subtracting the byte count each
        /// read returns. Only field numbers 1 to 13 are matched. Fields absent from the input keep
        /// their existing values, and a field that appears twice ends with its later value.
        /// Example: a leading tag of 26 gives 26 &gt;&gt; 3 = 3, so ReadString fills
        /// descriptionValue.
        /// </summary>
        public	void Deserialize(	System.IO.BinaryReader	reader, int remaining	)
        {
            this.cachedSize = 0;
            while ( remaining > 0 )
            {
                int tag = 0;
                remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out tag);
                // Drops the wire-type bits; tag 104 gives 104 >> 3 = 13 (price).
                byte	fieldNumber = (byte)(tag >> 3);
                switch ( (fieldNumber) )
                {
                case	1	:
                    // Direct writes into the backing fields bypass the setters, so cachedSize is
                    // reset once before the loop instead.
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.idValue);
                    break;
                case	2	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadString( reader, out this.iconValue);
                    break;
                // Field 3 is des. ReadString's returned count must cover the length prefix and the
                // text, since all of it is subtracted from remaining.
                case	3	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadString( reader, out this.descriptionValue);
                    break;
                case	4	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.numValue);
                    break;
                case	5	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.stars);
                    break;
                case	6	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.rarity);
                    break;
                case	7	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.firstValue);
                    break;
                case	8	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.quality);
                    break;
                case	9	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.secondValue);
                    break;
                case	10	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.slot);
                    break;
                case	11	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.capacity);
                    break;
                case	12	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.weight);
                    break;
                case	13	:
                    remaining = remaining - App.Net.Codec.VarintCodec.ReadVarint32( reader, out this.price);
                    break;
                }
            }
        }
        
    
    }

}
