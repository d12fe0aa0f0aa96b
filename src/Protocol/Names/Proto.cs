/*
 * Defines seven message classes that turn their fields into a tagged binary form and read it back.
 * Each field goes out as a varint tag, which is the field number shifted left by three with a wire
 * type in the low three bits, followed by the value. Ints and enums are written as varints, while
 * strings and nested messages are written as a length prefix followed by a body. Setters and list
 * mutators zero cachedSize so GetSerializedSize recounts lazily, and a parent uses a child's
 * GetSerializedSize as the length prefix before calling the child's Serialize. Deserialize reads
 * tag-value pairs until its byte budget is used up and dispatches on the field number.
 */
namespace Protocol.Names
{
	/// <summary>
	/// Holds an int id as field 1, encoded as a varint, and a string name as field 2, encoded as
	/// length-delimited; it is the only class here that can skip field numbers it does not
	/// recognise.
	/// </summary>
	public class NameRecord : App.Protocol.MessageBase
	{
		/// <summary>
		/// Byte count of the encoded message, where 0 means not yet computed; both setters and
		/// Deserialize write 0 here so the next GetSerializedSize recounts from the current fields.
		/// </summary>
		private int cachedSize;
		private int id;
		private string name;

		public int Id()
		{
			return id;
		}
		
		public void SetId(int a)
		{
			// Clearing the cached size matters because a different id can need a different number
			// of varint bytes.
			id = a;
			cachedSize = 0;
		}
		
		public string Name()
		{
			return name;
		}
		
		public void SetName(string a)
		{
			name = a;
			cachedSize = 0;
		}

		public NameRecord()
		{
			// Called before any field is touched, in both constructors.
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public NameRecord(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			// The whole array is treated as one message; see Deserialize(byte[]).
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			// The sum always includes both tags, so a computed size is expected to be nonzero and
			// 0 can serve as the stale marker.
			if (cachedSize == 0)
			{
				// 8 is field 1 with wire type 0 (1 << 3 | 0 = 8), matching case 1 in Deserialize.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id());
				// 18 is field 2 with wire type 2, length-delimited (2 << 3 | 2 = 18); the string's
				// bytes are counted by ComputeStringSize, which pairs with WriteString in
				// Serialize.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				cachedSize += Encoding.WireFormat.ComputeStringSize(Name());
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			// Builds the bytes in a MemoryStream through the writer overload, then returns a copy
			// of the stream's contents.
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			// Fields are written in ascending field order, tag first and value after; this
			// sequence has to match GetSerializedSize term for term, because a containing message
			// can write that size as this message's length prefix.
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Id());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 18);
			Encoding.WireFormat.WriteString(_binaryWriter, Name());
		}

