using System;
using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// A button with numbered states (unchecked/checked, or one state per tab). The background
    /// sprite shows States[CurrentState], or PressedStates[CurrentState] while pressed. A click
    /// only reports to m_onClick: the owner decides the new state and sets CurrentState. A disabled
    /// button (TabPanel disables the selected tab) ignores clicks.
    /// </summary>
    public class UIToggleButton : MonoBehaviour
    {
        public UISprite m_btnBg;
        // Optional check mark above the background; owners set its depth when it is there.
        public UISprite m_btnCheck;
        public Action<UIToggleButton> m_onClick;
        public string[] States;
        public string[] PressedStates;

        private int m_currentState;
        private bool m_pressed;

        public int CurrentState
        {
            get
            {
                return m_currentState;
            }
            set
            {
                m_currentState = value;
                UpdateSprite();
            }
        }

        private void Awake()
        {
            GameObject bgObject = new GameObject("Bg");
            bgObject.layer = gameObject.layer;
            bgObject.transform.parent = transform;
            bgObject.transform.localPosition = Vector3.zero;
            bgObject.transform.localScale = Vector3.one;
            m_btnBg = bgObject.AddComponent<UISprite>();
            m_btnBg.pivot = UIWidget.Pivot.TopLeft;
        }

        private void Start()
        {
            UpdateSprite();
        }

        private void OnPress(bool isDown)
        {
            if (!enabled)
            {
                return;
            }
            m_pressed = isDown;
            UpdateSprite();
        }

        private void OnClick()
        {
            if (!enabled)
            {
                return;
            }
            if (m_onClick != null)
            {
                m_onClick(this);
            }
        }

        private void UpdateSprite()
        {
            if (m_btnBg == null)
            {
                return;
            }
            string spriteName = null;
            if (m_pressed)
            {
                spriteName = StateName(PressedStates);
            }
            if (string.IsNullOrEmpty(spriteName))
            {
                spriteName = StateName(States);
            }
            if (!string.IsNullOrEmpty(spriteName))
            {
                m_btnBg.spriteName = spriteName;
            }
        }

        private string StateName(string[] names)
        {
            if (names == null || m_currentState < 0 || m_currentState >= names.Length)
            {
                return null;
            }
            return names[m_currentState];
        }
    }
}
