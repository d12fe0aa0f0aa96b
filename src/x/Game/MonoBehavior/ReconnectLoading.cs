using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// Lives on a temporary object while NetManager reconnects: the tiny loading indicator shows
    /// for as long as the object exists.
    /// </summary>
    public class ReconnectLoading : MonoBehaviour
    {
        void Start()
        {
            App.GameGlobals.Instance().GetGuiManager().ShowTinyLoading(0f, null);
        }

        void OnDestroy()
        {
            App.GameGlobals.Instance().GetGuiManager().HideTinyLoading();
        }
    }
}
