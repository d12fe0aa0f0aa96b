/*
 * Hosts four tabs: arena, hero rank, ten-cut and fight shop. On display it binds an
 * ArenaRewardPanel and opens the tab given by TargetPageType, which therefore has to be set before
 * the window is shown. Each tab handler goes through Go, which releases the current tab's popup,
 * opens the new one through the GUI manager and records it in openType. Destroying the window also
 * releases the popup of the open tab.
 */
using System;
using global::Controls;
using global::App.Widgets.Radio;
using App;
using App.Attributes;
using Arena;
using Arena3;
using Game.FightShop;
using HeroRank;
using TenCutPanels;
using Ui;

namespace FightTemple
{
    [Name("UIFightTemple")]
    class FightTempleView : BaseWindow
    {
        /// <summary>
        /// Only the four tab types are acted on; any other value opens no tab and sets no panel
        /// flags.
        /// </summary>
        public Type TargetPageType;
        ArenaRewardPanel pViewModel = null;

        Type openType = null;
        public override void OnDisplay()
        {
            base.OnDisplay();
            DataContext = new ArenaRewardPanel(this);
            pViewModel = DataContext as ArenaRewardPanel;

            SetBtnStatus(TargetPageType);
        }

        void EnterArena(RadioButton btn)
        {
            Go(typeof(ArenaTab));
        }

        void EnterHeroRank(RadioButton btn)
        {
            Go(typeof(HeroRankTab));
        }

        void EnterTenCut(RadioButton btn)
        {
            Go(typeof(TenCutPanel));
        }
        void EnterFightShop(RadioButton btn)
        {
            Go(typeof(FightShopTab));
        }

        void Go(Type type)
        {
            // Clicking the tab that is already open does nothing.
            if (openType == type)
            {
                return;
            }
            // On the first call, openType takes the target, so any popup of that type that already
            // exists is released before it is opened again.
            if (openType == null)
            {
                openType = type;
            }
            BaseWindow ui = GameGlobals.GetInstance().GetGuiManager().FindPopup(openType);
            if (ui != null)
            {
                ui.Release();
            }
            openType = type;
            //竞技场
            if (type == typeof(ArenaTab))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenArena();
            }
            //排位赛
            if (type == typeof(HeroRankTab))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenHeroRank();
            }
            //10进5
            if (type == typeof(TenCutPanel))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenTabTenCut();
            }
            if (type == typeof(FightShopTab))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenTabFightShop();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            BaseWindow ui = GameGlobals.GetInstance().GetGuiManager().FindPopup(openType);
            if (ui != null)
            {
                ui.Release();
            }
            Release();
        }

        void Close(StateButton btn)
        {
            Release();
        }

        void SetBtnStatus(Type openType)
        {
            if (openType == typeof(ArenaTab))
            {
                EnterArena(null);
                // The flags follow the order arena, ten-cut, hero rank, fight shop, and exactly
                // one is true for each tab.
                pViewModel.SetPanelFlags(true, false, false, false);
            }
            if (openType == typeof(TenCutPanel))
            {
                EnterTenCut(null);
                pViewModel.SetPanelFlags(false, true, false, false);
            }
            if (openType == typeof(HeroRankTab))
            {
                EnterHeroRank(null);
                pViewModel.SetPanelFlags(false, false, true, false);
            }
            if (openType == typeof(FightShopTab))
            {
                EnterFightShop(null);
                pViewModel.SetPanelFlags(false, false, false, true);
            }
        }
    }
}
