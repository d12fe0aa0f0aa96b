using UnityEngine;

namespace x.Game.MonoBehavior
{
	/// <summary>
	/// Stops all child particle emission once the timer runs out, then destroys the object a second
	/// later, leaving existing particles time to fade.
	/// </summary>
	internal class  ClickLoopController : MonoBehaviour
	{
		private ParticleSystem[] m_ps;

		public float m_timer = 1.0f;

		private void Awake()
		{
			// Get all the particle system in children 
			m_ps = gameObject.GetComponentsInChildren<ParticleSystem>();
		}

		private void Update()
		{
			m_timer -= Time.deltaTime;
			
			// Once the timer drops below zero, this runs on every later frame until the object is
			// destroyed.
			if(m_timer < 0)
			{
				// Stop the particle system
				foreach (var p in m_ps)
				{
					p.enableEmission = false;
				}
			
				// Destroy the game object 1 second later
				GameObject.Destroy(gameObject, 1);
			}
			
		}
	}
}
