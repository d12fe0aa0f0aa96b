/*
 * Keeps an ordered record of exclusive windows so the last one still recorded can be reopened when
 * another closes. Window-open messages add an exclusive window's type once, and scene-load
 * messages clear the record. A close removes the type, and if any entries remain, ShowPrevUIWeek
 * reopens the newest one through the GUI manager. It matches types one at a time and drops a type
 * it cannot reopen. For example, with [Bag, Quest] recorded, closing Quest leaves [Bag] and calls
 * OpenBag.
 */
using System;
using System.Collections.Generic;

namespace App.Windows
{
	public class ExclusiveWindowTracker:AbstractModels.ModelBase
	{
		/// <summary>
		/// Exclusive window types in first-open order, each at most once; the last element is the
		/// one reopened after a close.
		/// </summary>
		private List<Type> mRound = null;
		private App.Events.Groups.SubscriptionGroup mMesslistenerSetter;
		public ExclusiveWindowTracker()
		{
            mRound = new List<Type>();
			mMesslistenerSetter = new App.Events.Groups.SubscriptionGroup();
			// Both handlers are subscribed in the constructor, so the tracker follows window and
			// scene events from creation on.
			mMesslistenerSetter.SubscribeDefault(global::Messages.MessageKeys.WindowOpen, OnLoginRoundFstUI);
			mMesslistenerSetter.SubscribeDefault(global::Messages.MessageKeys.SceneLoaded, OnLoginOutTian);
		}
		private void OnLoginRoundFstUI(ArmyEvents.ArmyEvent msg)
		{
			// The WindowOpen payload is read as a SkillRecord whose Window is the window that
			// opened.
			var roundmsg = msg as global::Models.Skill.SkillRecord ;
			global::Ui.BaseWindow dmsF = roundmsg.Window;
			// Only windows flagged IsExclusive are recorded; all others are ignored.
			if (dmsF.IsExclusive)
			{
				// Matching is by exact runtime type, so reopening an already recorded type keeps
				// its old position: with [Bag, Quest], opening Bag again leaves [Bag, Quest], not
				// [Quest, Bag].
				int findindx = mRound.FindIndex((Type a) => {return a == dmsF.GetType();});
				if(findindx == -1)
				{
					mRound.Add(dmsF.GetType());
				}
			}
		}

		private void OnLoginOutTian(ArmyEvents.ArmyEvent msg)
		{
			// A scene load drops every recorded type, so nothing from the previous scene is
			// reopened afterward.
			mRound.Clear();
		}

		/// <summary>
		/// Removes the closed type and reopens the newest remaining entry; closing a type that was
		/// never recorded still reopens that entry, because List.Remove just returns false when the
		/// type is absent.
		/// </summary>
		public void OnWindowClosed(Type type)
		{
			mRound.Remove (type);
			// With nothing left there is no window to return to.
			if (mRound.Count == 0) {
				return;
			}
			ShowPrevUIWeek (mRound [mRound.Count - 1]);
		}
		
