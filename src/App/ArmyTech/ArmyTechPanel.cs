/*
 * Tab window for army technologies. Its data context is an army home page built with this panel,
 * and two button handlers each send a request for the clicked button's item.
 */
using global::Controls;
using App.Army.Home;
using App.Army.Items;
using App.Attributes;
using Game.Client;
using Ui;

namespace App.ArmyTech
{
    //军团科技信息类
    [Name("TabArmyTech")]
    public class ArmyTechPanel : BaseWindow
    {
        #region logic
        public ArmyTechPanel()
        {
            this.DataContext = new ArmyHomePage(this);
        }


        public ArmyItemModel SelectedTech;

        void ClickMoney(StateButton btn)
        {
            ArmyItemModel item = btn.DataContext as ArmyItemModel;
            // Disables the clicked button and remembers the item in SelectedTech before sending,
            // so that button cannot be pressed again until something re-enables it. ClickRMB
            // differs only in disabling the other button and sending 1 and 100 instead of 0 and
            // 50000.
            item.SetBtnEnabled(false);
            SelectedTech = item;
            RequestSender.GetInstance().SendTripleRequestF(item.ItemType, 0, 50000);
        }

        void ClickRMB(StateButton btn)
        {
            ArmyItemModel item = btn.DataContext as ArmyItemModel;
            item.SetBtnEnabledAlt(false);
            SelectedTech = item;
            RequestSender.GetInstance().SendTripleRequestF(item.ItemType, 1, 100);
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;//不可模态点击
        }

        #endregion
    }
}
