/*
 * Reference-counts a shared value. One registered handle is created per value, and callers receive
 * duplicates that share its PendingState counter and id. Each Duplicate raises the counter and the
 * first Dispose of a duplicate lowers it; at zero or below, the id is dropped from the static
 * registry.
 */
using AbstractModels;
using System;
using System.Collections.Generic;
using PendingStates;

namespace Handles
{
	public class CacheHandle : ModelBase, IDisposable
	{
		private static int nextId;

		private static Dictionary<int, CacheHandle> registry;

		private int id;

		private object value;

		private string path;

		private PendingState state;

		private bool disposed;

		public static void ResetRegistry()
		{
			CacheHandle.nextId = 0;
			CacheHandle.registry.Clear();
		}

		private CacheHandle()
		{
		}

		~CacheHandle()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			if (this.disposed)
			{
				return;
			}
			this.state.Counter += -1;
			if (this.state.Counter <= 0)
			{
				CacheHandle.registry.Remove(this.id);
			}
			this.disposed = true;
		}

		public CacheHandle(object value, string path)
		{
			this.value = value;
			this.path = path;
			this.state = new PendingState();
			this.id = CacheHandle.nextId++;
			// The original starts as disposed, so its own Dispose and finalizer do nothing, and
			// only duplicates move the count.
			this.disposed = true;
			CacheHandle.registry.Add(this.id, this);
		}

		public static CacheHandle FindById(int id)
		{
			CacheHandle result;
			if (CacheHandle.registry.TryGetValue(id, out result))
			{
				// A lookup returns a new duplicate, so the caller holds a counted reference that
				// it must dispose.
				return result.Duplicate();
			}
			return null;
		}

		public object GetValue()
		{
			return this.value;
		}

		public string Path
		{
			get
			{
				return this.path;
			}
		}

		public int GetId()
		{
			return this.id;
		}

		public int Count
		{
			get
			{
				return this.state.Counter;
			}
		}

		public bool IsInUse()
		{
			return this.state.Counter > 0;
		}

		public CacheHandle Duplicate()
		{
			CacheHandle result = new CacheHandle();
			result.value = this.value;
			result.path = this.path;
			result.state = this.state;
			result.id = this.id;
			result.disposed = false;
			this.state.Counter++;
			return result;
		}

		static CacheHandle()
		{
			CacheHandle.registry = new Dictionary<int, CacheHandle>();
		}
	}
}
