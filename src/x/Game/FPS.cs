/*
 * Shows a frame rate averaged over up to 60 unscaled frame times as hidden GUIText, toggled when a
 * five-finger touch ends.
 */
using System;
using System.Collections.Generic;
using App;

using UnityEngine;

namespace x.Game
{
    class FPS : MonoBehaviour
    {
        private LinkedList<float> m_deltaTimes = new LinkedList<float>();
        private GUIText m_text;
        private int m_touchCount;

        void Awake()
        {
            // Needs GameGlobals after Init, since ScreenMaskUI is null before it.
            GameGlobals.Get().ScreenMaskUI.Camera.gameObject.AddComponent<GUILayer>();
            gameObject.layer = Layers.ScreenMaskUI;

            m_text = gameObject.AddComponent<GUIText>();

            m_text.text = "";
            m_text.enabled = false;
        }

        void Update()
        {
            var deltaTime = Time.unscaledDeltaTime;

            m_deltaTimes.AddLast(deltaTime);

            // Keeps at most 60 samples; 60 frames of 0.02 s sum to 1.2, giving 60 / 1.2 = 50.
            if (m_deltaTimes.Count > 60)
            {
                m_deltaTimes.RemoveFirst();
            }

            float sum = 0;

            foreach (var timeDelta in m_deltaTimes)
            {
                var time = (float)timeDelta;
                sum += time;
            }
            var fps = m_deltaTimes.Count / sum;
            m_text.text = Convert.ToString(fps);

            // Flips visibility once, on the frame the touch count drops from five or more to under
            // five.
            if (m_touchCount >= 5 && Input.touchCount < 5)
            {
                m_text.enabled = !m_text.enabled;
            }
            m_touchCount = Input.touchCount;
        }
    }
}
