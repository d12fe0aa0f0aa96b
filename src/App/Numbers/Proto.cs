/*
 * Seven message classes, each deriving from MessageBase, convert their fields to and from a byte
 * stream of key/value pairs written with the WireFormat helpers. Every key is the field number
 * shifted left by three bits. The low three bits are 0 for plain integers and 2 for strings and
 * nested messages, which carry a length prefix. Setters write 0 into the class's own cachedSize so
 * that the next ComputeSize call re-adds the byte counts, and Serialize writes the same sequence
 * of keys and values that ComputeSize counts. MergeFrom reads keys until its byte budget is used
 * up, overwriting scalar fields and appending to lists; nested messages get the same reader plus a
 * length read from the stream.
 */
using System.Collections.Generic;
using System.Linq;

namespace App.Numbers
{
    /// <summary>
    /// Holds one integer as field 1 and a repeated integer as field 2. Each list element is written
    /// as its own key/value pair, not as one packed block, so an empty list adds no bytes at all.
    /// </summary>
    public class NumberList : global::App.Protocol.MessageBase
    {
        /// <summary>
        /// Encoded byte count of this message. The value 0 means it has not been computed yet,
        /// which is why every setter below writes 0 here.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// Field 1 value, read and written through GetVersion and SetVersion.
        /// </summary>
        private int iloop_;
        /// <summary>
        /// Field 2 elements in wire order. Both constructors create it empty, so it is only null if
        /// SetValues is handed null.
        /// </summary>
        private System.Collections.Generic.List<int> stage_;

        #region Properties
        public int GetVersion ()
        {
            return this.iloop_;
        }

