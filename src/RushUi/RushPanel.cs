/*
 * Handles the buttons and tabs of a window named "UIRush". Most handlers send a request through
 * RequestSender with a C2SType code and one integer, and the others switch tabs or select stages
 * through the RushPageController. OnDisplay creates that controller and finds the skip checkbox,
 * so every handler depends on OnDisplay having run. The revive path first checks free revives,
 * then a limit based on player level and PlayerVip, and asks for confirmation before sending a
 * paid revive.
 */
using System;
using App;
using App.Attributes;
using App.Stages2;
using App.Widgets;
using App.Widgets.Radio;
using Game.Client;
using Game.MessageBox;
using Localization;
using RushActivity;
using Ui;

namespace RushUi
{
	[Name("UIRush")]
	public class RushPanel : BaseWindow
	{
		/// <summary>
		/// Request codes passed as the first argument of SendPairRequestS, numbered 1 to 7 in the
		/// order listed.
		/// </summary>
		public enum C2SType
		{
			RUSH_C2S_GET_INFO = 1,
			RUSH_C2S_CHOOSE,
			RUSH_C2S_BATTLE,
			RUSH_C2S_RANK,
			RUSH_C2S_USE_BUFF,
			RUSH_C2S_REVIVE,
			RUSH_C2S_REWARD
		}
		/// <summary>
		/// Values of controller.CurrentButton, which ClickStageRush switches on.
		/// </summary>
		public enum ButtonType
		{
			Rush,
			Revive,
			Reward,
			Back
		}
		public enum TabType
		{
			RushTab,
			RushStageTab,
			RushRankTab,
		}

		/// <summary>
		/// Both fields are set in OnDisplay, and the handlers dereference them without checks.
		/// </summary>
		private RushPageController controller;
		private CheckBox skipCheckBox;

		public void Close(global::Controls.StateButton btn)
		{
			// Close sets Rush.Closed to true before releasing the window, while the Back button
			// sets it to false.
			GameGlobals.GetInstance().Rush.Closed = true;
			Release();
		}

		public void StartRush(global::Controls.StateButton btn)
		{
			// Sends a choose request when there is no current stage (0) or a different stage is
			// selected. Otherwise the current stage is already chosen, so only its tab is shown.
			if (GameGlobals.GetInstance().Rush.CurrentStage == 0|| GameGlobals.GetInstance().Rush.CurrentStage != controller.SelectedStage)
			{
				int nStage = controller.SelectedStage;
				if(skipCheckBox.Checked)
				{
					// Skipping adds 100 to the stage number, so stage 7 is sent as 107.
					nStage = controller.SelectedStage + 100;
				}
                RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_CHOOSE, nStage);
			}
			else
			{
				controller.SwitchTab(TabType.RushStageTab);
			}
		}
		public void RushTab(RadioButton btn)
		{
			// Shows the stage-selection tab when there is no current stage or ClaimCount is -2 or
			// -3, and the stage tab otherwise.
			if(GameGlobals.GetInstance().Rush.CurrentStage == 0|| GameGlobals.GetInstance().Rush.ClaimCount == -2|| GameGlobals.GetInstance().Rush.ClaimCount == -3)
			{
				controller.SwitchTab(TabType.RushTab);
			}
			else
			{
				controller.SwitchTab(TabType.RushStageTab);
			}
		}
		public void RushRankTab(RadioButton btn)
		{
			controller.SwitchTab(TabType.RushRankTab);
		}

		public void ClickLayer(RadioButton btn)
		{
			controller.SelectStage(btn.Name);
		}

		public void ClickBuff(global::Controls.StateButton btn)
		{
            RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_USE_BUFF, (btn.DataContext as StageItemViewModel).StageId);
		}

		public void ClickStageRush(global::Controls.StateButton btn)
		{
			ButtonType lmeCur = controller.CurrentButton;
			switch (lmeCur)
			{
				case ButtonType.Rush:
					{
                        RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_BATTLE, -1);
					}
					break;
				case ButtonType.Revive:
					{
						if (controller.FreeReviveRemaining > 0)
						{
                            RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_REVIVE, -1);
						}
						else
						{
							// The limit comes from the profile table row for the player's level,
							// minus PlayerVip. A limit of 5 with PlayerVip 2 gives 3, so the cost
							// row for PlayerVip + 1 = 3 is used. A result of 0 or less opens the
							// message box with no revives left.
							int reviveCostID = GameGlobals.GetInstance().GetDataManager().GetProfileTable().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().Profile.Lv).Value.GetRushReviveLimit();
							int usedReviveCount = reviveCostID - GameGlobals.GetInstance().Rush.PlayerVip;
							if (usedReviveCount > 0)
							{
								//最大复活次数大于已用次数
								//复活次数消耗符石数
								var itemCost = GameGlobals.GetInstance().GetDataManager().RushCost().GetItem((GameGlobals.GetInstance().Rush.PlayerVip + 1));
								// Without a cost row nothing is shown and no request is sent.
								if (itemCost != null)
								{
									int needCost = itemCost.Value.GetTier();
									string str = GameGlobals.GetInstance().GetCurrentUserData().Localize("xiaofeitishi-chuangguanfuhuo");
									// Fills the "rmb" placeholder with the cost tier. The revive
									// request goes out only from the OK action, and Cancel does
									// nothing.
									string str1 = LocaleHelper.FormatPlaceholders(str, new string[] { "rmb", needCost.ToString() });
									GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(str1, MessageBox2.ButtonType.OKCancel,
										new Action(() =>
										{
											//确定
                                            RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_REVIVE, -1);
										}), new Action(() =>
										{
										}), null);
								}
							}
							else
							{
								GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("chuangguan-meiyouchongshengcishu"), MessageBox2.ButtonType.OK, null, null, null);
							}
						}

					}
					break;
				case ButtonType.Reward:
					{
                        RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_REWARD, -1);
					}
					break;
				case ButtonType.Back:
					{
						GameGlobals.GetInstance().Rush.Closed = false;
						controller.SwitchTab(TabType.RushTab);
					}
					break;
			}
		}

		public void GetLayerReward(global::Controls.StateButton btn)
		{
            RequestSender.GetInstance().SendPairRequestS((int)C2SType.RUSH_C2S_REWARD, -1);
		}

		/// <summary>
		/// Each display creates a new controller as the DataContext and resets the skip checkbox to
		/// checked.
		/// </summary>
		public override void OnDisplay()
		{
			base.OnDisplay();
			DataContext = new RushPageController(this);
			controller = DataContext as RushPageController;
			skipCheckBox = FindChildElement("SkipRush") as CheckBox;
			skipCheckBox.Checked = true;
		}
	}
}
