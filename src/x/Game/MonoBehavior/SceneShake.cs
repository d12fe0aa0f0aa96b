/*
 * On Awake this one-shot trigger asks the camera controller to shake for m_duration with
 * m_amplitude, then destroys its own GameObject.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class SceneShake : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        public float m_duration = 1.0f;
        public float m_amplitude;

        void Awake()
        {
            App.GameGlobals.Instance().GetCameraController().StartShake(m_duration, m_amplitude);
            Destroy(this.gameObject);
        }
    }
}
