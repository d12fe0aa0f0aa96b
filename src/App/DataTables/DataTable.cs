/*
 * Base for the typed lookup tables. LoadFromBytes reads a count-prefixed list of records from a
 * byte buffer, keeps them in dataList in file order and then calls the virtual OnInit. The default
 * OnInit wraps each record through CreateDataItem and stores the wrapper in dataById under its ID.
 * Subclasses override one or both hooks to localize text or to build extra indexes. Count, GetItem
 * and the iteration helpers read only dataById.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using ItemWrappers;

namespace App.DataTables
{
    public class DataTable<T> where T : new()
    {
        protected List<T> dataList;
        protected Hashtable dataById;
        public void LoadFromBytes(byte[] bytes)
        {
            MemoryStream stream = new MemoryStream(bytes);
            BinaryReader binaryReader = new App.IO.PackedDataReader(stream);
            string header = binaryReader.ReadString();
            // The stream holds a header string, then an int32 record count, then for each record
            // an int32 size followed by that record's bytes, which the record reads itself.
            int count = binaryReader.ReadInt32();
            List<T> items = new List<T>();
            for (int i = 0; i < count; i = i + 1)
            {
                int size = binaryReader.ReadInt32();
                T item = new T();
                ((object)item as global::MessageBase).__na389bba635cf807a0275be8a(binaryReader, size);
                items.Add(item);
            }
            // dataList is replaced but dataById is not cleared, so after a second load, entries
            // from the first load whose IDs are missing from the second remain.
            dataList = items;
            OnInit(items);
        }
        public DataTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            dataById = new Hashtable();
            dataList = new List<T>();
            return;
        }
        public virtual void OnInit(List<T> items)
        {
            foreach (T item in items)
            {
                ItemRef<T> dataItem = CreateDataItem(item);
                // A later record with the same ID overwrites the earlier one here, while dataList
                // keeps both.
                dataById[dataItem.ID] = dataItem;
            }
            return;
        }
        protected virtual ItemRef<T> CreateDataItem(T item)
        {
            return new ItemWrappers.ItemRef<T>(item);
        }
        public virtual int Count
        {
            get
            {
                // Counts distinct IDs in dataById, so the count is 0 for subclasses whose OnInit
                // skips the base call.
                return dataById.Count;
            }
        }
        public virtual ItemRef<T> GetItem(int id)
        {
            if (dataById.ContainsKey(id) == false)
            {
                return null;
            }
            else
            {
                return (ItemRef<T>)dataById[id];
            }
        }
        public void ForEachWhile(Func<int, ItemRef<T>, bool> callback)
        {
            // Hashtable key order is unspecified, so callbacks must not rely on seeing ids in load
            // order.
            foreach (int item in dataById.Keys)
            {
                // Returning false from the callback stops the walk at that entry.
                if (callback(item, (ItemRef<T>)dataById[item]) == false)
                {
                    break;
                }
            }
        }
        public void ForEach(Action<int, ItemRef<T>> callback)
        {
            foreach (int item in dataById.Keys)
            {
                callback(item, (ItemRef<T>)dataById[item]);
            }
        }
        public T[] GetAllItems()
        {
            return dataList.ToArray();
        }
        public ItemRef<T> FindItem(Func<ItemRef<T>, bool> callback)
        {
            // Returns the first match in Hashtable order, or null when nothing matches or the
            // table is empty.
            foreach (int key in dataById.Keys)
            {
                ItemRef<T> dataItem = (ItemRef<T>)dataById[key];
                if (callback(dataItem))
                {
                    return dataItem;
                }
            }
            return null;
        }
    }
}
