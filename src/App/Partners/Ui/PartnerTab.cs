/*
 * Drives the partner foster tab: its button handlers open the equipment, skill, warehouse or
 * inheritance panels, send foster, save and disband requests, and slide the PlayerAttr child panel
 * in and out. A PartnerFosterView made in the constructor is the DataContext, and its SelectedId
 * picks the partner for each request. A foster locks the view's buttons until Save or Cancel
 * clears the lock. OnInherit and OnEnterPartnerWarehouse are one-shot callbacks, set to null after
 * the foster or save that runs them. ArrangeOverride parks the attribute panel at x = -420, and
 * two coroutines animate it between -420 and 0.
 */
using System;
using System.Collections;
using UnityEngine;
using App;
using App.Attributes;
using Game.Client;
using Models.Task;
using PartnerFoster;
using Ui;
using Game.MessageBox;
using ArmyEvents;
using Equipment;
using PlayerUi2;
using SkillPanel;
using global::Controls;
using App.Layout;

namespace App.Partners.Ui
{
    [NameAttribute("TabPlayer")]
    class PartnerTab : BaseWindow
    {
        private const int PosX_Hide = -420;
        private const int PosX_Show = 0;
        /// <summary>
        /// Length in seconds of each slide; it also divides the 420-unit distance to give the
        /// speed.
        /// </summary>
        private const float AnimationTime = 0.5f;

        public Action CloseRequested;
        private PartnerFosterView PlayerTabDataContext;
        public Action OnInherit;
        public Action OnEnterPartnerWarehouse;

        public PartnerTab()
        {
            // The same instance is kept in this field so handlers can use it without casting
            // DataContext.
            PlayerTabDataContext = new PartnerFosterView();
            this.DataContext = PlayerTabDataContext;
        }

        public override void OnDisplay()
        {
            base.OnDisplay();

            this.backCollider.enabled = false;
            (this.DataContext as PartnerFosterView).RefreshFunctionVisibility();
        }

        private void HidePlayerTab()
        {
            var tab = GameGlobals.GetInstance().GetGuiManager().GetPopup<PlayerPanel>();
            // This tab and the PlayerPanel popup are released only when that popup is found;
            // otherwise neither closes.
            if (tab != null)
            {
                tab.Release();
                this.Release();
            }
        }

        void EnterEquip(StateButton btn)
        {
            // The selected partner id goes into the static before OpenArmor runs, and this tab
            // closes afterwards.
            EquipEnchantPanel.CharacterIdToSelect = (DataContext as PartnerFosterView).SelectedId;
            GameGlobals.GetInstance().GetGuiManager().OpenArmor();
            HidePlayerTab();
        }

        void EnterSkill(StateButton btn)
        {
            SkillPanelController.PreviewSkillId = (DataContext as PartnerFosterView).SelectedId;
            GameGlobals.GetInstance().GetGuiManager().OpenSkill();
            HidePlayerTab();
        }

        void EnterPartnerWarehouse(StateButton btn)
        {
            // Here the tab closes before the warehouse opens, the reverse order of the equip and
            // skill handlers.
            HidePlayerTab();
            GameGlobals.GetInstance().GetGuiManager().OpenPartnerWarehouse();
        }

        void NormalFoster(StateButton btn)
        {
            DoFoster(PlayerTabDataContext.SelectedId, 1);
        }

        void VipFoster(StateButton btn)
        {
            // Type 2 needs the second progress flag; without it only an OK message box is shown
            // and no request is sent.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsSecondFlagSet() == false)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("vip-dengjibuzu-peiyang"), MessageBox2.ButtonType.OK, null, null, null);
            }
            else
            {
                DoFoster(PlayerTabDataContext.SelectedId, 2);
            }
        }

        void DoFoster(int id, int tpye)
        {
            // The request carries SelectedId and the type code: 1 from NormalFoster, 2 from
            // VipFoster.
            RequestSender.GetInstance().SendPairRequestM(PlayerTabDataContext.SelectedId, tpye);
            // The result that comes back is for the shown partner, so it waits for save or cancel
            // (which end the wait).
            this.PlayerTabDataContext.IsCurrentSelected = true;
            this.PlayerTabDataContext.IsLockBtn = true;

            if(OnInherit != null)
            {
                // Runs at most once, since the delegate is set to null right after the call.
                OnInherit();

                OnInherit = null;
            }
        }

