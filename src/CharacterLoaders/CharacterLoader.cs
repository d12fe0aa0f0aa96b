/*
 * Loads character parts, each from its own bundle under one folder, and hands out counted
 * duplicates of one shared CacheHandle per part. A name with no slash is a whole character; a name
 * whose text before the first slash is meshes, materials, avatars or anims goes to that part's
 * dictionary. Every LoadAsset first runs a forced collection that destroys each part no duplicate
 * holds, while CollectUnused unloads an unheld part only once its framesLeft count has gone below
 * zero. Each bundle is unloaded as soon as its main asset is taken, so loaded objects live on only
 * through the handles.
 */
using System;
using System.Collections.Generic;
using App.Assets2;
using Loaders;
using Handles;
using Logging;
using System.IO;
using global::x.Game.MonoBehavior;
using UnityEngine;

namespace CharacterLoaders
{
	internal class CharacterLoader : BaseLoader
	{
		/// <summary>
		/// One loaded part: its handle, plus the countdown Collect uses before unloading the part
		/// when it is unheld.
		/// </summary>
		private class CharacterEntry
		{
			public AssetBundle bundle;

			public int framesLeft;

			public CacheHandle handle;

			/// <summary>
			/// When the value is a Material, its main texture is destroyed first, because LoadAsset
			/// sets that texture separately. Then the value itself is destroyed, and the handle is
			/// nulled so a second call does nothing.
			/// </summary>
			public void UnloadCharacter()
			{
				if (this.handle != null && this.handle.GetValue() != null)
				{
					DebugLog.LogInfo("unload character: " + this.handle.GetValue());
					Material material = this.handle.GetValue() as Material;
					if (material != null && material.mainTexture != null)
					{
						BaseLoader.DestroyAsset(material.mainTexture);
					}
					BaseLoader.DestroyAsset(this.handle.GetValue() as UnityEngine.Object);
					this.handle = null;
				}
			}
		}

		private const int KeepFrames = 0;

		private string folderPath;

		/// <summary>
		/// Last segment of folderPath, e.g. "chars" for "data/chars"; it prefixes every handle
		/// path.
		/// </summary>
		private string folderName;

		/// <summary>
		/// There is one dictionary per part kind, each keyed by the full name passed to LoadAsset,
		/// prefix included.
		/// </summary>
		private Dictionary<string, CharacterLoader.CharacterEntry> characters;

		private Dictionary<string, CharacterLoader.CharacterEntry> meshes;

		private Dictionary<string, CharacterLoader.CharacterEntry> avatars;

		private Dictionary<string, CharacterLoader.CharacterEntry> anims;

		private Dictionary<string, CharacterLoader.CharacterEntry> materials;

		/// <summary>
		/// Scratch lists for Collect: keys are gathered here and unloaded after enumeration ends,
		/// because removing from a Dictionary while enumerating it throws
		/// InvalidOperationException.
		/// </summary>
		private List<string> pendingCharacters;

		private List<string> pendingMeshes;

		private List<string> pendingAvatars;

		private List<string> pendingAnims;

		private List<string> pendingMaterials;

		public CharacterLoader(string folderPath)
		{
			this.characters = new Dictionary<string, CharacterLoader.CharacterEntry>();
			this.meshes = new Dictionary<string, CharacterLoader.CharacterEntry>();
			this.avatars = new Dictionary<string, CharacterLoader.CharacterEntry>();
			this.anims = new Dictionary<string, CharacterLoader.CharacterEntry>();
			this.materials = new Dictionary<string, CharacterLoader.CharacterEntry>();
			this.pendingCharacters = new List<string>();
			this.pendingMeshes = new List<string>();
			this.pendingAvatars = new List<string>();
			this.pendingAnims = new List<string>();
			this.pendingMaterials = new List<string>();
			this.folderPath = folderPath;
			this.folderName = Path.GetFileName(folderPath);
		}

		/// <summary>
		/// E.g. folderName "chars" and name "meshes/body" give "chars/meshes/body".
		/// </summary>
		private string MakeHandlePath(string name)
		{
			return this.folderName + "/" + name;
		}

		public override void CollectUnused()
		{
			base.CollectUnused();
			this.Collect(false);
		}