		public void Deserialize(byte[] _byteArray)
		{
			// The array's full length becomes the byte budget, so trailing bytes after the message
			// would be read as more fields.
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		/// <summary>
		/// Consumes the value of a field number Deserialize does not handle, choosing the layout
		/// from the wire type in the tag's low three bits, and returns the bytes read so the
		/// caller's budget stays correct.
		/// </summary>
		private static int SkipUnknownField(System.IO.BinaryReader _binaryReader, int _tag)
		{
			// _read starts at 1 because the loop counts only bytes with the continuation bit set,
			// and the final byte, whose high bit is clear, also has to be counted.
			int _read = 1;
			int _size;
			switch (_tag & 7)
			{
				case 0:
					while ((_binaryReader.ReadByte() & 0x80) != 0) _read++;
					return _read;
				case 1:
					// Wire type 1 is a fixed 8-byte value.
					_binaryReader.ReadBytes(8);
					return 8;
				case 2:
					// Wire type 2 is a varint length followed by that many bytes; the result adds
					// the prefix's byte count to the body, so a 1-byte prefix holding 5 yields 6.
					_read = Encoding.WireFormat.ReadVarint32(_binaryReader, out _size);
					_binaryReader.ReadBytes(_size);
					return _read + _size;
				case 5:
					// Wire type 5 is a fixed 4-byte value.
					_binaryReader.ReadBytes(4);
					return 4;
			}
			// Wire types 3, 4, 6 and 7 read nothing and report 0 bytes.
			return 0;
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			// Decoded values replace id and name, so any earlier cached size no longer applies.
			cachedSize = 0;
			// _length is the remaining byte budget: each read subtracts the bytes it consumed, and
			// the loop ends once the budget reaches zero or below. Fields may arrive in any order,
			// and a repeated field number overwrites the earlier value.
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				// The field number is the tag shifted right by three, and the low three bits hold
				// the wire type, which only SkipUnknownField uses. For tag 18, 18 >> 3 = 2, so the
				// string branch runs.
				byte _field = (byte)(_tag >> 3);

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out id);
						break;
					case 2:
						// ReadString reports how many bytes it consumed, and that count comes off
						// the budget in the same way as the varint reads.
						_length -= Encoding.WireFormat.ReadString(_binaryReader, out name);
						break;
					default:
						// Field numbers other than 1 and 2 are passed over by wire type, so input
						// carrying extra fields still decodes id and name.
						_length -= SkipUnknownField(_binaryReader, _tag);
						break;
				}
			}
		}
	}
}
namespace Protocol.Stats
{
	/// <summary>
	/// Holds five int fields, numbered 1 through 5 on the wire and all sent as varints.
	/// </summary>
	public class StatBlock2 : App.Protocol.MessageBase
	{
		/// <summary>
		/// Same rule as in NameRecord: 0 means recount, and every setter writes 0.
		/// </summary>
		private int cachedSize;
		private int value1;
		private int value2;
		private int value3;
		private int value4;
		private int value5;

		public int Value1()
		{
			return value1;
		}
		
		public void SetValue1(int a)
		{
			// Each setter clears cachedSize because a new value can change the length of its
			// varint.
			value1 = a;
			cachedSize = 0;
		}
		
		public int Value2()
		{
			return value2;
		}
		
		public void SetValue2(int a)
		{
			value2 = a;
			cachedSize = 0;
		}
		
		public int Value3()
		{
			return value3;
		}
		
		public void SetValue3(int a)
		{
			value3 = a;
			cachedSize = 0;
		}
		
		public int Value4()
		{
			return value4;
		}
		
		public void SetValue4(int a)
		{
			value4 = a;
			cachedSize = 0;
		}
		
		public int Value5()
		{
			return value5;
		}
		
		public void SetValue5(int a)
		{
			value5 = a;
			cachedSize = 0;
		}

		public StatBlock2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public StatBlock2(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				// Tags 8, 16, 24, 32 and 40 are fields 1 to 5 with wire type 0: field n gives n <<
				// 3, so value4 gets 4 << 3 = 32.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value1());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value2());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value3());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value4());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value5());
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			// All five fields are written even when zero, so the output is always five tag-value
			// pairs in field order.
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value1());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 16);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value2());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 24);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value3());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 32);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value4());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 40);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value5());
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			// Reads tag-value pairs until the byte budget is spent; the matching branch stores the
			// value, and a later occurrence of the same field overwrites the earlier one.
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				// For tag 40, 40 >> 3 = 5, so the result lands in value5.
				byte _field = (byte)(_tag >> 3);

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value1);
						break;
					case 2:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value2);
						break;
					case 3:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value3);
						break;
					case 4:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value4);
						break;
					case 5:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value5);
						break;
				}
			}
		}
	}
}
namespace Protocol.Ranges
{
	/// <summary>
	/// Holds two ints sent as varints under field numbers 1 and 3; field number 2 is not used.
	/// </summary>
	public class IntPair2 : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int first;
		private int second;

		public int First()
		{
			return first;
		}
		
		public void SetFirst(int a)
		{
			first = a;
			cachedSize = 0;
		}
		
		public int Second()
		{
			return second;
		}
		
		public void SetSecond(int a)
		{
			second = a;
			cachedSize = 0;
		}

