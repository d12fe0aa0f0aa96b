/*
 * Handles the clicks, tab switches, page turns and drag-drops of a character detail window. Each
 * handler updates an ImmortalPanel view model or sends a RequestSender request keyed by a
 * character card's TeamId, and some do both. OnDisplay creates that panel and caches it in
 * `model`, so every handler relies on OnDisplay having run first. The public Action fields are
 * one-shot hooks: a handler calls one only if it is set, then sets it to null so later events skip
 * it. The drag handlers read CharacterCard objects from the DataContext of the dragged object and
 * of the drop target.
 */
using global::Controls;
using App.Attributes;
using App.Widgets.Radio;
using DragDrop;
using Game.Client;
using Game.MessageBox;
using Immortal.Ui;
using Logging;
using System;
using Ui;
using Ui.CharacterCards;
using x.Game;

namespace App.GodUi
{
    /// <summary>
    /// 天神上阵界面
    /// </summary>
    [Name("UISearchGod")]
    internal class GodDetailWindow : BaseWindow
    {
        /// <summary>
        /// Tab ids that the tab handlers pass to model.SwitchTab.
        /// </summary>
        public enum TabType
        {
            Base,
            Skill,
        }

        /// <summary>
        /// One-shot hook run by InviteGod before it sends its request; it is cleared after the
        /// first call.
        /// </summary>
        public Action InviteCompleted;
        public Action VisitCompleted;
        public Action SkillCompleted;
        public Action RoundsDropCompleted;
        private ImmortalPanel model;
        /// <summary>
        /// Set true by VisitGod after the visit request is sent; nothing in this class sets it back
        /// to false.
        /// </summary>
        public bool Visited;

        public override void OnDisplay()
        {
            base.OnDisplay();
            // Each display builds a new panel that receives this window, replacing any earlier
            // DataContext; `model` keeps the typed reference for the handlers.
            DataContext = new ImmortalPanel(this);
            model = DataContext as ImmortalPanel;
        }   
        
        #region 事件响应
        // 点击关闭按钮
        private void Close(StateButton btn)
        {
            Release();
        }

        // 前往参拜按钮
        private void VisitGod(StateButton btn)
        {
            if (VisitCompleted != null)
            {
                VisitCompleted();
                VisitCompleted = null;
            }
            // The request is sent on every click, whether or not the hook was set.
            RequestSender.GetInstance().SendStateIdRequestB(model.CurrentCharacter.CharacterInfo.TeamId);
            Visited = true;
        }

        // 点击属性页签
        private void ClickBase(RadioButton btn)
        {
            model.SwitchTab(TabType.Base);
        }

        // 点击技能页签
        private void ClickSkill(RadioButton btn)
        {
            if (SkillCompleted != null)
            {
                SkillCompleted();
                SkillCompleted = null;
            }

            model.SwitchTab(TabType.Skill);
        }

