/*
 * Routes asset requests to one loader per resource category, keyed by a lowercase category name. A
 * path such as "bgm/theme" is split at its first '/': the prefix picks the loader and the rest
 * goes to that loader, so "theme" is loaded by the loader built over the "BGM" bundle path. The
 * constructor registers every loader. InitializeLoaders and ShutdownLoaders pass the reset and
 * unused-collection calls to all of them, and ReleaseLoader empties a single category by name.
 * LoadBundle is a static helper that opens a bundle file directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using App.Assets;
using Logging;
using Loaders;
using BundleLoaders;
using FolderLoaders;
using TextureLoaders;
using SingleBundleLoaders;
using PackedLoaders;
using CharacterLoaders;


namespace App.Assets2
{
    //资源加载管理器
    public class AssetLoaderHub
    {
        /// <summary>
        /// Maps each lowercased category name to its loader; it is filled once in the constructor
        /// and not changed afterwards.
        /// </summary>
        private Dictionary<string, BaseLoader> m_loaders;

        public AssetLoaderHub()
        {
            m_loaders = new Dictionary<string, BaseLoader>();

            // Keys are lowercased here, but LoadAsset and PreloadAsset look them up exactly as
            // given, so request paths must use the lowercase prefix. Add throws on a repeated key,
            // so each category may be registered only once.
            m_loaders.Add("Comm".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("Comm")));
            m_loaders.Add("Battle".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("Battle")));
            m_loaders.Add("ClientProto".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("ClientProto")));
            m_loaders.Add("Cutscene".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("Cutscene")));
            m_loaders.Add("GUIAtlas".ToLower(), new FolderLoader(ResourceManager.GetBundlePath("GUIAtlas")));
            m_loaders.Add("WeaponPrefab".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("WeaponPrefab")));
            m_loaders.Add("Bgm".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("BGM")));
            m_loaders.Add("GUITextures".ToLower(), new TextureFolderLoader(ResourceManager.GetBundlePath("GUITextures")));
            m_loaders.Add("SoundEffect".ToLower(), new SingleBundleLoader(ResourceManager.GetBundlePath("SoundEffect")));
            m_loaders.Add("AnimalSkillEffect".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("AnimalSkillEffect")));
            m_loaders.Add("BuffPrefabs".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("BuffPrefabs")));
            m_loaders.Add("deps_effect".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("deps_effect")));
            m_loaders.Add("GUIXml".ToLower(), new PackedBundleLoader(ResourceManager.GetBundlePath("GUIXml")));
            m_loaders.Add("CharacterPrefabs".ToLower(), new CharacterLoader(ResourceManager.GetBundlePath("CharacterPrefabs")));
            m_loaders.Add("SkillPrefabs".ToLower(), new BundleLoader(ResourceManager.GetBundlePath("SkillPrefabs")));
        }

        /// <summary>
        /// Calls ResetLoader on each registered loader, in dictionary order.
        /// </summary>
        public void InitializeLoaders()
        {
            foreach (var loader in m_loaders)
            {
                loader.Value.ResetLoader();
            }
        }

        public void ShutdownLoaders()
        {
            foreach (var loader in m_loaders)
            {
                loader.Value.CollectUnused();
            }
        }

        public object LoadAsset(string path, Type assetType)
        {
            //根据路径，找到加载器
            int pos = path.IndexOf('/');
            // The path must contain a '/': without one, IndexOf gives -1 and Substring throws.
            // Only the first '/' splits, so "skillprefabs/a/b" asks that loader for "a/b".
            string resType = path.Substring(0, pos);
            BaseLoader loader = null;
            m_loaders.TryGetValue(resType, out loader);
            // An unknown prefix is logged and returns null instead of throwing.
            if (null == loader)
            {
                DebugLog.LogError("can't find loader for: " + resType);
                return null;
            }

            return loader.LoadAsset(path.Substring(pos + 1), assetType);
        }

        public static AssetBundle LoadBundle(string path)
        {
            // Returns null after logging when the file cannot be opened as a bundle.
            AssetBundle bundle = AssetBundle.CreateFromFile(path);
            if (null == bundle)
            {
                DebugLog.LogError("Load bundle failed: " + path);
                return null;
            }

            return bundle;
        }

        public void PreloadAsset(string path)
        {
            //根据路径，找到加载器
            int pos = path.IndexOf('/');
            string resType = path.Substring(0, pos);
            BaseLoader loader = null;
            m_loaders.TryGetValue(resType, out loader);
            if (null == loader)
            {
                DebugLog.LogError("can't find loader for: " + resType);
                return;
            }

            // Uses the same prefix routing as LoadAsset, but passes the remainder to the loader's
            // UnloadAsset.
            loader.UnloadAsset(path.Substring(pos + 1));
        }

        public void ReleaseLoader(string name)
        {
            BaseLoader loader = null;
            // Unlike the path lookups, this lowercases the name first, so "Comm" and "comm" reach
            // the same loader. An unknown name does nothing.
            m_loaders.TryGetValue(name.ToLower(), out loader);
            if (null != loader)
            {
                loader.UnloadAllAssets();
            }
        }
    }
}
