/*
 * Supplies the army window's bindable state. Static properties are registered once in the static
 * constructor and read by the page's bound elements, while instance methods set them from the
 * local player's army data. RefreshArmyState splits on whether army capacity is used: members get
 * the member controls, and non-members get the create/list controls plus the rejoin cooldown. The
 * cooldown runs as a per-frame task on the game task manager and shares the remaining-seconds
 * field and a running flag with StartCooldown. Quit, create and create-failed army events arrive
 * through a subscription group that the constructor sets up and Dispose releases.
 */
namespace ArmyViewModels
{
	using App;
	using App.ArmyTech;
	using App.Bindings2;
	using App.Events.Groups;
	using App.Localization;
	using App.Text2;
	using global::App.Bindings.Sources;
	using ArmyEvents;
	using ArmyManagement;
	using ArmyPanels;
	using ArmyTypeHolders;
	using Client.Utilities;
	using global::Dependency;
	using GameDefinitions;
	using Messages;
	using MyArmyView;
	using System;
	using System.Collections;
	using UnityEngine;
	using Visibility = App2.GuiCore.Visibility;
	
	public class ArmyViewModel : ViewModelBase, IDisposable
	{
		public static BindableProperty HaveArmy;
		public static BindableProperty ArmyText;
		public static BindableProperty ShowMessage;
		public static BindableProperty ShowSet;
		public static BindableProperty ArmyList;
		public static BindableProperty ShopSet;
		public static BindableProperty Army;
		public static BindableProperty BtnEnabled;
		/// <summary>退出清除时间钟表hour:minute:second</summary>
		public static BindableProperty QuitClearClock;
		/// <summary>退出清除时间</summary>
		public static BindableProperty QuitClearTime;
		/// <summary>提示消耗</summary>
		public static BindableProperty CostTip;
		public static BindableProperty ArmyTech;
		/// <summary>
		/// ArmyPage.OnDisplay reads this value: 1 opens the list plus the other-army tab, 2 the own
		/// army view, and 3 the apply tab; any other value adds no switch. It starts at 0.
		/// </summary>
		public static int PendingRoute;
		private SubscriptionGroup ListenerList;
		/// <summary>
		/// Static, so each new ArmyViewModel overwrites it and every instance switches tabs on the
		/// most recently constructed page.
		/// </summary>
		public static ArmyPage ownerPage;
		/// <summary>
		/// Seconds left on the cooldown; StartCooldown writes it and exitArmyTimeTask counts it
		/// down.
		/// </summary>
		private float mQuitClearLastTimes;
		/// <summary>
		/// True while exitArmyTimeTask runs, which keeps StartCooldown from starting a second task.
		/// </summary>
		private bool mCooldownTaskRunning;
		public static void Dummy()
		{
		}
		public ArmyViewModel(ArmyPage arrny)
		{
			ownerPage = arrny;
			ListenerList = new SubscriptionGroup();
			
			// The handlers stay subscribed until Dispose calls UnsubscribeAll.
			ListenerList.SubscribeDefault(MessageKeys.ArmyQuit, 
			                 new Action<ArmyEvent>(OnPlayerQuitArmy));
			ListenerList.SubscribeDefault(MessageKeys.ArmyCreate, 
			                 new Action<ArmyEvent>(OnPlayerJionArmy));
			ListenerList.SubscribeDefault(MessageKeys.ArmyCreateFailed, 
			                 new Action<ArmyEvent>(OnFailedToCreateArmy));
			
			UpdateCostTip();
		}
		public void UpdateCostTip()
		{
			// Only cost state 1 shows the tip; any other value hides it.
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityInfo().GetCostState() == 1)
			{
				SetProperty(CostTip, Visibility.Visible);
				return;
			}
			
