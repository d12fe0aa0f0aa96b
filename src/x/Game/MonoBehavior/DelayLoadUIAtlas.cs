/*
 * Component holding shader and texture names, with no behavior of its own.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DelayLoadUIAtlas : MonoBehaviour
	{
		public string m_shaderName;

		public string m_textureName;

		private UIAtlas m_atlas;
	}
}