        /// <summary>
        /// Resetting cachedSize makes the next ComputeSize count the new value, whose varint may
        /// have a different length from the old one.
        /// </summary>
        public void SetVersion (int value)
        {
            this.iloop_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// ToList builds a new list each call, so adding to or removing from the result leaves
        /// stage_ and the cached size untouched.
        /// </summary>
        public System.Collections.Generic.List<int> GetValues ()
        {
            return stage_.ToList();
        }

        /// <summary>
        /// Keeps the passed list object itself rather than a copy, so the caller and this message
        /// share one list from then on.
        /// </summary>
        public void SetValues (System.Collections.Generic.List<int> value)
        {
            this.stage_ = value;
            this.cachedSize = 0;
        }

        public int GetValueCount ()
        {
            return this.stage_.Count;
        }
        /// <summary>
        /// Index rules are those of List&lt;int&gt;: an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int GetValue (int index)
        {
            return this.stage_[index];
        }
        public void SetValue (int index, int value)
        {
            this.stage_[index] = value;
            this.cachedSize = 0;
        }
        /// <summary>
        /// Later elements shift down one place, so each is serialized one position earlier than
        /// before.
        /// </summary>
        public void RemoveValueAt (int index)
        {
            this.stage_.RemoveAt(index);
            this.cachedSize = 0;
        }
        /// <summary>
        /// Appends at the end, which is also where MergeFrom places each decoded field 2 value.
        /// </summary>
        public void AddValue (int value)
        {
            this.stage_.Add(value);
            this.cachedSize = 0;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// EnsureInitialized runs before any field is set up; every constructor in these classes
        /// calls it first.
        /// </summary>
        public NumberList ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            stage_ = new System.Collections.Generic.List<int> ();
        }

        /// <summary>
        /// Decodes into a fresh instance. Fields missing from data keep their defaults: integers
        /// stay 0 and the list stays empty.
        /// </summary>
        public NumberList (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            stage_ = new System.Collections.Generic.List<int> ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Adds key size plus value size for each field. For example, with version 5 and values [1,
        /// 2], and each of the varints 8, 5, 16, 1 and 2 fitting in one byte, the total is (1+1) +
        /// (1+1) + (1+1) = 6.
        /// </summary>
        public int ComputeSize ()
        {
            // The total is rebuilt only while the cache holds 0, the value that every setter
            // writes.
            if (this.cachedSize == 0)
            {
                // 8 is the field 1 key: 1 << 3 with wire type 0.
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetVersion ());
                foreach (int i in stage_)
                {
                    // 16 is the field 2 key (2 << 3, wire type 0). It is counted once per element
                    // because each element carries its own key.
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (16);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (i);
                }
            }
            return this.cachedSize;
        }

        /// <summary>
        /// Collects the output in a MemoryStream. ToArray returns the whole stream contents, which
        /// is the input MergeFrom(byte[]) expects.
        /// </summary>
        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        /// <summary>
        /// Writes the pairs in field order, matching ComputeSize step for step. The field 1 pair is
        /// written even when the version is 0.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetVersion ());
            foreach (int i in stage_)
            {
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 16);
                global::Encoding.WireFormat.WriteVarint32 (binWriter, i);
            }
        }
        /// <summary>
        /// Uses the full array length as the byte budget, so any bytes after the message would be
        /// read as more fields.
        /// </summary>
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// size is the number of bytes that belong to this message. Each read subtracts the count
        /// it consumed, and the loop ends once size is 0 or less. On an instance that already holds
        /// data, field 1 is replaced and field 2 values are added after the existing ones.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                // Only the field number picks the case. The three wire-type bits are shifted out
                // and not looked at; for example, key 16 gives 16 >> 3 = 2.
                byte fieldNum = (byte) (key >> 3);
                int value;
                switch (fieldNum)
                {
                	// Reads straight into iloop_, so if field 1 appears more than once the last
                	// value wins.
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.iloop_);break;
                	case 2:
                	{
                		// Every field 2 entry appends one element, so the list is rebuilt in
                		// stream order.
                		size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out value);
                    	this.stage_.Add (value);
                    	break;
                	}
                }
            }
        }
        #endregion
    }

}
namespace App.Saves
{
    /// <summary>
    /// Combines a scalar field 1, a repeated integer field 2, repeated nested ScheduleList messages
    /// as field 3, scalars as fields 4 and 5, and a field 6 that is written only after it has been
    /// set or read.
    /// </summary>
    public class SaveData : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int eff_;
        private System.Collections.Generic.List<int> att_;
        /// <summary>
        /// Field 3 messages. Each one is encoded behind a length prefix taken from its
        /// GetSerializedSize.
        /// </summary>
        private System.Collections.Generic.List<global::Schedules.ScheduleList> ero_;
        private int add_;
        private int pow_;
        /// <summary>
        /// Becomes true when SetExtra is called or field 6 is decoded, and no code here sets it
        /// back to false. It decides whether field 6 is counted and written at all.
        /// </summary>
        private bool isDirectAtk_HasValue;
        /// <summary>
        /// Field 6 value. It matters on the wire only while isDirectAtk_HasValue is true.
        /// </summary>
        private int damagePenetration_;

        #region Properties
        public int GetLevel ()
        {
            return this.eff_;
        }

        public void SetLevel (int value)
        {
            this.eff_ = value;
            this.cachedSize = 0;
        }

        public System.Collections.Generic.List<int> GetScores ()
        {
            return att_.ToList();
        }

        public void SetScores (System.Collections.Generic.List<int> value)
        {
            this.att_ = value;
            this.cachedSize = 0;
        }

