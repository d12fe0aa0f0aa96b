/*
 * Loads textures from a folder, trying a .raw file first and falling back to one bundle per
 * texture, and hands out counted CacheHandle duplicates. Slashes in names are flattened to
 * underscores, so nested names map to flat files. CollectUnused immediately destroys every texture
 * that no duplicate holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Loaders;
using Handles;
using App.Assets2;

namespace TextureLoaders
{
	internal class TextureFolderLoader : BaseLoader
	{
		private class TextureEntry
		{
			public AssetBundle bundle;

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

		private Dictionary<string, TextureFolderLoader.TextureEntry> entries;

		private List<string> pendingKeys;

		public TextureFolderLoader(string folderPath)
		{
			this.entries = new Dictionary<string, TextureFolderLoader.TextureEntry>();
			this.pendingKeys = new List<string>();
			this.folderPath = folderPath;
			this.folderName = Path.GetFileName(folderPath);
		}

		public override object LoadAsset(string name, Type type)
		{
			// E.g. "icons/sword" becomes "icons_sword", looked up as folderPath/icons_sword.raw
			// and then as a bundle of that name.
			name = name.Replace('/', '_');
			TextureFolderLoader.TextureEntry entry = null;
			if (!this.entries.TryGetValue(name, out entry))
			{
				entry = new TextureFolderLoader.TextureEntry();
				string path = Path.Combine(this.folderPath, name);
				string rawPath = path + ".raw";
				if (File.Exists(rawPath))
				{
					Texture2D texture = BaseLoader.LoadRawTexture(rawPath);
					// Raw entries have no bundle, and unloading uses that null to choose the
					// destroy path.
					entry.handle = new CacheHandle(texture, name);
				}
				else
				{
					entry.bundle = AssetLoaderHub.LoadBundle(path);
					entry.handle = new CacheHandle(entry.bundle.mainAsset, name);
					// Unload(false) keeps the texture alive after the bundle is freed.
					entry.bundle.Unload(false);
				}
				this.entries.Add(name, entry);
			}
			return entry.handle.Duplicate();
		}

		public override void CollectUnused()
		{
			this.pendingKeys.Clear();
			foreach (KeyValuePair<string, TextureFolderLoader.TextureEntry> current in this.entries)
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

		/// <summary>
		/// The name is looked up as given, without LoadAsset's slash replacement, so it matches
		/// only the underscore form. CollectUnused passes stored keys, so its calls always match.
		/// </summary>
		public override void UnloadAsset(string name)
		{
			TextureFolderLoader.TextureEntry entry = null;
			if (this.entries.TryGetValue(name, out entry))
			{
				if (entry.bundle == null)
				{
					UnityEngine.Object.DestroyImmediate(entry.handle.GetValue() as Texture2D, true);
				}
				else
				{
					BaseLoader.DestroyAsset(entry.handle.GetValue() as UnityEngine.Object);
				}
				this.entries.Remove(name);
			}
		}

		/// <summary>
		/// Destroys every texture regardless of outstanding duplicates and empties the cache.
		/// </summary>
		public override void UnloadAllAssets()
		{
			foreach (KeyValuePair<string, TextureFolderLoader.TextureEntry> current in this.entries)
			{
				if (current.Value.bundle == null)
				{
					UnityEngine.Object.DestroyImmediate(current.Value.handle.GetValue() as Texture2D, true);
				}
				else
				{
					BaseLoader.DestroyAsset(current.Value.handle.GetValue() as UnityEngine.Object);
				}
			}
			this.entries.Clear();
		}
	}
}
