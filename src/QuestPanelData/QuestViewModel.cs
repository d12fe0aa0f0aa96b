/*
 * Backs the quest window with bindable state: one observable list of QuestTabItem rows, two wallet
 * strings, tab and filter labels and a scroll position. The rows come either from quests the
 * player has taken (states ACCEPT or CAN_COMPLETE) or from quests that can be taken, and a filter
 * narrows them by quest id range. Every refresh clears the shared list, rereads both wallets,
 * sorts the quest book with CompareByState and rebuilds the rows. Refreshes run on construction,
 * on SwitchTab, on SetQuestFilter and on each UpdateQuestList event until Dispose unsubscribes.
 * CurrentTab must be set before RefreshAcceptQuests runs, because that method builds rows only for
 * the AcceptQuest tab.
 */
using System;
using App.Events;
using global::App.Bindings.Sources;
using App;
using App.Bindings2;
using App.Collections;
using App.Quests.Book;
using App.Quests.Entries;
using ArmyEvents;
using global::Dependency;
using Messages;
using QuestPanels;
using QuestTabData;
using x.Game;

namespace QuestPanelData
{
	public class QuestViewModel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// Registered in the static constructor and set once per instance to questItemList, so the
		/// view keeps the same list object while its contents change.
		/// </summary>
		public static BindableProperty QuestItems;
		
		public static BindableProperty RmbMoneyProperty;
		
		public static BindableProperty MoneyProperty;
		
		public static BindableProperty AcceptQuestTabClick;
		
		public static BindableProperty CanAcceptQuestTabClick;
		
		public static BindableProperty AcceptText;
		
		public static BindableProperty CanAcceptText;
		
		public static BindableProperty AllText;
		
		public static BindableProperty MainText;
		
		public static BindableProperty OtherText;
		
		public static BindableProperty SepText;
		
		public static BindableProperty ScrollPos;
		
		/// <summary>
		/// Created in the constructor and ended only by Dispose; until then each UpdateQuestList
		/// event reruns the refresh for CurrentTab.
		/// </summary>
		private EventSubscription questListSubscription;
		
		/// <summary>
		/// Chooses which refresh runs on events and on filter changes: AcceptQuest runs
		/// RefreshAcceptQuests, and any other value runs RefreshCanAcceptQuests.
		/// </summary>
		public QuestPanel.TabType CurrentTab;
		
		/// <summary>
		/// Starts as All; SetQuestFilter changes it and rebuilds the list.
		/// </summary>
		public QuestPanel.QuestType CurrentFilter;
		
		/// <summary>
		/// Cleared and refilled by each refresh, but never replaced after construction.
		/// </summary>
		private ObservableList<QuestTabItem> questItemList;
		
		public string RmbMoney
		{
			get
			{
				return (string)GetValue(RmbMoneyProperty);
			}
			set
			{
				SetValue(RmbMoneyProperty, value);
			}
		}
		
		public string Money
		{
			get
			{
				return (string)GetValue(MoneyProperty);
			}
			set
			{
				SetValue(MoneyProperty, value);
			}
		}
		
		public QuestViewModel()
		{
			questItemList = new ObservableList<QuestTabItem>();
			// The list is bound before any refresh fills it, so the rows added by the refresh
			// below land in the bound list.
			SetValue(QuestItems, questItemList);
			CurrentFilter = QuestPanel.QuestType.All;
			// The handler is attached right after subscribing; an UpdateQuestList event then
			// refreshes whichever tab is current.
			questListSubscription = EventBus.Subscribe(MessageKeys.UpdateQuestList);
			questListSubscription.Handler = OnQuestListUpdated;
			LoadTabTexts();
			// The opening tab depends on HasActionableQuest: when it is true the taken-quests tab
			// opens, and otherwise the takeable-quests tab. The two click flags are always given
			// opposite values.
			if (GameGlobals.GetInstance().Quest.HasActionableQuest())
			{
				SetValue(AcceptQuestTabClick, true);
				SetValue(CanAcceptQuestTabClick, false);
				// CurrentTab is assigned before the refresh because RefreshAcceptQuests adds rows
				// only when CurrentTab is AcceptQuest; if the two steps were swapped, the list
				// would stay empty.
				CurrentTab = QuestPanel.TabType.AcceptQuest;
				RefreshAcceptQuests();
			}
			else
			{
				SetValue(AcceptQuestTabClick, false);
				SetValue(CanAcceptQuestTabClick, true);
				CurrentTab = QuestPanel.TabType.CanAcceptQuest;
				RefreshCanAcceptQuests();
			}
			return;
		}
		
