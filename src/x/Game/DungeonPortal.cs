/*
 * When touched, checks the ground-plane distance between this object and the main player, and
 * opens the dungeon screen only within 5 units; the outcome is recorded in touch.IsVisible.
 */
using App;
using Models.View;
using UnityEngine;

namespace x.Game
{
    class DungeonPortal : MonoBehaviour
    {
        private void InputTouched(ViewRecord touch)
        {
            Vector3 pText = transform.position;
            Vector3 pPlayer = GameGlobals.GetMainPlayer().GetPosition();
            Vector3 d = pText - pPlayer;
            // Zeroing y ignores height, so an offset of (3, 10, 4) has magnitude 5 and fails the
            // strict < 5 test.
            d.y = 0;
            if (d.magnitude < 5)
            {
                touch.IsVisible = true;
                GameGlobals.Instance().GetGuiManager().OpenDungeon();
            }
            else
            {
                touch.IsVisible = false;
            }
        }
    }
}
