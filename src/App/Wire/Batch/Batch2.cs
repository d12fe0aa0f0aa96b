/*
 * Holds a version number and a list of Tally2 entries, and converts them to bytes and back. Each
 * field is written as a tag varint followed by its value. Each entry is written as tag 18, then
 * the entry's own size, then its bytes, so the reader can hand exactly that many bytes to a new
 * Tally2. ComputeSize caches its total in _save_flag, and every setter or list change resets that
 * cache to zero so the next call recomputes it.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace App.Wire.Batch
{
	public class Batch2 : global::App.Protocol.MessageBase
	{
		private int _save_flag;
		private int _Version;
		private List<App.Wire.Tally.Tally2> _Items;
  	public int GetVersion() { return _Version; }
  	public void SetVersion(int value)
  	{
	  	_Version = value;
	  	_save_flag = 0;
  	}
  	/// <summary>
  	/// Returns a new list, so adding to it or removing from it leaves this batch unchanged.
  	/// SetItems, by contrast, stores the caller's list itself.
  	/// </summary>
  	public List<App.Wire.Tally.Tally2> GetItems() { return _Items.ToList(); }
  	public void SetItems(List<App.Wire.Tally.Tally2> value) { _Items = value; _save_flag = 0; }
  	public int GetItemCount() { return _Items.Count; }
  	public App.Wire.Tally.Tally2 GetItem(int index) { return _Items[index]; }
  	public void SetItem(int index, App.Wire.Tally.Tally2 value) { _Items[index] = value; _save_flag = 0; }
  	public void RemoveItem(int index) { _Items.RemoveAt(index); _save_flag = 0; }
  	public void AddItem(App.Wire.Tally.Tally2 value) { _Items.Add(value); _save_flag = 0; }
  	public Batch2()
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  			_Items = new List<App.Wire.Tally.Tally2>();
  	}
  	public Batch2(byte[] data)
  	{
  		Bootstrapper.Bootstrap3.EnsureInitialized();
  			_Items = new List<App.Wire.Tally.Tally2>();
  		MergeFrom(data);
  	}
  	public int ComputeSize()
  	{
  		if (_save_flag == 0)
  		{
  			// Tag 8 is field 1 shifted left by three with the low bits zero; the reader gets 1
  			// back through x >> 3.
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( 8);
  			_save_flag += Encoding.WireFormat.ComputeVarint32Size( GetVersion());
  			foreach (App.Wire.Tally.Tally2 oEntity in _Items) {
  				// Tag 18 is field 2 with low bits 2, the form used here for fields that carry a
  				// length prefix.
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( 18);
  				_save_flag += Encoding.WireFormat.ComputeVarint32Size( oEntity.ComputeSize());
  				_save_flag += oEntity.ComputeSize();
  			}
  		}
  		return _save_flag;
  	}
  	public byte[]  ToByteArray()
  	{
  		MemoryStream serialized_stream = new MemoryStream();
  		BinaryWriter serialized_writer = new BinaryWriter(serialized_stream);
  		WriteTo(serialized_writer);
  		return serialized_stream.ToArray();
  	}
  	public void WriteTo(BinaryWriter serialized_writer)
  	{
  		Encoding.WireFormat.WriteVarint32( serialized_writer, 8);
  		Encoding.WireFormat.WriteVarint32( serialized_writer, GetVersion());
  		foreach (App.Wire.Tally.Tally2 oEntity in _Items) {
  			Encoding.WireFormat.WriteVarint32( serialized_writer, 18);
  			Encoding.WireFormat.WriteVarint32( serialized_writer, oEntity.ComputeSize());
  			oEntity.WriteTo(serialized_writer);
  		}
  	}
  	public void MergeFrom(byte[]  data)
  	{
  		BinaryReader d = new BinaryReader(new MemoryStream(data));
  		MergeFrom(d, data.Length);
  	}
  	public void MergeFrom(BinaryReader d, int byte_length)
  	{
  		int x;
        while (byte_length > 0)
        {
            // The read helper's return value is subtracted as the bytes it consumed, and the loop
            // stops once the declared length is used up.
            byte_length -= Encoding.WireFormat.ReadVarint32( d, out x);
            byte field_number = (byte)(x >> 3);
            switch (field_number)
            {
                case 1:
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out _Version);
                    break;
                case 2:
                    int Items_length;
                    byte_length -= Encoding.WireFormat.ReadVarint32( d, out Items_length);
                    App.Wire.Tally.Tally2 temp_Item = new App.Wire.Tally.Tally2();
                    temp_Item.MergeFrom(d,  Items_length);
                    byte_length -= Items_length;
                    // Entries are appended, so merging into a batch that already holds entries
                    // keeps the old ones and adds the new.
                    _Items.Add(temp_Item);
                    break;
            }
        }
	}
}
}