		public IntPair2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public IntPair2(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				// Only two pairs are counted, for fields 1 and 3.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(First());
				// 24 is field 3 with wire type 0 (3 << 3 = 24), so second travels as field 3 and
				// Deserialize matches it under case 3.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Second());
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			// Both fields are written every time, in field order 1 then 3.
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, First());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 24);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Second());
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				// Tag 24 gives 24 >> 3 = 3, which selects the second field; tag 8 gives 1, which
				// selects first.
				byte _field = (byte)(_tag >> 3);

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out first);
						break;
					case 3:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out second);
						break;
				}
			}
		}
	}
}
namespace Protocol.StatLists
{
	/// <summary>
	/// Holds four scalar ints as fields 1 to 4 and a repeated int list as field 5, in which each
	/// element carries its own tag.
	/// </summary>
	public class StatList : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int value1;
		private int value2;
		private int value3;
		private int value4;
		/// <summary>
		/// Created in both constructors, so the list accessors and Deserialize can use it straight
		/// away.
		/// </summary>
		private System.Collections.Generic.List<int> numbers;

		public int Value1()
		{
			return value1;
		}
		
		public void SetValue1(int a)
		{
			value1 = a;
			cachedSize = 0;
		}
		
		public int Value2()
		{
			return value2;
		}
		
		public void SetValue2(int a)
		{
			value2 = a;
			cachedSize = 0;
		}
		
		public int Value3()
		{
			return value3;
		}
		
		public void SetValue3(int a)
		{
			value3 = a;
			cachedSize = 0;
		}
		
		public int Value4()
		{
			return value4;
		}
		
		public void SetValue4(int a)
		{
			value4 = a;
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<int> Numbers()
		{
			// Returns a copy, so adding to or removing from the result does not change the message
			// or its cached size.
			return new System.Collections.Generic.List<int>(numbers);
		}
		
		public void SetNumbers(System.Collections.Generic.List<int> value)
		{
			// Stores the given list itself rather than a copy, so the caller and the message hold
			// the same list.
			numbers = value;
			cachedSize = 0;
		}
		
		public int Count()
		{
			return numbers.Count;
		}
		
		public int GetNumber(int i)
		{
			// The index must be between 0 and Count - 1; List<T> throws
			// ArgumentOutOfRangeException otherwise.
			return numbers[i];
		}
		
		public void SetNumber(int i, int a)
		{
			numbers[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveNumberAt(int i)
		{
			numbers.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddNumber(int a)
		{
			numbers.Add(a);
			cachedSize = 0;
		}

		public StatList()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			numbers = new System.Collections.Generic.List<int>();
		}

		public StatList(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			numbers = new System.Collections.Generic.List<int>();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value1());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value2());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value3());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value4());
				// Each element costs a tag plus its varint; an empty list adds nothing, so field 5
				// simply does not appear, while three elements add three 40 tags.
				foreach (int item in numbers)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item);
				}
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value1());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 16);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value2());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 24);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value3());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 32);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Value4());
			// Elements go out one per tag 40 (field 5, wire type 0) in list order, not grouped
			// into one length-delimited block.
			foreach (int item in numbers)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 40);
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item);
			}
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				byte _field = (byte)(_tag >> 3);
				int _repeated;

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value1);
						break;
					case 2:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value2);
						break;
					case 3:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value3);
						break;
					case 4:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out value4);
						break;
					case 5:
						// Each field-5 occurrence appends one element, so the list is rebuilt in
						// wire order; deserializing into an instance that already has numbers
						// appends to them instead of replacing them.
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _repeated);
						numbers.Add(_repeated);
						break;
				}
			}
		}
	}
}
namespace Protocol.Rankings
{
	using Ranking = global::Ranking;
	/// <summary>
	/// Holds an enum as field 1 and a list of nested RankEntry messages as field 2, with each entry
	/// length-prefixed.
	/// </summary>
	public class RankList2 : App.Protocol.MessageBase
	{
		private int cachedSize;
		private xNetwork.RankListType rankType;
		private System.Collections.Generic.List<Ranking.RankEntry> entries;

		public xNetwork.RankListType RankType()
		{
			return rankType;
		}
		
