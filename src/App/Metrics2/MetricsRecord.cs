/*
 * Carries four integer fields and serialises them as four tag-value varint pairs, with tags 8, 16,
 * 24 and 32, one per field, all always written. The byte[] constructor and MergeFrom decode the
 * same layout by shifting each tag right by three to choose among fields 1 to 4. CalculateSize
 * walks the same pairs as WriteTo and caches the sum in cachedSize. Both the setters and MergeFrom
 * reset that cache, so the next size request after a change or a decode recomputes it.
 */
namespace App.Metrics2
	{
		public class MetricsRecord : MessageBase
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
			
			int secondValue;
			public int GetSecondValue()
				{ return secondValue; }
			public void SetSecondValue(int a)
				{
					secondValue = a;
					cachedSize = 0;
				}
			
			int thirdValue;
			public int GetThirdValue()
				{ return thirdValue; }
			public void SetThirdValue(int a)
				{
					thirdValue = a;
					cachedSize = 0;
				}
			
			int fourthValue;
			public int GetFourthValue()
				{ return fourthValue; }
			public void SetFourthValue(int a)
				{
					fourthValue = a;
					cachedSize = 0;
				}
			
		    public MetricsRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public MetricsRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					// Each tag is the field number times eight, for example 32 = 4 << 3 for field
					// 4, so the low three bits are zero.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetThirdValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFourthValue());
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
	             Encoding.WireFormat.WriteVarint32( writer, GetSecondValue() );
	             Encoding.WireFormat.WriteVarint32( writer, 24 );
	             Encoding.WireFormat.WriteVarint32( writer, GetThirdValue() );
	             Encoding.WireFormat.WriteVarint32( writer, 32 );
	             Encoding.WireFormat.WriteVarint32( writer, GetFourthValue() );
	        }
	
			public void MergeFrom(byte[] data)
			{
				System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
				MergeFrom( reader, data.Length );
			}
	        
	        public void MergeFrom (System.IO.BinaryReader reader,int remaining)
	        {
	           // The cached size is cleared first because the decoded values below are assigned
	           // without going through the setters that would otherwise reset it.
	           cachedSize = 0;
	           while( remaining > 0 )
	           {
	               int tag;
	               // Each read returns a count that is subtracted from remaining; an empty buffer
	               // gives zero and skips the loop, leaving all four fields as they were.
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                // Only field numbers 1 to 4 store a value; if a field number appears twice,
	                // the later value overwrites the earlier one.
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out secondValue ) ; break;
	                case 3 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out thirdValue ) ; break;
	                case 4 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out fourthValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