        void Save(StateButton btn)
        {
            // Save sends the id request, then hides the save and cancel buttons and unlocks the
            // view.
            RequestSender.GetInstance().SendIdRequestL(PlayerTabDataContext.SelectedId);
            PlayerTabDataContext.SetSaveCancelVisible(false);
            PlayerTabDataContext.IsLockBtn = false;
            PlayerTabDataContext.IsCurrentSelected = false;

            if(OnEnterPartnerWarehouse != null)
            {
                OnEnterPartnerWarehouse();
                OnEnterPartnerWarehouse = null;
            }
        }

        void Cancel(StateButton btn)
        {
            // Cancel sends nothing and only restores the view before clearing the lock.
            PlayerTabDataContext.ResetView();
            PlayerTabDataContext.IsLockBtn = false;
            PlayerTabDataContext.IsCurrentSelected = false;
        }

        void DissolvePartner(StateButton btn)
        {
            var dataProxy = GameGlobals.GetInstance().GetCurrentUserData();
            var _context = (PartnerFosterView)DataContext;
            var currentPartner = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(_context.SelectedId);

            // The lambda captures the context, so SelectedId is read when OK is pressed, not when
            // the box opens.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(dataProxy.LocalizeFormat("confirm-discardpartner", new object[] { "petname", currentPartner.Value.name }), MessageBox2.ButtonType.OKCancel, () =>
            {
                RequestSender.GetInstance().SendPartnerDisband(_context.SelectedId);
            }, null, null);
        }

        public override void OnInit(ArmyEvent param)
        {
            base.OnInit(param);

            var model = (PartnerFosterView)DataContext;
            // param must be a TaskRecord; otherwise the as-cast gives null and reading Catalog
            // throws.
            model.SetPartnerData(((object)param as TaskRecord).Catalog);
        }

        /// <summary>
        /// 打开联系属性
        /// </summary>
        void OpenAttr(StateButton btn)
        {
            // The slide runs as a coroutine on TaskManager, one step per frame.
            GameGlobals.GetInstance().TaskManager.StartCoroutine(ShowPlayerHorizontalTab(), 0);
        }

        void CloseAttr(StateButton btn)
        {
            GameGlobals.GetInstance().TaskManager.StartCoroutine(HidePlayerHorizontalTab(), 0);
        }

        void OpenInherit(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenInheritance();
            GameGlobals.GetInstance().GetGuiManager().GetPopup<PlayerPanel>().Release();
            this.Release();
        }

        IEnumerator ShowPlayerHorizontalTab()
        {
            var GPlayerAttr = FindChildElement("PlayerAttr").GameObject;
            Vector3 position = GPlayerAttr.transform.localPosition;
            float posX = position.x;

            // Distance is 420, so the speed is 840 units per second; at deltaTime 0.02 each frame
            // adds 16.8.
            float distance = 0 - (-420);
            float time = AnimationTime;

            while (time > 0)
            {
                time -= UnityEngine.Time.deltaTime;
                posX += (distance / AnimationTime) * UnityEngine.Time.deltaTime;
                // The clamp stops overshoot; starting from -200, posX reaches 0 after about 0.24 s
                // and stays there until the timer runs out.
                posX = Math.Min(0, posX);
                GPlayerAttr.transform.localPosition = new Vector3(posX, position.y, position.z);
                yield return null;
            }

            // The loop ends on time, not on position, so this snaps to 0 if it stopped short.
            if (posX != 0)
            {
                GPlayerAttr.transform.localPosition = new Vector3(0, position.y, position.z);
            }
        }

        IEnumerator HidePlayerHorizontalTab()
        {
            var GPlayerAttr = FindChildElement("PlayerAttr").GameObject;
            Vector3 position = GPlayerAttr.transform.localPosition;
            float posX = position.x;

            float distance = 0 - (-420);
            float time = AnimationTime;

            while (time > 0)
            {
                time -= UnityEngine.Time.deltaTime;
                posX -= (distance / AnimationTime) * UnityEngine.Time.deltaTime;
                // Mirror of the show clamp; starting from 0, each 0.02 s frame subtracts 16.8 and
                // never goes past -420.
                posX = Math.Max(-420, posX);
                GPlayerAttr.transform.localPosition = new Vector3(posX, position.y, position.z);
                yield return null;
            }

            //动画没有完成的情况下
            if (posX != -420)
            {
                GPlayerAttr.transform.localPosition = new Vector3(-420, position.y, position.z);
            }
        }

        public override void ArrangeOverride(ArrangeRect info)
        {
            base.ArrangeOverride(info);

            var GPlayerAttr = FindChildElement("PlayerAttr").GameObject;
            Vector3 position = GPlayerAttr.transform.localPosition;
            // Every arrange pass puts the panel back at -420, so a re-layout hides an open
            // attribute panel.
            GPlayerAttr.transform.localPosition = new Vector3(-420, position.y, position.z);
        }
    }
}
