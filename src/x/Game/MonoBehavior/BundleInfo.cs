/*
 * Asset data holding a list of resource names and an integer version.
 */
using System.Collections.Generic;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class BundleInfo : ScriptableObject
	{
		public List<string> m_resourceNames;

		public int m_version;
	}
}
