/*
 * Unity component holding a camera distance and offset, which the constructor defaults to 20 and
 * 2.
 */
using UnityEngine;

namespace x.Game
{
    public class CameraConfig : MonoBehaviour
    {
        public CameraConfig()
        {
            m_distance = 20f;
            m_offset = 2f;
        }

        public float m_distance;
        public float m_offset;
    }
}