		/// <summary>
		/// Compares the type against each known window class with ==, so subclasses do not match;
		/// the first matching branch opens its window and returns.
		/// </summary>
		private void ShowPrevUIWeek(Type type)
        {
			if (type == typeof(ArmorCompound.ArmorCompoundPanel)) {
				GameGlobals.GetInstance ().GetGuiManager().OpenArmor ();
				return;
			}
			if (type == typeof(Assistant.UI.AssistantPanel)) {
				GameGlobals.GetInstance ().GetGuiManager().OpenAssistant ();
				return;
			}
			if (type == typeof(Activities3.ActivityPanel3)) {
				// The activity type is read from the UI manager under this key and unboxed to the
				// enum. Values other than Everyday and LimitedTime open nothing, but the type
				// stays recorded.
				object objelm = GameGlobals.GetInstance ().GetUiManager().Take ("create:activitytype");
				ActivityList.ActivityListModel.ActivityType acttype = (ActivityList.ActivityListModel.ActivityType)objelm;
				switch (acttype) {
				case ActivityList.ActivityListModel.ActivityType.Everyday:
					GameGlobals.GetInstance ().GetGuiManager().OpenEverydayActivity ();
					break;
				case ActivityList.ActivityListModel.ActivityType.LimitedTime:
					GameGlobals.GetInstance ().GetGuiManager().OpenLimitedTimeActivity ();
					break;
				default:
					break;
				}
				return;
			}
			if (type == typeof(Animal.Dialog.AnimalDialog)) {
				GameGlobals.GetInstance().GetGuiManager().OpenAnimal();
				return;
			}
			if (type == typeof(ArmyPanels.ArmyPage)) {
				// Without an army nothing is opened, yet the ArmyPage type is kept in the record.
				if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasArmy()) {
					GameGlobals.GetInstance().GetGuiManager().OpenArmy();
				}
				return;
			}
			if (type == typeof(ArmyBattleView.ArmyBattleView2)) {
				GameGlobals.GetInstance().GetGuiManager().OpenArmyBattle();
				return;
			}
			if (type == typeof(ArmyBattles.ArmyBattleMapView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenArmyBattleMap();
				return;
			}
			if (type == typeof(AuctionView.AuctionView3)) {
				GameGlobals.GetInstance().GetGuiManager().OpenAuction();
				return;
			}
			if (type == typeof(global::Bag.Views.BagWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenBag();
				return;
			}
			// While Notices.IsBattle is set, this branch does not match, and DungeonWindow falls
			// through to the removal at the end.
			if (type == typeof(DungeonWindow.DungeonWindow) && !GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle) {
				GameGlobals.GetInstance().GetGuiManager().OpenDungeon();
				return;
			}
			if (type == typeof(DungeonHeroes.DungeonHeroPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenDungeonHero();
				return;
			}
			if (type == typeof(DungeonRaids.DungeonRaidsPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenDungeonRaids();
				return;
			}
			if (type == typeof(global::GrowingLines.GrowingLineView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenGrowingLine();
				return;
			}
			if (type == typeof(Inheritance.InheritancePanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenInheritance();
				return;
			}
			if (type == typeof(IslandPages.IslandPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenIsland();
				return;
			}
			if (type == typeof(App.Shops.LimitShopView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenLimitShop();
				return;
			}
			if (type == typeof(LoginRewardUI.LoginRewardPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenLoginReward();
				return;
			}
			if (type == typeof(LuckyPartnerUi.UILuckyPartner)) {
				GameGlobals.GetInstance().GetGuiManager().OpenLuckyPartner();
				return;
			}
			if (type == typeof(App.LuckyTurntable.LuckyTurntableView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
				return;
			}
			if (type == typeof(App.Explore.ExploreEntryView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenMisteriosoExplore();
				return;
			}
			if (type == typeof(MountUi.MountPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenMount();
				return;
			}
			if (type == typeof(ShopUI.NormalShopPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenNormalShop();
				return;
			}
			if (type == typeof(OnlineRewards.OnlineRewardSignPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenOnlineRewardSign();
				return;
			}
			if (type == typeof(App.OtherPlayerView.OtherPlayerPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenOtherPlayer();
				return;
			}
			if (type == typeof(App.Partner.Recruit.PartnerRecruitWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenPartnerRecruit();
				return;
			}
			if (type == typeof(App.Partner.Warehouse.PartnerWarehouseWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenPartnerWarehouse();
				return;
			}
			if (type == typeof(PlayerUi2.PlayerPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenPlayer(null);
				return;
			}
			if (type == typeof(PubUI.PubPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenPub();
				return;
			}
			if (type == typeof(QuestPanels.QuestPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenQuest();
				return;
			}
			if (type == typeof(Rank.Panels.RankPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenRank();
				return;
			}
			if (type == typeof(App.GodUi.GodDetailWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSearchGod();
				return;
			}
			if (type == typeof(SkillPanels.SkillPanel2)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSkill();
				return;
			}
			if (type == typeof(App.Social.SocialPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
				return;
			}
			if (type == typeof(SoulPages.SoulPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSoul();
				return;
			}
			if (type == typeof(App.Systems.SystemPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSystem();
				return;
			}
			if (type == typeof(global::Ui.Talisman.TalismanPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenTalisman();
				return;
			}
			if (type == typeof(global::Ui.VipPay.VipPayPanel)) {
				GameGlobals.GetInstance().GetGuiManager().actt();
				return;
			}
			if (type == typeof(App.WorldMap.Views.WorldMapWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenWorldMap();
				return;
			}
			if (type == typeof(Chat3.ChatPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenChatRoom();
				return;
			}
			if (type == typeof(global::ConsumerTips.ConsumerTipsPanel)) {
				GameGlobals.GetInstance().GetGuiManager().OpenConsumerTips();
				return;
			}
			if (type == typeof(GoodsCompound.GoodsCompoundWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenGoodsCompound();
				return;
			}
			if (type == typeof(App.ShareShowOff.ShareShowOffPage)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
				return;
			}
			if (type == typeof(Game.RankUp.RankUpView)) {
				GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
				return;
			}
			if (type == typeof(App.Activities.ActivityWindow)) {
				GameGlobals.GetInstance().GetGuiManager().OpenOperate();
				return;
			}
			// A type that no branch reopened is dropped so later closes do not retry it. No other
			// entry is opened in its place.
			mRound.Remove (type);
        }
        
        
    }
}