        public int GetScoreCount ()
        {
            return this.att_.Count;
        }
        public int GetScore (int index)
        {
            return this.att_[index];
        }
        public void SetScore (int index, int value)
        {
            this.att_[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveScoreAt (int index)
        {
            this.att_.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddScore (int value)
        {
            this.att_.Add(value);
            this.cachedSize = 0;
        }
        /// <summary>
        /// The copy is shallow: the ScheduleList objects it contains are the same instances held in
        /// ero_.
        /// </summary>
        public System.Collections.Generic.List<global::Schedules.ScheduleList> GetItems ()
        {
            return ero_.ToList();
        }

        /// <summary>
        /// Stores the given list itself, so the caller keeps a live reference to this message's
        /// items.
        /// </summary>
        public void SetItems (System.Collections.Generic.List<global::Schedules.ScheduleList> value)
        {
            this.ero_ = value;
            this.cachedSize = 0;
        }

        public int GetItemCount ()
        {
            return this.ero_.Count;
        }
        public global::Schedules.ScheduleList GetItem (int index)
        {
            return this.ero_[index];
        }
        public void SetItem (int index, global::Schedules.ScheduleList value)
        {
            this.ero_[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveItemAt (int index)
        {
            this.ero_.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddItem (global::Schedules.ScheduleList value)
        {
            this.ero_.Add(value);
            this.cachedSize = 0;
        }
        public int GetBonus ()
        {
            return this.add_;
        }

        public void SetBonus (int value)
        {
            this.add_ = value;
            this.cachedSize = 0;
        }

        public int GetRating ()
        {
            return this.pow_;
        }

        public void SetRating (int value)
        {
            this.pow_ = value;
            this.cachedSize = 0;
        }

        public int GetExtra ()
        {
            return this.damagePenetration_;
        }

        /// <summary>
        /// Any value, including 0, marks field 6 as present, and from then on it is counted and
        /// written.
        /// </summary>
        public void SetExtra (int value)
        {
            this.damagePenetration_ = value;
            isDirectAtk_HasValue = true;
            this.cachedSize = 0;
        }

        #endregion
        #region Constructors
        /// <summary>
        /// A new instance has both lists empty and field 6 absent, so only fields 1, 4 and 5 are
        /// encoded until more is set.
        /// </summary>
        public SaveData ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            att_ = new System.Collections.Generic.List<int> ();
            ero_ = new System.Collections.Generic.List<global::Schedules.ScheduleList> ();
        }

        public SaveData (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            att_ = new System.Collections.Generic.List<int> ();
            ero_ = new System.Collections.Generic.List<global::Schedules.ScheduleList> ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each field 3 entry costs key + length prefix + body. For example, an item whose
        /// GetSerializedSize is 10 adds size(26) + size(10) + 10, which is 12 when both varints
        /// take one byte.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetLevel ());
                foreach (int i in att_)
                {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (16);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (i);
                }
                foreach (global::Schedules.ScheduleList i in ero_)
                {
                    // 26 is the field 3 key: 3 << 3 with wire type 2, the length-prefixed kind.
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (i.GetSerializedSize ());
                    this.cachedSize += i.GetSerializedSize ();
                }
                // 32 and 40 are the keys of fields 4 and 5 (4 << 3 and 5 << 3). Both are counted
                // even when the values are 0.
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (32);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetBonus ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (40);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetRating ());
                // Field 6 adds bytes only when present. Its key 48 is 6 << 3.
                if (isDirectAtk_HasValue)
                {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (48);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetExtra ());
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        /// <summary>
        /// Output order is field 1, every field 2 element, every field 3 entry, then fields 4 and
        /// 5, then field 6 if present.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetLevel ());
            foreach (int i in att_)
            {
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 16);
                global::Encoding.WireFormat.WriteVarint32 (binWriter, i);
            }
            foreach (global::Schedules.ScheduleList i in ero_)
            {
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 26);
                // This prefix must equal the number of bytes i.Serialize writes next, because
                // MergeFrom reads the prefix as n0 and moves the outer budget on by exactly n0.
                global::Encoding.WireFormat.WriteVarint32 (binWriter, i.GetSerializedSize ());
                i.Serialize (binWriter);
            }
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 32);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetBonus ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 40);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetRating ());
            if (isDirectAtk_HasValue)
            {
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 48);
                global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetExtra ());
            }
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Fields 1, 4, 5 and 6 are overwritten and fields 2 and 3 are appended, following the same
        /// budget loop as the other classes.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                int value;
                int n0;
                global::Schedules.ScheduleList value1;
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.eff_);break;
                	case 2:
                	{
                		size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out value);
                    	this.att_.Add (value);
                    	break;
                	}
                	case 3:
                	{
                		// n0 is the length prefix of one nested ScheduleList, and its own bytes
                		// are subtracted from size here.
                		size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out n0);
                    	value1 = new global::Schedules.ScheduleList ();
                    	// The nested object is given n0 as its limit. The outer size then drops by
                    	// n0 instead of by anything Deserialize returns.
                    	value1.Deserialize (binReader, n0);
                    	size -= n0;
                    	this.ero_.Add (value1);
                    	break;
                	}
                	case 4:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.add_);break;
                	case 5:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.pow_);break;
                	// Reading field 6 also sets the presence flag, so a decoded message that held
                	// field 6 writes it back out when serialized.
                	case 6:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.damagePenetration_);this.isDirectAtk_HasValue = true;break;
                }
            }
        }
        #endregion
    }

}
namespace App.Positions
{
    /// <summary>
    /// Carries two integers as fields 1 and 2. Both are always written, and there are no lists.
    /// </summary>
    public class Position3 : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int tts_;
        private int eftype_;

