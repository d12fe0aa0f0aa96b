/*
 * Drives the talent window, with three tabs, buying points, spending points and resetting them.
 * OnDisplay builds a fresh TalentPanel, stores it as DataContext and in panel, and every other
 * handler relies on that field, so OnDisplay must run first. Each Enter handler records the tab,
 * fires a one-shot callback, switches the panel's tab and restores the last clicked button through
 * ClickItem. ClickItem turns a button name into an index into panel.Talents, then UpdateAddButton
 * sets the add button's light. Buying and resetting open a Yes/No message box, and only the Yes
 * callback sends the request through RequestSender.
 */
using System;
using global::Controls;
using App;
using App.Attributes;
using App.Config.Levels;
using App.Config.Recharge;
using App.Localization;
using App.Talents3;
using App.Text2;
using App.Widgets.Radio;
using Game.Client;
using Game.MessageBox;
using ItemWrappers;
using Ui;

namespace App.Talents2
{
    [Name("UI_TabTalent")]
    class TalentTabPage : BaseWindow
    {
        /// <summary>
        /// One-shot hook. EnterAttack calls it once and then clears it, and the two fields below
        /// work the same way for their tabs.
        /// </summary>
        public Action OnAttackDone;

        public Action OnDefenseDone;

        public Action OnCommonDone;

        TalentPanel panel;

        public RadioButton attackButton;

        public RadioButton defenseButton;

        public RadioButton commonButton;

        /// <summary>
        /// 1, 2 or 3 for attack, defense and common, so it is one more than the matching
        /// TabTalentType value.
        /// </summary>
        public int selectedTab;

        /// <summary>
        /// Static, so the lambda is built on first use and then shared by every instance.
        /// </summary>
        private static Action buyPointCallback;

        private static Action washTipCallback;

        public enum TabTalentType
        {
            Attack,
            Defense,
            Common,
        }

        public TalentTabPage()
        {
            selectedTab = 1;
        }

        public static void Dummy()
        {
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
            DataContext = new TalentPanel(this);
            panel = (this.DataContext as TalentPanel);
            // The add button is lit only when the selected talent is not maxed and RemainingPoints
            // is nonzero. UpdateAddButton checks the same two things and also requires IsFlagged.
            if (panel.IsSelectedTalentMaxed())
            {
                panel.SetAddButtonLight(false);
                return;
            }
            if (panel.RemainingPoints == 0)
            {
                panel.SetAddButtonLight(false);
                return;
            }
            panel.SetAddButtonLight(true);
        }

        void EnterAttack(RadioButton xbtn)
        {
            selectedTab = 1;
            if (OnAttackDone != null)
            {
                OnAttackDone();
                OnAttackDone = null;
            }
            panel.SwitchTab(TabTalentType.Attack);
            // Holds the last attack button ClickItem received. Re-clicking it restores that
            // talent's selection, and while it is still null the tab opens with no talent
            // reselected.
            if (attackButton != null)
            {
                this.ClickItem(attackButton);
            }
        }

        void EnterDefense(RadioButton xbtn)
        {
            selectedTab = 2;
            if (OnDefenseDone != null)
            {
                OnDefenseDone();
                OnDefenseDone = null;
            }
            panel.SwitchTab(TabTalentType.Defense);
            if (defenseButton != null)
            {
                this.ClickItem(defenseButton);
            }
        }

        void EnterCommon(RadioButton xbtn)
        {
            selectedTab = 3;
            if (OnCommonDone != null)
            {
                OnCommonDone();
                OnCommonDone = null;
            }
            panel.SwitchTab(TabTalentType.Common);
            if (commonButton != null)
            {
                this.ClickItem(commonButton);
            }
        }

        void BuyPoint(StateButton btn)
        {
            // The price comes from the talent level table row for the next level, which is the
            // points bought so far plus one.
            LevelConfig levelConfig = GameGlobals.GetInstance().GetDataManager().GetTalentLevelTable().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints + 1).Value;
            // The minimum value of that level row is the price shown in the confirmation text.
            int num = levelConfig.GetMinValue();
            string content = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().LocalizeFormat("tianfu-goumaidianshu", new object[] { "num", num });
            if (buyPointCallback == null)
            {
                buyPointCallback = () =>
                {
                    RequestSender.GetInstance().SendNoArgRequestAG();
                };
            }
            // Unlike WashPoint, no balance is checked here, and the purchase request goes out only
            // from the Yes callback.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(content, MessageBox2.ButtonType.YesNo, buyPointCallback, null, null);
        }

        void AddPoint(StateButton btn)
        {
            // The selected talent's Row identifies which talent gets the point.
            RequestSender.GetInstance().SendStateIdRequestL(panel.SelectedTalent.Row);
        }