		public void SetRankType(xNetwork.RankListType a)
		{
			rankType = a;
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<Ranking.RankEntry> Entries()
		{
			// Returns a copy of the list; the RankEntry objects inside it are the same instances
			// the message holds.
			return new System.Collections.Generic.List<Ranking.RankEntry>(entries);
		}
		
		public void SetEntries(System.Collections.Generic.List<Ranking.RankEntry> value)
		{
			// Keeps the caller's list instance as is.
			entries = value;
			cachedSize = 0;
		}
		
		public int Count()
		{
			return entries.Count;
		}
		
		public Ranking.RankEntry GetEntry(int i)
		{
			return entries[i];
		}
		
		public void SetEntry(int i, Ranking.RankEntry a)
		{
			entries[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveEntryAt(int i)
		{
			entries.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddEntry(Ranking.RankEntry a)
		{
			entries.Add(a);
			cachedSize = 0;
		}

		public RankList2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			entries = new System.Collections.Generic.List<Ranking.RankEntry>();
		}

		public RankList2(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			entries = new System.Collections.Generic.List<Ranking.RankEntry>();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				// The enum is sized and written as its underlying int value.
				cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)RankType());
				foreach (Ranking.RankEntry item in entries)
				{
					// Each entry costs tag 18 (field 2, wire type 2), the varint size of the
					// entry's byte count, and that byte count itself; for a 10-byte entry that is
					// the size of 18, plus the size of 10, plus 10.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					cachedSize += item.GetSerializedSize();
				}
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, (int)RankType());
			foreach (Ranking.RankEntry item in entries)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 18);
				// The prefix must equal exactly what item.Serialize writes next, because the
				// reader gives that many bytes to MergeFrom and then resumes reading tags.
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item.GetSerializedSize());
				item.Serialize(_binaryWriter);
			}
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				byte _field = (byte)(_tag >> 3);
				int _enum;
				int _plugin;
				Ranking.RankEntry _pluginObj;

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _enum);
						// The int is cast to the enum without any range check, so numbers with no
						// named member are kept as unnamed enum values.
						rankType = (xNetwork.RankListType)_enum;
						break;
					case 2:
						// _plugin is the entry's byte length: the prefix's own bytes come off the
						// budget here, MergeFrom is told to read _plugin bytes of body, and the
						// same count is subtracted after it.
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _plugin);
						_pluginObj = new Ranking.RankEntry();
						_pluginObj.MergeFrom(_binaryReader, _plugin);
						_length -= _plugin;
						// Entries are appended in wire order, so they add to any entries already
						// present.
						entries.Add(_pluginObj);	
						break;
				}
			}
		}
	}
}
namespace Protocol.Items
{
	/// <summary>
	/// Holds an int code as field 1 and Layout2 messages as field 2, each framed with a length
	/// prefix like RankList2's entries.
	/// </summary>
	public class ItemList2 : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int code;
		private System.Collections.Generic.List<global::Profiles.Layout2> entries;

		public int Code()
		{
			return code;
		}
		
