using App.Attributes;

namespace Game.RankUp
{
    /// <summary>
    /// The rank-up window (GuiManager.OpenRankUp); ExclusiveWindowTracker knows it by its type.
    /// </summary>
    [Name("RankUp")]
    public class RankUpView : global::Ui.BaseWindow
    {
        // Named by the window's markup.
        private void Close(global::Controls.StateButton btn)
        {
            Release();
        }
    }
}
