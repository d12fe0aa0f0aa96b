/*
 * Mount window registered under the name "UIMount" that binds to a new MountViewModel and turns
 * button clicks into view model calls or requests through RequestSender. It subscribes to mount
 * experience updates when constructed and unsubscribes in OnDestroy. The box buttons set the view
 * model's choice mode, and ClickCommon reads that mode to choose which groom request to send.
 * Three public one-shot actions, when set, run once at the start of the box 2, mount and common
 * clicks and are then cleared.
 */
using System;
using global::Controls;
using App.Events;
using App;
using App.Attributes;
using App.Data.Level;
using App.Localization;
using App.Widgets.Radio;
using ArmyEvents;
using Game.Client;
using Game.MessageBox;
using Gameplay;
using ItemWrappers;
using Messages;
using MountUi2;
using Ui;
using SpendingTips;

namespace MountUi
{
    [Name("UIMount")]
    public class MountPanel:BaseWindow
    {
		public enum TabType
		{
			Mount,
			Fantastic
		}
		
		/// <summary>
		/// Common is 1, RMB is 2 and All is 3; the int value is the first argument of the groom
		/// request.
		/// </summary>
		public enum GroomType
		{
			Common = 1,
			RMB,
			All
		}
        
        /// <summary>
        /// Each of these runs at most once, on the next matching click, and is set to null right
        /// after it runs.
        /// </summary>
        public Action PendingBox2Action;
        public Action PendingMountAction;
        public Action PendingCommonAction;
        private EventSubscription expSubscription;
        
        public MountPanel()
        {
            this.DataContext = new MountViewModel();
            this.expSubscription = EventBus.Subscribe(MessageKeys.UpdateMountsExp);
            this.expSubscription.Handler = new Action<ArmyEvent>(OnMountInfo);
        }
        
        private void Close(StateButton btn)
		{
			this.Release();
		}
        
        /// <summary>
        /// The choice modes 1, 2 and 3 set here are the three modes ClickCommon branches on.
        /// </summary>
        private void ClickBox1(StateButton btn)
        {
            MountViewModel exp = this.DataContext as MountViewModel;
            exp.SetChoiceMode(1);
        }
        
        private void ClickBox2(StateButton btn)
        {
            if(null != this.PendingBox2Action){
                PendingBox2Action();
                this.PendingBox2Action = null;
            }
            MountViewModel exp = this.DataContext as MountViewModel;
            exp.SetChoiceMode(2);
        }
        
        private void ClickBox3(StateButton btn)
        {
            MountViewModel exp = this.DataContext as MountViewModel;
            exp.SetChoiceMode(3);
        }
        
        /// <summary>
        /// The subscription is released only if the constructor created it.
        /// </summary>
        protected override void OnDestroy()
		{
			base.OnDestroy();
			if (null != this.expSubscription)
			{
				this.expSubscription.Unsubscribe();
			}
		}
        
        private void ClickMountTab(RadioButton btn)
		{ 
		    (this.DataContext as MountViewModel).SetTab(MountPanel.TabType.Mount);
		}
		
		private void ClickFantasticTab(RadioButton btn)
		{ 
		    (this.DataContext as MountViewModel).SetTab(MountPanel.TabType.Fantastic);
		} 

		private void ClickFantastic(StateButton btn)
		{
		}
		
		/// <summary>
		/// Sends the emote id of the selected skill's source skill, or else the id of the first
		/// collection item, which must exist. It then disables the add-point button.
		/// </summary>
		private void ClickAddPoint(StateButton btn)
		{	
		    MountViewModel exp = this.DataContext as MountViewModel;
		    if (null != exp.SelectedSkill) RequestSender.GetInstance().SendStateIdRequestK((this.DataContext as MountViewModel).SelectedSkill.SourceSkill.EmoteId);
		    else 
		    {
		        PlayerState user = GameGlobals.GetInstance().GetLocalPlayerState();
		        RequestSender.GetInstance().SendStateIdRequestK(user.Collection.CollectionItems[0].EmoteId);
		    }
		    
		    exp.SetAddPointEnabled(false);
		}
		
		private void ClickClearPoint(StateButton btn)
		{
		    // The reset price row is the unlock stage plus one, capped at 12. Stage 4 reads row 5,
		    // and stage 15 reads row 12.
		    int  lvel   = GameGlobals.GetInstance().GetLocalPlayerState().UnlockStage + 1;
		    if(lvel>12) lvel= 12;
			int cost = GameGlobals.GetInstance().GetDataManager().MountsReset().GetItem(lvel).Value.CashPrice; 
			// The reset request is sent only from the callback passed to OpenRewardMessageOnce,
			// with the looked-up cost.
			GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(ActivityConfig.prp, cost, () => 
			{
			    RequestSender.GetInstance().SendNoArgRequest();
			});
		}
		
