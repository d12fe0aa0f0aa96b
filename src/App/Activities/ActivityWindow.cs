/*
 * Window that lists activities and routes its buttons. On display it binds a fresh
 * ActivityListViewModel. Each row button reads the RewardItemViewModel bound to it, then claims a
 * reward or jumps to another screen chosen by the activity's group id. Jumps check the player's
 * function unlock first and close this window afterwards, while the claim and top-up buttons leave
 * it open.
 */
namespace App.Activities
{
    using global::Ui;
    using ArmyTypeHolders;
    using Game.MessageBox;
    using Game.Client;
    using App.ArmyTech;
    using Arena;
    using global::Controls;
    using App;
    using App.Attributes;
    using App.ActivityPanel2;
    using App.RewardItems2;
    using global::Data.Activities;
    using UnityEngine;

    [NameAttribute("UIOperate")]
    class ActivityWindow : BaseWindow
    {
        private void Close(StateButton btn)
        {
            Release();
        }

        /// <summary>
        /// Jumps to the activity's screen. If the activity names an unlock type other than
        /// FUNCTION_NONE and the player has not unlocked it, a one-button message box is shown and
        /// the window stays open. Otherwise GoToTarget runs and the window is released.
        /// </summary>
        private void EnterSystem(StateButton btn)
        {
            RewardItemViewModel itemData = (RewardItemViewModel)btn.DataContext;
            ActivityData item = itemData.item;

            if (item.GetUnlockType() != GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_NONE)
            {
                if (!GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(item.GetUnlockType()))
                {
                    GameGlobals.GetInstance().GetGuiManager().ShowMessageBox(GameGlobals.GetInstance().GetCurrentUserData().GetText("huodong-weijiesuo"), MessageBox2.ButtonType.OK, null, null, null);
                    return;
                }
            }

            GoToTarget(item.GetGroupId());
            Release();
        }

        private void GetReward(StateButton btn)
        {
            RewardItemViewModel itemData = (RewardItemViewModel)btn.DataContext;
            ActivityData item = itemData.item;

            // Group 1 uses its own request with no arguments; every other group sends the activity
            // id as the reward request.
            if (item.GetGroupId() == 1)
            {
                RequestSender.GetInstance().SendNoArgRequestAF();
                return;
            }

            RequestSender.GetInstance().SendGetOperateReward(item.id);
        }

        private void GoToTarget(int type)
        {
            // Maps a group id to a screen. Groups 1, 2, 3 and 17 all open recharge, and group 9
            // opens the ArenaTab. Groups 0, 4, 5, 13 and any id not listed open nothing, so
            // EnterSystem then only closes this window.
            switch (type)
            {
                case 0:
                    break;
                case 1:
                case 2:
                case 3:
                case 17:
                    GameGlobals.GetInstance().GetGuiManager().ShowRecharge();
                    break;
                case 6:
                    GameGlobals.GetInstance().GetGuiManager().ShowLoginSign();
                    break;
                case 7:
                    GameGlobals.GetInstance().GetGuiManager().ShowPayment();
                    break;
                case 8:
                    // The holder naming ArmyTechPanel is posted under "init:UIArmy" before the
                    // army window is shown.
                    ArmyTypeHolder jump = new ArmyTypeHolder();
                    jump.ArmyType = typeof(ArmyTechPanel);
                    GameGlobals.GetInstance().GetUiManager().Post("init:UIArmy", jump);
                    GameGlobals.GetInstance().GetGuiManager().ShowArmy();
                    break;
                case 9:
                    GameGlobals.GetInstance().GetGuiManager().ShowTab(typeof(ArenaTab));
                    break;
                case 10:
                    GameGlobals.GetInstance().GetGuiManager().ShowDungeonMap();
                    break;
                case 11:
                    GameGlobals.GetInstance().GetGuiManager().ShowEquipSelect();
                    break;
                case 12:
                    GameGlobals.GetInstance().GetGuiManager().ShowSoldierSubduing();
                    break;
                case 14:
                    GameGlobals.GetInstance().GetGuiManager().ShowHangup();
                    break;
                case 15:
                    GameGlobals.GetInstance().GetGuiManager().ShowCollection();
                    break;
                case 16:
                    GameGlobals.GetInstance().GetGuiManager().ShowFactory();
                    break;
                case 4:
                case 5:
                case 13:
                    break;
            }
        }

        private void Topup(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().ShowRecharge();
        }

        //生命周期；
        public override void OnDisplay()
        {
            base.OnDisplay();

            // DataContext is assigned before Initialize, so the list and selection that Initialize
            // builds are set on the view model the window already holds.
            var vmUIOpreateMain = new ActivityListViewModel();
            DataContext = vmUIOpreateMain;
            vmUIOpreateMain.Initialize();

        }

        public new static void Dummy()
        {
        }
    }
}
