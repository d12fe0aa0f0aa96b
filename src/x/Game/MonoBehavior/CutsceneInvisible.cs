/*
 * Hides every child renderer while a cutscene is current and shows them otherwise, checking each
 * frame. The renderer array is captured once in Awake, so renderers added later are not toggled.
 */
#region using

using UnityEngine;
using App;

#endregion

namespace x.Game.MonoBehavior
{
    internal class CutsceneInvisible : MonoBehaviour
    {
        private Renderer[] m_renderers;

        private void Awake()
        {
            m_renderers = GetComponentsInChildren<Renderer>();
        }

        private void Update()
        {
            var display = GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() == null;

            foreach (var renderer in m_renderers)
            {
                renderer.enabled = display;
            }
        }
    }
}
