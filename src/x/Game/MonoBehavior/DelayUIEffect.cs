/*
 * Counts m_timer down by RealTime.deltaTime each frame and activates m_target once it reaches
 * zero.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class DelayUIEffect : MonoBehaviour
	{
		public GameObject m_target;

		public float m_timer;

		private void Update()
		{
			if (this.m_target == null)
			{
				return;
			}
			this.m_timer -= RealTime.deltaTime;
			if (this.m_timer <= 0f)
			{
				this.m_target.SetActive(true);
			}
		}
	}
}