        #region Properties
        public int GetPosX ()
        {
            return this.tts_;
        }

        public void SetPosX (int value)
        {
            this.tts_ = value;
            this.cachedSize = 0;
        }

        public int GetPosY ()
        {
            return this.eftype_;
        }

        public void SetPosY (int value)
        {
            this.eftype_ = value;
            this.cachedSize = 0;
        }

        #endregion
        #region Constructors
        public Position3 ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
        }

        public Position3 (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Example: with x = 3 and y = 4, and every varint one byte, the total is key 8 + 3 + key
        /// 16 + 4 = 4 bytes.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetPosX ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetPosY ());
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        /// <summary>
        /// Writes key 8, the x value, key 16 and the y value, in that order.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetPosX ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 16);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetPosY ());
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Fields can arrive in any order, and each case overwrites its own field. A message whose
        /// fields are absent leaves the values at 0.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.tts_);break;
                	case 2:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.eftype_);break;
                }
            }
        }
        #endregion
    }

}
namespace App.Layouts
{
    /// <summary>
    /// Two scalars as fields 1 and 2, plus repeated nested CounterValues messages as field 3, each
    /// behind a length prefix.
    /// </summary>
    public class Layout2 : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int result_;
        private int turn_;
        /// <summary>
        /// Field 3 entries in wire order. Both constructors create it empty.
        /// </summary>
        private System.Collections.Generic.List<global::BattleCounters.CounterValues> ler_;

        #region Properties
        public int GetColumns ()
        {
            return this.result_;
        }

        public void SetColumns (int value)
        {
            this.result_ = value;
            this.cachedSize = 0;
        }

        public int GetRows ()
        {
            return this.turn_;
        }

        public void SetRows (int value)
        {
            this.turn_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Shallow copy: the list is new, but the CounterValues objects in it are the ones in ler_.
        /// </summary>
        public System.Collections.Generic.List<global::BattleCounters.CounterValues> GetCells ()
        {
            return ler_.ToList();
        }

        /// <summary>
        /// Stores the list that is passed in without copying it.
        /// </summary>
        public void SetCells (System.Collections.Generic.List<global::BattleCounters.CounterValues> value)
        {
            this.ler_ = value;
            this.cachedSize = 0;
        }

        public int GetCellCount ()
        {
            return this.ler_.Count;
        }
        public global::BattleCounters.CounterValues GetCell (int index)
        {
            return this.ler_[index];
        }
        public void SetCell (int index, global::BattleCounters.CounterValues value)
        {
            this.ler_[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveCellAt (int index)
        {
            this.ler_.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddCell (global::BattleCounters.CounterValues value)
        {
            this.ler_.Add(value);
            this.cachedSize = 0;
        }
        #endregion
        #region Constructors
        public Layout2 ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            ler_ = new System.Collections.Generic.List<global::BattleCounters.CounterValues> ();
        }

        public Layout2 (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            ler_ = new System.Collections.Generic.List<global::BattleCounters.CounterValues> ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each cell adds size(26) + size(body length) + body length, the same scheme SaveData uses
        /// for its items.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetColumns ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetRows ());
                foreach (global::BattleCounters.CounterValues i in ler_)
                {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (i.GetSerializedSize ());
                    this.cachedSize += i.GetSerializedSize ();
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetColumns ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 16);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetRows ());
            foreach (global::BattleCounters.CounterValues i in ler_)
            {
                // Key 26 (3 << 3 | 2), then the length, then the body. MergeFrom depends on that
                // length matching what Serialize writes.
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 26);
                global::Encoding.WireFormat.WriteVarint32 (binWriter, i.GetSerializedSize ());
                i.Serialize (binWriter);
            }
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Fields 1 and 2 are overwritten; each field 3 entry decodes into a new CounterValues that
        /// is appended to ler_.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                int n0;
                global::BattleCounters.CounterValues value;
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.result_);break;
                	case 2:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.turn_);break;
                	case 3:
                	{
                		size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out n0);
                    	value = new global::BattleCounters.CounterValues ();
                    	// Deserialize receives n0 as the nested length, and the outer budget is
                    	// reduced by n0 afterwards.
                    	value.Deserialize (binReader, n0);
                    	size -= n0;
                    	this.ler_.Add (value);
                    	break;
                	}
                }
            }
        }
        #endregion
    }

}
namespace App.Groups
{
    /// <summary>
    /// One scalar as field 1 and repeated nested MailMessage entries as field 2, using key 18 (2
    /// &lt;&lt; 3 | 2) for the length-prefixed entries.
    /// </summary>
    public class GroupList : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int type_;
        /// <summary>
        /// Member messages in wire order. Both constructors create it empty.
        /// </summary>
        private System.Collections.Generic.List<global::Protocol.Mail.MailMessage> log_;