		public void SetCode(int a)
		{
			code = a;
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<global::Profiles.Layout2> Entries()
		{
			// Returns a copy of the list; the Layout2 objects inside it are shared with the
			// message.
			return new System.Collections.Generic.List<global::Profiles.Layout2>(entries);
		}
		
		public void SetEntries(System.Collections.Generic.List<global::Profiles.Layout2> value)
		{
			entries = value;
			cachedSize = 0;
		}
		
		public int Count()
		{
			return entries.Count;
		}
		
		public global::Profiles.Layout2 GetEntry(int i)
		{
			return entries[i];
		}
		
		public void SetEntry(int i, global::Profiles.Layout2 a)
		{
			entries[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveEntryAt(int i)
		{
			entries.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddEntry(global::Profiles.Layout2 a)
		{
			entries.Add(a);
			cachedSize = 0;
		}

		public ItemList2()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			entries = new System.Collections.Generic.List<global::Profiles.Layout2>();
		}

		public ItemList2(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			entries = new System.Collections.Generic.List<global::Profiles.Layout2>();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Code());
				foreach (global::Profiles.Layout2 item in entries)
				{
					// Per element: the size of tag 18, the size of the varint length, and the
					// element's body bytes.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					cachedSize += item.GetSerializedSize();
				}
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Code());
			foreach (global::Profiles.Layout2 item in entries)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 18);
				// The body length is written before the body so Deserialize can bound MergeFrom to
				// exactly this element.
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item.GetSerializedSize());
				item.Serialize(_binaryWriter);
			}
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				byte _field = (byte)(_tag >> 3);
				int _plugin;
				global::Profiles.Layout2 _pluginObj;

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out code);
						break;
					case 2:
						// The length prefix is read first; its bytes and then the body's _plugin
						// bytes both come off the budget.
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _plugin);
						_pluginObj = new global::Profiles.Layout2();
						_pluginObj.MergeFrom(_binaryReader, _plugin);
						_length -= _plugin;
						entries.Add(_pluginObj);	
						break;
				}
			}
		}
	}
}
namespace Protocol.Inventories
{
	/// <summary>
	/// Holds two scalar ints (fields 1 and 2), two lists of nested PlayerStats messages (fields 3
	/// and 4) and a repeated int list (field 5).
	/// </summary>
	public class Inventory3 : App.Protocol.MessageBase
	{
		private int cachedSize;
		private int code;
		private int flags;
		/// <summary>
		/// firstSlots and secondSlots hold the same element type and are told apart on the wire
		/// only by field number, 3 or 4.
		/// </summary>
		private System.Collections.Generic.List<Heroes.PlayerStats> firstSlots;
		private System.Collections.Generic.List<Heroes.PlayerStats> secondSlots;
		private System.Collections.Generic.List<int> numbers;

		public int Code()
		{
			return code;
		}
		
		public void SetCode(int a)
		{
			code = a;
			cachedSize = 0;
		}
		
		public int Flags()
		{
			return flags;
		}
		
