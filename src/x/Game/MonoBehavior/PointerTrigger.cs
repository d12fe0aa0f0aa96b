/*
 * Moves its object to the PointerTrigger layer on Awake and passes each touch record given to
 * InputTouched on to m_callback, if one is set.
 */
using System;
using Models.View;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	internal class PointerTrigger : MonoBehaviour
	{
		public Action<ViewRecord> m_callback;

		private void Awake()
		{
			base.gameObject.layer = Layers.PointerTrigger;
		}

		private void InputTouched(ViewRecord touch)
		{
			if (this.m_callback != null)
			{
				this.m_callback(touch);
			}
		}
	}
}
