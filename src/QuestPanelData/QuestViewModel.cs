using System;
using amf;
using global::App.Bindings.Sources;
using App;
using App.Bindings2;
using App.Collections;
using App.Events;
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
	/// <summary>
	/// Backs the quest window. The view model keeps one list instance bound to QuestItems and
	/// clears and refills it on every refresh, so the binding never has to be swapped out.
	/// </summary>
	public class QuestViewModel : ViewModelBase, IDisposable
	{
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
		
		private EventSubscription questListSubscription;
		
		public QuestPanel.TabType CurrentTab;
		
		public QuestPanel.QuestType CurrentFilter;
		
		private ObservableList<QuestTabItem> questItemList;
		
		public string RmbMoney
		{
			get
			{
				return (string)gec(RmbMoneyProperty);
			}
			set
			{
				geb(RmbMoneyProperty, value);
			}
		}
		
		public string Money
		{
			get
			{
				return (string)gec(MoneyProperty);
			}
			set
			{
				geb(MoneyProperty, value);
			}
		}
		
		public QuestViewModel()
		{
			questItemList = new ObservableList<QuestTabItem>();
			geb(QuestItems, questItemList);
			CurrentFilter = QuestPanel.QuestType.All;
			// The quest list is rebuilt for the current tab whenever UpdateQuestList fires.
			// Dispose must be called to unsubscribe, or a closed window keeps receiving these
			// events.
			questListSubscription = EventBus.Subscribe(MessageKeys.UpdateQuestList);
			questListSubscription.Handler = OnQuestListUpdated;
			LoadTabTexts();
			// The window opens on the under-way tab when wgu() is true and on the takeable tab
			// otherwise; the two tab-click flags are set to match.
			if (GameGlobals.abht().Quest.HasActionableQuest())
			{
				geb(AcceptQuestTabClick, true);
				geb(CanAcceptQuestTabClick, false);
				CurrentTab = QuestPanel.TabType.AcceptQuest;
				RefreshAcceptQuests();
			}
			else
			{
				geb(AcceptQuestTabClick, false);
				geb(CanAcceptQuestTabClick, true);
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
			// Rebuilds the takeable tab. Wallet text is refreshed here as well, so the money shown
			// stays current whenever the list changes.
			questItemList.Clear();
			RmbMoney = GameGlobals.abht().GetLocalPlayerController().abmt.vyi[WalletType.RMB].ToString();
			Money = GameGlobals.abht().GetLocalPlayerController().abmt.vyi[WalletType.MONEY].ToString();
			QuestBook questBook = GameGlobals.abht().Quest.QuestBook;
			// Sorts the shared quest book in place, which also changes the order any other reader
			// of it sees.
			questBook.Quests.Sort(GameGlobals.abht().Quest.CompareByState);
			int i = 0;
			QuestEntry quest;
			QuestTabItem item;
			while (i < questBook.Quests.Count)
			{
				quest = questBook.Quests[i];
				// Quests up to one level above the player are still listed. For example, at zxp 10
				// a quest scoring 11 is shown and one scoring 12 is not.
				if (quest.Config.Value.GetScore() <= GameGlobals.GetMainPlayer().ztb().zxp + 1)
				{
					if (quest.State == QuestStateEnum.CAN_ACCEPT)
					{
						item = null;
						switch (CurrentFilter)
						{
							case QuestPanel.QuestType.All:
							{
								item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
							}
							break;
							case QuestPanel.QuestType.Main:
							{
								// Category comes from the id alone: ids below wgj count as main,
								// ids between wgj and wgl as other, and ids above wgl as separate.
								// Ids exactly equal to wgj or wgl match no filter except All.
								if (quest.QuestId < GameGlobals.abht().Quest.wgj)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
								}
							}
							break;
							case QuestPanel.QuestType.Other:
							{
								if (quest.QuestId > GameGlobals.abht().Quest.wgj && quest.QuestId < GameGlobals.abht().Quest.wgl)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.CanAcceptQuest);
								}
							}
							break;
							case QuestPanel.QuestType.Separate:
							{
								if (quest.QuestId > GameGlobals.abht().Quest.wgl)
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
			// The scroll position is set to 0.1 and then to 0, so the bound value really changes
			// and the list is scrolled back to the top even when it was already at 0.
			geb(ScrollPos, 0.1f);
			geb(ScrollPos, 0f);
			return;
		}
		
		public void RefreshAcceptQuests()
		{
			questItemList.Clear();
			RmbMoney = GameGlobals.abht().GetLocalPlayerController().abmt.vyi[WalletType.RMB].ToString();
			Money = GameGlobals.abht().GetLocalPlayerController().abmt.vyi[WalletType.MONEY].ToString();
			QuestBook questBook = GameGlobals.abht().Quest.QuestBook;
			// Nothing is listed unless the current tab is the under-way tab, although the wallet
			// text is still refreshed.
			if (CurrentTab == QuestPanel.TabType.AcceptQuest)
			{
				questBook.Quests.Sort(GameGlobals.abht().Quest.CompareByState);
				int i = 0;
				QuestEntry quest;
				QuestTabItem item;
				while (i < questBook.Quests.Count)
				{
					quest = questBook.Quests[i];
					// Under-way covers both accepted quests and quests ready to complete.
					if (quest.State == QuestStateEnum.CAN_COMPLETE || quest.State == QuestStateEnum.ACCEPT)
					{
						item = null;
						QuestPanel.QuestType questType = CurrentFilter;
						if (questType != QuestPanel.QuestType.All)
						{
							if (questType != QuestPanel.QuestType.Main)
							{
								if (questType != QuestPanel.QuestType.Other)
								{
									if (questType == QuestPanel.QuestType.Separate)
									{
										if (quest.QuestId > GameGlobals.abht().Quest.wgl)
										{
											item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
										}
									}
								}
								else if (quest.QuestId > GameGlobals.abht().Quest.wgj && quest.QuestId < GameGlobals.abht().Quest.wgl)
								{
									item = new QuestTabItem(quest, QuestPanel.TabType.AcceptQuest);
								}
							}
							else if (quest.QuestId < GameGlobals.abht().Quest.wgj)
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
			geb(ScrollPos, 0.1f);
			geb(ScrollPos, 0f);
			return;
		}
		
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
		
		private void LoadTabTexts()
		{
			string acceptText = GameGlobals.abht().GetDataManager().vje().Localize("renwu-yijie");
			geb(AcceptText, acceptText);
			string canAcceptText = GameGlobals.abht().GetDataManager().vje().Localize("renwu-kejie");
			geb(CanAcceptText, canAcceptText);
			string allText = GameGlobals.abht().GetDataManager().vje().Translate("renwu-quanbu", false);
			geb(AllText, allText);
			string mainText = GameGlobals.abht().GetDataManager().vje().Translate("renwu-zhuxian", false);
			geb(MainText, mainText);
			string otherText = GameGlobals.abht().GetDataManager().vje().Translate("renwu-zhixian", false);
			geb(OtherText, otherText);
			string sepText = GameGlobals.abht().GetDataManager().vje().Translate("renwu-teshu", false);
			geb(SepText, sepText);
			return;
		}
		
		/// <summary>
		/// All bindable keys are registered once, before any instance can use them.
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
