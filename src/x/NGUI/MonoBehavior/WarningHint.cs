using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// A warning mark over an actor (a paused map actor that is about to fight). It follows the
    /// actor (SetTargetActor) until its owner removes it.
    /// </summary>
    public class WarningHint : UnityEngine.MonoBehaviour
    {
        // The mark, its font and its height above the actor's top (UI units) are chosen.
        private const string Mark = "!";
        private const string TextFont = "font-normal";
        private const float HeightAboveTop = 20f;

        private Actor.ActorController m_targetActor;

        private void Awake()
        {
            UILabel label = UiFactories.WidgetFactory.CreateLabel("WarningMark", TextFont, gameObject);
            label.pivot = UIWidget.Pivot.Bottom;
            label.text = App.Text2.ColorPalette.RedColor + Mark;
            label.transform.localPosition = new Vector3(0f, HeightAboveTop, 0f);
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
