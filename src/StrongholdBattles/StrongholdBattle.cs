/*
 * Stores the army stronghold battle replies (records, queue report, garrison update, allies
 * bundle, buff page), each set by its own setter. It turns them into localized texts and checks.
 * The second group of methods only forwards to the first. Getters without a null check need their
 * setter called first. HasGarrison, HasAllies and the record text methods handle a missing reply.
 * The garrison checks compare ids with the capacity level of the local player's global army.
 */
using System.Collections.Generic;
using App;
using App.Localization;
using App.Messages.Collections;
using App.Messages.Ranking;
using App.Text2;
using App.Wire.Envelope;
using App.Wire.Header;
using App.Wire.Range;
using App.Wire.Record;
using CharacterMessages;
using Gameplay2;
using Logging;
using Protocol.Lists;
using Protocol.Profiles;
using Protocol.Records;
using Protocol.Rewards;
using Protocol.Stats2;

namespace StrongholdBattles
{
	public class StrongholdBattle
	{
		RecordBatch _strongholds;
		StatsReport _queue;
		ProfileUpdate _garrison;
		RewardBundle _allies;
		ResultPage _buffs;

		public void SetStrongholdList(RecordBatch strongholds)
		{
			_strongholds = strongholds;
		}

		public void SetArmyQueue(StatsReport queue)
		{
			_queue = queue;
		}

		public void SetGarrison(ProfileUpdate garrison)
		{
			_garrison = garrison;
		}

		public void SetAllies(RewardBundle allies)
		{
			_allies = allies;
		}

		public void SetBattleBuffs(ResultPage buffs)
		{
			_buffs = buffs;
		}

		/// <summary>
		/// Empty when the queue has no entries; otherwise one "position : text" line per entry,
		/// each ending in a newline.
		/// </summary>
		public string GetQueueDescription()
		{
			if (_queue.GetEntries().Count == 0) {
				return "";
			}
			TextLocalizer text = GameGlobals.GetInstance().GetCurrentUserData();
			string result = "";
			for (int i = 0; i < _queue.GetEntries().Count; i++) {
				result = result + text.LocalizeFormat("juntuanzhan-duilieweishu", new object[]{"Num", _queue.GetEntries()[i].index}) + " : " + _queue.GetEntries()[i].GetText() + "\n";
			}
			return result;
		}

		/// <summary>
		/// Shown only when the queue's version equals the requested one and its level is positive.
		/// </summary>
		public string GetMyQueueText(int version)
		{
			if (_queue.GetVersion() == version && _queue.GetLevel() > 0) {
				return GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuanzhan-wodeduilieweishu", new object[]{"Num", _queue.GetLevel()});
			}
			return "";
		}

		public bool HasGarrison()
		{
			if (_garrison == null || _garrison.GetInfo() == null) {
				return false;
			}
			return true;
		}

		public Header2 GetGarrisonHero()
		{
			return _garrison.GetInfo().GetHeader();
		}

		public List<Envelope2> GetGarrisonTroops()
		{
			return _garrison.GetInfo().GetItems();
		}

		public RankedEntry GetGarrisonInfo()
		{
			return _garrison.GetStats();
		}

		public bool HasAllies()
		{
			if (_allies == null) {
				return false;
			}
			return true;
		}

		public List<Record2> GetAllies()
		{
			return _allies.GetRewards();
		}

		/// <summary>
		/// The text depends only on the stored garrison, whatever strongholdId is. It is a
		/// translated fixed key when there are no garrison stats, otherwise the stats title.
		/// </summary>
		public string GetStrongholdStatus(int strongholdId)
		{
			TextLocalizer text = GameGlobals.GetInstance().GetCurrentUserData();
			string status = "";
			_strongholds.GetRecords().Find(info => info.GetCode() == strongholdId);
			if (_garrison == null || _garrison.GetStats() == null) {
				status = text.Translate("juntuanzhan-weizhanling", false);
			} else {
				status = _garrison.GetStats().GetTitle();
			}
			return status;
		}