        void WashPoint(StateButton btn)
        {
            panel.SelectedTalent.Mark = 0;
            ItemRef<RechargeOption> resetItem = null;
            // Resets are priced per count and clamped to the last row. With 5 rows, WashCount 2
            // uses row 3, while WashCount 7 would want row 8 and uses row 5.
            if (GameGlobals.GetInstance().GetLocalPlayerState().WashCount + 1 <= GameGlobals.GetInstance().GetDataManager().GetTalentResetTable().GetCount())
            {
                resetItem = GameGlobals.GetInstance().GetDataManager().GetTalentResetTable().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().WashCount + 1);
            }
            else
            {
                resetItem = GameGlobals.GetInstance().GetDataManager().GetTalentResetTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetTalentResetTable().GetCount());
            }
            TextLocalizer languageManager = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
            // If the RMB balance is below the reset price, an OK-only notice is shown and no
            // request is sent.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.RMB] < resetItem.Value.rmb)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(ColorPalette.DefaultColor + languageManager.Translate("tianfu-yuanbaobuzu", false), MessageBox2.ButtonType.OK, null, null, null);
                return;
            }
            string content = languageManager.LocalizeFormat("tianfu-tianfuchongzhi-1", new object[] { "rmb", resetItem.Value.rmb });
            // Not cached like the other callbacks, because it captures this to show the tip after
            // sending.
            Action washCallback = () =>
            {
                RequestSender.GetInstance().SendStateOnlyRequestF();
                this.ShowWashTip();
            };
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(content, MessageBox2.ButtonType.YesNo, washCallback, null, null);
        }

        void ShowWashTip()
        {
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
            string text = null;
            // Gathers the linked skill names of talents that have points in them.
            for (int i = 0; i < this.panel.InvestedPoints.Count; i++)
            {
                int count = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetItem(this.panel.InvestedPoints[i].GetRank()).Value.GetStat8();
                // Entries with a GetStat8 of zero or an lv of zero are skipped. Every other entry
                // appends its skill name plus two spaces.
                if (count != 0 && this.panel.InvestedPoints[i].lv != 0)
                {
                    text = text + GameGlobals.GetInstance().GetDataManager().GetSkillTable().GetItem(count).Value.name + "  ";
                }
            }
            // Still null means no skill qualified, so the plain message is used instead of the
            // list.
            if (text == null)
            {
                text = localizer.Localize("tianfu-xidiantishi1");
            }
            else
            {
                text = localizer.LocalizeFormat("tianfu-xidiantishi2", new object[] { "skillname", text });
                // Drops the final two characters and appends a period. When the skill list ends
                // the localized text, those are its trailing spaces, so "A  B  " becomes "A  B.".
                text = text.Substring(0, text.Length - 2) + ".";
            }
            if (washTipCallback == null)
            {
                // Does nothing, so the OK button only closes the box.
                washTipCallback = () =>
                {
                };
            }
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.OK, washTipCallback, null, null);
        }

        public void ClickItem(RadioButton btn)
        {
            btn.Checked = true;
            if (this.panel.CurrentTabType == TabTalentType.Attack)
            {
                this.attackButton = btn;
                int num = 0;
                // AttackRadioButton1 to AttackRadioButton18 map to indexes 0 to 17, and an
                // unmatched name falls back to 0.
                for (int i = 1; i <= 18; i++)
                {
                    if ("AttackRadioButton" + i == btn.Name)
                    {
                        num = i - 1;
                        break;
                    }
                }
                this.panel.SelectedTalent = this.panel.Talents[num];
                this.UpdateAddButton();
            }
            if (this.panel.CurrentTabType == TabTalentType.Defense)
            {
                this.defenseButton = btn;
                int num2 = 0;
                // DefenseRadioButton19 to DefenseRadioButton36 map to indexes 0 to 17, so each tab
                // indexes Talents from 0.
                for (int j = 19; j <= 36; j++)
                {
                    if ("DefenseRadioButton" + j == btn.Name)
                    {
                        num2 = j - 19;
                        break;
                    }
                }
                this.panel.SelectedTalent = this.panel.Talents[num2];
                this.UpdateAddButton();
            }
            if (this.panel.CurrentTabType == TabTalentType.Common)
            {
                this.commonButton = btn;
                // The last two characters are parsed as a number less 37. For example, a name
                // ending in 40 selects index 3. The name must end in two digits, or int.Parse
                // throws.
                int num3 = int.Parse(btn.Name.Substring(btn.Name.Length - 2, 2));
                num3 -= 37;
                this.panel.SelectedTalent = this.panel.Talents[num3];
                this.UpdateAddButton();
            }
            // Runs on every tab, so the detail view follows the new SelectedTalent.
            this.panel.RefreshSelectedDetail();
        }

        void UpdateAddButton()
        {
            // An unflagged talent is never lit. A flagged one is lit only when it is not maxed and
            // points remain.
            if (this.panel.SelectedTalent.IsFlagged)
            {
                if (this.panel.IsSelectedTalentMaxed())
                {
                    this.panel.SetAddButtonLight(false);
                    return;
                }
                if (this.panel.RemainingPoints == 0)
                {
                    this.panel.SetAddButtonLight(false);
                    return;
                }
                this.panel.SetAddButtonLight(true);
                return;
            }
            else
            {
                this.panel.SetAddButtonLight(false);
            }
        }
    }
}
