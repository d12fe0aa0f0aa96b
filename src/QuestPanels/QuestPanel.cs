using global::Controls;
using App.Attributes;
using App.Events;
using App.Events2;
using App.Widgets.Radio;
using Game.Client;
using Messages;
using QuestPanelData;
using QuestTabData;
using Ui;

namespace QuestPanels
{
	/// <summary>
	/// Window shown as "UIQuest"; it owns one QuestViewModel and binds it as its DataContext, so
	/// every click handler relies on that view model being in place.
	/// </summary>
	[NameAttribute("UIQuest")]
	public class QuestPanel : BaseWindow
	{
		private QuestTabItem selectedItem;
		
		private QuestViewModel viewModel;
		
		public QuestPanel()
		{
			viewModel = new QuestViewModel();
			DataContext = viewModel;
		}
		
		private void Close(StateButton btn)
		{
			Release();
			return;
		}
		
		private void ClickCanAcceptQuestTab(RadioButton btn)
		{
			(DataContext as QuestViewModel).SwitchTab(TabType.CanAcceptQuest);
			return;
		}
		
		private void ClickAcceptQuestTab(RadioButton btn)
		{
			(DataContext as QuestViewModel).SwitchTab(TabType.AcceptQuest);
			return;
		}
		
		/// <summary>
		/// The first button acts only on the under-way tab, where it is shown; it broadcasts the
		/// selected quest on FindPath and then closes the window.
		/// </summary>
		private void ClickBtn1(StateButton btn)
		{
			if (viewModel.CurrentTab == TabType.AcceptQuest)
			{
				selectedItem = btn.DataContext as QuestTabItem;
				ActionMessage message = new ActionMessage();
				message.Entry = selectedItem.quest;
				EventBus.Broadcast(MessageKeys.FindPath, message);
				Release();
			}
			return;
		}
		
		/// <summary>
		/// On the under-way tab the second button sends a state request for the quest id; on the
		/// takeable tab it broadcasts the quest on FindPath and closes the window, like the first
		/// button.
		/// </summary>
		private void ClickBtn2(StateButton btn)
		{
			selectedItem = btn.DataContext as QuestTabItem;
			if (viewModel.CurrentTab == TabType.AcceptQuest)
			{
				RequestSender.GetInstance().SendStateIdRequestH(selectedItem.quest.QuestId);
			}
			else
			{
				ActionMessage message = new ActionMessage();
				message.Entry = selectedItem.quest;
				EventBus.Broadcast(MessageKeys.FindPath, message);
				Release();
			}
			return;
		}
		
		private void ClickAllQuest(RadioButton btn)
		{
			(DataContext as QuestViewModel).SetQuestFilter(QuestType.All);
			return;
		}
		
		private void ClickMainQuest(RadioButton btn)
		{
			(DataContext as QuestViewModel).SetQuestFilter(QuestType.Main);
			return;
		}
		
		private void ClickOtherQuest(RadioButton btn)
		{
			(DataContext as QuestViewModel).SetQuestFilter(QuestType.Other);
			return;
		}
		
		private void ClickSepQuest(RadioButton btn)
		{
			(DataContext as QuestViewModel).SetQuestFilter(QuestType.Separate);
			return;
		}
		
		/// <summary>
		/// Values follow the order of the two tab radio buttons.
		/// </summary>
		public enum TabType
		{
			CanAcceptQuest,
			
			AcceptQuest
		}
		
		public enum QuestType
		{
			All,
			
			Main,
			
			Other,
			
			Separate
		}
	}
}