		public void SetFlags(int a)
		{
			flags = a;
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<Heroes.PlayerStats> FirstSlots()
		{
			// Returns a copy, so changing its membership leaves firstSlots and the cached size
			// untouched.
			return new System.Collections.Generic.List<Heroes.PlayerStats>(firstSlots);
		}
		
		public void SetFirstSlots(System.Collections.Generic.List<Heroes.PlayerStats> value)
		{
			// Stores the caller's list instance directly.
			firstSlots = value;
			cachedSize = 0;
		}
		
		public int FirstSlotCount()
		{
			return firstSlots.Count;
		}
		
		public Heroes.PlayerStats GetFirstSlot(int i)
		{
			return firstSlots[i];
		}
		
		public void SetFirstSlot(int i, Heroes.PlayerStats a)
		{
			firstSlots[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveFirstSlotAt(int i)
		{
			firstSlots.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddFirstSlot(Heroes.PlayerStats a)
		{
			firstSlots.Add(a);
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<Heroes.PlayerStats> SecondSlots()
		{
			return new System.Collections.Generic.List<Heroes.PlayerStats>(secondSlots);
		}
		
		public void SetSecondSlots(System.Collections.Generic.List<Heroes.PlayerStats> value)
		{
			secondSlots = value;
			cachedSize = 0;
		}
		
		public int SecondSlotCount()
		{
			return secondSlots.Count;
		}
		
		public Heroes.PlayerStats GetSecondSlot(int i)
		{
			return secondSlots[i];
		}
		
		public void SetSecondSlot(int i, Heroes.PlayerStats a)
		{
			secondSlots[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveSecondSlotAt(int i)
		{
			secondSlots.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddSecondSlot(Heroes.PlayerStats a)
		{
			secondSlots.Add(a);
			cachedSize = 0;
		}
		
		public System.Collections.Generic.List<int> Numbers()
		{
			return new System.Collections.Generic.List<int>(numbers);
		}
		
		public void SetNumbers(System.Collections.Generic.List<int> value)
		{
			numbers = value;
			cachedSize = 0;
		}
		
		public int NumberCount()
		{
			return numbers.Count;
		}
		
		public int GetNumber(int i)
		{
			return numbers[i];
		}
		
		public void SetNumber(int i, int a)
		{
			numbers[i] = a;
			cachedSize = 0;
		}
		
		public void RemoveNumberAt(int i)
		{
			numbers.RemoveAt(i);
			cachedSize = 0;
		}
		
		public void AddNumber(int a)
		{
			numbers.Add(a);
			cachedSize = 0;
		}

		public Inventory3()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			// All three lists start empty so the indexed accessors, the size count and Deserialize
			// can use them without creating them first.
			firstSlots = new System.Collections.Generic.List<Heroes.PlayerStats>();
			secondSlots = new System.Collections.Generic.List<Heroes.PlayerStats>();
			numbers = new System.Collections.Generic.List<int>();
		}

		public Inventory3(byte[] data) 
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			firstSlots = new System.Collections.Generic.List<Heroes.PlayerStats>();
			secondSlots = new System.Collections.Generic.List<Heroes.PlayerStats>();
			numbers = new System.Collections.Generic.List<int>();
			Deserialize(data);
		}

		public int GetSerializedSize() 
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Code());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(Flags());
				foreach (Heroes.PlayerStats item in firstSlots)
				{
					// 26 = 3 << 3 | 2, field 3 length-delimited; likewise 34 = 4 << 3 | 2 for
					// secondSlots, and 40 = 5 << 3 for each number.
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					cachedSize += item.GetSerializedSize();
				}
				foreach (Heroes.PlayerStats item in secondSlots)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					cachedSize += item.GetSerializedSize();
				}
				foreach (int item in numbers)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(item);
				}
			}
			return cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			System.IO.BinaryWriter _binaryWriter = new System.IO.BinaryWriter(_memoryStream);
			Serialize(_binaryWriter);
			return _memoryStream.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter _binaryWriter)
		{
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 8);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Code());
			Encoding.WireFormat.WriteVarint32(_binaryWriter, 16);
			Encoding.WireFormat.WriteVarint32(_binaryWriter, Flags());
			// Lists are written in field order 3, 4, 5, and element order is kept within each
			// list.
			foreach (Heroes.PlayerStats item in firstSlots)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 26);
				// The prefix comes from the element's GetSerializedSize, which has to agree with
				// the bytes its Serialize writes next.
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item.GetSerializedSize());
				item.Serialize(_binaryWriter);
			}
			foreach (Heroes.PlayerStats item in secondSlots)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 34);
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item.GetSerializedSize());
				item.Serialize(_binaryWriter);
			}
			foreach (int item in numbers)
			{
				Encoding.WireFormat.WriteVarint32(_binaryWriter, 40);
				Encoding.WireFormat.WriteVarint32(_binaryWriter, item);
			}
		}

		public void Deserialize(byte[] _byteArray)
		{
			System.IO.BinaryReader _binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(_byteArray));
			Deserialize(_binaryReader, _byteArray.Length);
		}

		public void Deserialize(System.IO.BinaryReader _binaryReader, int _length)
		{
			int _tag;
			while (_length > 0)
			{
				_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _tag);
				byte _field = (byte)(_tag >> 3);
				int _plugin;
				Heroes.PlayerStats _pluginObj;
				int _repeated;

				switch (_field)
				{
					case 1:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out code);
						break;
					case 2:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out flags);
						break;
					case 3:
						// Fields 3 and 4 decode in the same way and differ only in which list
						// receives the result; the prefix bytes and the _plugin body bytes both
						// come off the budget.
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _plugin);
						_pluginObj = new Heroes.PlayerStats();
						_pluginObj.MergeFrom(_binaryReader, _plugin);
						_length -= _plugin;
						firstSlots.Add(_pluginObj);	
						break;
					case 4:
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _plugin);
						_pluginObj = new Heroes.PlayerStats();
						_pluginObj.MergeFrom(_binaryReader, _plugin);
						_length -= _plugin;
						secondSlots.Add(_pluginObj);	
						break;
					case 5:
						// Each field-5 occurrence appends a single int, so repeated tags 40
						// rebuild numbers in the order they were written.
						_length -= Encoding.WireFormat.ReadVarint32(_binaryReader, out _repeated);
						numbers.Add(_repeated);
						break;
				}
			}
		}
	}
}
