/*
 * Creates a hidden screen-layer copy of the FinishBattleEffect prefab under this object at Awake,
 * then lets callers show it and scale its Img child by elapsed time.
 */
using System;
using App.Assets;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	[AddComponentMenu("xml/BattleFinishTransEffect")]
	public class BattleFinishTransEffect : MonoBehaviour
	{
		private GameObject m_battleTrans;

		private GameObject m_img;

		private void Awake()
		{
			this.m_battleTrans = ResourceManager.GetInstance().LoadObject<GameObject>("Comm/FinishBattleEffect");
			this.m_battleTrans = (UnityEngine.Object.Instantiate(this.m_battleTrans) as GameObject);
			this.m_battleTrans.transform.parent = base.transform;
			this.m_battleTrans.transform.localPosition = Vector3.zero;
			Layers.SetLayerRecursively(this.m_battleTrans, Layers.ScreenMask);
			this.m_battleTrans.SetActive(false);
			this.m_img = this.m_battleTrans.transform.Find("Img").gameObject;
		}

		/// <summary>
		/// FadeOut and FadeIn both only activate the effect; hiding it goes through Active.
		/// </summary>
		public void FadeOut()
		{
			this.m_battleTrans.SetActive(true);
		}

		public void FadeIn()
		{
			this.m_battleTrans.SetActive(true);
		}

		/// <summary>
		/// Scale is time / duration clamped at 1: time 0.25 of duration 1 gives 0.25 on every axis.
		/// </summary>
		public void UpdateScale(float time, float duration)
		{
			time = Mathf.Min(time, duration);
			float num = time / duration;
			this.m_img.transform.localScale = new Vector3(num, num, num);
		}

		public bool Active
		{
			get
			{
				return this.m_battleTrans.activeInHierarchy;
			}
			set
			{
				this.m_battleTrans.SetActive(value);
			}
		}
	}
}
