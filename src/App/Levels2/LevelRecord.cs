/*
 * Carries two integers, the second exposed as Level, and encodes each as a varint tag followed by
 * a varint value: tag 8 for field 1 and tag 16 for field 2, both always written. MergeFrom reads
 * tags, takes tag >> 3 as the field number and fills the matching field, leaving any field absent
 * from the input unchanged. CalculateSize sums the same four varints, in the same order as
 * WriteTo, and keeps the total in cachedSize until a setter resets it to zero.
 */
namespace App.Levels2
	{
		public class LevelRecord : MessageBase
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
			
			int levelValue;
			public int Level
			{
				get { return levelValue; }
				set
				{
					levelValue = value;
					cachedSize = 0;
				}
			}
			
		    public LevelRecord()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public LevelRecord(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				// Recomputes only when the cache is zero, as a setter leaves it; the sum adds onto
				// that zero, so cachedSize afterwards holds the full total.
				if ( cachedSize == 0 )
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(Level);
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
	             Encoding.WireFormat.WriteVarint32( writer, Level );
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
	               remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag );
	               
	             // The cast keeps the low eight bits of the field number; for tag 16, 16 >> 3 is
	             // 2, which selects levelValue.
	             byte fieldNumber = (byte)(tag >> 3);
	               byte field = fieldNumber;
	               switch( field )
	               {
	                case 1 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out firstValue ) ; break;
	                case 2 : 
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out levelValue ) ; break;
	               }
	
	             }
	
	          }
	      }
      }
