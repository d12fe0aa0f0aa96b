using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// The interface's shared board of values: one window or view model leaves a value under a
    /// key ("dungeon:questid", "welcom:info", "pvP:battleRecord", ...) and another reads it later.
    /// Callers store, read, take (read and remove) and remove values under many names; all of
    /// them work on the one board.
    /// </summary>
    public class UiManager
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Starts with an empty board.</summary>
        public void Init()
        {
            values.Clear();
        }

        private void Store(string key, object value)
        {
            values[key] = value;
        }

        private object Read(string key)
        {
            object value;
            values.TryGetValue(key, out value);
            return value;
        }

        /// <summary>Reads the value under key and removes it; null when there is none.</summary>
        public object Take(string key)
        {
            object value = Read(key);
            values.Remove(key);
            return value;
        }

        public void RemoveValue(string key)
        {
            values.Remove(key);
        }

        /// <summary>The value under key as a T; null when there is none or it is not a T.</summary>
        public T GetValue<T>(string key) where T : class
        {
            return Read(key) as T;
        }

        public void Put(string key, object value)
        {
            Store(key, value);
        }

        public void SetValue(string key, object value)
        {
            Store(key, value);
        }

        public void SetData(string key, object value)
        {
            Store(key, value);
        }

        public void Dispatch(string key, object value)
        {
            Store(key, value);
        }

        public void DispatchEvent(string key, object value)
        {
            Store(key, value);
        }

        public void Notify(string key, object value)
        {
            Store(key, value);
        }

        public void Post(string key, object value)
        {
            Store(key, value);
        }

        public void PushEvent(string key, object value)
        {
            Store(key, value);
        }

        public void SetCache(string key, object value)
        {
            Store(key, value);
        }

        public void SetContextValue(string key, object value)
        {
            Store(key, value);
        }

        public void SetSessionValue(string key, object value)
        {
            Store(key, value);
        }

        public void SetFlag(string key, object value)
        {
            Store(key, value);
        }

        public void ShowWindow(string key, object value)
        {
            Store(key, value);
        }

        public void ActivateSubWindow(string key, object value)
        {
            Store(key, value);
        }

        public object Find(string key)
        {
            return Read(key);
        }

        public object Get(string key)
        {
            return Read(key);
        }

        public object GetValue(string key)
        {
            return Read(key);
        }

        public object GetData(string key)
        {
            return Read(key);
        }

        public object QueryValue(string key)
        {
            return Read(key);
        }

        public object GetNamedData(string key)
        {
            return Read(key);
        }

        public object GetParameter(string key)
        {
            return Read(key);
        }

        public object GetSavedState(string key)
        {
            return Read(key);
        }

        public object GetFlag(string key)
        {
            return Read(key);
        }

        public object GetCache(string key)
        {
            return Read(key);
        }

        public object GetSessionValue(string key)
        {
            return Read(key);
        }
    }
}