		public void Dispose()
		{
			questListSubscription.Unsubscribe();
			return;
		}
		
		/// <summary>
		/// The event payload is not read; the event only rebuilds the current tab with the current
		/// filter.
		/// </summary>
		private void OnQuestListUpdated(ArmyEvent message)
		{
			if (CurrentTab == QuestPanel.TabType.AcceptQuest)
			{
				RefreshAcceptQuests();
			}
			else
			{
				RefreshCanAcceptQuests();
			}
			return;
		}
		
		public void RefreshCanAcceptQuests()
		{
			// Clearing first keeps rows from the other tab or from an older filter out of the new
			// list.
			questItemList.Clear();
			// Both wallet amounts are reread on every refresh and shown as their ToString text.
			RmbMoney = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.RMB].ToString();
			Money = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.MONEY].ToString();
			QuestBook questBook = GameGlobals.GetInstance().Quest.QuestBook;
			// The sort happens before the loop, so rows are added in CompareByState order.
			questBook.Quests.Sort(GameGlobals.GetInstance().Quest.CompareByState);
			int i = 0;
			QuestEntry quest;
			QuestTabItem item;
			while (i < questBook.Quests.Count)
			{
				quest = questBook.Quests[i];
				// Quests up to one level above the player are still listed. For example, at Level 10
				// a quest scoring 11 is shown and one scoring 12 is not.
				if (quest.Config.Value.GetScore() <= GameGlobals.GetMainPlayer().GetActorInfo().Level + 1)
				{
					if (quest.State == QuestStateEnum.CAN_ACCEPT)
					{
						item = null;
						// A quest yields a row only when it matches the filter; otherwise item
						// stays null and nothing is added. Example with YellowQuestLimit 1000 and
						// CrayQuestLimit 2000: id 1500 is shown under All and under Other, but not
						// under Main or Separate.
						switch (CurrentFilter)
						{
							case QuestPanel.QuestType.All:
							{
								item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
							}
							break;
							case QuestPanel.QuestType.Main:
							{
								// Category comes from the id alone: ids below YellowQuestLimit count as main,
								// ids between YellowQuestLimit and CrayQuestLimit as other, and ids above CrayQuestLimit as separate.
								// Ids exactly equal to YellowQuestLimit or CrayQuestLimit match no filter except All.
								if (quest.QuestId < GameGlobals.GetInstance().Quest.YellowQuestLimit)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
								}
							}
							break;
							case QuestPanel.QuestType.Other:
							{
								if (quest.QuestId > GameGlobals.GetInstance().Quest.YellowQuestLimit && quest.QuestId < GameGlobals.GetInstance().Quest.CrayQuestLimit)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
								}
							}
							break;
							case QuestPanel.QuestType.Separate:
							{
								if (quest.QuestId > GameGlobals.GetInstance().Quest.CrayQuestLimit)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
								}
							}
							break;
						}
						if (item != null)
						{
							questItemList.Add(item);
						}
					}
				}
				i++;
			}
			// ScrollPos moves to 0.1f and then to 0f, so it passes through a different value even
			// when it is already 0f, and it ends at the top.
			SetValue(ScrollPos, 0.1f);
			SetValue(ScrollPos, 0f);
			return;
		}
		
		public void RefreshAcceptQuests()
		{
			questItemList.Clear();
			RmbMoney = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.RMB].ToString();
			Money = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.MONEY].ToString();
			QuestBook questBook = GameGlobals.GetInstance().Quest.QuestBook;
			// Rows are built only when CurrentTab is AcceptQuest; otherwise the list stays empty
			// after the clear, while the wallets and ScrollPos are still updated.
			if (CurrentTab == QuestPanel.TabType.AcceptQuest)
			{
				questBook.Quests.Sort(GameGlobals.GetInstance().Quest.CompareByState);
				int i = 0;
				QuestEntry quest;
				QuestTabItem item;
				while (i < questBook.Quests.Count)
				{
					quest = questBook.Quests[i];
					// Both taken states are listed, and unlike the takeable list there is no level
					// limit.
					if (quest.State == QuestStateEnum.CAN_COMPLETE || quest.State == QuestStateEnum.ACCEPT)
					{
						item = null;
						QuestPanel.QuestType questType = CurrentFilter;
						// The nested checks apply the same id ranges as the switch in
						// RefreshCanAcceptQuests: All takes every quest, Main takes ids below
						// YellowQuestLimit, Other takes ids strictly between the two limits, and
						// Separate takes ids above CrayQuestLimit.
						if (questType != QuestPanel.QuestType.All)
						{
							if (questType != QuestPanel.QuestType.Main)
							{
								if (questType != QuestPanel.QuestType.Other)
								{
									if (questType == QuestPanel.QuestType.Separate)
									{
										if (quest.QuestId > GameGlobals.GetInstance().Quest.CrayQuestLimit)
										{
											item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
										}
									}
								}
								else if (quest.QuestId > GameGlobals.GetInstance().Quest.YellowQuestLimit && quest.QuestId < GameGlobals.GetInstance().Quest.CrayQuestLimit)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
								}
							}
							else if (quest.QuestId < GameGlobals.GetInstance().Quest.YellowQuestLimit)
							{
								item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
							}
						}
						else
						{
							item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
						}
						if (item != null)
						{
							questItemList.Add(item);
						}
					}
					i++;
				}
			}
			SetValue(ScrollPos, 0.1f);
			SetValue(ScrollPos, 0f);
			return;
		}
		
		/// <summary>
		/// CurrentTab is set first, so the refresh that follows sees the new tab; a value that is
		/// neither tab only changes CurrentTab.
		/// </summary>
		public void SwitchTab(QuestPanel.TabType i)
		{
			CurrentTab = i;
			QuestPanel.TabType tabType = i;
			if (tabType != QuestPanel.TabType.CanAcceptQuest)
			{
				if (tabType == QuestPanel.TabType.AcceptQuest)
				{
					RefreshAcceptQuests();
				}
			}
			else
			{
				RefreshCanAcceptQuests();
			}
			return;
		}
		
		/// <summary>
		/// The new filter is stored before the refresh so the rebuilt list uses it; the tab stays
		/// as it was.
		/// </summary>
		public void SetQuestFilter(QuestPanel.QuestType type)
		{
			CurrentFilter = type;
			if (CurrentTab == QuestPanel.TabType.AcceptQuest)
			{
				RefreshAcceptQuests();
			}
			else
			{
				RefreshCanAcceptQuests();
			}
			return;
		}
		
		/// <summary>
		/// Fills the six label properties once, from the constructor: the two tab labels come
		/// through Localize, and the four filter labels through Translate with false as its second
		/// argument.
		/// </summary>
		private void LoadTabTexts()
		{
			string acceptText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-yijie");
			SetValue(AcceptText, acceptText);
			string canAcceptText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-kejie");
			SetValue(CanAcceptText, canAcceptText);
			string allText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-quanbu", false);
			SetValue(AllText, allText);
			string mainText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-zhuxian", false);
			SetValue(MainText, mainText);
			string otherText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-zhixian", false);
			SetValue(OtherText, otherText);
			string sepText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-teshu", false);
			SetValue(SepText, sepText);
			return;
		}
		
		/// <summary>
		/// Runs before the first instance is built, so every BindableProperty the instance
		/// constructor uses is already registered. ScrollPos is the only one with a non-null
		/// default, 0f.
		/// </summary>
		static QuestViewModel()
		{
			QuestItems = BindableProperty.Register("QuestItems", typeof(ObservableList<QuestTabItem>), typeof(QuestViewModel), new PropertyMetadata(null));
			RmbMoneyProperty = BindableProperty.Register("RmbMoney", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			MoneyProperty = BindableProperty.Register("Money", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			AcceptQuestTabClick = BindableProperty.Register("AcceptQuestTabClick", typeof(bool), typeof(QuestViewModel), new PropertyMetadata(null));
			CanAcceptQuestTabClick = BindableProperty.Register("CanAcceptQuestTabClick", typeof(bool), typeof(QuestViewModel), new PropertyMetadata(null));
			AcceptText = BindableProperty.Register("AcceptText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			CanAcceptText = BindableProperty.Register("CanAcceptText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			AllText = BindableProperty.Register("AllText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			MainText = BindableProperty.Register("MainText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			OtherText = BindableProperty.Register("OtherText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			SepText = BindableProperty.Register("SepText", typeof(string), typeof(QuestViewModel), new PropertyMetadata(null));
			ScrollPos = BindableProperty.Register("ScrollPos", typeof(float), typeof(QuestViewModel), new PropertyMetadata(0f));
		}
	}
}