		/// <summary>
		/// Works as a toggle. If the view model's last item is already the selected mount and the
		/// slot flag is 1, the flag is set to 0 and 0 is sent. Otherwise the flag is set to 1 and
		/// the last item id is sent. The local flag changes before the request goes out.
		/// </summary>
		private void ClickMount(StateButton btn)
		{
            PlayerState user = GameGlobals.GetInstance().GetLocalPlayerState();
            if(null != this.PendingMountAction)
            {
                this.PendingMountAction();
                this.PendingMountAction = null;
            }
            if (MountViewModel.LastItemId == user.Mounts.SelectedMountId && user.Mounts.MountSlots == 1)
            {
                user.Mounts.MountSlots = 0;
                RequestSender.GetInstance().SendStateIdRequestI(0);
            }
            else
            {
                user.Mounts.MountSlots = 1;
                RequestSender.GetInstance().SendStateIdRequestI(MountViewModel.LastItemId);
            }
		}
		
		private void ClickCommon(StateButton btn)
		{
		    if(null != this.PendingCommonAction)
		    {
		        this.PendingCommonAction();
		        this.PendingCommonAction = null;
		    }
		    MountViewModel exp = this.DataContext as MountViewModel;
		    // The foster lock is cleared first. If the level check below stops the click, it stays
		    // cleared.
		    exp.SetFosterLock("");
			PlayerState col_user = GameGlobals.GetInstance().GetLocalPlayerState();
			// Stops with a localized message when the selected collection id is at least the main
			// player's level, so no groom request is sent.
			if (col_user.Collection.SelectedCollectionId >= GameGlobals.GetMainPlayer().GetActorInfo().Level)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-leveltishi"), MessageBox2.ButtonType.OK, null, null,
					null);
				return;
			}
            if(exp.CurrentMode == 1)
            {
                exp.SetFosterLock("UIMounts_Foster"); 
                RequestSender.GetInstance().SendStateIdOptionalRequest((int)GroomType.Common, 0);
            }else if(exp.CurrentMode == 2)
            {
                var sid  = col_user.Collection.SelectedCollectionId;
                ItemRef<LevelPriceRecord>  mcol= GameGlobals.GetInstance().GetDataManager().Mounts().GetItem(sid);
                if(null != mcol){
                    var cnt = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013);
                    if(cnt > 0)
                    {
                        exp.SetFosterLock("UIMounts_Foster"); 
                        RequestSender.GetInstance().SendStateIdOptionalRequest((int)GroomType.RMB,0);
                    }else
                    {
                        exp.SetFosterLock("UIMounts_Foster"); 
                        RequestSender.GetInstance().SendStateIdOptionalRequest((int)GroomType.RMB,1);
                    }
                }
            }else if(exp.CurrentMode == 3) //统一养成
            {
                // Mode 3 also requires a Mounts record for the selected id, and it sends All with
                // 0.
                var sid  = col_user.Collection.SelectedCollectionId;
                ItemRef<LevelPriceRecord>  mcol= GameGlobals.GetInstance().GetDataManager().Mounts().GetItem(sid);
                if(null != mcol){
                    var cnt = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013);
                    if(cnt >= 30){
                        exp.SetFosterLock("UIMounts_Foster"); 
                        RequestSender.GetInstance().SendStateIdOptionalRequest((int)GroomType.All, 0);
                    }else {
                        exp.SetFosterLock("UIMounts_Foster"); 
                        RequestSender.GetInstance().SendStateIdOptionalRequest((int)GroomType.All,0);
                    }
                }
            }
		}
		
		private void ClickRMB(StateButton btn)
		{
		}
		
		private void ClickAll(StateButton btn)
		{	 
			PlayerState user = GameGlobals.GetInstance().GetLocalPlayerState(); 
		} 
        
        /// <summary>
        /// Uses the data manager's MultiLanguage localizer, not the current user data used
        /// elsewhere in this window.
        /// </summary>
        public void ShowLevelRequirement()
        {
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("zuoqi-dengjishangxian"), MessageBox2.ButtonType.OK, null, null,
					null);
            return;
        } 
        
        public void OnMountInfo(ArmyEvent a)
        {
            
            var exp = FindChildElement("ExpProgress");
        } 
        
        /// <summary>
        /// The base display runs first, and the view model's scroll position is updated each time
        /// the window is shown.
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay(); 
            ((MountViewModel)this.DataContext).UpdateScrollPosition();
        }
    }
}
