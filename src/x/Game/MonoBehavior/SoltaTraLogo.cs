/*
 * Shows a centered logo texture over a white background and destroys its object after two seconds.
 * DoFade raises alpha at 2 per second, holds half a second, then lowers it at 1 per second. During
 * that fade-out, OnGUI darkens the camera background to match, ending near when the destruction is
 * due.
 */
using System;
using System.Collections;
using UnityEngine;

namespace x.Game.MonoBehavior
{
	internal class SoltaTraLogo : MonoBehaviour
	{
		public Texture m_tex;

		private float m_alpha;

		private bool m_bgFadeOut;

		private void Awake()
		{
			this.m_alpha = 0f;
			Camera.main.backgroundColor = Color.white;
			UnityEngine.Object.Destroy(base.gameObject, 2f);
			base.StartCoroutine(this.DoFade());
		}

		private IEnumerator DoFade()
		{
			this.m_bgFadeOut = false;
			while (this.m_alpha < 1f)
			{
				this.m_alpha += Time.deltaTime * 2f;
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			this.m_bgFadeOut = true;
			while (this.m_alpha > 0f)
			{
				this.m_alpha -= Time.deltaTime;
				yield return null;
			}
			this.m_alpha = 1f;
			yield break;
		}

		private void OnGUI()
		{
			int width = this.m_tex.width;
			int height = this.m_tex.height;
			// Centers the texture: a 256-wide texture on a 1280-wide screen starts at x = 512.
			int x = (Screen.width - width) / 2;
			int y = (Screen.height - height) / 2;
			UnityEngine.GUI.color = new Color(1f, 1f, 1f, this.m_alpha);
			UnityEngine.GUI.DrawTexture(new Rect(x, y, width, height), this.m_tex);
			if (this.m_bgFadeOut)
			{
				Camera.main.backgroundColor = new Color(this.m_alpha, this.m_alpha, this.m_alpha, 1f);
			}
		}
	}
}
