using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// A line of talk over an actor's head. It follows the actor (SetTargetActor) until its owner
    /// removes it.
    /// </summary>
    public class TalkBubble : UnityEngine.MonoBehaviour
    {
        // The font is chosen: the normal font; the text sits this far (UI units) above the actor's top.
        private const string TextFont = "font-normal";
        private const float HeightAboveTop = 20f;

        private UILabel m_label;
        private Actor.ActorController m_targetActor;

        public string Text
        {
            get
            {
                return m_label != null ? m_label.text : null;
            }
            set
            {
                EnsureLabel();
                m_label.text = value;
            }
        }

        private void Awake()
        {
            EnsureLabel();
        }

        private void EnsureLabel()
        {
            if (m_label == null)
            {
                m_label = UiFactories.WidgetFactory.CreateLabel("BubbleText", TextFont, gameObject);
                m_label.pivot = UIWidget.Pivot.Bottom;
                m_label.transform.localPosition = new Vector3(0f, HeightAboveTop, 0f);
            }
        }

        public void SetTargetActor(Actor.ActorController actor)
        {
            m_targetActor = actor;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (m_targetActor == null || m_targetActor.GetRootObject() == null)
            {
                return;
            }
            Vector3 position = Gui.GuiManager.WorldToUi(m_targetActor.FindSocket("FX_Top").transform.position);
            position.z = 0f;
            transform.localPosition = position;
        }
    }
}