		/// <summary>
		/// Walks the five dictionaries in turn and unloads each entry whose handle has no live
		/// duplicates. With force true, unheld entries go at once; with force false, they are
		/// counted down first. Held entries keep their framesLeft unchanged.
		/// </summary>
		private void Collect(bool force)
		{
			this.pendingCharacters.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.characters)
			{
				if (!current.Value.handle.IsInUse())
				{
					// The post-decrement tests the old value: an entry at 0 is skipped and left at
					// -1, then unloaded on the next unforced call.
					if (!force && current.Value.framesLeft-- >= 0)
					{
						continue;
					}
					this.pendingCharacters.Add(current.Key);
				}
			}
			foreach (string key in this.pendingCharacters)
			{
				this.UnloadAsset(key);
			}
			this.pendingMeshes.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.meshes)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (!force && current.Value.framesLeft-- >= 0)
					{
						continue;
					}
					this.pendingMeshes.Add(current.Key);
				}
			}
			foreach (string key in this.pendingMeshes)
			{
				this.UnloadAsset(key);
			}
			this.pendingAvatars.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.avatars)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (!force && current.Value.framesLeft-- >= 0)
					{
						continue;
					}
					this.pendingAvatars.Add(current.Key);
				}
			}
			foreach (string key in this.pendingAvatars)
			{
				this.UnloadAsset(key);
			}
			this.pendingAnims.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.anims)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (!force && current.Value.framesLeft-- >= 0)
					{
						continue;
					}
					this.pendingAnims.Add(current.Key);
				}
			}
			foreach (string key in this.pendingAnims)
			{
				this.UnloadAsset(key);
			}
			this.pendingMaterials.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.materials)
			{
				if (!current.Value.handle.IsInUse())
				{
					if (!force && current.Value.framesLeft-- >= 0)
					{
						continue;
					}
					this.pendingMaterials.Add(current.Key);
				}
			}
			foreach (string key in this.pendingMaterials)
			{
				this.UnloadAsset(key);
			}
		}

		public override object LoadAsset(string name, Type type)
		{
			// Forced collection runs before every load. Any part no caller holds is destroyed
			// here, even one about to be requested, which is then reloaded from its bundle.
			this.Collect(true);
			DebugLog.LogInfo("load:  " + name);
			// No slash means a whole character; otherwise the text before the first slash picks
			// the part dictionary.
			int slash = name.IndexOf('/');
			if (slash < 0)
			{
				CharacterLoader.CharacterEntry entry;
				if (!this.characters.TryGetValue(name, out entry))
				{
					DebugLog.LogInfo("load new character: " + name);
					entry = new CharacterLoader.CharacterEntry();
					// The bundle file sits at folderPath joined with the name as given, so part
					// prefixes map to subfolders.
					entry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
					entry.handle = new CacheHandle(entry.bundle.mainAsset, this.MakeHandlePath(name));
					this.characters.Add(name, entry);
					// Unloading with false frees the bundle but keeps the main asset alive;
					// UnloadCharacter destroys it later.
					entry.bundle.Unload(false);
				}
				// Only characters reset framesLeft on each load; the other parts keep whatever
				// count Collect left.
				entry.framesLeft = 0;
				// The duplicate raises the shared count, so the entry stays in use until the
				// caller disposes it.
				return entry.handle.Duplicate();
			}
			string folder = name.Substring(0, slash);
			if (folder == "meshes")
			{
				CharacterLoader.CharacterEntry meshEntry;
				if (!this.meshes.TryGetValue(name, out meshEntry))
				{
					meshEntry = new CharacterLoader.CharacterEntry();
					meshEntry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
					meshEntry.handle = new CacheHandle(meshEntry.bundle.mainAsset, this.MakeHandlePath(name));
					this.meshes.Add(name, meshEntry);
					meshEntry.bundle.Unload(false);
				}
				return meshEntry.handle.Duplicate();
			}
			if (folder == "materials")
			{
				CharacterLoader.CharacterEntry materialEntry;
				if (!this.materials.TryGetValue(name, out materialEntry))
				{
					materialEntry = new CharacterLoader.CharacterEntry();
					materialEntry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
					materialEntry.handle = new CacheHandle(materialEntry.bundle.mainAsset, this.MakeHandlePath(name));
					// The main asset is taken to be the material, and LoadAll has to run before
					// the bundle is unloaded below.
					Material material = materialEntry.handle.GetValue() as Material;
					UnityEngine.Object[] assets = materialEntry.bundle.LoadAll();
					// A keyword of the form shaderName=X picks the shader. Substring(11) drops the
					// 11-character prefix, so "shaderName=Unlit/Texture" yields "Unlit/Texture"
					// for Shader.Find.
					foreach (string keyword in material.shaderKeywords)
					{
						if (keyword.StartsWith("shaderName="))
						{
							Shader shader = Shader.Find(keyword.Substring(11));
							material.shader = shader;
							break;
						}
					}
					// The first Texture among the bundle's assets becomes the main texture.
					foreach (UnityEngine.Object asset in assets)
					{
						if (asset is Texture)
						{
							material.mainTexture = asset as Texture;
							break;
						}
					}
					this.materials.Add(name, materialEntry);
					materialEntry.bundle.Unload(false);
				}
				return materialEntry.handle.Duplicate();
			}
			if (folder == "avatars")
			{
				CharacterLoader.CharacterEntry avatarEntry;
				if (!this.avatars.TryGetValue(name, out avatarEntry))
				{
					avatarEntry = new CharacterLoader.CharacterEntry();
					avatarEntry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
					avatarEntry.handle = new CacheHandle(avatarEntry.bundle.mainAsset, this.MakeHandlePath(name));
					this.avatars.Add(name, avatarEntry);
					avatarEntry.bundle.Unload(false);
				}
				return avatarEntry.handle.Duplicate();
			}
			if (folder == "anims")
			{
				CharacterLoader.CharacterEntry animEntry;
				if (!this.anims.TryGetValue(name, out animEntry))
				{
					animEntry = new CharacterLoader.CharacterEntry();
					animEntry.bundle = AssetLoaderHub.LoadBundle(Path.Combine(this.folderPath, name));
					animEntry.handle = new CacheHandle(animEntry.bundle.mainAsset, this.MakeHandlePath(name));
					this.anims.Add(name, animEntry);
					animEntry.bundle.Unload(false);
				}
				return animEntry.handle.Duplicate();
			}
			throw new NotImplementedException(name);
		}

		/// <summary>
		/// Routes names the same way LoadAsset does; a name missing from its dictionary, or with an
		/// unknown prefix, is ignored.
		/// </summary>
		public override void UnloadAsset(string name)
		{
			DebugLog.LogInfo("unload:  " + name);
			int slash = name.IndexOf('/');
			if (slash < 0)
			{
				CharacterLoader.CharacterEntry entry;
				if (this.characters.TryGetValue(name, out entry))
				{
					((GameObject)entry.handle.GetValue()).GetComponent<DependencyInfo>().Destroy();
					entry.UnloadCharacter();
					this.characters.Remove(name);
					return;
				}
			}
			else
			{
				string folder = name.Substring(0, slash);
				if (folder == "meshes")
				{
					CharacterLoader.CharacterEntry meshEntry;
					if (this.meshes.TryGetValue(name, out meshEntry))
					{
						meshEntry.UnloadCharacter();
						this.meshes.Remove(name);
						return;
					}
				}
				else if (folder == "materials")
				{
					CharacterLoader.CharacterEntry materialEntry;
					if (this.materials.TryGetValue(name, out materialEntry))
					{
						materialEntry.UnloadCharacter();
						this.materials.Remove(name);
						return;
					}
				}
				else if (folder == "avatars")
				{
					CharacterLoader.CharacterEntry avatarEntry;
					if (this.avatars.TryGetValue(name, out avatarEntry))
					{
						avatarEntry.UnloadCharacter();
						this.avatars.Remove(name);
						return;
					}
				}
				else
				{
					CharacterLoader.CharacterEntry animEntry;
					if (folder == "anims" && this.anims.TryGetValue(name, out animEntry))
					{
						animEntry.UnloadCharacter();
						this.anims.Remove(name);
					}
				}
			}
		}

		/// <summary>
		/// Destroys every part in all five dictionaries and empties them, whether or not duplicates
		/// are held. Characters here skip the DependencyInfo.Destroy call that UnloadAsset makes.
		/// </summary>
		public override void UnloadAllAssets()
		{
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.characters)
			{
				current.Value.UnloadCharacter();
			}
			this.characters.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.meshes)
			{
				current.Value.UnloadCharacter();
			}
			this.meshes.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.avatars)
			{
				current.Value.UnloadCharacter();
			}
			this.avatars.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.anims)
			{
				current.Value.UnloadCharacter();
			}
			this.anims.Clear();
			foreach (KeyValuePair<string, CharacterLoader.CharacterEntry> current in this.materials)
			{
				current.Value.UnloadCharacter();
			}
			this.materials.Clear();
		}
	}
}
