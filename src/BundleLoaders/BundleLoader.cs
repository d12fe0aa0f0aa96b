/*
 * Serves assets from one bundle that is opened on first use, caching each non-null result by name.
 * UnloadAllAssets clears the cache and unloads the bundle, and the next LoadAsset then reopens it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Assets2;
using Logging;
using Loaders;

namespace BundleLoaders
{
	internal class BundleLoader : BaseLoader
	{
		private string bundlePath;

		private AssetBundle bundle;

		private Dictionary<string, object> cache;

		public BundleLoader(string bundlePath)
		{
			this.cache = new Dictionary<string, object>();
			this.bundlePath = bundlePath;
		}

		private AssetBundle GetBundle()
		{
			// A failed open leaves the field null, so each later call tries to open the bundle
			// again.
			if (this.bundle == null)
			{
				this.bundle = AssetLoaderHub.LoadBundle(this.bundlePath);
				if (this.bundle == null)
				{
					DebugLog.LogError("can't load bundle: " + this.bundlePath);
				}
			}
			return this.bundle;
		}

		public override object LoadAsset(string name, Type type)
		{
			object obj = null;
			// The cache key ignores type, so a name cached under one type is returned for any
			// type.
			if (this.cache.TryGetValue(name, out obj))
			{
				return obj;
			}
			AssetBundle assetBundle = this.GetBundle();
			if (assetBundle == null)
			{
				return null;
			}
			obj = assetBundle.Load(name, type);
			if (obj != null)
			{
				this.cache.Add(name, obj);
			}
			return obj;
		}

		public override void UnloadAllAssets()
		{
			if (this.bundle != null)
			{
				UnityEngine.Debug.Log("unload all: " + this.bundlePath);
				this.cache.Clear();
				this.bundle.Unload(true);
				this.bundle = null;
			}
		}
	}
}
