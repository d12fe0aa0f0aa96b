/*
 * Base component that records string key/reference pairs for an object's assets and the cache
 * handles that keep them loaded. Recovery runs once per instance: it marks the instance as a
 * prefab, starts a fresh handle list and hands off to a subclass's RecoveryOverride. OnDestroy
 * then disposes those handles. For an instance never recovered, it disposes instead the single
 * handle looked up by m_refId in Awake.
 */
using System.Collections.Generic;
using Handles;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DependencyInfo : MonoBehaviour
	{
		/// <summary>
		/// m_keys and m_refs are parallel: AddRef appends to both, so index i of each forms one
		/// pair.
		/// </summary>
		public List<string> m_keys;

		public List<string> m_refs;

		public HashSet<GameObject> m_effectDep;

		public HashSet<AudioClip> m_seDep;

		protected bool m_recovery;

		protected bool m_isPrefab;

		public string m_path;

		public int m_refId;

		private CacheHandle m_resourceRef;

		protected List<CacheHandle> m_depends;

		protected virtual void Awake()
		{
			this.m_resourceRef = CacheHandle.FindById(this.m_refId);
		}

		public void Recovery(string path, int refid)
		{
			if (this.m_recovery)
			{
				return;
			}
			this.m_path = path;
			this.m_recovery = true;
			this.m_isPrefab = true;
			this.m_refId = refid;
			this.m_depends = new List<CacheHandle>();
			this.RecoveryOverride();
		}

		public virtual void RecoveryOverride()
		{
		}

		public virtual void OnRecoveryFinished()
		{
		}

		/// <summary>
		/// Runs the same cleanup as Unity's destroy callback; a later run finds the handle list
		/// already empty and m_resourceRef already null.
		/// </summary>
		public void Destroy()
		{
			this.OnDestroy();
		}

		protected virtual void OnDestroy()
		{
			if (this.m_isPrefab)
			{
				foreach (CacheHandle current in this.m_depends)
				{
					if (current != null)
					{
						current.Dispose();
					}
				}
				this.m_depends.Clear();
				this.OnPrefabDestroyed();
				return;
			}
			if (this.m_resourceRef != null)
			{
				this.m_resourceRef.Dispose();
			}
			this.m_resourceRef = null;
		}

		protected virtual void OnPrefabDestroyed()
		{
		}

		public void AddRef(string key, string val)
		{
			this.m_keys.Add(key);
			this.m_refs.Add(val);
		}

		/// <summary>
		/// Depth-first search: checks o, then each child before that child's subtree, returning the
		/// first match or null.
		/// </summary>
		public static T GetComponentInTree<T>(GameObject o) where T : Component
		{
			T component = o.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
			int childCount = o.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Transform child = o.transform.GetChild(i);
				T found = child.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
				found = DependencyInfo.GetComponentInTree<T>(child.gameObject);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}
	}
}
