/*
 * Serves two kinds of asset from one folder. Textures come from a .raw file or from their own
 * bundle, and atlas GameObjects come from one shared bundle opened in the constructor. Both are
 * cached by lower-cased name and handed out as counted CacheHandle duplicates. CollectUnused
 * removes an entry only after framesLeft, set to 300 at creation, has counted below zero on calls
 * where the entry was unheld.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Loaders;
using Handles;
using global::x.Game.MonoBehavior;
using App.Assets2;
using Logging;

namespace FolderLoaders
{
	internal class FolderLoader : BaseLoader
	{
		private class CacheEntry
		{
			public AssetBundle bundle;

			public CacheHandle handle;

			public int framesLeft;

			public void UnloadBundle()
			{
				if (this.bundle != null)
				{
					this.bundle.Unload(true);
					this.handle = null;
				}
			}
		}

		private const int KeepFrames = 300;

		private string folderPath;

		private string folderName;

		private Dictionary<string, FolderLoader.CacheEntry> textures;

		private Dictionary<string, FolderLoader.CacheEntry> atlases;

		private AssetBundle atlasBundle;

		private List<string> pendingKeys;

		public FolderLoader(string folderPath)
		{
			this.textures = new Dictionary<string, FolderLoader.CacheEntry>();
			this.atlases = new Dictionary<string, FolderLoader.CacheEntry>();
			this.pendingKeys = new List<string>();
			this.folderPath = folderPath;
			this.folderName = Path.GetFileName(folderPath);
			// The shared atlas bundle is named after the folder, e.g. folder "ui/common" opens
			// "ui/common/common", and it stays open until UnloadAllAssets.
			this.atlasBundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, this.folderName));
		}

		public override object LoadAsset(string name, Type type)
		{
			// Stored keys are lower case, so UnloadAsset only matches lower-case names.
			name = name.ToLower();
			// The test is exact: a request typed as Texture2D falls through to the atlas branch.
			if (type == typeof(Texture))
			{
				FolderLoader.CacheEntry entry = null;
				if (!this.textures.TryGetValue(name, out entry))
				{
					entry = new FolderLoader.CacheEntry();
					string path = Path.Combine(this.folderPath, name);
					string rawPath = path + ".raw";
					// A raw file takes precedence over a bundle. Such entries have no bundle,
					// which is how unloading tells the two sources apart.
					if (File.Exists(rawPath))
					{
						Texture2D texture = BaseLoader.LoadRawTexture(rawPath);
						entry.handle = new CacheHandle(texture, name);
					}
					else
					{
						entry.bundle = AssetLoaderHub.LoadBundle(path);
						entry.handle = new CacheHandle(entry.bundle.mainAsset, name);
						entry.bundle.Unload(false);
					}
					entry.framesLeft = 300;
					this.textures.Add(name, entry);
				}
				return entry.handle.Duplicate();
			}
			FolderLoader.CacheEntry atlasEntry = null;
			if (!this.atlases.TryGetValue(name, out atlasEntry))
			{
				atlasEntry = new FolderLoader.CacheEntry();
				// The atlas object has to carry a DependencyInfo_UIAtlas component, since its
				// methods are called directly.
				GameObject atlasObject = this.atlasBundle.Load(name, typeof(GameObject)) as GameObject;
				DependencyInfo_UIAtlas atlasInfo = atlasObject.GetComponent<DependencyInfo_UIAtlas>();
				atlasInfo.RecoveryTexture();
				atlasEntry.handle = new CacheHandle(atlasObject, name);
				atlasEntry.framesLeft = 300;
				this.atlases.Add(name, atlasEntry);
			}
			return atlasEntry.handle.Duplicate();
		}

		/// <summary>
		/// The old value is tested: from 300, an unheld entry survives 301 calls (300 down to 0)
		/// and is removed on the 302nd. Keys are gathered first because the dictionary cannot
		/// change during enumeration.
		/// </summary>
		public override void CollectUnused()
		{
			this.pendingKeys.Clear();
			foreach (KeyValuePair<string, FolderLoader.CacheEntry> current in this.atlases)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (current.Value.framesLeft-- < 0)
					{
						this.pendingKeys.Add(current.Key);
					}
				}
			}
			foreach (string key in this.pendingKeys)
			{
				this.UnloadAsset(key);
			}
			this.pendingKeys.Clear();
			foreach (KeyValuePair<string, FolderLoader.CacheEntry> current in this.textures)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (current.Value.framesLeft-- < 0)
					{
						this.pendingKeys.Add(current.Key);
					}
				}
			}
			foreach (string key in this.pendingKeys)
			{
				this.UnloadTexture(key);
			}
		}

		/// <summary>
		/// Raw textures are destroyed directly and bundle textures through DestroyAsset; both end
		/// in DestroyImmediate with asset destruction allowed.
		/// </summary>
		private void UnloadTexture(string name)
		{
			FolderLoader.CacheEntry entry = null;
			if (this.textures.TryGetValue(name, out entry))
			{
				DebugLog.LogInfo("unload texture: " + name);
				if (entry.bundle == null)
				{
					UnityEngine.Object.DestroyImmediate(entry.handle.GetValue() as UnityEngine.Object, true);
				}
				else
				{
					BaseLoader.DestroyAsset(entry.handle.GetValue() as UnityEngine.Object);
				}
				this.textures.Remove(name);
			}
		}

		/// <summary>
		/// Only atlas keys match here; it releases the atlas's dependencies through its component
		/// and forgets the entry.
		/// </summary>
		public override void UnloadAsset(string name)
		{
			FolderLoader.CacheEntry entry = null;
			if (this.atlases.TryGetValue(name, out entry))
			{
				DependencyInfo_UIAtlas atlasInfo = (entry.handle.GetValue() as GameObject).GetComponent<DependencyInfo_UIAtlas>();
				atlasInfo.ReleaseDepends();
				this.atlases.Remove(name);
			}
		}

		/// <summary>
		/// Releases all atlases, destroys all textures, then unloads the shared atlas bundle
		/// together with its loaded objects.
		/// </summary>
		public override void UnloadAllAssets()
		{
			foreach (KeyValuePair<string, FolderLoader.CacheEntry> current in this.atlases)
			{
				DependencyInfo_UIAtlas atlasInfo = (current.Value.handle.GetValue() as GameObject).GetComponent<DependencyInfo_UIAtlas>();
				atlasInfo.ReleaseDepends();
			}
			this.atlases.Clear();
			foreach (KeyValuePair<string, FolderLoader.CacheEntry> current in this.textures)
			{
				if (current.Value.bundle == null)
				{
					UnityEngine.Object.DestroyImmediate(current.Value.handle.GetValue() as UnityEngine.Object, true);
				}
				else
				{
					BaseLoader.DestroyAsset(current.Value.handle.GetValue() as UnityEngine.Object);
				}
			}
			this.textures.Clear();
			if (this.atlasBundle != null)
			{
				this.atlasBundle.Unload(true);
			}
		}
	}
}
