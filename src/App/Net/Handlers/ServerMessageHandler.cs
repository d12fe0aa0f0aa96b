/*
 * Turns each decoded server message into client state changes and event bus broadcasts. A public
 * Handle method receives one message and writes its fields into the local player state, the main
 * player's ActorInfo, or another subsystem reached through App.GameGlobals.GetInstance(). It then
 * usually broadcasts a MessageKeys value or string key so listeners can refresh. Many list
 * handlers follow one rule: a revision, flag or FullList value marks a full snapshot that replaces
 * the stored collection, and any other value merges entries by a key field. A few paths run across
 * frames as coroutines, and small private nested classes carry the state that predicates and
 * callbacks need.
 */
namespace App.Net.Handlers {
	/// <summary>
	/// Singleton that turns each decoded server message into local player state changes and event
	/// bus broadcasts. Every Handle method handles one message kind; the shared state is reached
	/// through App.GameGlobals.GetInstance().
	/// </summary>
	internal class ServerMessageHandler {
		/// <summary>
		/// Delegates cached on first use: each handler that needs one builds it only while the
		/// field is null, so later messages reuse the same instance.
		/// </summary>
		private static System.Predicate<Game.Modifiers.Modifier> baseLevelMatch;
		private static System.Predicate<Game.Requirements.Requirement> ratingMatch;
		private static System.Predicate<App.Messages.Event.EventMessage> warningMatch;
		private static System.Action refundConfirmHandler;
		public static readonly ServerMessageHandler Instance;
		/// <summary>
		/// Handle of the friends refresh coroutine. HandleBattlePowerInfo starts a new
		/// RefreshFriends only while this is null, and RefreshFriends sets it back to null where it
		/// ends.
		/// </summary>
		private TaskRuntime.TaskHandle friendsTask;
		/// <summary>
		/// Value of Time.realtimeSinceStartup when the last friends refresh finished.
		/// RefreshFriends skips a new refresh within 300 s of it while PlayerData is set. It starts
		/// at 0.
		/// </summary>
		private float lastFriendsRefreshTime;
		/// <summary>
		/// The static constructor creates the single instance; the private constructor below keeps
		/// code outside the class from making others.
		/// </summary>
		static ServerMessageHandler() {
			Instance = new ServerMessageHandler();
		}
		private ServerMessageHandler() { }
		[System.Runtime.CompilerServices.SpecialName]
		public static ServerMessageHandler GetInstance() {
			return Instance;
		}
		/// <summary>
		/// Logs only the major version number, then passes the whole version object to
		/// NetLoginReturn listeners as the PrimaryExecutor of a new PrimaryTask.
		/// </summary>
		public void HandleLoginReturn(App.Protocol.Versions.ClientVersion version) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("server OnLoginReturn: ").Append(version.GetVersionMajor()).ToString());
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetLoginReturn, new Jobs.PrimaryTask { PrimaryExecutor = version });
		}
		/// <summary>
		/// Stores the id list as NewItemIds, logs each id at warning level, and broadcasts
		/// VipFirstCharge without payload. An empty list still triggers the broadcast.
		/// </summary>
		public void HandleUnlockedIds(App.Messages.IntLists.IntList message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().NewItemIds = message.GetValues();
			System.Collections.Generic.IEnumerator<int> ids = message.GetValues().GetEnumerator();
			try {
				while (ids.MoveNext()) {
					int id = ids.Current;
					Logging.DebugLog.LogWarning(id);
				}
			} finally {
				ids.Dispose();
			}
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.VipFirstCharge);
		}
		/// <summary>
		/// Stores the detail fields (job, lv, uid, exp) in the main player's ActorInfo.
		/// </summary>
		public void HandlePlayerInfo(App.Items8.ItemRecord message) {
			// MainPlayer must already exist when this message arrives, since its ActorInfo is read
			// without a null check.
			App.Players.ActorInfo info = App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo();
			info.Name = message.GetDetail().name;
			info.Job = message.GetDetail().job;
			// The talent group of the foster view's passive skills is the job's (TalentPanel reads its talents by job).
			info.ClassId = message.GetDetail().job;
			info.Level = message.GetDetail().lv;
			info.Uid = message.GetDetail().uid;
			info.Exp = message.GetDetail().exp;
			// Sex comes from the detail's GetScore value and ReserveA from GetRank. The uid is
			// also handed to the platform manager, and LoginCharInfo is broadcast only after every
			// field is written.
			info.Sex = message.GetDetail().GetScore();
			App.GameGlobals.GetInstance().GetLocalPlayerState().ReserveA = message.GetDetail().GetRank();
			App.GameGlobals.GetInstance().GetPlatformManager().SetSdkIntValue(message.GetDetail().uid);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.LoginCharInfo);
		}
		/// <summary>
		/// Runs when loading ends. The main player model is rebuilt from equipment before
		/// NetLoginEnd goes out, then the SDK cache is cleared and AutoSyncEnabled is turned on.
		/// HandleMountInfo and HandleBattlePowerInfo post chat notices only while that flag is set,
		/// so changes that arrive before this message stay silent. The daily login is recorded
		/// before the reward check, so the check sees it.
		/// </summary>
		public void HandleLoadComplete(App.Tallies.Tally2 message) {
			RefreshMainPlayerModel();
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.NetLoginEnd);
			App.GameGlobals.GetInstance().GetPlatformManager().ClearSdkCache();
			App.GameGlobals.GetInstance().GetLocalPlayerState().AutoSyncEnabled = true;
			App.GameGlobals.GetInstance().GetLocalPlayerState().Fortune.RecordDailyLogin();
			if (App.GameGlobals.GetInstance().GetLocalPlayerState().Fortune.IsRewardAvailable()) {
				App.GameGlobals.GetInstance().GetGuiManager().OpenLotteryActivity();
			}
		}
		/// <summary>
		/// Builds the model name from job, sex, the body item's GetStat1 value (0 with no item) and
		/// the weapon's type (WeaponType.Empty with no weapon). The two items come from
		/// FindEquippedLevelData with second arguments 3 and 1.
		/// </summary>
		private void RefreshMainPlayerModel() {
			App.Equipment.Templates.EquipmentTemplate bodyEquip = App.GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 3);
			App.Equipment.Templates.EquipmentTemplate weaponEquip = App.GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
			int bodyStat = 0;
			if (bodyEquip != null) {
				bodyStat = bodyEquip.GetStat1();
			}
			Actor.ActorController player = App.GameGlobals.GetInstance().GetActorManager().MainPlayer;
			string name = global::Players.PlayerManager.GetInstance().BuildWeaponName(player.GetActorInfo().Job, player.GetActorInfo().Sex, bodyStat, (weaponEquip == null ? GameDefinitions.GameConstants2.WeaponType.Empty : weaponEquip.GetWeaponType()));
			App.GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeModel(name, x.Game.MonoBehavior.ActorConfigInitInfo.CreateMainPlayer());
			// The name is reused for the weapon. It is the weapon label adjusted by Sex, or, with
			// no weapon equipped, the BuildMonsterName result with a last argument of 0.
			name = "";
			if (weaponEquip != null) {
				name = weaponEquip.GetLabel();
				name = global::Config.GameConstants2.ApplySex(name, player.GetActorInfo().Sex);
			} else {
				name = global::Players.PlayerManager.GetInstance().BuildMonsterName(player.GetActorInfo().Job, player.GetActorInfo().Sex, 0);
			}
			player.ChangeWeapon(name);
		}
		/// <summary>
		/// Wraps the binding's target as the report of a Normal battle and broadcasts BattleInit.
		/// The target's result is also written to the error log.
		/// </summary>
		public void HandleBattleResult(App.Bindings3.Binding message) {
			BattleCore.BattleStartEvent battle = new BattleCore.BattleStartEvent();
			battle.Report = message.GetTarget();
			battle.battleType = x.Game.BattleType.Normal;
			UnityEngine.Debug.LogError(message.GetTarget().result);
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
		}
		/// <summary>
		/// The dungeon data is updated first, then the same message is sent to DungeonInstanceInfo
		/// listeners as the Progress of a FormationRecord.
		/// </summary>
		public void HandleDungeonInfo(App.Progress2.Progress3 message) {
			App.GameGlobals.GetInstance().Dungeon.UpdateInstanceInfo(message);
			global::Models.Formation.FormationRecord record = new global::Models.Formation.FormationRecord();
			record.Progress = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.DungeonInstanceInfo, record);
		}
		/// <summary>
		/// Forwards the image list to MoveSystem.ApplyCommValues; no event is broadcast.
		/// </summary>
		public void HandleSlotUpdate(global::Messages.Gallery.Gallery2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ApplyCommValues(message.GetImages());
		}
		public void HandleSceneChange(global::Protocol.Terrain.TerrainInfo message) {
			UnityEngine.Debug.Log("change scene: " + message.GetMapCell().sceneId);
			// For scene ids that GameFlow marks special, the map cell position is stored as
			// WorldBoss.Avatar before EnterScene listeners receive the message.
			if (App.GameGlobals.GetInstance().GetGameFlow().IsSpecialSceneId(message.GetMapCell().sceneId)) {
				App.GameGlobals.GetInstance().WorldBoss.Avatar = message.GetMapCell().GetPosition();
			}
			SceneEvents.SceneEventArgs args = new SceneEvents.SceneEventArgs();
			args.SceneInstance = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.EnterScene, args);
		}
		public void HandleStageUpdate(App.Scores.Score4 message) {
			global::Models.Equipment.EquipmentRecord record = new global::Models.Equipment.EquipmentRecord();
			record.Equipment = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.DungeonReward, record);
		}
		public void HandleQuestList(App.Messages.Shapes.ShapeInfo message) {
			global::Models.Pet.PetRecord record = new global::Models.Pet.PetRecord();
			record.Shape = message;
			// Event type 0 also logs the party item count; for that type GetParty().item must not
			// be null.
			if (message.GetStyle().GetEventType() == 0) {
				Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("quetion.count: ").Append(message.GetStyle().GetParty().item.Count).ToString());
			}
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.DungeonQuestion, record);
		}
		/// <summary>
		/// QuestList listeners get the message first. Each index is then looked up in the Mission
		/// table, and every mission whose reward is 1 sends its own NetMailInfo notice with Id
		/// 1003, so two such indices send two notices. Each index must exist in the table, as the
		/// returned ItemRef is used without a null check.
		/// </summary>
		public void HandleItemAcquired(App.Messages.Layers2.LayerList message) {
			App.Quests.Messages.QuestUpdateMessage update = new App.Quests.Messages.QuestUpdateMessage();
			update.QuestData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.QuestList, update);
			System.Collections.Generic.IEnumerator<int> indices = message.GetIndices().GetEnumerator();
			try {
				while (indices.MoveNext()) {
					int index = indices.Current;
					ItemWrappers.ItemRef<App.Missions.MissionRecord> mission = App.GameGlobals.GetInstance().GetDataManager().Mission().GetItem(index);
					if (mission.Value.GetReward() == 1) {
						global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
						notice.Id = 1003;
						App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
					}
				}
			} finally {
				indices.Dispose();
			}
		}
		/// <summary>
		/// Results 0 and 1 end the call after the log line. Any other result opens an OK box with
		/// the FailTip description for that code. With no entry or an empty description the code
		/// itself is shown, so result 57 with no entry shows "57".
		/// </summary>
		public void HandleMissionResult(App.Messages.Bounds.BoundsInfo message) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("mission return: ").Append(message.result).ToString());
			if (message.result == 1 || message.result == 0) {
				return;
			}
			ItemWrappers.ItemRef<App.Descriptions.DescriptionData> description = App.GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(message.result);
			string text = "";
			if (description != null) {
				text = description.Value.des;
			}
			if (string.IsNullOrEmpty(text)) {
				text = message.result.ToString();
			}
			App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
		}
		public void HandleExpInfo(global::Messages.Inventory2.Inventory3 message) {
			ShopMessages2.BuyResultMessage result = new ShopMessages2.BuyResultMessage();
			result.Data = message;
			// LoadStage is set from the message's last code before ShopInfo listeners receive the
			// message in a BuyResultMessage.
			App.GameGlobals.GetInstance().GetLocalPlayerState().LoadStage = message.GetLastCode();
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ShopInfo, result);
		}
		/// <summary>
		/// End 1 is a full list: MoveSystem.DailyRecords is cleared and rebuilt in message order,
		/// each panel taking its position as index. Any other End with at least one track merges: a
		/// known hero id gets its Tier and Slot overwritten, with a level-up chat line and
		/// AnimalLvup when Tier changes. An unknown id is appended with an unlock chat line and
		/// notice 1006. Either way Start becomes CurrentDailyId and AnimalChange is broadcast, even
		/// for an empty message.
		/// </summary>
		public void HandlePartnerList(App.Messages.Tracks.TrackList message) {
			App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetCurrentUserData();
			if (message.GetEnd() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.DailyRecords.Clear();
				int index = 0;
				System.Collections.Generic.IEnumerator<App.Player.Stats.HeroStats> heroes = message.GetTracks().GetEnumerator();
				try {
					while (heroes.MoveNext()) {
						App.Player.Stats.HeroStats hero = heroes.Current;
						App.Mounts.MountPanel panel = new App.Mounts.MountPanel(hero.GetHeroId(), index, hero.Level, hero.faith);
						App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.DailyRecords.Add(panel);
						index++;
					}
				} finally {
					heroes.Dispose();
				}
			} else if (message.GetTracks() != null && message.GetTracks().Count > 0) {
				int index = 0;
				System.Collections.Generic.IEnumerator<App.Player.Stats.HeroStats> updates = message.GetTracks().GetEnumerator();
				try {
					while (updates.MoveNext()) {
						App.Player.Stats.HeroStats hero = updates.Current;
						if (App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.DailyRecords != null && App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.DailyRecords.Count > 0) {
							// A match updates and breaks; reaching the last index without a match
							// appends the hero. Example: stored ids 3 and 5, incoming 7: j=0 and
							// j=1 miss, so 7 is added at j=1. Count then grows to 3, and j=2
							// reaches the new record, whose id matches, so the loop updates it and
							// ends.
							for (int j = 0; j < App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords.Count; j++) {
								if (hero.GetHeroId() == App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords[j].MountId) {
									if (App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords[j].Tier != hero.Level) {
										App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(global::Localization.LocaleHelper.FormatPlaceholders(localizer.Localize("xitongxiaoxi-shenshoushengji"), new string[] { "name", App.GameGlobals.GetInstance().GetDataManager().Animal().GetItem(hero.GetHeroId()).Value.name, "lv", hero.Level.ToString() }), "");
										App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AnimalLvup);
									}
									App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords[j].Tier = hero.Level;
									App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords[j].Slot = hero.faith;
									break;
								}
								if (j == App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords.Count - 1) {
									App.Mounts.MountPanel added = new App.Mounts.MountPanel(hero.GetHeroId(), index, hero.Level, hero.faith);
									App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords.Add(added);
									App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(global::Localization.LocaleHelper.FormatPlaceholders(localizer.Localize("xitongxiaoxi-shenshoujiesuo"), new string[] { "name", added.MountData.Value.name }), "");
									global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
									notice.Id = 1006;
									App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
								}
							}
						} else {
							// With no stored records every incoming track is appended as new, with
							// its chat line and notice 1006.
							App.Mounts.MountPanel added = new App.Mounts.MountPanel(hero.GetHeroId(), index, hero.Level, hero.faith);
							App.GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords.Add(added);
							App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(global::Localization.LocaleHelper.FormatPlaceholders(localizer.Localize("xitongxiaoxi-shenshoujiesuo"), new string[] { "name", added.MountData.Value.name }), "");
							global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
							notice.Id = 1006;
							App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
						}
						// index counts incoming tracks, so a panel added here gets its position
						// within this message, not within the stored list: a new third track gets
						// index 2.
						index++;
					}
				} finally {
					updates.Dispose();
				}
			}
			App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.CurrentDailyId = message.GetStart();
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AnimalChange);
		}
		/// <summary>
		/// Revision 1 rebuilds: EquippedSkills is cleared and each entry of each group becomes a
		/// RewardEntry tagged with the group's skill id through SetCooldown. Ids from 10000 to
		/// 20000 inclusive read their durations from the Skill table and go to EquippedSkills. Any
		/// other id reads the PassiveSkill table and goes to ActiveSkillSlots. A non-empty message
		/// with another revision merges each entry through MergeSkill with the same split, then
		/// ActiveSkillSlots is sorted and "skill:change" is broadcast.
		/// </summary>
		public void HandleSkillList(App.Inventory.Inventory3 message, int requestType) {
			int job = App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job;
			System.Collections.Generic.List<ItemWrappers.ItemRef<Game.Progress.LevelRecord>> levels = App.GameGlobals.GetInstance().GetDataManager().SkillPlate().GetGroup(job);
			if (message.GetRevision() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills.Clear();
				int index = 0;
				System.Collections.Generic.IEnumerator<App.Player.Skills.SkillList> groups = message.GetItems().GetEnumerator();
				try {
					while (groups.MoveNext()) {
						App.Player.Skills.SkillList group = groups.Current;
						System.Collections.Generic.IEnumerator<App.Skills.Entries.SkillEntry> entries = group.skill.GetEnumerator();
						try {
							while (entries.MoveNext()) {
								App.Skills.Entries.SkillEntry entry = entries.Current;
								global::Rewards.RewardEntry skill = new global::Rewards.RewardEntry(entry.GetKind(), index, entry.GetValue(), entry.GetExtra());
								// The group's skill id stored by SetCooldown is the role id that
								// MergeSkill and HandleSkillRemove compare through GetCooldown.
								skill.SetCooldown(group.GetSkillId());
								if (skill.dropId >= 10000 && skill.dropId <= 20000) {
									Game.Cards.CardData card = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(skill.dropId).Value;
									// The roll value is (GetAttack().DurationSeconds() × n +
									// GetDefense().DurationSeconds()) × n with n = minCount,
									// truncated to int. With durations 2.5 and 4 and n = 3 that is
									// (7.5 + 4) × 3 = 34.5, stored as 34. The lifetime is n
									// itself.
									skill.SetRollResult((int)((card.GetAttack().DurationSeconds() * skill.minCount + card.GetDefense().DurationSeconds()) * skill.minCount));
									skill.SetLifetime(skill.minCount);
									App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills.Add(skill);
								} else {
									Game.Units.UnitConfig unit = App.GameGlobals.GetInstance().GetDataManager().PassiveSkill().GetItem(skill.dropId).Value;
									// Same formula, using the unit's two detail block durations in
									// place of attack and defense.
									skill.SetRollResult((int)((unit.GetDetailBlock1().DurationSeconds() * skill.minCount + unit.GetDetailBlock2().DurationSeconds()) * skill.minCount));
									skill.SetLifetime(skill.minCount);
									App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots.Add(skill);
								}
							}
						} finally {
							entries.Dispose();
						}
					}
				} finally {
					groups.Dispose();
				}
			} else if (message.GetItems() != null && message.GetItems().Count > 0) {
				System.Collections.Generic.IEnumerator<App.Player.Skills.SkillList> groups = message.GetItems().GetEnumerator();
				try {
					while (groups.MoveNext()) {
						App.Player.Skills.SkillList group = groups.Current;
						System.Collections.Generic.IEnumerator<App.Skills.Entries.SkillEntry> entries = group.skill.GetEnumerator();
						try {
							while (entries.MoveNext()) {
								App.Skills.Entries.SkillEntry entry = entries.Current;
								if (entry.GetKind() >= 10000 && entry.GetKind() <= 20000) {
									Game.Cards.CardData card = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(entry.GetKind()).Value;
									MergeSkill(ref App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills, entry, levels, group.GetSkillId(), card.GetAttack().DurationSeconds(), card.GetDefense().DurationSeconds());
								} else {
									Game.Units.UnitConfig unit = App.GameGlobals.GetInstance().GetDataManager().PassiveSkill().GetItem(entry.GetKind()).Value;
									MergeSkill(ref App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots, entry, levels, group.GetSkillId(), unit.GetDetailBlock1().DurationSeconds(), unit.GetDetailBlock2().DurationSeconds());
								}
							}
						} finally {
							entries.Dispose();
						}
					}
				} finally {
					groups.Dispose();
				}
			}
			// Only ActiveSkillSlots is reordered, highest dropId first; EquippedSkills keeps
			// insertion order.
			App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots.Sort(CompareSkills);
			App.Events.EventBus.BroadcastEmpty("skill:change");
		}
		/// <summary>
		/// Orders by dropId descending: 30001 against 20005 returns -1, so 30001 sorts first. Equal
		/// ids fall back to the difference of the two hash codes.
		/// </summary>
		private int CompareSkills(global::Rewards.RewardEntry left, global::Rewards.RewardEntry right) {
			if (left.dropId > right.dropId) {
				return -1;
			}
			if (left.dropId < right.dropId) {
				return 1;
			}
			return left.GetHashCode() - right.GetHashCode();
		}
		/// <summary>
		/// Each entry names a skill by X, compared with GetCooldown as MergeSkill compares roleId,
		/// and Y, compared with dropId. The first match is removed from ActiveSkillSlots and the
		/// first from EquippedSkills of the local player state. Each loop breaks right after
		/// Remove, so the index shift from removal never skips an element. Entries with no match
		/// change nothing, and "skill:change" is broadcast in every case.
		/// </summary>
		public void HandleSkillRemove(App.Roster.Roster3 message) {
			System.Collections.Generic.IEnumerator<App.Player.Position.Position3> entries = message.GetEntries().GetEnumerator();
			try {
				while (entries.MoveNext()) {
					App.Player.Position.Position3 entry = entries.Current;
					for (int i = 0; i < App.GameGlobals.GetInstance().GetLocalPlayerState().ActiveSkillSlots.Count; i++) {
						if (entry.GetX() == App.GameGlobals.GetInstance().GetLocalPlayerState().ActiveSkillSlots[i].GetCooldown() && entry.GetY() == App.GameGlobals.GetInstance().GetLocalPlayerState().ActiveSkillSlots[i].dropId) {
							App.GameGlobals.GetInstance().GetLocalPlayerState().ActiveSkillSlots.Remove(App.GameGlobals.GetInstance().GetLocalPlayerState().ActiveSkillSlots[i]);
							break;
						}
					}
					for (int j = 0; j < App.GameGlobals.GetInstance().GetLocalPlayerState().EquippedSkills.Count; j++) {
						if (entry.GetX() == App.GameGlobals.GetInstance().GetLocalPlayerState().EquippedSkills[j].GetCooldown() && entry.GetY() == App.GameGlobals.GetInstance().GetLocalPlayerState().EquippedSkills[j].dropId) {
							App.GameGlobals.GetInstance().GetLocalPlayerState().EquippedSkills.Remove(App.GameGlobals.GetInstance().GetLocalPlayerState().EquippedSkills[j]);
							break;
						}
					}
				}
			} finally {
				entries.Dispose();
			}
			App.Events.EventBus.BroadcastEmpty("skill:change");
		}
		/// <summary>
		/// Revision 1 swaps in the message's list. Any other revision merges by X: every stored
		/// binding with the same X takes the new Y, and with no break, duplicates are all updated.
		/// An X not stored is appended. Example: stored (1,5) and (2,7) with incoming (2,9) and
		/// (4,1) give (1,5), (2,9), (4,1).
		/// </summary>
		public void HandleSkillSlots(App.Ledger.Ledger3 message) {
			if (message.GetRevision() == 1) {
				// Clear empties the old list object before the field is reassigned, so code still
				// holding that object sees it empty instead of stale; the same clear-then-replace
				// is used by the handlers below.
				App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings.Clear();
				App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings = message.GetEntries();
			} else {
				for (int i = 0; i < message.GetEntries().Count; i++) {
					bool found = false;
					for (int j = 0; j < App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings.Count; j++) {
						if (message.GetEntries()[i].GetX() == App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings[j].GetX()) {
							App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings[j].SetY(message.GetEntries()[i].GetY());
							found = true;
						}
					}
					if (!found) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings.Add(message.GetEntries()[i]);
					}
				}
			}
			App.Events.EventBus.BroadcastEmpty("skill:change");
		}
		/// <summary>
		/// Updates the entry whose dropId and GetCooldown equal the entry kind and roleId. Its min
		/// and max counts are overwritten, isGuaranteed is cleared, and the roll value and lifetime
		/// are recomputed with the HandleSkillList formula. With no match a new RewardEntry is
		/// appended with index Count + 1, so four stored skills give the new one index 5. A new
		/// skill for MinRoleId also queues its id: into PendingIds for 10000 to 20000, otherwise
		/// into QueuedIds.
		/// </summary>
		private void MergeSkill(ref System.Collections.Generic.List<global::Rewards.RewardEntry> skills, App.Skills.Entries.SkillEntry entry, System.Collections.Generic.List<ItemWrappers.ItemRef<Game.Progress.LevelRecord>> levels, int roleId, float attack, float defense) {
			bool isNew = true;
			if (skills != null && skills.Count > 0) {
				for (int i = 0; i < skills.Count; i++) {
					if (entry.GetKind() == skills[i].dropId && roleId == skills[i].GetCooldown()) {
						skills[i].minCount = entry.GetValue();
						skills[i].maxCount = entry.GetExtra();
						skills[i].isGuaranteed = false;
						skills[i].SetRollResult((int)((attack * skills[i].minCount + defense) * skills[i].minCount));
						skills[i].SetLifetime(skills[i].minCount);
						isNew = false;
						break;
					}
				}
			}
			if (isNew) {
				global::Rewards.RewardEntry skill = new global::Rewards.RewardEntry(entry.GetKind(), skills.Count + 1, entry.GetValue(), entry.GetExtra());
				skill.SetCooldown(roleId);
				skill.SetRollResult((int)((attack * skill.minCount + defense) * skill.minCount));
				skill.SetLifetime(skill.minCount);
				skills.Add(skill);
				if (roleId == GameConstants.GameConstants2.MinRoleId) {
					if (entry.GetKind() >= 10000 && entry.GetKind() <= 20000) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Add(entry.GetKind());
					} else {
						App.GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Add(entry.GetKind());
					}
				}
			}
		}
		/// <summary>
		/// Revision 1 swaps in the message's list. Otherwise each slot replaces every stored slot
		/// with the same equipIndex. A slot with no match is appended, made SelectedEquipment and
		/// added to EquipmentCache, so after several new slots the last one stays selected.
		/// SyncBagEquipmentLinks runs after either branch, before "equip:enchantChange".
		/// </summary>
		public void HandleEquipList(App.Batch.Batch2 message) {
			if (message.GetRevision() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList.Clear();
				App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList = message.GetItems();
			} else {
				System.Collections.Generic.IEnumerator<App.Equipment.Slots.EquipSlot2> slots = message.GetItems().GetEnumerator();
				try {
					while (slots.MoveNext()) {
						App.Equipment.Slots.EquipSlot2 slot = slots.Current;
						bool found = false;
						for (int i = 0; i < App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList.Count; i++) {
							if (App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList[i].equipIndex == slot.equipIndex) {
								found = true;
								App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList[i] = slot;
							}
						}
						if (!found) {
							App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList.Add(slot);
							App.GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment = slot;
							App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache.Add(slot);
						}
					}
				} finally {
					slots.Dispose();
				}
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().SyncBagEquipmentLinks();
			App.Events.EventBus.BroadcastEmpty("equip:enchantChange");
		}
		/// <summary>
		/// Revision 1 swaps in the message's RoleList. Otherwise each loadout is matched by
		/// GetVersion, and an unmatched loadout is appended whole. A matched one keeps its own
		/// fields while its entries are merged by slot: an unknown slot is appended and a known
		/// slot takes the new equipIndex. The merged list is written back with SetEntries before
		/// EquipChange goes out.
		/// </summary>
		public void HandleEquipmentUpdate(App.Bundle.Bundle2 message) {
			if (message.GetRevision() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList.Clear();
				App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList = message.GetItems();
			} else {
				System.Collections.Generic.List<Game.Loadouts.Loadout2> roles = App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList;
				System.Collections.Generic.IEnumerator<Game.Loadouts.Loadout2> loadouts = message.GetItems().GetEnumerator();
				try {
					while (loadouts.MoveNext()) {
						ServerMessageHandler.PartnerMatcher matcher = new ServerMessageHandler.PartnerMatcher();
						matcher.info = loadouts.Current;
						// FindIndex returns the first loadout with the same version, so only that
						// one is merged.
						int index = roles.FindIndex(new System.Predicate<Game.Loadouts.Loadout2>(matcher.MatchesInfo));
						if (index == -1) {
							roles.Add(matcher.info);
							continue;
						}
						System.Collections.Generic.List<Game.LoadoutEntries.LoadoutEntry> current = roles[index].GetEntries();
						System.Collections.Generic.List<Game.LoadoutEntries.LoadoutEntry> updates = matcher.info.GetEntries();
						System.Collections.Generic.IEnumerator<Game.LoadoutEntries.LoadoutEntry> entries = updates.GetEnumerator();
						try {
							while (entries.MoveNext()) {
								ServerMessageHandler.EquipSlotMatcher slotMatcher = new ServerMessageHandler.EquipSlotMatcher();
								slotMatcher.Matcher = matcher;
								slotMatcher.Equip = entries.Current;
								int slotIndex = current.FindIndex(new System.Predicate<Game.LoadoutEntries.LoadoutEntry>(slotMatcher.MatchesSlot));
								if (slotIndex == -1) {
									current.Add(slotMatcher.Equip);
									continue;
								}
								current[slotIndex].equipIndex = slotMatcher.Equip.equipIndex;
							}
						} finally {
							entries.Dispose();
						}
						roles[index].SetEntries(current);
					}
				} finally {
					loadouts.Dispose();
				}
			}
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.EquipChange);
		}
		/// <summary>
		/// Region 1 swaps in the message's lines. Otherwise each line replaces every stored line
		/// with the same GetMin, and lines with no stored match are not added. The header fields
		/// below are copied whatever the region.
		/// </summary>
		public void HandleEnhanceUpdate(Sales.Orders.OrderMessage message) {
			if (message.GetRegion() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots.Clear();
				App.GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots = message.GetLines();
			} else {
				System.Collections.Generic.IEnumerator<Game.Ranges.ValueRange> lines = message.GetLines().GetEnumerator();
				try {
					while (lines.MoveNext()) {
						Game.Ranges.ValueRange line = lines.Current;
						for (int i = 0; i < App.GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots.Count; i++) {
							if (line.GetMin() == App.GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots[i].GetMin()) {
								App.GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots[i] = line;
							}
						}
					}
				} finally {
					lines.Dispose();
				}
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().RefreshTick = message.GetPriority();
			App.GameGlobals.GetInstance().GetLocalPlayerState().ChapterId = message.GetStatus();
			App.GameGlobals.GetInstance().GetLocalPlayerState().LastSyncTick = message.GetCode();
			// StatusValueB is derived from ChapterId through GetRelativeTime, so ChapterId must be
			// written first.
			App.GameGlobals.GetInstance().GetLocalPlayerState().StatusValueB = App.GameGlobals.GetInstance().GetLocalLogic().GetRelativeTime(App.GameGlobals.GetInstance().GetLocalPlayerState().ChapterId);
			// Any positive status sets PendingPeakNotice; zero or a negative value clears it.
			if (message.GetStatus() > 0) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().PendingPeakNotice = true;
			} else {
				App.GameGlobals.GetInstance().GetLocalPlayerState().PendingPeakNotice = false;
			}
			App.Events.EventBus.BroadcastEmpty("equip:enhanceChange");
		}
		/// <summary>
		/// Weight 1 swaps in the message's parcels. Otherwise each parcel is matched by
		/// GetSlotCount: the first match is replaced and the loop ends. A parcel that reaches the
		/// last index unmatched is appended, as is any parcel while the list is empty. Example:
		/// stored counts 2 and 4, incoming 6 is appended at i=1, then i=2 finds the appended parcel
		/// itself and breaks. No event is broadcast; only the bag links are resynced.
		/// </summary>
		public void HandleEquipCollectionUpdate(Sales.Shipments.ShipmentMessage message) {
			if (message.GetWeight() == 1) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Clear();
				App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList = message.GetParcels();
			} else {
				System.Collections.Generic.IEnumerator<App.Inventory.Containers.ItemContainer> parcels = message.GetParcels().GetEnumerator();
				try {
					while (parcels.MoveNext()) {
						App.Inventory.Containers.ItemContainer parcel = parcels.Current;
						if (App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Count > 0) {
							for (int i = 0; i < App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Count; i++) {
								if (parcel.GetSlotCount() == App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList[i].GetSlotCount()) {
									App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList[i] = parcel;
									break;
								}
								if (i == App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Count - 1) {
									App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Add(parcel);
								}
							}
							continue;
						}
						App.GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Add(parcel);
					}
				} finally {
					parcels.Dispose();
				}
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().SyncBagEquipmentLinks();
		}
		/// <summary>
		/// Flags 1 is a full snapshot: bag and wallets are cleared before the updates are applied,
		/// and no reward notice is shown. Other messages in mode FullList show a reward notice.
		/// </summary>
		public void HandleResourceInfo(App.Messages.Scenes.SceneGraph message, int requestType) {
			// The request type is cast to the client-to-server packet enum only so the log shows
			// its name.
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("OnResourceInfo: ").Append(((App.Net.GameMessage.PacketTypeC2S) requestType)).ToString());
			Gameplay.PlayerState state = App.GameGlobals.GetInstance().GetLocalPlayerState();
			// The level is captured before being overwritten so a level change can be detected.
			int oldLevel = App.GameGlobals.GetMainPlayer().GetActorInfo().Level;
			if (message.GetFlags() == 1) {
				state.BagItems.Clear();
				state.Wallets.Clear();
			} else
			if (message.GetMode() == GameConstants.GameConstants2.FullList) {
				Client.Utilities.GameHelpers.NotifyRewards(message);
			}
			// Wallet updates are applied before bag changes, after any snapshot clearing above.
			state.ApplyWalletUpdates(message.GetFrames());
			state.ApplyBagChanges(message.GetNodes());
			// Level and Exp are written before the comparison below, which relies on the old level
			// captured earlier; any change, up or down, enters the block.
			App.GameGlobals.GetMainPlayer().GetActorInfo().Level = message.Level;
			App.GameGlobals.GetMainPlayer().GetActorInfo().Exp = message.Experience;
			if (oldLevel != message.Level) {
				App.GameGlobals.GetInstance().Quest.Refresh();
				// No effect plays when the new level is 1.
				if (message.Level > 1) {
					PlayLevelUpEffect();
				}
				App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.GrowingBossInfo);
				// Skipped for snapshots. FindItemIdByLevel is called for the old and the new
				// level, and a Talisman effect is queued when the new result is larger, for
				// example 0 at the old level and 1 at the new.
				if (message.GetFlags() != 1 && App.GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALISMAN)) {
					int oldCount = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.FindItemIdByLevel(oldLevel);
					int newCount = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.FindItemIdByLevel(message.Level);
					if (oldCount < newCount) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().Campaign.AddEffect(EffectsUI.EffectController.EffectType.Talisman);
					}
				}
				// Notice 1002 goes out when the EquipSlotEnhance table has an entry for the new
				// level.
				if (App.GameGlobals.GetInstance().GetDataManager().EquipSlotEnhance().HasLevel(message.Level)) {
					global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
					notice.Id = 1002;
					App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
				}
				// These notices depend only on the new level: 1005 for each level from 11 to 20,
				// and 1007 for even levels from 22 (22, 24, 26 and so on). A jump from 10 to 13
				// sends 1005 once, and a jump from 21 to 23 sends neither.
				if (message.Level <= 20 && message.Level >= 11) {
					global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
					notice.Id = 1005;
					App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
				}
				if (message.Level >= 22 && message.Level % 2 == 0) {
					global::Models.Properties.PropertiesRecord notice = new global::Models.Properties.PropertiesRecord();
					notice.Id = 1007;
					App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, notice);
				}
			}
			// ResourceChange is broadcast on every call, level change or not.
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ResourceChange);
		}
		/// <summary>
		/// Spawns the level-up prefab on the main player's transform for 2 s on the Effect layer
		/// and plays the sound at the player's position. With the main UI panel open, a UI effect
		/// is also placed at half the UI width and half the height minus 100; with 1280 by 720 that
		/// is (640, 260).
		/// </summary>
		private void PlayLevelUpEffect() {
			UnityEngine.GameObject prefab = App.GameGlobals.GetInstance().GetResourceManager().LoadObject<UnityEngine.GameObject>("Comm/Levelup");
			App.Effects.EffectSpawnInfo effect = new App.Effects.EffectSpawnInfo();
			effect.Prefab = prefab;
			effect.followParent = true;
			effect.parent = App.GameGlobals.GetMainPlayer().GetTransform();
			effect.lifetime = 2f;
			effect.layer = x.Game.Layers.Effect;
			App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(effect);
			App.GameGlobals.GetInstance().GetInteractionManager().PlaySoundEffect("levelup", App.GameGlobals.GetMainPlayer().GetPosition());
			MainUi.MainUiPanel panel = App.GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUi.MainUiPanel>();
			if (panel != null) {
				UiFactories.WidgetFactory.CreateEffect("Comm/UI_Levelup01", panel, new UnityEngine.Vector2(Gui.GuiManager.UiWidth / 2, (Gui.GuiManager.UiHeight / 2 - 100)));
			}
		}
		/// <summary>
		/// In merge mode a stored partner is replaced, and a new one is added to the dictionary and
		/// passed to AddActivePartner. A partner counts as newly obtained when its currency becomes
		/// 1: a new partner arriving with 1, or a stored one going from any other value to 1. For
		/// those the id is published as "partner:new", an open recruit window is released, and the
		/// get-partners view opens unless the treasure page is showing. PartnerUpdate then carries
		/// only this message's entries, not the whole dictionary.
		/// </summary>
		public void HandlePartnerInfo(App.Catalog2.Catalog3 message) {
			Logging.DebugLog.LogInfo("NetReceiver PartnerInfo");
			System.Collections.Generic.Dictionary<int, App.Player.Profile.PlayerProfile2> partners = App.GameGlobals.GetInstance().GetLocalPlayerState().Partners;
			// Channel FullList is a full list: the dictionary is rebuilt. A partner id that repeats
			// within the message makes Dictionary.Add throw.
			if (message.GetChannel() == GameConstants.GameConstants2.FullList) {
				partners.Clear();
				for (int i = 0; i < message.GetEntries().Count; i++) {
					App.Player.Profile.PlayerProfile2 partner = message.GetEntries()[i];
					partners.Add(partner.partnerId, partner);
				}
			} else {
				for (int j = 0; j < message.GetEntries().Count; j++) {
					App.Player.Profile.PlayerProfile2 partner = message.GetEntries()[j];
					bool isNew = false;
					if (partners.ContainsKey(partner.partnerId)) {
						App.Player.Profile.PlayerProfile2 existing = partners[partner.partnerId];
						// Example: stored currency 0 and incoming 1 marks the partner new; stored
						// 1 and incoming 1 does not, so a repeated update shows nothing.
						if (existing.GetCurrency() != 1 && partner.GetCurrency() == 1) {
							isNew = true;
						}
						partners[partner.partnerId] = partner;
					} else {
						partners.Add(partner.partnerId, partner);
						App.GameGlobals.GetInstance().GetLocalPlayerState().AddActivePartner(partner);
						if (partner.GetCurrency() == 1) {
							isNew = true;
						}
					}
					if (isNew) {
						App.GameGlobals.GetInstance().GetUiManager().SetValue("partner:new", partner.partnerId);
						global::Ui.BaseWindow recruitWindow = App.GameGlobals.GetInstance().GetGuiManager().FindPopup(typeof (App.Partner.Recruit.PartnerRecruitWindow));
						if (recruitWindow != null) {
							recruitWindow.Release();
						}
						global::Ui.BaseWindow treasurePage = App.GameGlobals.GetInstance().GetGuiManager().FindPopup(typeof (App.Treasure.TreasurePage));
						if (treasurePage == null) {
							App.GameGlobals.GetInstance().GetGuiManager().OpenGetPartners();
						}
					}
				}
			}
			global::Models.Items.ItemsRecord record = new global::Models.Items.ItemsRecord();
			record.Items = message.GetEntries();
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.PartnerUpdate, record);
		}
		/// <summary>
		/// Replaces Tasks with the message's entries and broadcasts "partner:formation".
		/// </summary>
		public void HandleFormationInfo(App.Manifest.Manifest2 message) {
			Logging.DebugLog.LogInfo("NetReceiver FormationInfo");
			App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks = message.GetEntries();
			App.Events.EventBus.BroadcastEmpty("partner:formation");
		}
		/// <summary>
		/// The first type 6 modifier sets BaseLevel. Capacity 1 first resets BagCapacity to the
		/// progress total, StaminaCurrent to BaseStaminaLimit, and the reservation slot count from
		/// any type 3. The switch below then applies every modifier, so types 1 and 2 override
		/// those defaults: type 1 with value 20 and a progress total of 100 gives BagCapacity 120.
		/// Types 4 and 5 are stored as sent, and other types, 6 included, are ignored by the
		/// switch. Without capacity 1, fields lacking a modifier keep their values.
		/// </summary>
		public void HandleRmbInfo(Sales.Warehouses.WarehouseMessage message) {
			Logging.DebugLog.LogInfo("NetReceiver RmbInfo ");
			Gameplay.PlayerState state = App.GameGlobals.GetInstance().GetLocalPlayerState();
			System.Collections.Generic.List<Game.Modifiers.Modifier> modifiers = message.GetBins();
			if (baseLevelMatch == null) baseLevelMatch = new System.Predicate<Game.Modifiers.Modifier>(IsBaseLevelModifier);
			Game.Modifiers.Modifier baseLevel = modifiers.Find(baseLevelMatch);
			if (baseLevel != null) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().BaseLevel = baseLevel.value;
			}
			if (message.GetCapacity() == 1) {
				state.BagCapacity = App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetTotalValue();
				state.StaminaCurrent = GameConstants.GameConstants2.BaseStaminaLimit;
				for (int i = 0; i < message.GetBins().Count; i++) {
					if (message.GetBins()[i].type == 3) {
						state.Reservation.SetSlotCount(message.GetBins()[i].value);
					}
				}
			}
			for (int j = 0; j < message.GetBins().Count; j++) {
				Game.Modifiers.Modifier modifier = message.GetBins()[j];
				switch (modifier.type) {
				case 1:
					state.BagCapacity = modifier.value + App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetTotalValue();
					break;
				case 2:
					state.StaminaCurrent = modifier.value + GameConstants.GameConstants2.BaseStaminaLimit;
					break;
				case 3:
					state.Reservation.SetSlotCount(modifier.value);
					break;
				case 4:
					state.StaminaMax = modifier.value;
					break;
				case 5:
					state.UnlockStage = modifier.value;
					break;
				}
			}
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.RmbExtend);
		}
		/// <summary>
		/// Stores the ticket type as Revision and broadcasts FirstRecharge.
		/// </summary>
		public void HandleStatusType(App.Messages.Tickets.Ticket message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Revision = message.type;
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.FirstRecharge);
		}
		public void HandleMountInfo(Sales.Invoices.SampleMessage message) {
			Gameplay.PlayerState state = App.GameGlobals.GetInstance().GetLocalPlayerState();
			// The chat line needs AutoSyncEnabled, set in HandleLoadComplete, and a new level
			// above both 1 and the stored SelectedCollectionId, which is why this runs before that
			// field is overwritten below.
			if (App.GameGlobals.GetInstance().GetLocalPlayerState().AutoSyncEnabled && message.Level > state.Collection.SelectedCollectionId && message.Level > 1) {
				App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xitongxiaoxi-zuoqishengji", new object[] { "lv", message.Level}), "");
			}
			bool expChanged = false;
			// Expiry is compared with the stored CollectionSlots before that field is overwritten;
			// UpdateMountsExp is broadcast only when they differ.
			if (state.Collection.CollectionSlots != message.Expiry) {
				expChanged = true;
			}
			state.Collection.SelectedCollectionId = message.Level;
			state.Collection.CollectionSlots = message.Expiry;
			// Value i goes to the entry with id i + 1, which is created when missing, so three
			// values fill ids 1, 2 and 3. Entries above the message's count are left as they are.
			for (int i = 0; i < message.GetValues().Count; i++) {
				App.Emotes.EmoteSlot slot = state.FindCollectionEntry(i + 1);
				if (slot == null) {
					slot = new App.Emotes.EmoteSlot(i + 1);
					slot.UseCount = message.GetValues()[i];
					state.Collection.CollectionItems.Add(slot);
				} else {
					slot.UseCount = message.GetValues()[i];
				}
			}
			App.Events.EventBus.BroadcastEmpty("updatemounts:info");
			if (expChanged) {
				App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.UpdateMountsExp);
			}
		}
		/// <summary>
		/// changed is true when the limit differs from the stored SelectedMountId. It gates both
		/// the intro, which is shown only while MountCount is 0, and the UpdateMounts broadcast.
		/// Each tag marks the matching entry from FindMount as read; unknown tags are ignored.
		/// </summary>
		public void HandleRideInfo(Sales.Customers.CustomerConfigMessage message) {
			Gameplay.PlayerState state = App.GameGlobals.GetInstance().GetLocalPlayerState();
			bool changed = false;
			if (state.Mounts.SelectedMountId != message.GetLimit()) {
				changed = true;
			}
			state.Mounts.SelectedMountId = message.GetLimit();
			state.Mounts.MountCount = message.GetFlags();
			// MountSlots is 1 when the limit is non-zero and 0 otherwise.
			if (message.GetLimit() != 0) {
				state.Mounts.MountSlots = 1;
			} else {
				state.Mounts.MountSlots = 0;
			}
			if (state.Mounts.MountCount == 0) {
				if (changed) {
					state.ShowMountIntro(state.Mounts.MountSlots);
				}
			}
			for (int i = 0; i < message.GetTags().Count; i++) {
				App.Mails.MailEntry mount = state.FindMount(message.GetTags()[i]);
				if (mount != null) {
					mount.IsRead = true;
				}
			}
			if (changed) {
				App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.UpdateMounts);
			}
		}
		public void HandleUnlockList(App.Paging2.PageRange message) {
			System.Collections.Generic.List<int> unlocked = App.GameGlobals.GetInstance().GetLocalPlayerState().UnlockedFunctionIds;
			// End FullList is the full list: it replaces the stored ids silently. Any other value
			// appends ids and starts one unlock coroutine for each of them.
			if (message.GetEnd() == GameConstants.GameConstants2.FullList) {
				unlocked.Clear();
			}
			unlocked.AddRange(message.GetPages());
			if (message.GetEnd() != GameConstants.GameConstants2.FullList) {
				System.Collections.Generic.IEnumerator<int> pages = message.GetPages().GetEnumerator();
				try {
					while (pages.MoveNext()) {
						int id = pages.Current;
						// One coroutine starts for each id, and each waits on its own for a
						// dungeon scene.
						TaskRuntime.TaskManager.Instance().StartCoroutine(this.UnlockFunction(id), 0u);
					}
				} finally {
					pages.Dispose();
				}
			}
		}
		/// <summary>
		/// Waits until GameFlow reports a dungeon scene. Each pass subscribes to SceneLoaded and
		/// yields frame by frame until it fires, then checks again, so loading a non-dungeon scene
		/// just starts another wait. It then broadcasts UnlockAllUpdate and stores the unlock flag.
		/// An id whose FunctionUnlock entry has order 1 opens the unlock window; any other id, or
		/// one without an entry, gets an UnlockUpdate broadcast instead.
		/// </summary>
		private System.Collections.IEnumerator UnlockFunction(int unlock) {
			while (!App.GameGlobals.GetInstance().GetGameFlow().IsDungeonScene()) {
				// A fresh waiter per pass gives each subscription its own flag, and OnSceneLoaded
				// removes the subscription after the first event.
				ServerMessageHandler.SceneLoadWaiter sceneWaiter = new ServerMessageHandler.SceneLoadWaiter();
				sceneWaiter.sceneLoaded = false;
				sceneWaiter.sub = App.Events.EventBus.Subscribe(global::Messages.MessageKeys.SceneLoaded);
				sceneWaiter.sub.Handler = new System.Action<ArmyEvents.ArmyEvent>(sceneWaiter.OnSceneLoaded);
				while (!sceneWaiter.sceneLoaded) {
					yield return null;
				}
			}
			ItemWrappers.ItemRef<GameData.FunctionUnlock.FunctionUnlockInfo> unlockInfo = App.GameGlobals.GetInstance().GetDataManager().FunctionUnlock().GetItem(unlock);
			global::Models.Cost.CostRecord unlockEvent = new global::Models.Cost.CostRecord();
			unlockEvent.Cost = unlock;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.UnlockAllUpdate, unlockEvent);
			App.GameGlobals.GetInstance().GetLocalPlayerState().AddUnlockFlag(unlock);
			if (unlockInfo != null && unlockInfo.Value.GetOrder() == 1) {
				App.GameGlobals.GetInstance().GetGuiManager().OpenFunctionToUnlock(unlock);
			} else {
				global::Models.Cost.CostRecord update = new global::Models.Cost.CostRecord();
				update.Cost = unlock;
				App.Events.EventBus.Broadcast(global::Messages.MessageKeys.UnlockUpdate, update);
			}
		}
		/// <summary>
		/// Creates one client player for each troop; an empty list only logs a count of zero.
		/// </summary>
		public void HandleSceneInfo(global::Protocol.Squads.SquadList message) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("sceneInfo:  ").Append(message.GetTroops().Count).ToString());
			System.Collections.Generic.IEnumerator<Game.Session.Snapshot> troops = message.GetTroops().GetEnumerator();
			try {
				while (troops.MoveNext()) {
					Game.Session.Snapshot troop = troops.Current;
					this.CreatePlayer(troop);
				}
			} finally {
				troops.Dispose();
			}
		}
		/// <summary>
		/// Shared by HandleSceneInfo and HandlePlayerEnter.
		/// </summary>
		private void CreatePlayer(Game.Session.Snapshot snapshot) {
			App.GameGlobals.GetInstance().GetActorManager().CreateClientPlayer(snapshot);
		}
		public void HandlePlayerMove(global::Protocol.Movement.MoveCommand message) {
			// Uid holds the main player's uid, so the player's own moves are ignored.
			if (message.uid == App.GameGlobals.GetMainPlayer().GetActorInfo().Uid) {
				return;
			}
			// A uid with no client player is ignored. TELEPORT places the player at once; any
			// other move type walks it to the converted path position with MoveToGround.
			Actor.ActorController player = App.GameGlobals.GetInstance().GetActorManager().FindClientPlayer(message.uid);
			if (player != null) {
				if (message.type == global::Protocol.Movement.MoveCommand.MoveType.TELEPORT) {
					player.SetPosition(SceneManagement.SceneManager.ToWorldPosition(message.GetPath()));
				} else {
					player.MoveToGround(SceneManagement.SceneManager.ToWorldPosition(message.GetPath()), null);
				}
			}
		}
		public void HandlePlayerEnter(global::Protocol.Leaders.LeaderSlot message) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("player enter: ").Append(message.GetLeader().Uid).ToString());
			this.CreatePlayer(message.GetLeader());
		}
		public void HandlePlayerExit(global::Protocol.Players.PlayerInfo2 message) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("player exit: ").Append(message.uid).ToString());
			App.GameGlobals.GetInstance().GetActorManager().RemoveClientPlayer(message.uid);
		}
		/// <summary>
		/// Level 1 locks the activity list, and the first requirement with id 6019 supplies Rating
		/// through its limit. Each requirement then updates or creates its ActivityRecord, except
		/// that RecordIndex, read into openDays, filters two ids: 6017 is kept only from 28 on and
		/// 6016 only below 28. Example: at 27 the message's 6016 is kept and 6017 dropped; at 28 it
		/// is the reverse.
		/// </summary>
		public void HandleActivityInfo(App.Canvas.Layout2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsLocked = message.GetLevel() == 1;
			System.Collections.Generic.List<Game.Requirements.Requirement> requirements = message.GetItems();
			if (ratingMatch == null) ratingMatch = new System.Predicate<Game.Requirements.Requirement>(IsRatingRequirement);
			Game.Requirements.Requirement rating = requirements.Find(ratingMatch);
			if (rating != null) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().Rating = rating.GetLimit();
			}
			System.Collections.Generic.Dictionary<int, Activity.Records.ActivityRecord> activities = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			// Height FullList is a full list, so stored activities are dropped first.
			if (message.GetHeight() == GameConstants.GameConstants2.FullList) {
				activities.Clear();
			}
			// ids lists each kept requirement, new or already stored. A dropped id is left out of
			// it, and outside a full list any stored record for that id stays.
			System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
			int openDays = App.GameGlobals.GetInstance().GetLocalLogic().RecordIndex;
			for (int i = 0; i < message.GetItems().Count; i++) {
				Game.Requirements.Requirement requirement = message.GetItems()[i];
				if (requirement.GetId() == 6017) {
					if (openDays < 28) {
						continue;
					}
				} else if (requirement.GetId() == 6016) {
					if (openDays >= 28) {
						continue;
					}
				}
				ids.Add(requirement.GetId());
				Activity.Records.ActivityRecord activity = null;
				if (!activities.ContainsKey(requirement.GetId())) {
					activity = new Activity.Records.ActivityRecord(requirement);
					activities.Add(activity.Id, activity);
				} else {
					// An existing record has its number, progress, limit and threshold refreshed
					// from the requirement; a new id is built by the ActivityRecord constructor
					// instead.
					activity = activities[requirement.GetId()];
					activity.Number = requirement.number;
					activity.Progress = requirement.GetCap();
					activity.Limit = requirement.GetThreshold();
					activity.Threshold = requirement.GetLimit();
				}
			}
			global::Models.Ids.IdsRecord record = new global::Models.Ids.IdsRecord();
			record.Ids = ids;
			// Reservation and Signin counts are refreshed before "activity:info" and
			// "getReward:btnLock" go out.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.RefreshCounts(record);
			App.GameGlobals.GetInstance().GetLocalPlayerState().Signin.RefreshCount();
			App.Events.EventBus.Broadcast("activity:info", record);
			App.Events.EventBus.BroadcastEmpty("getReward:btnLock");
		}
		/// <summary>
		/// Copies three values into DungeonStats without broadcasting.
		/// </summary>
		public void HandleDungeonSettings(global::Messages.Header.RecordHeader message) {
			App.GameGlobals.GetInstance().Dungeon.DungeonStats().Tertiary = message.normal;
			App.GameGlobals.GetInstance().Dungeon.DungeonStats().Secondary = message.GetBuild();
			App.GameGlobals.GetInstance().Dungeon.DungeonStats().Primary = message.GetPatch();
		}
		/// <summary>
		/// For request type 241, a code of 0 broadcasts DepositPayOk and any other code is logged
		/// as a deposit error. Every call is then logged, and only code 0 with request type 0 stops
		/// there. All other pairs reach ErrorUpdate with Min as the code and Max as the request
		/// type, so a deposit success (0, 241) is broadcast there as well.
		/// </summary>
		public void HandleErrorInfo(App.Dimensions.Dimensions3 error, int requestType) {
			if (requestType == 241) {
				if (error.GetHeight() == 0) {
					App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.DepositPayOk);
				} else {
					UnityEngine.Debug.LogError("Deposit error: " + error.GetHeight());
				}
			}
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("server ErrorInfo, ErrorCode : ").Append(error.GetHeight()).Append(", requestType: ").Append(((App.Net.GameMessage.PacketTypeC2S) requestType)).ToString());
			if (error.GetHeight() == 0 && requestType == 0) {
				return;
			}
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ErrorUpdate, new global::Models.Range.RangeRecord { Min = error.GetHeight(), Max = requestType });
		}
		/// <summary>
		/// Wraps the query as a RewardRecord for FighterInfo listeners without storing it.
		/// </summary>
		public void HandleRewardInfo(App.Queries.Query message) {
			global::Models.Reward.RewardRecord record = new global::Models.Reward.RewardRecord();
			record.Query = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.FighterInfo, record);
		}
		/// <summary>
		/// Only logs the result's Y value.
		/// </summary>
		public void HandleGmCommandResult(App.Points.Point2 message) {
			Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("gm cmd ret: ").Append(message.GetY()).ToString());
		}
		/// <summary>
		/// Logs the flags and timestamp, then hands the whole message to SubmitSyncPacket.
		/// </summary>
		public void HandleVitalityClock(App.Headers.Header2 message) {
			Logging.DebugLog.LogInfo(string.Format("vitality clock: {0}, extra: {1}", message.GetFlags(), message.GetTimestamp()));
			App.GameGlobals.GetInstance().GetLocalPlayerState().SubmitSyncPacket(message);
		}
		public void HandleTimeIndex(App.Segments.Segment message) {
			Logging.DebugLog.LogInfo(string.Format("time index: {0} starttime: {1} week: {2}", message.index, message.starttime, message.GetId()));
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetTimeIndex, new Tasks.SecondaryTask { SecondaryExecutor = message });
		}
		/// <summary>
		/// After the talismans are updated, "talisman:info" always goes out. Outside a full
		/// snapshot, "talisman:get" follows when the pending count grew. Each pending talisman
		/// whose Rank is not found among the previous ones also gets a chat line with its name in
		/// the level color of GetAttr1 and a count of 1. Example: previous ranks 1 and 2, now 1, 2
		/// and 3: the count goes from 2 to 3 and one line is sent, for rank 3.
		/// </summary>
		public void HandleTalismanInfo(global::Messages.Catalog2.Catalog3 message) {
			// Sequence FullList is a full snapshot: no change, get or chat events are raised for it.
			if (message.GetSequence() != GameConstants.GameConstants2.FullList && message.GetEntries().Count > 0) {
				global::Models.Units.UnitsRecord changed = new global::Models.Units.UnitsRecord();
				changed.Talismans = message.GetEntries();
				App.Events.EventBus.Broadcast("talisman:change", changed);
			}
			System.Collections.Generic.List<App.ItemRecords.ItemRecord> previous = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans();
			int previousCount = 0;
			// The count is read before UpdateTalismans; for a full snapshot it stays 0.
			if (message.GetSequence() != GameConstants.GameConstants2.FullList) {
				previousCount = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans().Count;
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.UpdateTalismans(message);
			App.Events.EventBus.BroadcastEmpty("talisman:info");
			if (message.GetSequence() != GameConstants.GameConstants2.FullList) {
				int currentCount = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans().Count;
				if (currentCount > previousCount) {
					App.Events.EventBus.BroadcastEmpty("talisman:get");
				}
				System.Collections.Generic.List<App.ItemRecords.ItemRecord> current = App.GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans();
				System.Collections.Generic.IEnumerator<App.ItemRecords.ItemRecord> talismans = current.GetEnumerator();
				try {
					while (talismans.MoveNext()) {
						ServerMessageHandler.TalismanMatcher matcher = new ServerMessageHandler.TalismanMatcher();
						matcher.Talisman = talismans.Current;
						App.ItemRecords.ItemRecord existing = previous.Find(new System.Predicate<App.ItemRecords.ItemRecord>(matcher.MatchesTalisman));
						if (existing == null) {
							GameData.Items.ItemInfo item = App.GameGlobals.GetInstance().GetDataManager().Talisman().GetItem(matcher.Talisman.ConfigId).Value;
							App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xitongxiaoxi71", new object[] { "RewardId", App.Text2.ColorPalette.GetLevelColor(item.GetAttr1()) + item.name, "Num", 1}), "");
						}
					}
				} finally {
					talismans.Dispose();
				}
			}
		}
		/// <summary>
		/// Wraps the message in an event object and broadcasts it without storing anything, as the
		/// next few handlers also do.
		/// </summary>
		public void HandleChargeInfo(global::Messages.Counters2.Counters3 message) {
			App.RoundOrderMessage args = new App.RoundOrderMessage();
			args.RoundOrder = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ChooseImmortalInfo, args);
		}
		public void HandleTaskInfo(global::Messages.Folder.Folder2 message) {
			App.GodListMessage args = new App.GodListMessage();
			args.GodList = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ImmortalInfo, args);
		}
		public void HandleBoxInfo(global::Wire.Roster.RosterBatch message) {
			App.Social.Contacts.FriendListMessage args = new App.Social.Contacts.FriendListMessage();
			args.ListData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.GamList, args);
		}
		public void HandleBoxReward(global::Wire.Profile.ProfileRecord message) {
			App.Social.Chat.ChatMessageEvent args = new App.Social.Chat.ChatMessageEvent();
			args.ChatData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ChatInfo, args);
		}
		public void HandleFriendInfo(App.Layouts.Layout2 message) {
			ArmyRefreshEvents.ArmyRefreshEvent args = new ArmyRefreshEvents.ArmyRefreshEvent();
			args.AssistantResponse = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.HelperInfo, args);
		}
		public void HandleMessageInfo(App.Groups.GroupList message) {
			App.Social.Recommend.RecommendListMessage args = new App.Social.Recommend.RecommendListMessage();
			args.RecommendData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.OfflineChatNew, args);
		}
		/// <summary>
		/// Stores the list on Notices before AutoBattleInstanceInfo is broadcast.
		/// </summary>
		public void HandleArenaInfo(App.Numbers.NumberList message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Notices.SetDungeonList(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AutoBattleInstanceInfo);
		}
		public void HandleBattleEnter(App.Saves.SaveData message) {
			// IsBattle is set here and cleared by HandleBattleExit, each followed by its own
			// broadcast.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle = true;
			App.GameGlobals.GetInstance().GetLocalPlayerState().Notices.SetSweepInfo(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AutoBattleStartInfo);
		}
		public void HandleBattleExit() {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle = false;
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AutoBattleCanelInfo);
		}
		public void HandleBagInfo(global::Wire.Mailbox.MailboxBatch message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Quests.SetPartners(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.HeroDungeonInfo);
		}
		public void HandleBagItemUpdate(global::Wire.Mailbox.MailboxBatch message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Quests.SetEntries(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.HeroDungeonInfo);
		}
		/// <summary>
		/// Both acknowledgements ignore their message and broadcast HeroInstanceRewardInfo.
		/// </summary>
		public void HandleNoopAckOne(global::Wire.Schedule.ScheduleBatch message) {
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.HeroInstanceRewardInfo);
		}
		public void HandleNoopAckTwo(global::Wire.Schedule.ScheduleBatch message) {
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.HeroInstanceRewardInfo);
		}
		/// <summary>
		/// This and the Hero handlers below, except HandleHeroAck, hand the message to one Energy
		/// setter and then broadcast their own key.
		/// </summary>
		public void HandleHeroUpdate(global::Wire.Ledger2.LedgerBook message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetGroup(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmylistInfo);
		}
		public void HandleHeroRemove(App.Profiles2.PlayerProfile2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetTarget(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmybaseInfo);
		}
		public void HandleHeroAck(App.Timestamps.Timestamps2 message) {
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyapplicationplayerInfo);
		}
		public void HandleHeroStatus(global::Wire.Catalog2.CatalogIndex message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetFormation(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyapplicationInfo);
		}
		public void HandleHeroLevel(global::Wire.Roster2.RosterSheet message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetMarch(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmymemberlistInfo);
		}
		public void HandleHeroSkin(global::Wire.Profile2.ProfileRecord message) {
			// The label becomes the main player's Title before the Energy update.
			App.GameGlobals.GetMainPlayer().GetActorInfo().Title = message.GetLabel();
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetCapacity(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyplayerInfo);
		}
		public void HandleFunctionAck() {
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyCreate);
		}
		public void HandleHeroTrain(global::Wire.Stamp.StampRecord message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetOwner(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyDataupdataInfo);
		}
		public void HandleHeroEquip(global::Wire.Cart.CartState message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.SetLeaderAndRefresh(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AemyTechInfo);
		}
		/// <summary>
		/// Wraps the tally list as a GemRecord for ArmyRewardInfo listeners.
		/// </summary>
		public void HandleGiftInfo(global::Wire.Tally.TallyList message) {
			global::Models.Gem.GemRecord record = new global::Models.Gem.GemRecord();
			record.Tally = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ArmyRewardInfo, record);
		}
		public void HandleTalentInfo(Sales.Products.InvoiceMessage message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Tower.UpdateSkills(message);
			// Field 1 is the resets paid so far: the talent panel reprices a reset on this event.
			App.GameGlobals.GetInstance().GetLocalPlayerState().WashCount = message.GetInvoiceId();
			App.Events.EventBus.BroadcastEmpty("talent:info");
		}
		public void HandleTalentLevel(global::Wire.Ledger.LedgerBatch message) {
			// Applies the update to the Shop state, then broadcasts CultureInfo.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Shop.ApplyUpdate(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.CultureInfo);
		}
		public void HandleCurrencyInfo(global::Protocol.Stats.StatBlock2 message) {
			// Progress loads the full block here, while HandleCurrencyUpdate applies rewards on
			// top; each broadcasts its own key.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.LoadProgress(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.abbm);
		}
		public void HandleCurrencyUpdate(global::Protocol.Items.ItemList2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.ApplyRewards(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.abbn);
		}
		public void HandleRankInfo(App.Manifests.Manifest2 message) {
			global::Models.Quest.QuestRecord record = new global::Models.Quest.QuestRecord();
			record.Manifest = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.OtherAllFight, record);
		}
		/// <summary>
		/// The quest handlers write to Timers. HandleQuestProgress alone broadcasts nothing, and
		/// HandleQuestReward also sends "getReward:btnLock", the key HandleActivityInfo uses.
		/// </summary>
		public void HandleQuestUpdate(global::Protocol.StatLists.StatList message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Timers.SetCalendar(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.RegistInfo);
		}
		public void HandleQuestProgress(global::Protocol.Ranges.IntPair2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Timers.SetProgress(message);
		}
		public void HandleQuestReward(App.Protocol.ItemGroup message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Timers.SetReward(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.MailReward_Info);
			App.Events.EventBus.BroadcastEmpty("getReward:btnLock");
		}
		public void HandleAchievementInfo(global::Protocol.Rankings.RankList2 message) {
			global::Models.Equip.EquipRecord record = new global::Models.Equip.EquipRecord();
			record.Ranks = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.RankInfo, record);
		}
		/// <summary>
		/// BattleInit goes out before the cards are stored. Cards are replaced only when the
		/// settings hold at least one item, so an empty list keeps the previous cards.
		/// </summary>
		public void HandleWorldBossBattle(SceneProto.SceneEntry message) {
			BattleCore.BattleStartEvent battle = new BattleCore.BattleStartEvent();
			battle.Report = message.SceneData;
			battle.battleType = x.Game.BattleType.WorldBoss;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
			if (message.SceneData.GetSettings() != null && message.SceneData.GetSettings().item != null && message.SceneData.GetSettings().item.Count > 0) {
				App.GameGlobals.GetInstance().WorldBoss.SetCards(message.SceneData.GetSettings().item);
			}
		}
		public void HandleWorldBossDamage(ProgressProto.ProgressReport message) {
			// Loads the report into WorldBoss before WorldBossPlayerInfo is broadcast; the next
			// two handlers likewise update WorldBoss first.
			App.GameGlobals.GetInstance().WorldBoss.LoadFrom(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.WorldBossPlayerInfo);
		}
		public void HandleWorldBossRank(IdOnlyProto.SingleValue message) {
			App.GameGlobals.GetInstance().WorldBoss.ApplyHp(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.WorlBossHpChange);
		}
		public void HandleWorldBossTime(ListedItemProto.ItemList2 message) {
			App.GameGlobals.GetInstance().WorldBoss.Effects = message.Items;
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.WorldBossRankChange);
		}
		/// <summary>
		/// Each Seal handler passes its message to one Debt method and then broadcasts one key.
		/// </summary>
		public void HandleSealInfo(Leaderboards.Ranking3 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.ApplyRank(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArenaInfo);
		}
		public void HandleSealUpdate(TaggedItemProto.TaggedItemBatch message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.UpdateItems(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArenaRecordInfo);
		}
		public void HandleSealLevel(ItemBatchProto.ItemBatch message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.UpdateStates(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArenaRankInfo);
		}
		public void HandleSealSkill(Playlists.Playlist2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.UpdateEvents(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArenaFirstBattleInfo);
		}
		/// <summary>
		/// The same event object goes first to PvpBattleStart, then to BattleInit. autoStart false
		/// and the rank after battle are set before either.
		/// </summary>
		public void HandlePvpBattle(App.RankedBindings.RankedBinding message) {
			BattleCore.RankedBattleStartEvent battle = new BattleCore.RankedBattleStartEvent();
			battle.Report = message.GetTarget();
			battle.rankAfterBattle = message.rank;
			battle.BattleType = x.Game.BattleType.PVP;
			battle.autoStart = false;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.PvpBattleStart, battle);
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
		}
		public void HandleSealReward(ItemSetProto.ItemSet message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.UpdateRewards(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ActivityCoolInfo);
		}
		public void HandleCardInfo(Orders.Order message) {
			// The Card handlers each pass the message to one Reservation method before
			// broadcasting.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.RebuildItems(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.REFINE_SOUL_SHUFFLE_INFO);
		}
		public void HandleCardUpdate(global::Protocol.Inventories.Inventory3 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.UpdateEntries(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.REFINE_SOUL_INFO);
		}
		public void HandleCardLevel(global::Protocol.Events.EventLog message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.TrimResults(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.RefineSoulRecordInfo);
		}
		/// <summary>
		/// Like HandleBattleResult, but with battle type Soul and no log line.
		/// </summary>
		public void HandleSoulBattle(App.Bindings3.Binding message) {
			BattleCore.BattleStartEvent battle = new BattleCore.BattleStartEvent();
			battle.Report = message.GetTarget();
			battle.battleType = x.Game.BattleType.Soul;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
		}
		public void HandleCardStar(global::Catalog.Product message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.UpdateSlots(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.Servant_Info);
		}
		public void HandleCardSkill(global::Social.Profile3 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.SetConfig(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.FriendServantInfo);
		}
		/// <summary>
		/// Copies each named text into Properties by title, so a title repeated in the message
		/// keeps its last value. NetMailInfo is broadcast before the record is added to
		/// PendingMessages, and the log line is written at error level.
		/// </summary>
		public void HandleMailInfo(global::Wire.Inventory.InventoryBatch message) {
			global::Models.Properties.PropertiesRecord mail = new global::Models.Properties.PropertiesRecord();
			mail.Id = message.Id;
			Logging.DebugLog.LogError(new System.Text.StringBuilder().Append("mailInfo  id: ").Append(mail.Id).Append("  lv:").Append(App.GameGlobals.GetMainPlayer().GetActorInfo().Level).ToString());
			System.Collections.Generic.IEnumerator<global::Protocol.Text.NamedText> items = message.GetItems().GetEnumerator();
			try {
				while (items.MoveNext()) {
					global::Protocol.Text.NamedText item = items.Current;
					mail.Properties[item.GetTitle()] = item.value;
				}
			} finally {
				items.Dispose();
			}
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, mail);
			App.GameGlobals.GetInstance().GetLocalPlayerState().PendingMessages.Add(mail);
		}
		public void HandleNoticeInfo(global::Protocol.Trades.TradeOffer message) {
			EquipmentMessages.EquipmentMessage args = new EquipmentMessages.EquipmentMessage();
			args.itemData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.EquipInfo, args);
		}
		/// <summary>
		/// Builds the record as HandleMailInfo does, but sends it as NetSystemMessage and does not
		/// keep it.
		/// </summary>
		public void HandleMailUpdate(global::Wire.Inventory.InventoryBatch message) {
			global::Models.Properties.PropertiesRecord mail = new global::Models.Properties.PropertiesRecord();
			mail.Id = message.Id;
			System.Collections.Generic.IEnumerator<global::Protocol.Text.NamedText> items = message.GetItems().GetEnumerator();
			try {
				while (items.MoveNext()) {
					global::Protocol.Text.NamedText item = items.Current;
					mail.Properties[item.GetTitle()] = item.value;
				}
			} finally {
				items.Dispose();
			}
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetSystemMessage, mail);
		}
		public void HandleShopInfo(global::Protocol.Records.RecordBatch message) {
			// The Shop handlers each set one Guild value before broadcasting their key.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.SetStrongholdList(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyBattle_world);
		}
		public void HandleShopBuy(global::Protocol.Stats2.StatsReport message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.SetArmyQueue(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyBattle_queue);
		}
		public void HandleShopRefresh(global::Protocol.Profiles.ProfileUpdate message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.SetGarrison(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyBattleRealtime);
		}
		public void HandleShopLimit(global::Protocol.Lists.ResultPage message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.SetBattleBuffs(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyBaTTLE_Buff);
		}
		public void HandleShopPrice(global::Protocol.Rewards.RewardBundle message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.SetAllies(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.ArmyBattleTeamData);
		}
		public void HandleGuildStatus(App.Dimensions2.Size2 message) {
			// Stores the height as EventId without broadcasting.
			App.GameGlobals.GetInstance().GetLocalPlayerState().EventId = message.GetHeight();
		}
		/// <summary>
		/// Skips the refresh when under 300 s of real time have passed since the last one and
		/// PlayerData is already set. With the last refresh at 1000 s, a call at 1200 s is skipped
		/// and one at 1301 s runs. Otherwise the sorted friends list is cleared and the platform is
		/// asked for endpoints, whose callback ends the first wait.
		/// </summary>
		private System.Collections.IEnumerator RefreshFriends() {
			ServerMessageHandler.FriendsRequest friendsRequest = new ServerMessageHandler.FriendsRequest();
			if ((UnityEngine.Time.realtimeSinceStartup - this.lastFriendsRefreshTime) < 300f && App.GameGlobals.GetInstance().SocialAndWhisper.PlayerData != null) {
				this.friendsTask = null;
				yield break;
			}
			friendsRequest.wait = true;
			friendsRequest.requestFriends = false;
			App.GameGlobals.GetInstance().SocialAndWhisper.SortedFriends.Clear();
			App.GameGlobals.GetInstance().GetPlatformManager().RegisterSocialCallback(new System.Action<App.Endpoints.EndpointSet>(friendsRequest.OnFriendsInfo));
			// Waits for the endpoint callback. If a request was sent, it then waits until the
			// friends list is not empty, at most 30 s (chosen): a reply with no entries, or none, ends it too.
			while (friendsRequest.wait) {
				yield return null;
			}
			if (friendsRequest.requestFriends) {
				System.Collections.Generic.List<App.Messages.Mail.MailMessage> friendsList = App.GameGlobals.GetInstance().SocialAndWhisper.SortedFriends;
				float waitTime = 30f;
				while (friendsList.Count <= 0 && waitTime > 0) {
					// The 30 s budget counts down with Time.deltaTime, so it follows scaled frame
					// time, unlike the 300 s gate.
					waitTime -= UnityEngine.Time.deltaTime;
					yield return null;
				}
			}
			// The time is stamped after the waits, so the 300 s window counts from when the
			// refresh ends.
			this.lastFriendsRefreshTime = UnityEngine.Time.realtimeSinceStartup;
			this.friendsTask = null;
		}
		/// <summary>
		/// Chat lines need AutoSyncEnabled and a stored value other than 0, so the first value
		/// after login is only stored. A rise starts a friends refresh when none is running and
		/// posts "+" and the difference in green; a drop posts "-" and the difference in red.
		/// Example: stored 1500 and new 1620 posts +120. The new value is stored and CombatUpdate
		/// is broadcast on every call.
		/// </summary>
		public void HandleBattlePowerInfo(App.Intervals.Interval message) {
			if (App.GameGlobals.GetInstance().GetLocalPlayerState().AutoSyncEnabled && App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds != 0) {
				if (message.GetEnd() > App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds) {
					if (this.friendsTask == null) {
						this.friendsTask = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.RefreshFriends(), 0);
					}
					App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(new System.Text.StringBuilder().Append(App.Text2.ColorPalette.WhiteColor).Append("+").Append(App.Text2.ColorPalette.GreenColor).Append((message.GetEnd() - App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds)).ToString(), "zhandouli");
				} else if (message.GetEnd() < App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds) {
					App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(new System.Text.StringBuilder().Append(App.Text2.ColorPalette.WhiteColor).Append("-").Append(App.Text2.ColorPalette.RedColor).Append((App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds - message.GetEnd())).ToString(), "zhandouli");
				}
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds = message.GetEnd();
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.CombatUpdate);
		}
		public void HandleDungeonBoss(App.IntSequences.IntSequence message) {
			// The dungeon boss handlers each apply the message to one Vip method.
			// HandleDungeonClear also sends the message as an inactive ChoiceRecord.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Vip.ApplyTalismanIds(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.TenCutBuffInfo);
		}
		public void HandleDungeonBossUpdate(App.Layouts2.Layout2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Vip.ApplyEntries(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.TenCutRecordInfo);
		}
		public void HandleDungeonBossReward(App.ItemCollections.ItemCollection message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Vip.ApplyItems(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.TenCutOppInfo);
		}
		public void HandleDungeonClear(App.NamedGroups.NamedGroup message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Vip.ApplyDetails(message);
			global::Models.Choice.ChoiceRecord record = new global::Models.Choice.ChoiceRecord();
			record.Choice = message;
			record.IsActive = false;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BATTLE_RECORD, record);
		}
		public void HandleDungeonRank(App.Catalogs.Catalog3 message) {
			global::Models.Task.TaskRecord record = new global::Models.Task.TaskRecord();
			record.Catalog = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.CombatInfo, record);
		}
		public void HandleActivityStatus(App.Recipes.RecipeBook message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Achievements = message;
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.InstanceEnterNum);
		}
		public void HandleArenaRank(App.Stats5.PlayerStats message) {
			PlayerEvents.PlayerDataArgs args = new PlayerEvents.PlayerDataArgs();
			args.PlayerData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.RushInfo, args);
		}
		public void HandleRushBattle(App.Equipment2.EquipmentItem message) {
			BattleCore.BattleStartEvent battle = new BattleCore.BattleStartEvent();
			battle.battleType = x.Game.BattleType.Rush;
			battle.Report = message.GetPayload();
			// The Rush battle type is published as the "RushBattleType" UI value before
			// BattleInit.
			App.GameGlobals.GetInstance().GetUiManager().SetValue("RushBattleType", battle.battleType);
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
		}
		public void HandleRushInfo(App.Inventory2.InventoryList message) {
			RankEvents.RankDataArgs args = new RankEvents.RankDataArgs();
			args.RankData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.RushRankInfo, args);
		}
		public void HandleRushReward(Energy.EnergyBundle message) {
			EnergyEvents.EnergyDataArgs args = new EnergyEvents.EnergyDataArgs();
			args.EnergyData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.RushRewardInfo, args);
		}
		public void HandleTowerInfo(App.Scripts.ScriptBlock message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.SetSchedule(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AuctionInfo);
		}
		public void HandleTowerUpdate(App.Protocol.Room.RoomListMessage message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Pets.SetSelectedItem(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.PubInfo);
		}
		public void HandlePveStart(global::Progress.IndexedPayload message) {
			UnityEngine.Debug.Log(new System.Text.StringBuilder().Append("pvestart: ").Append(message.GetAmount()).ToString());
			global::Models.Battle.BattleEntryRecord entry = new global::Models.Battle.BattleEntryRecord();
			entry.Battle = message.GetPayload();
			entry.BattleType = x.Game.BattleType.Normal;
			// Amount 6 makes the entry a Rush battle and publishes that type as "RushBattleType";
			// any other amount stays Normal.
			if (message.GetAmount() == 6) {
				entry.BattleType = x.Game.BattleType.Rush;
				App.GameGlobals.GetInstance().GetUiManager().SetValue("RushBattleType", entry.BattleType);
			}
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattlePveStart, entry);
		}
		public void HandlePveEnd() {
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.BattlePveEnd);
		}
		public void HandleBattleStartNotice(App.Protocol.Scene.SceneStateMessage message) {
			// MaxHp and Turn both take battleId and Hp takes sceneId, as written; Unit carries the
			// message's Info.
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleReward, new global::Models.Countdown.CountdownRecord { MaxHp = message.battleId, Turn = message.battleId, Hp = message.sceneId, Unit = message.Info });
		}
		public void HandleExploreInfo(App.Colors.ColorRgba message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Rewards.RecordAnswer(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.MisteriosoExploreInfo);
		}
		public void HandleExploreUpdate(App.Transforms.Transform3D message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Rewards.RecordExploreResult(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.MisteriosoExploreIdInfo);
		}
		public void HandleGuildInfo(global::Inventory.ItemSet message) {
			App.Social.Blacklist.BlacklistMessage args = new App.Social.Blacklist.BlacklistMessage();
			args.BlacklistData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.RecommendFriend, args);
		}
		public void HandleGuildMember(App.Protocol.Group.GroupMessage message) {
			global::Models.Mark.MarkRecord record = new global::Models.Mark.MarkRecord();
			record.Message = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.IslandIslandInfo, record);
		}
		public void HandleTeamInfo(App.Protocol.Stats.StatsMessage message) {
			// Stat4 and Stat5 of the previous message are kept, or 0 and 0 when there is none.
			// IslandPlayer is always broadcast, and IslandBuffChange follows only when either stat
			// changed, carrying the old values as X and Y. Example: a first message with 0 and 0
			// sends no change; a later 3 and 0 sends X 0, Y 0.
			App.Protocol.Stats.StatsMessage previous = App.GameGlobals.GetInstance().GetLocalPlayerState().Skins;
			int oldStat4 = 0;
			int oldStat5 = 0;
			if (previous != null) {
				oldStat4 = previous.Stat4;
				oldStat5 = previous.Stat5;
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().Skins = message;
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.IslandPlayer);
			if (oldStat4 != message.Stat4 || oldStat5 != message.Stat5) {
				global::Models.Position.PositionRecord change = new global::Models.Position.PositionRecord();
				change.X = oldStat4;
				change.Y = oldStat5;
				App.Events.EventBus.Broadcast(global::Messages.MessageKeys.IslandBuffChange, change);
			}
		}
		/// <summary>
		/// Sends the same two broadcasts as HandlePvpBattle, for an Island battle with no autoStart
		/// or rank set.
		/// </summary>
		public void HandleIslandBattle(App.Protocol.Profile.PlayerMessage message) {
			BattleCore.BattleStartEvent battle = new BattleCore.BattleStartEvent();
			battle.Report = message.Profile;
			battle.battleType = x.Game.BattleType.Island;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.PvpBattleStart, battle);
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.BattleInit, battle);
		}
		public void HandleIslandInfo(App.Protocol.Inventory.ItemListMessage message) {
			// Value2 FullList replaces the stored messages. Otherwise the items are appended.
			if (message.Value2 == GameConstants.GameConstants2.FullList) {
				App.GameGlobals.GetInstance().GetLocalPlayerState().Messages.Clear();
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().Messages.AddRange(message.Items);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.IslandRecord);
		}
		public void HandleIslandReward(global::Text.TextCollection message) {
			global::Models.Badge.BadgeRecord record = new global::Models.Badge.BadgeRecord();
			record.Texts = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.IslandReward, record);
		}
		public void HandleConfigInfo(global::Records.RecordGroup message) {
			// Each record is inserted or overwritten by index; counters absent from the message
			// keep their values.
			System.Collections.Generic.IEnumerator<App.Wire.Tally.Tally2> records = message.GetRecords().GetEnumerator();
			try {
				while (records.MoveNext()) {
					App.Wire.Tally.Tally2 record = records.Current;
					if (!App.GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters.ContainsKey(record.GetIndex())) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters.Add(record.GetIndex(), record.value);
					} else {
						App.GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters[record.GetIndex()] = record.value;
					}
				}
			} finally {
				records.Dispose();
			}
		}
		public void HandleActivityDefine(global::Catalog2.BundleSet message) {
			// Logs each primary item's fields, then passes the whole message to
			// Invites.SetItemSource.
			System.Collections.Generic.IEnumerator<App.Messages.Equipment.EquipmentMessage> items = message.GetPrimaryItems().GetEnumerator();
			try {
				while (items.MoveNext()) {
					App.Messages.Equipment.EquipmentMessage item = items.Current;
					Logging.DebugLog.LogInfo(new System.Text.StringBuilder().Append("Define Activity: ").Append(item.GetKind()).Append(item.GetSlot()).Append("  -  ").Append(item.GetGrade()).Append("  --  ").Append(item.GetBonus()).ToString());
				}
			} finally {
				items.Dispose();
			}
			App.GameGlobals.GetInstance().GetLocalPlayerState().Invites.SetItemSource(message);
		}
		public void HandleActivityReward(App.Messages.Dimensions.Size2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Signin.ReadValue(message);
		}
		public void HandleWorldBossOpen(Scene.SceneRecord message) {
			App.GameGlobals.GetInstance().WorldBoss.SetIsDead(true);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.WorldBossEnd);
		}
		/// <summary>
		/// Makes two passes over the same labels. The first inserts or overwrites every
		/// text-to-value pair in TextOverrides. The second parses every text as an integer and
		/// passes the value for 10101 to ParseValueTwo and the value for 10102 to ParseValueOne. A
		/// text that is not an integer makes int.Parse throw FormatException after the first pass
		/// has stored everything.
		/// </summary>
		public void HandleSettingInfo(App.Messages.EntryLists.EntryList2 message) {
			System.Collections.Generic.Dictionary<string, string> overrides = App.GameGlobals.GetInstance().GetLocalPlayerState().TextOverrides;
			System.Collections.Generic.IEnumerator<App.Wire.Label.Label2> labels = message.GetItems().GetEnumerator();
			try {
				while (labels.MoveNext()) {
					App.Wire.Label.Label2 label = labels.Current;
					if (overrides.ContainsKey(label.GetText())) {
						overrides[label.GetText()] = label.value;
						continue;
					}
					overrides.Add(label.GetText(), label.value);
				}
			} finally {
				labels.Dispose();
			}
			System.Collections.Generic.IEnumerator<App.Wire.Label.Label2> settings = message.GetItems().GetEnumerator();
			try {
				while (settings.MoveNext()) {
					App.Wire.Label.Label2 setting = settings.Current;
					if (int.Parse(setting.GetText()) == 10101) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.ParseValueTwo(setting.value);
					}
					if (int.Parse(setting.GetText()) == 10102) {
						App.GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.ParseValueOne(setting.value);
					}
				}
			} finally {
				settings.Dispose();
			}
		}
		public void HandleBagUpdateExtra(global::Wire.Catalog.CatalogBatch message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Quests.SetRankingSource(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.HeroEnter);
		}
		public void HandlePayInfo(App.Messages.Records.Record2 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.Bind(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.DrawInfo);
		}
		public void HandleOrderInfo(App.Messages.PartLists.PartList message) {
			global::Models.Chat.ChatRecord record = new global::Models.Chat.ChatRecord();
			record.Parts = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.ArmyEventsInfo, record);
		}
		public void HandleAnnounce(App.Messages.StringLists.StringList message) {
			// Only the last name in the list is shown; an empty list shows nothing.
			if (message.GetNames().Count != 0) {
				string text = message.GetNames()[message.GetNames().Count - 1];
				App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
			}
		}
		public void HandleAccountWarning(App.Messages.Containers.Container message) {
			// The options are stored as Events. The first of Type 3 opens a box with its text, its
			// end time as month/day hour:minute, and the whole seconds left from server time to
			// that end. Example: 2 h 30 min 0.7 s ahead gives 9000.
			App.GameGlobals.GetInstance().GetLocalPlayerState().Events = message.GetOptions();
			if (warningMatch == null) warningMatch = new System.Predicate<App.Messages.Event.EventMessage>(IsWarningEvent);
			App.Messages.Event.EventMessage warning = message.GetOptions().Find(warningMatch);
			if (warning != null) {
				System.DateTime endTime = Client.Utilities.GameHelpers.ConvertTimestamp(warning.endtime);
				System.TimeSpan remaining = endTime - Client.Utilities.GameHelpers.GetCurrentServerTime();
				int seconds = (int) remaining.TotalSeconds;
				string text = App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("idipwarning-lingshouyi", new object[] {
							"reason",
							warning.GetText(),
							"endtime",
							endTime.ToString("MM/dd HH:mm"),
							"time",
							Client.Utilities.GameHelpers.FormatSeconds(seconds)
						});
				App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
			}
		}
		public void HandleChatInfo(Friends2.FriendList message) {
			App.Social.Sync.FriendsSyncMessage args = new App.Social.Sync.FriendsSyncMessage();
			args.SyncData = message;
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.FriendInfo, args);
		}
		public void HandleStorageInfo(PartyRosters.PartyRoster message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Wishes.MergeItems(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.OperateInfo);
		}
		public void HandleStorageUpdate(Chat2.ChatMessage message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Wishes.SetRecord(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.OperateMonthInfo);
		}
		public void HandleBattleSkillInfo(App.Positions.Position3 message) {
			App.GameGlobals.GetInstance().GetLocalPlayerState().Notices.SetSelectedIndex(message.GetPosY());
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.BattleSkillInfo);
		}
		public void HandleAssistantInfo(Guild.GuildRoster message) {
			App.GameGlobals.GetInstance().Assistant.ApplyUpdate(message);
			App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.AchievementInfo);
		}
		public void HandleRmbRefund(App.Messages.Sizes.SizeInfo message) {
			// Only a positive Minor value opens the OK/Cancel box. Confirming sends the refund
			// request through the cached handler and cancelling does nothing; zero or less is only
			// logged.
			Logging.DebugLog.LogWarning(message.Minor);
			if (message.Minor > 0) {
				Gui.GuiManager gui = App.GameGlobals.GetInstance().GetGuiManager();
				string text = App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("yuanbaofanhuan-1", new object[] {
							"rmb",
							message.Minor
						});
				string confirmText = App.GameGlobals.GetInstance().GetCurrentUserData().Translate("btn-shiyong", false);
				string cancelText = App.GameGlobals.GetInstance().GetCurrentUserData().Translate("renwu-quxiao", false);
				if (refundConfirmHandler == null) refundConfirmHandler = new System.Action(OnRefundConfirmed);
				gui.OpenMessageBoxWithButtons(text, Game.MessageBox.MessageBox2.ButtonType.OKCancel, confirmText, cancelText, refundConfirmHandler, null, null);
			}
		}
		public void HandleStaticInfo(App.Protocol.Profiles.ServerProfile message) {
			// Forwards the server label to the platform manager's ReportSdkTag; nothing is stored
			// or broadcast.
			App.GameGlobals.GetInstance().GetPlatformManager().ReportSdkTag(message.GetLabel());
		}
		/// <summary>
		/// Predicates for List.Find, which returns the first match: modifier type 6 here,
		/// requirement id 6019 and event type 3 below.
		/// </summary>
		private static bool IsBaseLevelModifier(Game.Modifiers.Modifier modifier) {
			return modifier.type == 6;
		}
		private static bool IsRatingRequirement(Game.Requirements.Requirement requirement) {
			return requirement.GetId() == 6019;
		}
		private static bool IsWarningEvent(App.Messages.Event.EventMessage message) {
			return message.Type == 3;
		}
		private static void OnRefundConfirmed() {
			Game.Client.RequestSender.GetInstance().SendNoArgRequestAH();
		}
		/// <summary>
		/// Holds the incoming loadout for FindIndex in HandleEquipmentUpdate; loadouts match when
		/// their GetVersion values are equal.
		/// </summary>
		private sealed class PartnerMatcher {
			public Game.Loadouts.Loadout2 info;
			public bool MatchesInfo(Game.Loadouts.Loadout2 data) {
				return data.GetVersion() == this.info.GetVersion();
			}
		}
		/// <summary>
		/// Matches loadout entries by slot. HandleEquipmentUpdate fills both fields before each
		/// search.
		/// </summary>
		private sealed class EquipSlotMatcher {
			public ServerMessageHandler.PartnerMatcher Matcher;
			public Game.LoadoutEntries.LoadoutEntry Equip;
			public bool MatchesSlot(Game.LoadoutEntries.LoadoutEntry data) {
				return data.slot == this.Equip.slot;
			}
		}
		/// <summary>
		/// Created once per wait in UnlockFunction: the first SceneLoaded event removes the
		/// subscription and sets sceneLoaded, which ends the coroutine's inner loop.
		/// </summary>
		private sealed class SceneLoadWaiter {
			public bool sceneLoaded;
			public App.Events.EventSubscription sub;
			public void OnSceneLoaded(ArmyEvents.ArmyEvent args) {
				this.sub.Unsubscribe();
				this.sceneLoaded = true;
			}
		}
		/// <summary>
		/// Matches talismans by Rank when HandleTalismanInfo searches the previous pending list.
		/// </summary>
		private sealed class TalismanMatcher {
			public App.ItemRecords.ItemRecord Talisman;
			public bool MatchesTalisman(App.ItemRecords.ItemRecord data) {
				return data.Rank == this.Talisman.Rank;
			}
		}
		/// <summary>
		/// Shared between RefreshFriends and the platform callback. wait holds the coroutine until
		/// the callback runs, and requestFriends tells it whether to wait for the friends list
		/// afterward.
		/// </summary>
		private sealed class FriendsRequest {
			public bool wait;
			public bool requestFriends;
			public void OnFriendsInfo(App.Endpoints.EndpointSet data) {
				// wait is cleared first, so the coroutine resumes whatever the endpoint data
				// holds, and PlayerData and "friends:info" are set even when no request is sent.
				// Example: primary "a" with fallbacks "a" and "b" sends "a", "b"; fallbacks "b"
				// and "b" send "a", "b", "b".
				this.wait = false;
				System.Collections.Generic.List<string> hosts = new System.Collections.Generic.List<string>();
				// The primary id comes first (the ids the friends' list answers by, as FriendsPanel asks). Fallbacks equal
				// to the primary are skipped, and a request is sent only when both the primary and the fallbacks are present.
				if (data.Primary != null && data.Fallbacks != null) {
					hosts.Add(data.Primary.Port);
					for (int i = 0; i < data.Fallbacks.Count; i++) {
						if (!string.Equals(data.Primary.Port, data.Fallbacks[i].Port)) {
							hosts.Add(data.Fallbacks[i].Port);
						}
					}
					Game.Client.RequestSender.GetInstance().SendFriendsRequest(hosts);
					this.requestFriends = true;
				}
				App.GameGlobals.GetInstance().SocialAndWhisper.PlayerData = data;
				App.GameGlobals.GetInstance().GetUiManager().SetValue("friends:info", data);
			}
		}
	}
}