        #region Properties
        public int GetGroupId ()
        {
            return this.type_;
        }

        public void SetGroupId (int value)
        {
            this.type_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// The returned list is new, but it holds the same MailMessage objects.
        /// </summary>
        public System.Collections.Generic.List<global::Protocol.Mail.MailMessage> GetMembers ()
        {
            return log_.ToList();
        }

        public void SetMembers (System.Collections.Generic.List<global::Protocol.Mail.MailMessage> value)
        {
            this.log_ = value;
            this.cachedSize = 0;
        }

        public int GetMemberCount ()
        {
            return this.log_.Count;
        }
        public global::Protocol.Mail.MailMessage GetMember (int index)
        {
            return this.log_[index];
        }
        public void SetMember (int index, global::Protocol.Mail.MailMessage value)
        {
            this.log_[index] = value;
            this.cachedSize = 0;
        }
        public void RemoveMemberAt (int index)
        {
            this.log_.RemoveAt(index);
            this.cachedSize = 0;
        }
        public void AddMember (global::Protocol.Mail.MailMessage value)
        {
            this.log_.Add(value);
            this.cachedSize = 0;
        }
        #endregion
        #region Constructors
        public GroupList ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            log_ = new System.Collections.Generic.List<global::Protocol.Mail.MailMessage> ();
        }

        public GroupList (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            log_ = new System.Collections.Generic.List<global::Protocol.Mail.MailMessage> ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each member adds size(18) + size(length) + length on top of the two bytes for the field
        /// 1 key and value when both fit in one byte.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetGroupId ());
                foreach (global::Protocol.Mail.MailMessage i in log_)
                {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (18);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (i.GetSerializedSize ());
                    this.cachedSize += i.GetSerializedSize ();
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetGroupId ());
            foreach (global::Protocol.Mail.MailMessage i in log_)
            {
                // Key 18 is written before each member, followed by its length and body.
                global::Encoding.WireFormat.WriteVarint32 (binWriter, 18);
                global::Encoding.WireFormat.WriteVarint32 (binWriter, i.GetSerializedSize ());
                i.Serialize (binWriter);
            }
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Field 1 is overwritten and each field 2 entry appends one decoded MailMessage.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                int n0;
                global::Protocol.Mail.MailMessage value;
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.type_);break;
                	case 2:
                	{
                		size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out n0);
                    	value = new global::Protocol.Mail.MailMessage ();
                    	// Unlike Layout2 and SaveData, which call Deserialize on their nested
                    	// type, this calls MergeFrom with the reader and n0 on a new MailMessage.
                    	// The outer size still drops by n0 afterwards.
                    	value.MergeFrom (binReader, n0);
                    	size -= n0;
                    	this.log_.Add (value);
                    	break;
                	}
                }
            }
        }
        #endregion
    }

}
namespace App.Profiles2
{
    /// <summary>
    /// Eleven fields: integers as fields 1, 3 to 7 and 11, and strings as fields 2 and 8 to 10.
    /// Some are reached through Get/Set methods and others through properties, and every setter of
    /// either kind resets cachedSize.
    /// </summary>
    public class PlayerProfile2 : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int stage_;
        /// <summary>
        /// Field 2 string, reached through GetName and SetName. Like the other string fields it is
        /// null in a new instance until it is set or decoded.
        /// </summary>
        private string icon_;
        private int lv_;
        private int exp_;
        private int money_;
        private int cost_;
        private int rank_;
        private string place_;
        private string notice_;
        private string description_;
        private int battleBoyEntryID_;

