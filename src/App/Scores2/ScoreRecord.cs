/*
 * Carries three integers and serialises them as three varint tag-value pairs with tags 8, 16 and
 * 24, always all three and in that order. The parsing constructor and both MergeFrom overloads
 * read the same form back. They derive the field number from each tag with tag >> 3 and store the
 * next varint into firstValue, secondValue or thirdValue. CalculateSize sums the six varints that
 * WriteTo emits and caches the sum in cachedSize, which each setter resets to zero so later calls
 * recompute it.
 */
namespace App.Scores2
	{
		public class ScoreRecord : MessageBase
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
			
		    public ScoreRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public ScoreRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					// Each tag is the field number shifted left by three, for example 24 for field
					// 3; the sum must cover the same varints, in the same cases, as WriteTo.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetThirdValue());
				}
				
				return cachedSize;
			}
			
			/// <summary>
			/// Writes through WriteTo into an in-memory stream and returns a copy of its contents.
			/// </summary>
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
	        }
	
			public void MergeFrom(byte[] data)
			{
				System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
				MergeFrom( reader, data.Length );
			}
	        
	        public void MergeFrom (System.IO.BinaryReader reader,int remaining)
	        {
	           while( remaining > 0 )
	           {
	               int tag;
	               // The tag read counts against remaining just as the value read does, so both
	               // parts of each pair use up the budget.
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out secondValue ) ; break;
	                case 3 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out thirdValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
