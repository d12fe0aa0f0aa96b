/*
 * Represents two integers, a first value and partnerId, as bytes made of a varint tag followed by
 * a varint value for each, using tags 8 and 16. The byte[] constructor and MergeFrom(byte[]) wrap
 * the input in a reader and pass its length to the loop in MergeFrom(BinaryReader, int), which
 * dispatches on tag >> 3. CalculateSize sums the four varints that WriteTo writes and caches the
 * total in cachedSize; the setters clear that cache.
 */
namespace App.Partners
	{
		public class PartnerRecord : MessageBase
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
			
		    public PartnerRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public PartnerRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					// 8 is 1 << 3 and 16 is 2 << 3, so the tags carry field numbers 1 and 2 in
					// their upper bits and zero in the low three.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(partnerId);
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
	
	        public void WriteTo( System.IO.BinaryWriter writer )
	        {
	             Encoding.WireFormat.WriteVarint32( writer, 8 );
	             Encoding.WireFormat.WriteVarint32( writer, GetFirstValue() );
	             Encoding.WireFormat.WriteVarint32( writer, 16 );
	             Encoding.WireFormat.WriteVarint32( writer, partnerId );
	        }
	
			public void MergeFrom(byte[] data)
			{
				System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
				MergeFrom( reader, data.Length );
			}
	        
	        public void MergeFrom (System.IO.BinaryReader reader,int remaining)
	        {
	           // The loop runs on the byte budget rather than on the end of the stream, so the
	           // caller's remaining must match the bytes that belong to this record.
	           while( remaining > 0 )
	           {
	               int tag;
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out partnerIdValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
