using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Shows a skill's name with its icon for a moment, then removes itself; WidgetFactory makes it
    /// and nobody keeps it.
    /// </summary>
    public class SkillNameUI : UnityEngine.MonoBehaviour
    {
        // Chosen: the icon atlas of skills, the normal font, how long it shows (seconds), and where:
        // the left side of the screen for the player's side, the right side otherwise (UI units
        // from the centre).
        private const string IconAtlas = "SkillIcon";
        private const string TextFont = "font-normal";
        private const float ShowSeconds = 1.5f;
        private const float SideOffset = 300f;
        private const float IconToText = 60f;

        private float m_remaining = ShowSeconds;

        public void SetSkillNameAndIcon(string text, string iconName, bool playerSide)
        {
            UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            UiFactories.WidgetFactory.AttachToParent(gameObject, uiCamera.gameObject);
            float side = playerSide ? -1f : 1f;
            transform.localPosition = new Vector3(side * SideOffset, 0f, 0f);

            UiFactories.WidgetFactory.CreateSprite("SkillIcon", IconAtlas, iconName, gameObject);
            UILabel label = UiFactories.WidgetFactory.CreateLabel("SkillName", TextFont, gameObject);
            label.pivot = UIWidget.Pivot.Left;
            label.transform.localPosition = new Vector3(IconToText, 0f, 0f);
            label.text = text;
            m_remaining = ShowSeconds;
        }

        private void Update()
        {
            m_remaining -= UnityEngine.Time.deltaTime;
            if (m_remaining <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
