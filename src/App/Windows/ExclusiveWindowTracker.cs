using System;
using System.Collections.Generic;

namespace App.Windows
{
	/// <summary>
	/// Keeps a stack of exclusive window types in the order they were first opened, and reopens the
	/// newest remaining one when another closes.
	/// </summary>
	public class ExclusiveWindowTracker:bc.ModelBase
	{
		/// <summary>
		/// Holds each exclusive window type at most once; the last entry is the one reopened after
		/// a close.
		/// </summary>
		private List<Type> mRound = null;
		private App.Events.Groups.SubscriptionGroup mMesslistenerSetter;
		public ExclusiveWindowTracker()
		{
            mRound = new List<Type>();
			mMesslistenerSetter = new App.Events.Groups.SubscriptionGroup();
			// Window-open events push onto the stack and scene loads empty it, so stale windows
			// never reopen in a new scene.
			mMesslistenerSetter.SubscribeDefault(global::Messages.MessageKeys.WindowOpen, OnLoginRoundFstUI);
			mMesslistenerSetter.SubscribeDefault(global::Messages.MessageKeys.SceneLoaded, OnLoginOutTian);
		}
		private void OnLoginRoundFstUI(ArmyEvents.ArmyEvent msg)
		{
			// The cast is unchecked, so a window-open message of any other type gives null and the
			// next line throws.
			var roundmsg = msg as global::Models.Skill.SkillRecord ;
			global::Ui.BaseWindow dmsF = roundmsg.Window;
			if (dmsF.IsExclusive)
			{
				// A type already on the stack keeps its old position, so reopening a window does
				// not move it to the top.
				int findindx = mRound.FindIndex((Type a) => {return a == dmsF.GetType();});
				if(findindx == -1)
				{
					mRound.Add(dmsF.GetType());
				}
			}
		}

		private void OnLoginOutTian(ArmyEvents.ArmyEvent msg)
		{
			mRound.Clear();
		}

		/// <summary>
		/// Removing a type that is not on the stack is a no-op, but the top entry is still
		/// reopened.
		/// </summary>
		public void OnWindowClosed(Type type)
		{
			mRound.Remove (type);
			// With nothing left on the stack there is nothing to restore.
			if (mRound.Count == 0) {
				return;
			}
			// The reopened type stays on the stack, so closing it again falls back to the entry
			// below it.
			ShowPrevUIWeek (mRound [mRound.Count - 1]);
		}
		