        #region Properties
        public int GetPlayerId ()
        {
            return this.stage_;
        }

        public void SetPlayerId (int value)
        {
            this.stage_ = value;
            this.cachedSize = 0;
        }

        public string GetName ()
        {
            return this.icon_;
        }

        public void SetName (string value)
        {
            this.icon_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 3, written under key 24.
        /// </summary>
        public int Level
        {
            get { return this.lv_; }
            set
            {
                this.lv_ = value;
                this.cachedSize = 0;
            }
        }

        /// <summary>
        /// Field 4, written under key 32.
        /// </summary>
        public int Exp
        {
            get { return this.exp_; }
            set
            {
                this.exp_ = value;
                this.cachedSize = 0;
            }
        }

        /// <summary>
        /// Field 5, written under key 40.
        /// </summary>
        public int money
        {
            get { return this.money_; }
            set
            {
                this.money_ = value;
                this.cachedSize = 0;
            }
        }

        public int GetTier ()
        {
            return this.cost_;
        }

        public void SetTier (int value)
        {
            this.cost_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 7, written under key 56.
        /// </summary>
        public int Rank
        {
            get { return this.rank_; }
            set
            {
                this.rank_ = value;
                this.cachedSize = 0;
            }
        }

        public string GetTitle ()
        {
            return this.place_;
        }

        public void SetTitle (string value)
        {
            this.place_ = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 9 string, written under key 74.
        /// </summary>
        public string notice
        {
            get { return this.notice_; }
            set
            {
                this.notice_ = value;
                this.cachedSize = 0;
            }
        }

        /// <summary>
        /// Field 10 string, written under key 82.
        /// </summary>
        public string description
        {
            get { return this.description_; }
            set
            {
                this.description_ = value;
                this.cachedSize = 0;
            }
        }

        public int GetFlags ()
        {
            return this.battleBoyEntryID_;
        }

        public void SetFlags (int value)
        {
            this.battleBoyEntryID_ = value;
            this.cachedSize = 0;
        }

        #endregion
        #region Constructors
        public PlayerProfile2 ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
        }

        public PlayerProfile2 (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// String values use ComputeStringSize. Their keys 18, 66, 74 and 82 carry wire type 2 (for
        /// example 66 = 8 &lt;&lt; 3 | 2), while 8, 24, 32, 40, 48, 56 and 88 are wire type 0 for
        /// the integer fields.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetPlayerId ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (18);
                this.cachedSize += global::Encoding.WireFormat.ComputeStringSize (this.GetName ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (24);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.Level);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (32);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.Exp);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (40);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.money);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (48);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetTier ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (56);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.Rank);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (66);
                this.cachedSize += global::Encoding.WireFormat.ComputeStringSize (this.GetTitle ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (74);
                this.cachedSize += global::Encoding.WireFormat.ComputeStringSize (this.notice);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (82);
                this.cachedSize += global::Encoding.WireFormat.ComputeStringSize (this.description);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (88);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetFlags ());
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        /// <summary>
        /// All eleven fields are written on every call, in field order, whatever their values.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetPlayerId ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 18);
            global::Encoding.WireFormat.WriteString (binWriter, this.GetName ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 24);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.Level);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 32);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.Exp);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 40);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.money);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 48);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetTier ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 56);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.Rank);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 66);
            global::Encoding.WireFormat.WriteString (binWriter, this.GetTitle ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 74);
            global::Encoding.WireFormat.WriteString (binWriter, this.notice);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 82);
            global::Encoding.WireFormat.WriteString (binWriter, this.description);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 88);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetFlags ());
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Strings are read with ReadString and integers with ReadVarint32. Each call's return is
        /// subtracted from size as the number of bytes it consumed.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.stage_);break;
                	// Reads field 2 straight into icon_. If the field repeats, the last string
                	// read wins.
                	case 2:size -= global::Encoding.WireFormat.ReadString (binReader, out this.icon_);break;
                	case 3:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.lv_);break;
                	case 4:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.exp_);break;
                	case 5:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.money_);break;
                	case 6:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.cost_);break;
                	case 7:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.rank_);break;
                	case 8:size -= global::Encoding.WireFormat.ReadString (binReader, out this.place_);break;
                	case 9:size -= global::Encoding.WireFormat.ReadString (binReader, out this.notice_);break;
                	case 10:size -= global::Encoding.WireFormat.ReadString (binReader, out this.description_);break;
                	// Field 11 is the last case. Its key 88 gives 88 >> 3 = 11.
                	case 11:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.battleBoyEntryID_);break;
                }
            }
        }
        #endregion
    }

}
namespace App.Timestamps
{
    /// <summary>
    /// Three integers as fields 1 to 3, under keys 8, 16 and 24, all written unconditionally.
    /// </summary>
    public class Timestamps2 : global::App.Protocol.MessageBase
    {
        private int cachedSize;
        private int sub_;
        private int subMore_;
        private int count_;

