/*
 * Shows a logo texture over a white camera background, keeps it fully opaque for one second, and
 * then fades it out over about half a second. The object is destroyed two seconds after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;

namespace x.Game.MonoBehavior
{
	class TencentStartLogo : UnityEngine.MonoBehaviour
	{

		//unity GUI 图片显示方式

		public Texture m_tex;
		private float m_alpha;

		void Awake()
		{
			m_alpha = 1;
            Camera.main.backgroundColor = Color.white;
			GameObject.Destroy(gameObject, 2);
			StartCoroutine(DoFade());
		}

		IEnumerator DoFade()
		{
			yield return new WaitForSeconds(1.0f);
			while (m_alpha > 0)
			{
				m_alpha -= Time.deltaTime * 2;
				yield return null;
			}
			m_alpha = 0;
		}

		void OnGUI()
		{
			int w = Screen.width;
			// The height keeps the texture's aspect ratio at full screen width, and y centers the
			// texture vertically.
			int h = (int)(((float)m_tex.height) * w / m_tex.width);
			int x = 0;
			int y = (Screen.height - h) / 2;

			UnityEngine.GUI.color = new Color(1.0f, 1.0f, 1.0f, m_alpha);
			UnityEngine.GUI.DrawTexture(new Rect(x, y, w, h), m_tex);
		}
	}

}
