/*
 * Tab window for handing out army rewards. It creates a fresh reward model as its data context and
 * turns off background clicks while shown, and its Give handler opens the reward dialog.
 */
using global::Controls;
using App;
using App.ArmyReward.Models;
using App.Attributes;
using Ui;

//内部发放福利到成员身上

namespace App.ArmyReward
{
    /// <summary>
    /// 内部发放福利  
    /// </summary>
    [Name("TabArmyReward")]
    public class ArmyRewardPanel : BaseWindow
    {
        #region logic
        public ArmyRewardPanel()
        {
            this.DataContext = new ArmyRewardModel();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;//不可模态点击
        }

        //发放福利
        void Give(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenRewardAny();
        }

        #endregion
    }
}
