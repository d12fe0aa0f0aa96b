/*
 * Holds up to three integer fields and converts them to and from a tag-value byte sequence.
 * WriteTo emits each field as a varint tag followed by a varint value. MergeFrom reads the tags
 * back, shifts each right by three to get the field number, and stores the value that follows.
 * Fields 1 and 2 are always emitted, while field 3 is emitted only once hasType has been set,
 * either by its setter or by decoding. CalculateSize mirrors WriteTo step by step and caches its
 * total in cachedSize, which every setter clears to zero so the next call recomputes it.
 */
namespace App.Envelopes
	{
		public class Envelope2 : MessageBase
		{
			/// <summary>
			/// Zero means the size is not yet computed; CalculateSize returns any other value as it
			/// is.
			/// </summary>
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
			
			/// <summary>
			/// Set but never cleared in this class: once true, field 3 is counted and written even
			/// if its value is zero.
			/// </summary>
			bool hasType;
			
			int typeValue;
			public int type
			{
				get { return typeValue; }
				set
				{
					typeValue = value;
					hasType = true;
					cachedSize = 0;
				}
			}
			
		    public Envelope2()
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
			}
			
			public Envelope2(byte[] data)
			{
				Bootstrapper.Bootstrap3.EnsureInitialized();
				MergeFrom(data);
			}
			
			public int CalculateSize()
			{
				if ( cachedSize == 0 )
				{
					// Tag 8 is field 1 shifted left by three, so 8 >> 3 in MergeFrom gives back 1;
					// likewise 16 gives 2 and 24 gives 3.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondValue());
					if ( hasType )
					{
						cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
						cachedSize += Encoding.WireFormat.ComputeVarint32Size(type);
					}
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
	             // This is the same condition as in CalculateSize, and the two must stay in step
	             // or the computed size will not match the bytes written.
	             if ( hasType )
	             {
	             Encoding.WireFormat.WriteVarint32( writer, 24 );
	             Encoding.WireFormat.WriteVarint32( writer, type );
	             }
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
	               // The count each read returns is subtracted from remaining, so the loop stops
	               // once the given length is used up.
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
	                    remaining -= Encoding.WireFormat.ReadVarint32( reader, out typeValue ) ; 
	                    hasType = true;
	                    break;
	               }
	
	             }
	
	          }
	      }
      }
