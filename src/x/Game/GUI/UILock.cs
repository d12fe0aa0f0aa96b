using System;
namespace x.Game.GUI
{
	/// <summary>
	/// The names of the interface locks: a control whose UILock names one of these is blocked from
	/// the moment it is pressed until the lock is ended (GuiManager.RemoveAccountSetting, or one of
	/// the automatic ends a UILockSettingAttribute on the field lists). UnlockManager reads every
	/// public field; a lock name that is not here cannot be taken.
	/// </summary>
	public static class UILock
	{
		// The skill change button: SkillPanel2 ends it when the player declines the change.
		public const string UIAuto_Skill_Change = "UIAuto_Skill_Change";
		// The waits of GuiManager.OpenNormalShop and OpenMysteriousBusinessman, held until the shop info reply.
		public const string ShopInfo = "ShopInfo";
		public const string MysteriousBusinessmanShopInfo = "MysteriousBusinessmanShopInfo";
		// The wait of the combat-info request whose reply opens the partner, formation, star-up and
		// inheritance windows (GuiManager.EnqueueRequest); DungeonBattleView ends it when one opens.
		public const string CombatInfo = "CombatInfo";
		// The waits of GuiManager.OpenArena and OpenHeroRank (EnqueueRequest), held until the arena's records or the first
		// battle info arrive; DungeonBattleView ends it when the tab opens.
		public const string TabArena = "TabArena";
		public const string TabHeroRank = "TabHeroRank";
		// The wait of GuiManager.OpenArmy (a member's army window), held until the army info reply.
		public const string UIArmy = "UIArmy";
		// The wait of GuiManager.OpenSocialAndWhisper (EnqueueRequest), held until the SDK's social info (FriendInfo).
		public const string UISocialAndWhisper = "UISocialAndWhisper";
		// The waits of GuiManager.OpenMisteriosoExplore and OpenTabIslandReward (EnqueueRequest), held until the exploration's
		// info (S2C #184) or the island's rewards (S2C #189); DungeonBattleView ends it when the window opens.
		public const string MisteriosoExplore = "MisteriosoExplore";
		public const string TabIslandReward = "TabIslandReward";
		// The wait of GuiManager.OpenTreasure (EnqueueRequest), held until the treasure draw's state (DrawInfo).
		public const string UITreasure = "UITreasure";
		// The hand-in (NpcDialogPanel, before FinishQuest): ended by the server's quest list update (MessageKeys.QuestList)
		// or by an error answering the request; the wait indicator is chosen, as other waits on the server show it.
		[UILockSetting(AutoUnlockEvent = "quest:list", AutoUnlockByPacketType = new int[] { (int)App.Net.GameMessage.PacketTypeC2S.FinishQuest }, ShowTinyLoading = true)]
		public const string FinishQuest = "FinishQuest";
	}
}
