/*
 * Loads one asset per name from its own bundle under a folder and keeps the asset alive after
 * unloading the bundle. It hands out counted CacheHandle duplicates. CollectUnused destroys every
 * cached asset with no outstanding duplicates at once, with no grace count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Assets2;
using Loaders;
using Handles;

namespace SingleBundleLoaders
{
	internal class SingleBundleLoader : BaseLoader
	{
		private class SingleEntry
		{
			public UnityEngine.AssetBundle bundle;

			public CacheHandle handle;

			public void UnloadBundle()
			{
				if (this.bundle != null)
				{
					this.bundle.Unload(true);
					this.handle = null;
				}
			}
		}

		private string folderPath;

		private string folderName;

		private Dictionary<string, SingleBundleLoader.SingleEntry> entries;

		private List<string> pendingKeys;

		public SingleBundleLoader(string folderPath)
		{
			this.entries = new Dictionary<string, SingleBundleLoader.SingleEntry>();
			this.pendingKeys = new List<string>();
			this.folderPath = folderPath;
			this.folderName = Path.GetFileName(folderPath);
		}

		public override object LoadAsset(string name, Type type)
		{
			SingleBundleLoader.SingleEntry entry = null;
			if (!this.entries.TryGetValue(name, out entry))
			{
				entry = new SingleBundleLoader.SingleEntry();
				entry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
				entry.handle = new CacheHandle(entry.bundle.mainAsset, name);
				// Unload(false) frees the bundle but keeps its main asset, which lives on through
				// the handle until UnloadAsset destroys it.
				entry.bundle.Unload(false);
				this.entries.Add(name, entry);
			}
			return entry.handle.Duplicate();
		}

		public override void CollectUnused()
		{
			this.pendingKeys.Clear();
			// Keys are gathered first and removed afterwards, because a Dictionary cannot change
			// while it is being enumerated.
			foreach (KeyValuePair<string, SingleBundleLoader.SingleEntry> current in this.entries)
			{
				if (!current.Value.handle.IsInUse())
				{
					this.pendingKeys.Add(current.Key);
				}
			}
			foreach (string key in this.pendingKeys)
			{
				this.UnloadAsset(key);
			}
			this.pendingKeys.Clear();
		}

		public override void UnloadAsset(string name)
		{
			SingleBundleLoader.SingleEntry entry = null;
			if (this.entries.TryGetValue(name, out entry))
			{
				BaseLoader.DestroyAsset(entry.handle.GetValue() as UnityEngine.Object);
				this.entries.Remove(name);
			}
		}

		/// <summary>
		/// Destroys every cached asset whether or not duplicates are still held, so those
		/// duplicates are left holding destroyed objects.
		/// </summary>
		public override void UnloadAllAssets()
		{
			foreach (KeyValuePair<string, SingleBundleLoader.SingleEntry> current in this.entries)
			{
				BaseLoader.DestroyAsset(current.Value.handle.GetValue() as UnityEngine.Object);
			}
			this.entries.Clear();
		}
	}
}
