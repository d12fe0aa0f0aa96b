/*
 * Rotates its transform about Z in the negative direction at 180 degrees a second, with the angle
 * wrapped into 0 to 360.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class LoadingGear : MonoBehaviour
    {
        void Update()
        {
            m_gearRot += Time.deltaTime * 180;
            m_gearRot %= 360;
            transform.localRotation = Quaternion.Euler(0, 0, -m_gearRot);
        }

        private float m_gearRot;
    }

}