        #region Properties
        public int GetCreated ()
        {
            return this.sub_;
        }

        public void SetCreated (int value)
        {
            this.sub_ = value;
            this.cachedSize = 0;
        }

        public int GetUpdated ()
        {
            return this.subMore_;
        }

        public void SetUpdated (int value)
        {
            this.subMore_ = value;
            this.cachedSize = 0;
        }

        public int GetDeleted ()
        {
            return this.count_;
        }

        public void SetDeleted (int value)
        {
            this.count_ = value;
            this.cachedSize = 0;
        }

        #endregion
        #region Constructors
        public Timestamps2 ()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
        }

        public Timestamps2 (byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized ();
            MergeFrom (data);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Example: with values 1, 2 and 3, and every varint one byte, the total is 3 keys + 3
        /// values = 6 bytes.
        /// </summary>
        public int ComputeSize ()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetCreated ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetUpdated ());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (24);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size (this.GetDeleted ());
            }
            return this.cachedSize;
        }

        public byte[] Serialize ()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream ();
            System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter (ms);
            this.Serialize (binWriter);

            return ms.ToArray ();
        }

        /// <summary>
        /// Writes fields 1, 2 and 3 in that order, each as key then value.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter binWriter)
        {
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 8);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetCreated ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 16);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetUpdated ());
            global::Encoding.WireFormat.WriteVarint32 (binWriter, 24);
            global::Encoding.WireFormat.WriteVarint32 (binWriter, this.GetDeleted ());
        }
        public void MergeFrom (byte[] data)
        {
            System.IO.BinaryReader binReader = new System.IO.BinaryReader (new System.IO.MemoryStream (data));
            this.MergeFrom (binReader, data.Length);
        }
        /// <summary>
        /// Each case overwrites one field, and the loop stops once the budget passed in as size is
        /// used up.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader binReader, int size)
        {
            while (size > 0)
            {
                int key;
                size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out key);
                byte fieldNum = (byte) (key >> 3);
                switch (fieldNum)
                {
                	case 1:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.sub_);break;
                	case 2:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.subMore_);break;
                	case 3:size -= global::Encoding.WireFormat.ReadVarint32 (binReader, out this.count_);break;
                }
            }
        }
        #endregion
    }

}