		/// <summary>
		/// Buff 29904 gives the battle text and 29903 the assist text, each as value × 0.2 percent,
		/// so 25 shows "5%". Other ids only log a warning. The assist line always comes first and
		/// the battle line after a newline. A missing buff, or an empty page, shows "0%".
		/// </summary>
		public string GetBuffDescription()
		{
			TextLocalizer text = GameGlobals.GetInstance().GetCurrentUserData();
			string result = "";
			if (_buffs.GetItems().Count > 0) {
				string assistText = "";
				string battleText = "";
				foreach (Range2 buff in _buffs.GetItems()) {
					PlayerState config = GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(buff.GetStart()).Value;
					if (buff.GetStart() == 29904) {
						battleText = text.LocalizeFormat("juntuanzhan-zhanyixiaoguo", new object[]{"Num", config.GetSpells().ToInt() * 0.2 + "%"});
					} else if (buff.GetStart() == 29903) {
						assistText = text.LocalizeFormat("juntuanzhan-yuanzhuxiaoguo", new object[]{"Num", config.GetDebuffs().ToInt() * 0.2 + "%"});
					} else {
						DebugLog.LogWarning("army battle buff error id:" + buff.GetStart());
					}
				}
				if (string.IsNullOrEmpty(assistText)) {
					result += text.LocalizeFormat("juntuanzhan-yuanzhuxiaoguo", new object[]{"Num", "0%"});
				} else {
					result += assistText;
				}
				if (string.IsNullOrEmpty(battleText)) {
					result = result + "\n" + text.LocalizeFormat("juntuanzhan-zhanyixiaoguo", new object[]{"Num", "0%"});
				} else {
					result = result + "\n" + battleText;
				}
			} else {
				result = text.LocalizeFormat("juntuanzhan-yuanzhuxiaoguo", new object[]{"Num", "0%"});
				result = result + "\n" + text.LocalizeFormat("juntuanzhan-zhanyixiaoguo", new object[]{"Num", "0%"});
			}
			return result;
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is true with a positive queue level alone. It
		/// is also true when the garrison stats id equals the local army's capacity level, for
		/// example stats id 5 with level 5.
		/// </summary>
		public bool CanAttackStronghold()
		{
			return _queue != null && _queue.GetLevel() > 0 || _garrison != null && _garrison.GetStats() != null && _garrison.GetStats().GetId() == GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityUsed();
		}

		/// <summary>
		/// True when either the header version or the header flags equal the local army's capacity
		/// level.
		/// </summary>
		public bool IsGarrisonCommander()
		{
			int myId = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityUsed();
			if (_garrison == null || _garrison.GetInfo() == null || _garrison.GetInfo().GetHeader() == null) {
				return false;
			}
			return _garrison.GetInfo().GetHeader().GetVersion() == myId || _garrison.GetInfo().GetHeader().GetFlags() == myId;
		}

		// The methods above under the names the army battle view model uses, paired by result
		// type and role: the garrison is the current instance (its hero, troop reports and play
		// entry), the allies are the team data, the buffs give the bonus text; CanJoin and
		// IsFighting are the two remaining checks, in declaration order.
		public Header2 GetCurrentInstance()
		{
			return GetGarrisonHero();
		}

		public bool HasInstance()
		{
			return HasGarrison();
		}

		public List<Envelope2> GetReports()
		{
			return GetGarrisonTroops();
		}

		public RankedEntry GetPlay()
		{
			return GetGarrisonInfo();
		}

		public bool HasTeamData()
		{
			return HasAllies();
		}

		public List<Record2> GetTeamData()
		{
			return GetAllies();
		}

		public string GetAddText()
		{
			return GetBuffDescription();
		}

		public string GetQueueText()
		{
			return GetQueueDescription();
		}

		public string GetMyPosition(int version)
		{
			return GetMyQueueText(version);
		}

		public string GetOccupantName(int strongholdId)
		{
			return GetStrongholdStatus(strongholdId);
		}

		public bool CanJoin()
		{
			return CanAttackStronghold();
		}

		public bool IsFighting()
		{
			return IsGarrisonCommander();
		}

		// The texts of the stronghold list's first record (the reply to a one-id request carries
		// that id's record); empty when no list came yet.
		public string[] GetRecordTexts()
		{
			if (_strongholds == null || _strongholds.GetRecords().Count == 0) {
				return new string[0];
			}
			return _strongholds.GetRecords()[0].GetTexts().ToArray();
		}

		// The texts of the record whose code is id, one a line; empty when there is none.
		public string GetRecordText(int id)
		{
			if (_strongholds == null) {
				return "";
			}
			CollectionRecord record = _strongholds.GetRecords().Find(info => info.GetCode() == id);
			if (record == null) {
				return "";
			}
			return string.Join("\n", record.GetTexts().ToArray());
		}

		/// <summary>
		/// Takes field 1 of the group's first army battle record as the stronghold id, so the group
		/// must have at least one record. The status text is green with no garrison stats and
		/// yellow otherwise.
		/// </summary>
		public string GetStrongholdLabel(int group)
		{
			List<CharacterRecord> records = GameGlobals.GetInstance().GetDataManager().ArmyBattle().GetByInstanceId(group);
			int id = records[0].GetField1();
			GameGlobals.GetInstance().GetCurrentUserData();
			_strongholds.GetRecords().Find(info => info.GetCode() == id);
			if (_garrison == null || _garrison.GetStats() == null) {
				return ColorPalette.GreenColor + GetStrongholdStatus(id);
			}
			return ColorPalette.YellowColor + GetStrongholdStatus(id);
		}
	}
}
