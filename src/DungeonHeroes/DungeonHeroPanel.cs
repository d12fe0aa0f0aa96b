/*
 * Hosts the hero dungeon window and turns its button clicks into requests for the dungeon held in
 * HeroDungeonPanel.HeroDungeonId. The window's data context is a HeroDungeonPanel built with this
 * window. The challenge button checks two things in turn before entering the dungeon: first the
 * remaining power total, then current stamina. Each of the other handlers does one job: it
 * requests one of two data sets and sets the panel's visibility, buys tickets, or opens the army
 * battle for the same dungeon.
 */
using App;
using App.Attributes;
using App.Widgets.Radio;
using ArmyBattleViewModel;
using Game.Client;
using HeroDungeons;
using Ui;
using global::Controls;
using SpendingTips;

namespace DungeonHeroes
{
    [Name("UIDungeonHero")]
    public class DungeonHeroPanel : BaseWindow
    {
        public static void Dummy() { }

        public DungeonHeroPanel()
        {
            DataContext = new HeroDungeonPanel(this);
        }

        void Close(StateButton btn)
        {
            Release();
        }

        /// <summary>
        /// The checks run in a fixed order, and the window closes only when both pass. With no
        /// power left, it offers the reset message and stays open. With, for example, a stamina
        /// cost of 10 and 6 stamina, it buys tickets and stays open.
        /// </summary>
        void CheckTiaoZhan(StateButton btn)
        {
            if (GameGlobals.Instance().GetLocalPlayerState().Quests.GetPowerTotal(HeroDungeonPanel.HeroDungeonId) <= 0)
            {
                var gui = GameGlobals.Instance().GetGuiManager();
                int resetType = ActivityConfig.HeroDungeonResetId;
                // The hero instance row: Hp is the stamina cost, Mp (the field after it) is taken as the reset price.
                int resetCost = GameGlobals.Instance().GetDataManager().HeroInstance().GetItem(HeroDungeonPanel.HeroDungeonId).Value.GetMp();
                // The reset request is passed to the message as a callback and is not sent here
                // directly.
                gui.OpenRewardMessageOnce(resetType, resetCost, () => RequestSender.GetInstance().SendIdRequest(HeroDungeonPanel.HeroDungeonId));
                return;
            }

            int staminaCost = GameGlobals.Instance().GetDataManager().HeroInstance().GetItem(HeroDungeonPanel.HeroDungeonId).Value.GetHp();
            int stamina = GameGlobals.Instance().GetLocalPlayerState().StaminaCurrent;
            if (staminaCost > stamina)
            {
                GameGlobals.Instance().GetLocalPlayerState().BuyActivityTickets();
                return;
            }

            // The scene change is sent before Release, so the request goes out while the window
            // still exists.
            RequestSender.GetInstance().SendChangeScene(HeroDungeonPanel.HeroDungeonId);
            Release();
        }

        /// <summary>
        /// Sends the first request variant and passes true to SetPanelVisibility, while
        /// CheckPaiHang sends the other variant and passes false.
        /// </summary>
        void CheckTodayHero(RadioButton btn)
        {
            RequestSender.GetInstance().SendIdRequestI(HeroDungeonPanel.HeroDungeonId);
            (DataContext as HeroDungeonPanel).SetPanelVisibility(true);
        }

        void CheckPaiHang(RadioButton btn)
        {
            RequestSender.GetInstance().SendIdRequestJ(HeroDungeonPanel.HeroDungeonId);
            (DataContext as HeroDungeonPanel).SetPanelVisibility(false);
        }

        public void BugHp(StateButton btn)
        {
            GameGlobals.Instance().GetLocalPlayerState().BuyActivityTickets();
        }

        public void EnterArmyBattle(StateButton btn)
        {
            // The dungeon id is stored before OpenArmyBattle, so the value is already in place
            // when the army battle opens.
            ArmyBattleViewModel2.InstanceIndex = HeroDungeonPanel.HeroDungeonId;
            GameGlobals.Instance().GetGuiManager().OpenArmyBattle();
            Release();
        }
    }
}
