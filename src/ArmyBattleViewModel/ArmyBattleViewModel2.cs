/*
 * View-model for the legion battle window. The constructor creates the report and team lists once,
 * binds them, and subscribes five army events to handlers that reread the local player's
 * LegionBattle state and refill the bindings. SelectIndex maps a 1-based tab to an army id from
 * the instance group chosen by the static InstanceIndex, sends a request for the previous army and
 * one for the new army, and updates the three tab check flags. Dispose must be called to end the
 * subscriptions.
 */
using App;
using App.Bindings;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Messages.Ranking;
using App.Text2;
using App.Wire.Header;
using App.Wire.Envelope;
using App.Wire.Record;
using App2.GuiCore;
using ArmyBattleRecord;
using ArmyEvents;
using CharacterMessages;
using Game.Client;
using ItemWrappers;
using System;
using System.Collections.Generic;
using TeamBattleItem;
using Dependency;
using App.Bindings.Sources;
using static Messages.MessageKeys;

namespace ArmyBattleViewModel
{
	class ArmyBattleViewModel2 : ViewModelBase, IDisposable
	{
		public static BindableProperty Text1Property = BindableProperty.Register("Text1", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty Text2Property = BindableProperty.Register("Text2", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty Text3Property = BindableProperty.Register("Text3", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty NoRecordProperty = BindableProperty.Register("NoRecord", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty HaveRecordProperty = BindableProperty.Register("HaveRecord", typeof(Visibility), typeof(ArmyBattleViewModel2), new PropertyMetadata(Visibility.Hidden));
		public static BindableProperty LeftArmyNameProperty = BindableProperty.Register("LeftArmyName", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty LeftArmyCountProperty = BindableProperty.Register("LeftArmyCount", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty LeftWinProperty = BindableProperty.Register("LeftWin", typeof(Visibility), typeof(ArmyBattleViewModel2), new PropertyMetadata(Visibility.Hidden));
		public static BindableProperty RightArmyNameProperty = BindableProperty.Register("RightArmyName", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty RightArmyCountProperty = BindableProperty.Register("RightArmyCount", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty RightWinProperty = BindableProperty.Register("RightWin", typeof(Visibility), typeof(ArmyBattleViewModel2), new PropertyMetadata(Visibility.Hidden));
		/// <summary>
		/// The list instances set here are never replaced; handlers clear and refill them so the
		/// bound lists stay the same objects.
		/// </summary>
		public static BindableProperty RealTimesProperty = BindableProperty.Register("RealTimes", typeof(ObservableList<BattleRecordItemModel>), typeof(ArmyBattleViewModel2), new PropertyMetadata(null));
		public static BindableProperty TeamDataProperty = BindableProperty.Register("TeamData", typeof(ObservableList<TeamBattleItemModel>), typeof(ArmyBattleViewModel2), new PropertyMetadata(null));
		public static BindableProperty InstanceNameProperty = BindableProperty.Register("InstanceName", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty RewardProperty = BindableProperty.Register("Reward", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty OccupantProperty = BindableProperty.Register("Occupant", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty QueueProperty = BindableProperty.Register("Queue", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty MyPosProperty = BindableProperty.Register("MyPos", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty AddTextProperty = BindableProperty.Register("AddText", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty PayTextProperty = BindableProperty.Register("PayText", typeof(string), typeof(ArmyBattleViewModel2), new PropertyMetadata(""));
		public static BindableProperty CanAddProperty = BindableProperty.Register("CanAdd", typeof(bool), typeof(ArmyBattleViewModel2), new PropertyMetadata(false));
		public static BindableProperty CanFightProperty = BindableProperty.Register("CanFight", typeof(bool), typeof(ArmyBattleViewModel2), new PropertyMetadata(true));
		public static BindableProperty Checked1Property = BindableProperty.Register("Checked1", typeof(bool), typeof(ArmyBattleViewModel2), new PropertyMetadata(false));
		public static BindableProperty Checked2Property = BindableProperty.Register("Checked2", typeof(bool), typeof(ArmyBattleViewModel2), new PropertyMetadata(false));
		public static BindableProperty Checked3Property = BindableProperty.Register("Checked3", typeof(bool), typeof(ArmyBattleViewModel2), new PropertyMetadata(false));
		public static BindableProperty IsOpenTimeProperty = BindableProperty.Register("IsOpenTime", typeof(Visibility), typeof(ArmyBattleViewModel2), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Static, so every instance of this view-model reads the same instance group; 0 unless
		/// changed elsewhere.
		/// </summary>
		public static int InstanceIndex = 0;
		/// <summary>
		/// -1 means nothing selected yet, so the first SelectIndex sends no request for a previous
		/// army.
		/// </summary>
		public int previousArmyId = -1;
		/// <summary>
		/// Stays 0 until SelectIndex runs, and the state, use-count and realtime handlers look it
		/// up as it is.
		/// </summary>
		public int SelectedArmyId;
		public int SelectedIndex;
		/// <summary>
		/// Holds the five event subscriptions until Dispose calls UnsubscribeAll.
		/// </summary>
		private SubscriptionGroup min;
		private ObservableList<BattleRecordItemModel> realTimes;
		private ObservableList<TeamBattleItemModel> teamDatas;
		/// <summary>
		/// Entry i is the check flag of tab i + 1.
		/// </summary>
		private System.Collections.Generic.List<BindableProperty> tabCheckedProperties;
		public ArmyBattleViewModel2()
		{
			realTimes = new ObservableList<BattleRecordItemModel>();
			teamDatas = new ObservableList<TeamBattleItemModel>();
			tabCheckedProperties = new System.Collections.Generic.List<BindableProperty>()
			{
				Checked1Property,
				Checked2Property,
				Checked3Property
			};
			SetValue(RealTimesProperty, realTimes);
			SetValue(TeamDataProperty, teamDatas);
			// Checked once at construction; later changes to activity 4001 are not reflected.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsOpen(4001))
			{
				SetValue(IsOpenTimeProperty, Visibility.Visible);
			}
			else
			{
				SetValue(IsOpenTimeProperty, Visibility.Hidden);
			}
			min = new SubscriptionGroup();
			min.SubscribeDefault(ArmyBattleInterval, new Action<ArmyEvent>(OnIntervalChanged));
			min.SubscribeDefault(ArmyBattleRealtime, new Action<ArmyEvent>(OnRealtimeChanged));
			min.SubscribeDefault(ArmyBattleTeamData, new Action<ArmyEvent>(OnTeamDataChanged));
			min.SubscribeDefault(ArmyBattleState, new Action<ArmyEvent>(OnStateChanged));
			min.SubscribeDefault(ArmyBattleUseCount, new Action<ArmyEvent>(OnUseCountChanged));
		}
		public void RefreshInstance()
		{
			// The group must hold at least three instances, since entries 0 to 2 are read.
			System.Collections.Generic.List<CharacterRecord> instances = GameGlobals.GetInstance().GetDataManager().GetLegionInstanceTable().GetInstances(InstanceIndex);
			SetValue(InstanceNameProperty, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetInstanceTable().GetItem(InstanceIndex).Value.name);
			SetValue(Text1Property, instances[0].name);
			SetValue(Text2Property, instances[1].name);
			SetValue(Text3Property, instances[2].name);
			// The event argument is not used, so null is passed.
			OnStateChanged(null);
		}
		private void OnUseCountChanged(ArmyEvent type)
		{
			SetValue(AddTextProperty, GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetAddText());
			// The cost shown belongs to the currently selected army, so it follows SelectIndex.
			SetValue(PayTextProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuanzhan-junlingxiaohao", new object[]
			{
				"Num",
				GameGlobals.GetInstance().GetDataManager().GetLegionInstanceTable().GetItem(SelectedArmyId).Value.GetField6()
			}));
		}
		private void OnStateChanged(ArmyEvent type)
		{
			ItemRef<CharacterRecord> instance = GameGlobals.GetInstance().GetDataManager().GetLegionInstanceTable().GetItem(SelectedArmyId);
			var duo = GameGlobals.GetInstance().GetCurrentUserData();
			// string.Concat over objects turns the numeric field into text.
			string text = string.Concat(new object[]
			{
				duo.Localize("juntuanzhan-zhanlingzheshouyi"),
				"\n",
				ColorPalette.GreenColor,
				duo.Translate("juntuanzhan-tiaozhancishu", false),
				" : ",
				instance.Value.GetField7(),
				"\n",
				duo.LocalizeFormatWith(false, "juntuanzhan-beijiangli", new object[]
				{
					"Num",
					instance.Value.GetField11().GetText()
				})
			});
			SetValue(RewardProperty, text);
		}
		private void OnTeamDataChanged(ArmyEvent type)
		{
			// Cleared first, so the list is empty when no team data exists.
			teamDatas.Clear();
			if (GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.HasTeamData())
			{
				List<Record2> reList = GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetTeamData();
				for (int i = 0; i < reList.Count; i++)
				{
					teamDatas.Add(new TeamBattleItemModel(reList[i]));
				}
			}
		}
		private void OnRealtimeChanged(ArmyEvent type)
		{
			var lan = GameGlobals.GetInstance().GetCurrentUserData();
			realTimes.Clear();
			// With no current instance, the record area is hidden, but CanAdd, CanFight and the
			// occupant text below are still updated.
			if (!GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.HasInstance())
			{
				SetValue(HaveRecordProperty, Visibility.Hidden);
				SetValue(NoRecordProperty, "");
			}
			else
			{
				SetValue(HaveRecordProperty, Visibility.Visible);
				SetValue(NoRecordProperty, "");
				Header2 instances = GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetCurrentInstance();
				SetValue(LeftArmyNameProperty, ColorPalette.OrangeColor + instances.GetSender());
				SetValue(LeftArmyCountProperty, lan.LocalizeFormat("juntuanzhan-shengyurenshu", new object[]
				{
					"Num",
					instances.GetTtl()
				}));
				// The left side wins when version equals priority and the right side when flags
				// equals priority, the same rule the report rows use.
				if (instances.GetVersion() == instances.GetPriority())
				{
					SetValue(LeftWinProperty, Visibility.Visible);
				}
				else
				{
					SetValue(LeftWinProperty, Visibility.Hidden);
				}
				SetValue(RightArmyNameProperty, ColorPalette.OrangeColor + instances.GetRecipient());
				SetValue(RightArmyCountProperty, lan.LocalizeFormat("juntuanzhan-shengyurenshu", new object[]
				{
					"Num",
					instances.GetHops()
				}));
				if (instances.GetFlags() == instances.GetPriority())
				{
					SetValue(RightWinProperty, Visibility.Visible);
				}
				else
				{
					SetValue(RightWinProperty, Visibility.Hidden);
				}
				List<Envelope2> res = GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetReports();
				for (int i = 0; i < res.Count; i++)
				{
					realTimes.Add(new BattleRecordItemModel(res[i]));
				}
			}
			SetValue(CanAddProperty, GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.CanJoin());
			SetValue(CanFightProperty, !GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.IsFighting());
			RankedEntry jlp = GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetPlay();
			string text = ColorPalette.DefaultColor + GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetOccupantName(this.SelectedArmyId);
			// The points, rank and bonus lines are only added when a ranking entry exists;
			// otherwise only the occupant name is shown.
			if (jlp != null)
			{
				text = string.Concat(new object[]
				{
					text,
					"\n",
					lan.Localize("fightingcapacity"),
					" : ",
					jlp.GetPoints(),
					"\n",
					lan.Localize("juntuan-juntuanpaiming"),
					" : ",
					jlp.rank,
					"\n",
					lan.LocalizeFormat("juntuanzhan-lianxuzhanling", new object[]
					{
						"Num",
						jlp.GetBonus()
					})
				});
			}
			SetValue(OccupantProperty, text);
		}
		private void OnIntervalChanged(ArmyEvent obj)
		{
			SetValue(QueueProperty, GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetQueueText());
			SetValue(MyPosProperty, GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetMyPosition(SelectedArmyId));
			// Recomputed here too, so the fight button also follows interval events, not just
			// realtime ones.
			SetValue(CanFightProperty, !GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.IsFighting());
		}
		public void Dispose()
		{
			min.UnsubscribeAll();
		}
		public void SelectIndex(int idx)
		{
			SelectedIndex = idx;
			System.Collections.Generic.List<CharacterRecord> instances = GameGlobals.GetInstance().GetDataManager().GetLegionInstanceTable().GetInstances(InstanceIndex);
			// The tab index is 1-based: tab 2 reads entry 1. An index outside 1 to the group's
			// count throws.
			SelectedArmyId = instances[idx - 1].GetField1();
			// Switching from army 5 to army 7 sends Y for 5 and then X for 7; reselecting the same
			// army sends only X.
			if (SelectedArmyId != previousArmyId && previousArmyId != -1)
			{
				RequestSender.GetInstance().SendIdRequestY(previousArmyId);
			}
			RequestSender.GetInstance().SendIdRequestX(SelectedArmyId);
			previousArmyId = SelectedArmyId;
			for (int i = 0; i < tabCheckedProperties.Count; i++)
			{
				// Exactly one flag is set, the one at SelectedIndex - 1; an index above 3 leaves
				// all three unchecked.
				if (i == SelectedIndex - 1)
				{
					SetValue(tabCheckedProperties[i], true);
				}
				else
				{
					SetValue(tabCheckedProperties[i], false);
				}
			}
			// The reward text depends on the new army id, so it is rebuilt here.
			OnStateChanged(null);
		}
	}
}
