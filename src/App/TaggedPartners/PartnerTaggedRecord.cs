/*
 * Holds three integers, the middle one exposed as partnerId, and writes them as varint tag-value
 * pairs with tags 8, 16 and 24, all three always present. MergeFrom reads the pairs back, taking
 * tag >> 3 as the field number and assigning firstValue, partnerIdValue or thirdValue directly.
 * CalculateSize sums the varints that WriteTo emits and caches the result in cachedSize; each of
 * the three setters resets that cache.
 */
namespace App.TaggedPartners
	{
		public class PartnerTaggedRecord : MessageBase
		{
			int cachedSize;
			
			int firstValue;
			public int GetFirstValue()
				{ return firstValue; }
			public void SetFirstValue(int a)
				{
					firstValue = a;
					cachedSize = 0;
				}
			
			int partnerIdValue;
			public int partnerId
			{
				get { return partnerIdValue; }
				set
				{
					partnerIdValue = value;
					cachedSize = 0;
				}
			}
			
			int thirdValue;
			public int GetThirdValue()
				{ return thirdValue; }
			public void SetThirdValue(int a)
				{
					thirdValue = a;
					cachedSize = 0;
				}
			
		    public PartnerTaggedRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public PartnerTaggedRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(partnerId);
					// Tag 24 is 3 << 3, the field that MergeFrom maps back to thirdValue; adding a
					// field here needs a matching write and a matching case.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetThirdValue());
				}
				
				return cachedSize;
			}
			
			public byte[] ToByteArray()
	        {
	            System.IO.MemoryStream stream = new System.IO.MemoryStream();
	            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
	            WriteTo( writer );
	            return stream.ToArray();
	        }
	
	        /// <summary>
	        /// Pairs appear in field order, and every value is written, including zeros, so the
	        /// output always holds six varints.
	        /// </summary>
	        public void WriteTo( System.IO.BinaryWriter writer )
	        {
	             Encoding.WireFormat.WriteVarint32( writer, 8 );
	             Encoding.WireFormat.WriteVarint32( writer, GetFirstValue() );
	             Encoding.WireFormat.WriteVarint32( writer, 16 );
	             Encoding.WireFormat.WriteVarint32( writer, partnerId );
	             Encoding.WireFormat.WriteVarint32( writer, 24 );
	             Encoding.WireFormat.WriteVarint32( writer, GetThirdValue() );
	        }
	
			public void MergeFrom(byte[] data)
			{
				System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
				// The array length becomes the byte budget for the loop; an empty array leaves all
				// fields as they were.
				MergeFrom( reader, data.Length );
			}
	        
	        public void MergeFrom (System.IO.BinaryReader reader,int remaining)
	        {
	           while( remaining > 0 )
	           {
	               int tag;
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             // The shifted tag is cast to byte, keeping eight bits; tag 16 becomes 2 and fills
	             // partnerIdValue.
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out partnerIdValue ) ; break;
	                case 3 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out thirdValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
