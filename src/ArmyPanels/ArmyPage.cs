/*
 * Hosts the army window and keeps one tab page open inside it at a time. Each tab handler,
 * OnDisplay and the view model's event handlers all go through SwitchTo, which releases the
 * current page and asks the GUI manager to open the next one. Before most tabs SwitchTo also
 * writes the player's army type, and ArmyViewModel.UpdateSetVisibility reads that type afterwards
 * to show or hide the message and settings buttons. The page and its ArmyViewModel hold references
 * to each other, so army events can switch tabs. ExitArmy picks a confirmation box from the army
 * state, and each confirmed action sends a request and then releases both the tab and this window.
 */
namespace ArmyPanels
{
	using global::Controls;
	using App;
	using App.Army.Apply;
	using App.Army.Create;
	using App.Army.List;
	using App.Army.Views;
	using App.ArmyReward;
	using App.ArmyTech;
	using App.ArmyUi;
	using App.Attributes;
	using App.Widgets.Radio;
	using ArmyManagement;
	using ArmyShopView;
	using ArmyViewModels;
	using Game.ArmyMessage;
	using Game.Client;
	using Game.MessageBox;
	using MyArmyView;
	using System;
	using Ui;
	
	/// <summary>UIArmy</summary>
	[Name("UIArmy")]
	public class ArmyPage : BaseWindow
	{
		/// <summary>
		/// Type of the tab released by the most recent switch, which BackToPrevState reopens; it
		/// stays null until SwitchTo has released a page.
		/// </summary>
		private Type mPrevState;
		public ArmyViewModel viewModel;
		public BaseWindow currentPage;
		public static void Dummy()
		{
		}
		public ArmyPage()
		{
			// Starts non-null so that Close and the first SwitchTo have a page to release; the
			// first switch therefore records BaseWindow as the previous type.
			currentPage = new BaseWindow();
			
			// The view model's constructor stores this page in the static ArmyViewModel.ownerPage
			// and subscribes to army events before it becomes the binding context.
			viewModel = new ArmyViewModel(this);
			DataContext = viewModel;
		}
		/// <summary>关闭按钮</summary>
		public void Close(StateButton btn)
		{
			Release();
			currentPage.Release();
		}
		/// <summary>军团列表按钮</summary>
		public void ArmyList(RadioButton btn)
		{
			SwitchTo(typeof(ArmyListTab));
		}
		/// <summary>我的军团按钮</summary>
		public void MyArmy(RadioButton btn)
		{
			// Players whose army capacity is used get their own army view; everyone else goes to
			// the create tab.
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
			{
				SwitchTo(typeof(MyArmyView2));
				return;
			}
			
			SwitchTo(typeof(ArmyCreateTab));
		}
		/// <summary>军团科技按钮</summary>
		public void ArmyTech(RadioButton btn)
		{
			SwitchTo(typeof(ArmyTechPanel));
		}
		/// <summary>军团商店按钮</summary>
		public void ArmyShop(RadioButton btn)
		{
			SwitchTo(typeof(ArmyShopView2));
		}
		/// <summary>军团活动按钮</summary>
		public void ArmyActivity(RadioButton btn)
		{
			SwitchTo(typeof(ArmyActivityTab));
		}
		/// <summary>军团申请按钮</summary>
		public void ArmyApply(RadioButton btn)
		{
			SwitchTo(typeof(ArmyApplyTab));
		}
		/// <summary>军团奖励</summary>
		public void ArmyReward(RadioButton btn)
		{
			SwitchTo(typeof(ArmyRewardPanel));
		}
		/// <summary>解散按钮</summary>
		public void ExitArmy(StateButton btn)
		{
			// Three outcomes: when IsRallyActive is false, an OK/Cancel box calls OnExitArmy; when
			// the target tier is above 1 and the march has more than one member, an OK-only box
			// with a no-op callback is shown and nothing is sent; otherwise an OK/Cancel box calls
			// NoWorryApplyAndExitArmy. For example, tier 2 with 3 members is blocked, while tier 1
			// with 3 members reaches the last branch.
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.IsRallyActive() == false)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
					GameGlobals.GetInstance().GetCurrentUserData().Localize("tuichujuntuan-1"),
					MessageBox2.ButtonType.OkCancel, OnExitArmy, null, null);
			}
			else if(GameGlobals.GetInstance().GetLocalPlayerState().Army.GetTarget().GetTier() > 1 &&
				GameGlobals.GetInstance().GetLocalPlayerState().Army.GetMarch().GetMembers().Count > 1)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
					GameGlobals.GetInstance().GetCurrentUserData().Localize("tuanzhangtuituan-2"),
					MessageBox2.ButtonType.Ok, nothing, null, null);
			}
			else
			{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
					GameGlobals.GetInstance().GetCurrentUserData().Localize("tuanzhangtuituan-1"),
					MessageBox2.ButtonType.OkCancel,
					NoWorryApplyAndExitArmy, null, null);
			}
		}
		public void OpenArmySet()
		{
			SwitchTo(typeof(ArmySetPanel));
		}
		/// <summary>请军团消息管理</summary>
		public void ArmyMessage(StateButton btn)
		{
			SwitchTo(typeof(ArmyMessageTab));
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			
			// The default tab follows membership, and the PendingRoute checks below may replace
			// it.
			if(GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
			{
				SwitchTo(typeof(MyArmyView2));
			}
			else
			{
				SwitchTo(typeof(ArmyListTab));
			}
			
			// RefreshArmyState may itself switch to ArmyTechPanel through ownerPage when the UI
			// manager holds init data naming that type.
			viewModel.RefreshArmyState();
			
			// PendingRoute is static and is not reset here, so the same route is taken on every
			// later display until other code changes it. Route 1 also opens the other-army tab
			// through the GUI manager without storing it in currentPage.
			if(ArmyViewModel.PendingRoute == 1)
			{
				SwitchTo(typeof(ArmyListTab));
				GameGlobals.GetInstance().GetGuiManager().OpenTabOtherArmy();
				
				return;
			}
			else if(ArmyViewModel.PendingRoute == 2)
			{
				SwitchTo(typeof(MyArmyView2));
				return;
			}
			else if(ArmyViewModel.PendingRoute == 3)
			{
				SwitchTo(typeof(ArmyApplyTab));
			}
		}
		/// <summary>
		/// 切换界面显示状态
		/// </summary>
		/// <param name="state">BaseWindow的派生类类型</param>
		public void SwitchTo(Type state)
		{
			// Asking for the tab already shown does nothing, so the page is not reopened and
			// mPrevState keeps its value.
			if(currentPage != null && currentPage.GetType() == state)
			{
				return;
			}
			
			if(currentPage != null)
			{
				mPrevState = currentPage.GetType();
				currentPage.Release();
				currentPage = null;
			}
			
			// Every branch except ArmyCreateTab and ArmyShopView2 sets the army type first; those
			// two keep whatever type the previous tab set. A type that matches no branch leaves
			// currentPage null.
			if(state == typeof(ArmyListTab))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.OtherArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyList();
			}
			else if(state == typeof(ArmyCreateTab))
			{
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyCreate();
			}
			else if(state == typeof(MyArmyView2))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabMyArmy();
			}
			else if(state == typeof(ArmyShopView2))
			{
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyShop();
			}
			else if(state == typeof(ArmyApplyTab))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyApply();
			}
			else if(state == typeof(ArmyActivityTab))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyActivity();
			}
			else if(state == typeof(ArmyTechPanel))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyTech();
			}
			else if(state == typeof(ArmyRewardPanel))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyReward();
			}
			else if(state == typeof(ArmySetPanel))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmySet);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmySet();
				
				// The settings panel gets this page as ParentPage, and the buttons are disabled
				// until BackToPrevState enables them again.
				ArmySetPanel uiArmySet = currentPage as ArmySetPanel;
				uiArmySet.ParentPage = this;
				
				viewModel.HideButton();
			}
			else if(state == typeof(ArmyMessageTab))
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Army.SetArmyType(ArmyManager.BaseArmyType.MyArmy);
				currentPage = GameGlobals.GetInstance().GetGuiManager().OpenTabArmyMessage();
				
				// As with the settings panel, the message tab gets this page as armyController and
				// the buttons are disabled.
				ArmyMessageTab uiArmyExi = currentPage as ArmyMessageTab;
				uiArmyExi.armyController = this;
				
				viewModel.HideButton();
			}
			
			// Runs after every switch that gets this far, so the message and settings buttons
			// follow the army type just written.
			viewModel.UpdateSetVisibility();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			if(currentPage != null)
			{
				currentPage.Release();
			}
			
			Release();
		}
		/// <summary>
		/// 回到上次的界面
		/// </summary>
		public void BackToPrevState()
		{
			// mPrevState is the tab released when the current one opened; after this call it holds
			// the tab just left, so two calls in a row move back and forth.
			SwitchTo(mPrevState);
			viewModel.ShowButton();
		}
		private void OnExitArmy()
		{
			// Sends the request, then releases the tab before the window itself.
			RequestSender.GetInstance().SendNoArgRequestH();
			currentPage.Release();
			Release();
		}
		private static void nothing()
		{
		}
		private void NoWorryApplyAndExitArmy()
		{
			RequestSender.GetInstance().SendNoArgRequestH();
			currentPage.Release();
			Release();
		}
	}
}
