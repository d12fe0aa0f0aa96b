/*
 * Holds three integers, the second and third exposed as partnerId and itemId, and writes them as
 * three varint tag-value pairs with tags 8, 16 and 24, in that order. MergeFrom reverses this,
 * using tag >> 3 to pick which field receives the next varint. Both parsing entry points end up in
 * the reader-based overload. CalculateSize adds up the same six varints as WriteTo and caches the
 * sum in cachedSize, which the setters and MergeFrom reset to zero.
 */
namespace App.PartnerItems
	{
		public class PartnerItemRecord : MessageBase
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
			
			int itemIdValue;
			public int itemId
			{
				get { return itemIdValue; }
				set
				{
					itemIdValue = value;
					cachedSize = 0;
				}
			}
			
		    public PartnerItemRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public PartnerItemRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					// The order and values here must match WriteTo, because this total stands for
					// the byte count of its output.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(partnerId);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(itemId);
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
	             Encoding.WireFormat.WriteVarint32( writer, 24 );
	             Encoding.WireFormat.WriteVarint32( writer, itemId );
	        }
	
			public void MergeFrom(byte[] data)
			{
				System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
				MergeFrom( reader, data.Length );
			}
	        
	        public void MergeFrom (System.IO.BinaryReader reader,int remaining)
	        {
	           // The cache is reset here because the assignments below write the backing fields
	           // directly and bypass the setters' cache reset.
	           cachedSize = 0;
	           while( remaining > 0 )
	           {
	               int tag;
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             // For tag 24, 24 >> 3 is 3, which stores into itemIdValue; the cast to byte keeps
	             // only the low eight bits of the shifted tag.
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out partnerIdValue ) ; break;
	                case 3 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out itemIdValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
