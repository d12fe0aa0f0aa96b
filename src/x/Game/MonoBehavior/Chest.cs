using System;
using Models.View;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// A treasure chest in a dungeon: a tap on it (the pointer-trigger raycast sends InputTouched)
    /// calls m_onTouched.
    /// </summary>
    public class Chest : MonoBehaviour
    {
        public Action m_onTouched;

        private void InputTouched(ViewRecord touch)
        {
            if (m_onTouched != null)
            {
                m_onTouched();
            }
        }
    }
}
