/*
 * Rebuilds a UIAtlas sprite material from a shader name and a GUIAtlas texture recorded in its
 * key/reference pairs.
 */
using System.IO;
using App.Assets;
using Handles;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DependencyInfo_UIAtlas : DependencyInfo
	{
		/// <summary>
		/// Empties the handle list without disposing the handles, so a later OnDestroy has none to
		/// release.
		/// </summary>
		public void ReleaseDepends()
		{
			this.m_depends.Clear();
		}

		public void RecoveryTexture()
		{
			// Skips the reload until Recovery has created the handle list.
			if (this.m_depends == null)
			{
				return;
			}
			this.RecoveryOverride();
		}

		public override void RecoveryOverride()
		{
			UIAtlas component = base.GetComponent<UIAtlas>();
			Shader shader = null;
			Texture texture = null;
			for (int i = 0; i < this.m_keys.Count; i++)
			{
				string key = this.m_keys[i];
				string value = this.m_refs[i];
				if (!(key == "shader"))
				{
					if (key == "texture")
					{
						string name = Path.GetFileNameWithoutExtension(value);
						CacheHandle item;
						texture = ResourceManager.GetInstance().LoadObjectOut<Texture>("GUIAtlas/" + name, out item);
						this.m_depends.Add(item);
					}
				}
				else
				{
					shader = Shader.Find(value);
				}
			}
			// Each run builds a new Material.
			Material material = new Material(shader);
			material.mainTexture = texture;
			component.spriteMaterial = material;
		}
	}
}
