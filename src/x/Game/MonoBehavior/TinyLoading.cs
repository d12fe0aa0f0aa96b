using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// The small "please wait" indicator: a spinning gear and an optional line of text. With a
    /// timer set it stays hidden until the timer runs out, so short waits show nothing.
    /// </summary>
    public class TinyLoading : MonoBehaviour
    {
        private float m_timer;
        private string m_text;
        private GameObject m_gear;
        private UILabel m_label;

        public void SetTimer(float delay)
        {
            m_timer = delay;
        }

        public void SetText(string text)
        {
            m_text = text;
            if (m_label != null)
            {
                m_label.text = text;
            }
        }

        public void Delete()
        {
            Destroy(gameObject);
        }

        void Update()
        {
            if (m_gear != null)
            {
                return;
            }
            m_timer -= Time.deltaTime;
            if (m_timer <= 0f)
            {
                Show();
            }
        }

        private void Show()
        {
            m_gear = NGUITools.AddChild(gameObject);
            m_gear.name = "Gear";
            m_gear.AddComponent<LoadingGear>();
            if (!string.IsNullOrEmpty(m_text))
            {
                GameObject textObject = NGUITools.AddChild(gameObject);
                textObject.name = "Text";
                m_label = textObject.AddComponent<UILabel>();
                m_label.text = m_text;
            }
        }
    }
}
