/*
 * Formation tab window whose handlers edit partner places through the FormationViewModel set as
 * DataContext in the constructor. Choice works in two clicks. The first stores the clicked role,
 * place and place type in the view model. The second sends a move, or a swap when the target place
 * holds a role, and then resets the selection. PutDown sends the selected partner off the
 * formation. Each request is a list of Vitals2 entries that use health for the role id, mana for
 * the place and stamina for the place type.
 */
using App.Attributes;
using App.Events;
using App.Formation2;
using App.Player.Vitals;
using ArmyEvents;
using Game.Client;
using GameConstants;
using Messages;
using System;
using System.Collections.Generic;

namespace Formations
{
    /// <summary>
    /// 阵型页
    /// </summary>
    [Name("TabFormation")]
    class FormationPanel : Ui.BaseWindow
    {
        public System.Action OnChoiceComplete;

        public FormationPanel()
        {
            DataContext = new FormationViewModel();
        }
        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
        }
        /// <summary>
        /// 按下卸下按钮
        /// </summary>
        /// <param name="btn"></param>
        private void PutDown(global::Controls.StateButton btn)
        {
            FormationViewModel fd = DataContext as FormationViewModel;

            Vitals2 pos = new Vitals2();
            pos.SetHealth(fd.SelectedPartnerId);
            // Place -1 with the default place type 0 is the entry PutDown sends for the selected
            // partner.
            pos.SetMana(-1);
            pos.SetStamina(GameConstants2.DefaultPosType);
            List<Vitals2> posList = new List<Vitals2>() { pos };


            RequestSender.GetInstance().SendMembersRequest(posList);

            fd.SelectedPartnerId = -1;
            EventBus.BroadcastEmpty(MessageKeys.FormationClear);
        }

        /// <summary>
        /// 选取了阵容中的某个角色
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="pos"></param>
        private void Choice(int roleId, int pos, int posType)
        {
            EventBus.BroadcastEmpty(MessageKeys.FormationClearList);

            FormationViewModel fd = DataContext as FormationViewModel;
            int posIngot = fd.SelectedPartnerId;
            //当第2个角色有两次点击时需发送列表

            //其中一个落在在阵上
            //东方起点 
            if (posType == 1 && pos == 7)
            {
                if (OnChoiceComplete != null)
                {
                    OnChoiceComplete();
                    OnChoiceComplete = null;
                }
            }
            // MinRoleId is 0, so -1 means nothing is selected. Clicking the selected role again
            // falls to the else branch and simply re-selects it.
            if (posIngot >= GameConstants2.MinRoleId && posIngot != roleId)
            {
                //可以随意站位，除主角外
                Vitals2 pos1 = new Vitals2();
                pos1.SetHealth(fd.SelectedPartnerId);
                pos1.SetStamina(posType);
                pos1.SetMana(pos);

                // Example: with partner 5 selected at place 2, type 1, clicking role 8 at place 4,
                // type 2 sends (5, 4, 2) and (8, 2, 1). Clicking an empty place (roleId -1) sends
                // only the first entry.
                Vitals2 pos2 = null;
                if (roleId >= 0)
                {
                    pos2 = new Vitals2();
                    pos2.SetHealth(roleId);
                    pos2.SetMana(fd.PreviousPartnerId);
                    pos2.SetStamina(fd.SelectionState);
                }
                List<Vitals2> posList = new List<Vitals2>();
                posList.Add(pos1);

                if (pos2 != null)
                    posList.Add(pos2);
                RequestSender.GetInstance().SendMembersRequest(posList);
                fd.PreviousPartnerId = -1;
                fd.SelectionState = -1;
                fd.SelectedPartnerId = -1;
            }
            else
            {
                fd.SelectedPartnerId = roleId;
                fd.PreviousPartnerId = pos;
                fd.SelectionState = posType;
            }
            fd.UpdatePutDownVisibility();
        }

        public override void OnInit(ArmyEvent data)
        {
            base.OnInit(data);
            FormationViewModel fd = DataContext as FormationViewModel;
            fd.RefreshPartners(data);
        }
    }
}