			SetProperty(CostTip, Visibility.Hidden);
		}
		public void Dispose()
		{
			ListenerList.UnsubscribeAll();
		}
		/// <summary>
		/// 刷新军团和商店信息
		/// </summary>
		public void RefreshArmyState()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
			{
				SetProperty(HaveArmy, Visibility.Visible);
				SetProperty(ArmyText, ColorPalette.WhiteColor + localizer.Translate("juntuan-wodejuntuan", false));
				SetProperty(ArmyList, false);
				SetProperty(Army, true);
				
				GameGlobals.GetInstance().GetLocalPlayerState().Army.GetUnits();
				
				// A capacity value below 1 hides the shop row: 0 hides it, and 1 or more shows it.
				if(GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityValue() < 1)
				{
					SetProperty(ShopSet, Visibility.Hidden);
				}
				else
				{
					SetProperty(ShopSet, Visibility.Visible);
				}
				
				// Init data stored under this key must be an ArmyTypeHolder, because the cast
				// throws otherwise. Only the tech panel type triggers a switch; other types are
				// ignored.
				object tempServerData = GameGlobals.GetInstance().GetUiManager().GetData("init:UIArmy");
				
				if(tempServerData != null)
				{
					ArmyTypeHolder serverData = (ArmyTypeHolder) tempServerData;
					
					if(serverData.ArmyType == typeof(ArmyTechPanel))
					{
						SetProperty(ArmyTech, true);
						SetProperty(ArmyList, false);
						SetProperty(Army, false);
						ownerPage.SwitchTo(typeof(ArmyTechPanel));
					}
				}
				
				GameGlobals.GetInstance().GetLocalPlayerState().UnlockFunction(GameConstants2.FunctionUnlockType.FUNCTION_ANIMAL);
				// The member refresh ends with the buttons enabled, while the non-member branch
				// leaves BtnEnabled as it was.
				ShowButton();
			}
			else
			{
				SetProperty(ShopSet, Visibility.Hidden);
				SetProperty(HaveArmy, Visibility.Hidden);
				
				SetProperty(ArmyText, ColorPalette.WhiteColor + localizer.Translate("juntuan-chuangjianjuntuan", false));
				SetProperty(ArmyList, true);
				SetProperty(Army, false);
				
				// Only non-members see the rejoin cooldown.
				StartCooldown();
			}
		}
		/// <summary>
		/// 军团的进出cd
		/// </summary>
		public void StartCooldown()
		{
			// An exit clear time of 0 means no cooldown, so the clock is hidden and no task
			// starts.
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityInfo().GetExitClearTime() == 0)
			{
				SetProperty(QuitClearClock, Visibility.Hidden);
				
				return;
			}
			
			// The result is used as seconds left, because the task subtracts Time.deltaTime from
			// it each frame.
			mQuitClearLastTimes = GameGlobals.GetInstance().GetLocalLogic().GetRelativeTime(
				GameGlobals.GetInstance().GetLocalPlayerState().Army.GetCapacityInfo().GetExitClearTime());
			// A task is started only if none is running; a running task picks up the new remaining
			// time from the shared field.
			if(!mCooldownTaskRunning)
			{
				mCooldownTaskRunning = true;
				GameGlobals.GetInstance().TaskManager.StartTask(exitArmyTimeTask(), 0u);
			}
		}
		private IEnumerator exitArmyTimeTask()
		{
			// Each frame shows the clock with the remaining time cut to whole seconds, then
			// subtracts the frame time. For example, 2.5 left shows 2 until the value drops below
			// 2, then 1, then 0, and the loop ends once the value is at or below 0.
			while(mQuitClearLastTimes > 0)
			{
				SetProperty(QuitClearClock, Visibility.Visible);
				
				SetProperty(QuitClearTime, GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-jiaruCD") + 
					ColorPalette.RedColor + GameHelpers.FormatClock((int)(mQuitClearLastTimes)));
				
				mQuitClearLastTimes -= Time.deltaTime;
				yield return null;
			}
			
			// The flag is cleared before the clock is hidden, so a later StartCooldown call can
			// start a fresh task.
			mCooldownTaskRunning = false;
			
			if(mQuitClearLastTimes <= 0)
			{
				SetProperty(QuitClearClock, Visibility.Hidden);
			}
			
			yield return null;
		}
		/// <summary>
		/// 刷新申请和解散状态
		/// </summary>
		public void ShowButton()
		{
			SetProperty(BtnEnabled, true);
		}
		public void HideButton()
		{
			SetProperty(BtnEnabled, false);
		}
		/// <summary>
		/// 刷新显示tab类型
		/// </summary>
		public void UpdateSetVisibility()
		{
			// Reads the type SwitchTo just wrote; any other type leaves both properties unchanged.
			ArmyManager.BaseArmyType type = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetArmyType();
			
			switch (type)
			{
			case ArmyManager.BaseArmyType.OtherArmy:
				SetProperty(ShowMessage, Visibility.Hidden);
				SetProperty(ShowSet, Visibility.Hidden);
				break;
			case ArmyManager.BaseArmyType.MyArmy:
				SetProperty(ShowMessage, Visibility.Visible);
				SetProperty(ShowSet, Visibility.Hidden);
				break;
			case ArmyManager.BaseArmyType.MyArmySet:
				SetProperty(ShowMessage, Visibility.Hidden);
				SetProperty(ShowSet, Visibility.Visible);
				break;
			default:
				break;
			}
		}
		private void OnPlayerQuitArmy(ArmyEvent e)
		{
			UpdateCostTip();
			RefreshArmyState();
		}
		/// <summary>
		/// The refresh runs first, so any tech-panel switch it makes is then replaced by the own
		/// army view.
		/// </summary>
		private void OnPlayerJionArmy(ArmyEvent e)
		{
			RefreshArmyState();
			ownerPage.SwitchTo(typeof(MyArmyView2));
		}
		private void OnFailedToCreateArmy(ArmyEvent e)
		{
			// Re-enabling the buttons is the only change after a failed create.
			ShowButton();
		}
		static ArmyViewModel()
		{
			// These are the defaults until first set; BtnEnabled starts false, so the buttons stay
			// disabled until ShowButton runs.
			HaveArmy = BindableProperty.Register("HaveArmy", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Visible));
			ArmyText = BindableProperty.Register("ArmyText", typeof(string), typeof(
				ArmyViewModel), new PropertyMetadata("aaa"));
			ShowMessage = BindableProperty.Register("ShowMessage", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Visible));
			ShowSet = BindableProperty.Register("ShowSet", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Hidden));
			ArmyList = BindableProperty.Register("ArmyList", typeof(bool), typeof(
				ArmyViewModel), new PropertyMetadata(false));
			ShopSet = BindableProperty.Register("ShopSet", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Visible));
			Army = BindableProperty.Register("Army", typeof(bool), typeof(
				ArmyViewModel), new PropertyMetadata(false));
			BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(
				ArmyViewModel), new PropertyMetadata(false));
			QuitClearClock = BindableProperty.Register("QuitClearClock", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Hidden));
			QuitClearTime = BindableProperty.Register("QuitClearTime", typeof(string), typeof(
				ArmyViewModel), new PropertyMetadata(""));
			CostTip = BindableProperty.Register("CostTip", typeof(Visibility), typeof(
				ArmyViewModel), new PropertyMetadata(Visibility.Hidden));
			ArmyTech = BindableProperty.Register("ArmyTech", typeof(bool), typeof(
				ArmyViewModel), new PropertyMetadata(false));
			PendingRoute = 0;
		}
	}
}