		/// <summary>
		/// Maps a window type to the call that reopens it; each branch returns right after its
		/// call, so at most one window opens.
		/// </summary>
		private void ShowPrevUIWeek(Type type)
        {
			if (type == typeof(ArmorCompound.ArmorCompoundPanel)) {
				GameGlobals.abht ().GetGuiManager().acte ();
				return;
			}
			if (type == typeof(Assistant.UI.AssistantPanel)) {
				GameGlobals.abht ().GetGuiManager().acra ();
				return;
			}
			if (type == typeof(Activities3.ActivityPanel3)) {
				// The stored activity type picks which activity window to reopen; any other value
				// opens nothing but still returns.
				object objelm = GameGlobals.abht ().GetUiManager().voo ("create:activitytype");
				ActivityList.ActivityListModel.ActivityType acttype = (ActivityList.ActivityListModel.ActivityType)objelm;
				switch (acttype) {
				case ActivityList.ActivityListModel.ActivityType.Everyday:
					GameGlobals.abht ().GetGuiManager().acuf ();
					break;
				case ActivityList.ActivityListModel.ActivityType.LimitedTime:
					GameGlobals.abht ().GetGuiManager().acui ();
					break;
				default:
					break;
				}
				return;
			}
			if (type == typeof(Animal.Dialog.AnimalDialog)) {
				GameGlobals.abht().GetGuiManager().acsb();
				return;
			}
			if (type == typeof(ArmyPanels.ArmyPage)) {
				// The army page reopens only while this check holds; otherwise the type stays on
				// the stack and nothing opens.
				if (GameGlobals.abht().GetLocalPlayerState().wah.hat()) {
					GameGlobals.abht().GetGuiManager().acre();
				}
				return;
			}
			if (type == typeof(ArmyBattleView.ArmyBattleView2)) {
				GameGlobals.abht().GetGuiManager().acue();
				return;
			}
			if (type == typeof(ArmyBattles.ArmyBattleMapView)) {
				GameGlobals.abht().GetGuiManager().acud();
				return;
			}
			if (type == typeof(AuctionView.AuctionView3)) {
				GameGlobals.abht().GetGuiManager().acuh();
				return;
			}
			if (type == typeof(global::Bag.Views.BagWindow)) {
				GameGlobals.abht().GetGuiManager().acrc();
				return;
			}
			// During a battle the dungeon window is not reopened and falls through to the end,
			// which drops it from the stack.
			if (type == typeof(DungeonWindow.DungeonWindow) && !GameGlobals.abht().GetLocalPlayerState().Notices.IsBattle) {
				GameGlobals.abht().GetGuiManager().acro();
				return;
			}
			if (type == typeof(DungeonHeroes.DungeonHeroPanel)) {
				GameGlobals.abht().GetGuiManager().acqo();
				return;
			}
			if (type == typeof(DungeonRaids.DungeonRaidsPanel)) {
				GameGlobals.abht().GetGuiManager().acrq();
				return;
			}
			if (type == typeof(global::GrowingLines.GrowingLineView)) {
				GameGlobals.abht().GetGuiManager().actm();
				return;
			}
			if (type == typeof(Inheritance.InheritancePanel)) {
				GameGlobals.abht().GetGuiManager().acrm();
				return;
			}
			if (type == typeof(IslandPages.IslandPage)) {
				GameGlobals.abht().GetGuiManager().acun();
				return;
			}
			if (type == typeof(App.Shops.LimitShopView)) {
				GameGlobals.abht().GetGuiManager().acqr();
				return;
			}
			if (type == typeof(LoginRewardUI.LoginRewardPage)) {
				GameGlobals.abht().GetGuiManager().acuo();
				return;
			}
			if (type == typeof(LuckyPartnerUi.UILuckyPartner)) {
				GameGlobals.abht().GetGuiManager().acqz();
				return;
			}
			if (type == typeof(App.LuckyTurntable.LuckyTurntableView)) {
				GameGlobals.abht().GetGuiManager().acup();
				return;
			}
			if (type == typeof(App.Explore.ExploreEntryView)) {
				GameGlobals.abht().GetGuiManager().acuk();
				return;
			}
			if (type == typeof(MountUi.MountPanel)) {
				GameGlobals.abht().GetGuiManager().acsg();
				return;
			}
			if (type == typeof(ShopUI.NormalShopPanel)) {
				GameGlobals.abht().GetGuiManager().acqp();
				return;
			}
			if (type == typeof(OnlineRewards.OnlineRewardSignPanel)) {
				GameGlobals.abht().GetGuiManager().actu();
				return;
			}
			if (type == typeof(App.OtherPlayerView.OtherPlayerPage)) {
				GameGlobals.abht().GetGuiManager().actv();
				return;
			}
			if (type == typeof(App.Partner.Recruit.PartnerRecruitWindow)) {
				GameGlobals.abht().GetGuiManager().actb();
				return;
			}
			if (type == typeof(App.Partner.Warehouse.PartnerWarehouseWindow)) {
				GameGlobals.abht().GetGuiManager().actc();
				return;
			}
			if (type == typeof(PlayerUi2.PlayerPanel)) {
				GameGlobals.abht().GetGuiManager().actd(null);
				return;
			}
			if (type == typeof(PubUI.PubPage)) {
				GameGlobals.abht().GetGuiManager().acrk();
				return;
			}
			if (type == typeof(QuestPanels.QuestPanel)) {
				GameGlobals.abht().GetGuiManager().acsd();
				return;
			}
			if (type == typeof(Rank.Panels.RankPanel)) {
				GameGlobals.abht().GetGuiManager().acrj();
				return;
			}
			if (type == typeof(App.GodUi.GodDetailWindow)) {
				GameGlobals.abht().GetGuiManager().acqs();
				return;
			}
			if (type == typeof(SkillPanels.SkillPanel2)) {
				GameGlobals.abht().GetGuiManager().acrp();
				return;
			}
			if (type == typeof(App.Social.SocialPanel)) {
				GameGlobals.abht().GetGuiManager().acqt();
				return;
			}
			if (type == typeof(SoulPages.SoulPage)) {
				GameGlobals.abht().GetGuiManager().actx();
				return;
			}
			if (type == typeof(App.Systems.SystemPanel)) {
				GameGlobals.abht().GetGuiManager().acsf();
				return;
			}
			if (type == typeof(global::Ui.Talisman.TalismanPanel)) {
				GameGlobals.abht().GetGuiManager().acto();
				return;
			}
			if (type == typeof(global::Ui.VipPay.VipPayPanel)) {
				GameGlobals.abht().GetGuiManager().actt();
				return;
			}
			if (type == typeof(App.WorldMap.Views.WorldMapWindow)) {
				GameGlobals.abht().GetGuiManager().acta();
				return;
			}
			if (type == typeof(Chat3.ChatPanel)) {
				GameGlobals.abht().GetGuiManager().acqw();
				return;
			}
			if (type == typeof(global::ConsumerTips.ConsumerTipsPanel)) {
				GameGlobals.abht().GetGuiManager().actw();
				return;
			}
			if (type == typeof(GoodsCompound.GoodsCompoundWindow)) {
				GameGlobals.abht().GetGuiManager().acqh();
				return;
			}
			if (type == typeof(App.ShareShowOff.ShareShowOffPage)) {
				GameGlobals.abht().GetGuiManager().acqt();
				return;
			}
			if (type == typeof(Game.RankUp.RankUpView)) {
				GameGlobals.abht().GetGuiManager().acqt();
				return;
			}
			if (type == typeof(App.Activities.ActivityWindow)) {
				GameGlobals.abht().GetGuiManager().acuv();
				return;
			}
			// A type with no reopen branch, or a dungeon window during battle, is dropped so it is
			// not picked again.
			mRound.Remove (type);
        }
        
        
    }
}
