/*
 * A window that builds a new LuckyPartnerData2 for itself on each display, so its texts are
 * recomputed every time it opens. Close releases it.
 */
using global::Controls;
using App.Attributes;
using LuckyPartnerData;
using Ui;

namespace LuckyPartnerUi
{

    [Name("UILuckyPartner")]
    class UILuckyPartner : BaseWindow
    {
        LuckyPartnerData2 m_player;

        public override void OnDisplay()
        {
            base.OnDisplay();
            DataContext = new LuckyPartnerData2(this);
            m_player = DataContext as LuckyPartnerData2;
        }

        public void Close(StateButton btn)
        {
            Release();
        }
    }
}