        // 技能升级
        private void UpgradeSkill(StateButton btn)
        {
            // Position is the lookup key for the cost row; 0 is raised to 1 so that the lookup
            // starts from row 1.
            int lv = model.CurrentCharacter.CharacterInfo.Position;
            if (lv == 0)
                lv = 1;
            var skillCosts = GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(lv);
            // Cost is the row amount times the formation effect's duration in seconds, truncated
            // to int; for example 50 × 2.5 gives 125.
            int cost = (int)(skillCosts.Value.GetAmount() * model.CurrentCharacter.CharacterInfo.Formation.GetEffect().DurationSeconds());
            int money = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(WalletType.POTENTIAL);
            string text = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ziyuanbuzu-xingyundazhuanpan");

            // When the balance is short, a message box opens: the first delegate opens the worship
            // screen and the second sends the same upgrade request as the branch with enough
            // balance.
            if (money < cost)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text,
                    MessageBox2.ButtonType.JumpAndCancel,
                    delegate
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
                    },
                    delegate
                    {
                        RequestSender.GetInstance().SendStateIdRequestD(model.CurrentCharacter.CharacterInfo.TeamId);
                    },
                    null);
            }
            else
            {
                RequestSender.GetInstance().SendStateIdRequestD(model.CurrentCharacter.CharacterInfo.TeamId);
            }
        }

        // 邀请参拜按钮
        private void InviteGod(StateButton btn)
        {
            if (InviteCompleted != null)
            {
                InviteCompleted();
                InviteCompleted = null;
            }
            RequestSender.GetInstance().SendStateIdRequestA(model.CurrentCharacter.CharacterInfo.TeamId);
        }

        // 点击天神头像
        private void ClickRounds(StateButton btn)
        {
            // SelectSkillCharacter runs for any clicked card; the skill info and the stored
            // selection change only when its TeamId is nonzero, and a TeamId of 0 clears the skill
            // info instead.
            CharacterCard clickModel = btn.DataContext as CharacterCard;
            model.SelectSkillCharacter(clickModel);
            if (clickModel.CharacterInfo.TeamId != 0)
            {
                model.RefreshSkillInfo(clickModel);
                model.SelectedSkillCharacter = clickModel;
            }
            else
            {
                model.ClearSkillInfo();
            }
        }

        // 点击左翻页
        private void ClickPrePage(StateButton btn)
        {
            // PageIndex never goes below 0, and RefreshPage runs even when the index did not
            // change.
            if (model.PageIndex > 0)
            {
                model.PageIndex--;
            }
            model.RefreshPage();
        }

        // 点击右翻页
        private void ClickNextPage(StateButton btn)
        {
            // HasNextPage bounds the forward step; the page is refreshed either way.
            if (model.HasNextPage)
            {
                model.PageIndex++;
            }
            model.RefreshPage();
        }

        // 头像正在拖拽
        private void OnDropPreview(DragDropObject dragObj, DragDropObject dropTarget, bool preview)
        {

        }

        // 放到空物体上
        private void OnDropEmpty(DragDropObject dragObj, DragDropObject dropTarget)
        {
            // A drop on empty space sends a pair request only when the dragged card has both a
            // nonzero TeamId and a nonzero Tag; 0 is passed as the second argument.
            CharacterCard dm = dragObj.DataContext as CharacterCard;
            if (dm.CharacterInfo.TeamId != 0)
            {
                model.SelectedSkillCharacter = dragObj.DataContext as CharacterCard;
                if (model.SelectedSkillCharacter != null)
                {
                    if (model.SelectedSkillCharacter.CharacterInfo.Tag != 0)
                    {
                        RequestSender.GetInstance().SendStatePairRequestD(model.SelectedSkillCharacter.CharacterInfo.TeamId,
                        0);
                        DebugLog.LogError("");
                    }
                }
            }
        }

        // 放到物体上
        private void OnDrop(DragDropObject dragObj, DragDropObject dropTarget)
        {
            // Dropping on another card sends the target's TeamId with the dragged card's Tag, then
            // selects the target and shows its skill info.
            CharacterCard dm = dragObj.DataContext as CharacterCard;
            if (dm.CharacterInfo.TeamId != 0)
            {
                model.SelectedSkillCharacter = dragObj.DataContext as CharacterCard;
                CharacterCard targetData = dropTarget.DataContext as CharacterCard;
                if (model.SelectedSkillCharacter != null)
                {
                    if (model.SelectedSkillCharacter.CharacterInfo.Tag != 0)
                    {
                        RequestSender.GetInstance().SendStatePairRequestD(targetData.CharacterInfo.
                        TeamId, model.SelectedSkillCharacter.CharacterInfo.Tag);
                        model.SelectSkillCharacter(targetData);
                        model.RefreshSkillInfo(targetData);
                    }
                }
            }
        }

        // 头像移动到转盘上
        private void OnDropPreviewRounds(DragDropObject dragObj, DragDropObject dropTarget, bool preview)
        {

        }

        // 头像拖拽到转盘上
        private void OnDropRounds(DragDropObject dragObj, DragDropObject dropTarget)
        {
            // The hook runs before any of the checks below, so it fires even when the drop is
            // rejected.
            if (RoundsDropCompleted != null)
            {
                RoundsDropCompleted();
                RoundsDropCompleted = null;
            }
            CharacterCard dragModel = dragObj.DataContext as CharacterCard;
            // A card with a nonzero Tag but a TeamId of 0 ends the handler, and the selection is
            // left unchanged.
            if (dragModel.CharacterInfo.Tag != 0 && dragModel.CharacterInfo.TeamId == 0)
            {
                return;
            }
            model.SelectedSkillCharacter = dragModel;

            CharacterCard targetData = dropTarget.DataContext as CharacterCard;
            // An unlocked target ends the handler, but SelectedSkillCharacter has already been set
            // to the dragged card.
            if (targetData.IsUnlocked)
            {
                return;
            }

            model.SelectSkillCharacter(targetData);

            if (dragModel.CharacterInfo.TeamId != 0)
            {
                model.RefreshSkillInfo(dragModel);
            }

            // The pair request sends the dragged card's TeamId with the target's Tag, and the
            // selection is cleared once it is sent.
            if (model.SelectedSkillCharacter != null)
            {
                RequestSender.GetInstance().SendStatePairRequestD(model.SelectedSkillCharacter.CharacterInfo.TeamId,
                    targetData.CharacterInfo.Tag);
                model.SelectedSkillCharacter = null;
            }
            else
            {
                if (targetData.CharacterInfo.TeamId != 0)
                {
                    model.SelectedSkillCharacter = targetData;
                }
            }
        }
        #endregion
    }
}
