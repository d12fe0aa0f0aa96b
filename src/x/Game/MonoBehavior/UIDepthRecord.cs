/*
 * Component that holds a map from UI widgets to integer depths, empty at first.
 */
using System.Collections.Generic;
using UnityEngine;
using x.Game;

namespace x.Game.MonoBehavior
{
	class UIDepthRecord : UnityEngine.MonoBehaviour
	{

		public Dictionary<UIWidget, int> m_depths = new Dictionary<UIWidget, int>();

	}
}
