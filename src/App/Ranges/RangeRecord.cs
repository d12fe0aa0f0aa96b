/*
 * Holds two integers and converts them to and from a byte form of two varint tag-value pairs, tag
 * 8 before the first and tag 16 before the second, both always written even when zero. Decoding
 * reads each tag, shifts it right by three to find field 1 or 2, and reads the next varint into
 * that field. CalculateSize computes the encoded length from the same items and keeps it in
 * cachedSize until either setter sets it back to zero.
 */
namespace App.Ranges
	{
		public class RangeRecord : MessageBase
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
			
		    public RangeRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public RangeRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			/// <summary>
			/// The cached total is reused unless it is zero; a new record starts at zero, so the
			/// first call always computes.
			/// </summary>
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondValue());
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
	        }
	
			/// <summary>
			/// Reads the whole array into this record; fields absent from data keep their current
			/// values, and a field present twice takes the later value.
			/// </summary>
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
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out secondValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
