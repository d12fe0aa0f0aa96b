/*
 * The view model for one soul slot tile. A slot with a record shows the servant's badge, icon,
 * name, level and gender. It also starts a coroutine that updates an elapsed-time label every
 * frame, and on a random coin flip it shows a speech bubble for five seconds. An empty slot shows
 * placeholder level text. Kind 1 marks a locked slot with a lock icon and unlock text; at stage 2
 * or 3 below the required level it is greyed out and cannot be selected. RefiningSoulViewModel
 * reads ItemKind and UnlockStage when a slot is selected.
 */
using System.Collections;
using App;
using App.Bindings2;
using App.Items2;
using App.Text2;
using global::App.Bindings.Sources;
using App.Protocol;
using Client.Utilities;
using Config;
using global::Dependency;
using SoulBinding;
using UnityEngine;
using x;

namespace SoulItems
{
	public class SoulItemViewModel : ViewModelBase
	{
		public static BindableProperty Quality;
		public static BindableProperty Icon;
		public static BindableProperty Background;
		public static BindableProperty ItemName;
		public static BindableProperty Level;
		public static BindableProperty Cooling;
		public static BindableProperty Category;
		public static BindableProperty ButtonHeight;
		public static BindableProperty TalkVisibility;
		public static BindableProperty TalkText;
		public static BindableProperty GenderIcon;
		/// <summary>
		/// Seconds elapsed since the record's GetAgility() value, measured on the local logic
		/// clock.
		/// </summary>
		private float elapsedTime;
		public int ItemKind;
		private int talkGroup;
		public int UnlockStage;
		
		static SoulItemViewModel()
		{
			Quality = BindableProperty.Register("Quality", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata("null"));
			Icon = BindableProperty.Register("icon", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			Background = BindableProperty.Register("bg", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			ItemName = BindableProperty.Register("name", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			Level = BindableProperty.Register("lv", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			Cooling = BindableProperty.Register("cooling", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			Category = BindableProperty.Register("Atla", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			ButtonHeight = BindableProperty.Register("btn", typeof(int), typeof(SoulItemViewModel), new PropertyMetadata(30));
			TalkVisibility = BindableProperty.Register("Talk", typeof(GuiCore.Visibility), typeof(SoulItemViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
			TalkText = BindableProperty.Register("TalkDes", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata(null));
			GenderIcon = BindableProperty.Register("GendarIcon", typeof(string), typeof(SoulItemViewModel), new PropertyMetadata("null"));
		}
		
		private IEnumerator CoolingTimer()
		{
			// 86400 is the number of seconds in a day, so the label stops updating once 24 hours
			// have passed.
			while (this.elapsedTime < 86400f)
			{
				this.SetValue(SoulItemViewModel.Cooling, string.Concat(GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-laoyishijian"), " : ", GameHelpers.FormatClock((int)this.elapsedTime)));
				// Frame time is added once per frame, so the label updates every frame.
				this.elapsedTime += Time.deltaTime;
				yield return null;
			}
			yield return null;
		}
		
		public SoulItemViewModel(PlayerRecord record, int unlockStage = 0, int itemKind = 0)
		{
			this.ItemKind = itemKind;
			this.UnlockStage = unlockStage;
			this.SetValue(SoulItemViewModel.Background, "huoban-cangku-ck");
			if (record != null)
			{
				// For example, a clock value of 1000 and GetAgility() of 400 start the timer at
				// 600 seconds.
				this.elapsedTime = GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds() - record.GetAgility();
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.CoolingTimer(), 0u);
				this.SetValue(SoulItemViewModel.Category, "Boss");
				this.SetValue(SoulItemViewModel.Quality, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSoulBadgeKey(record.GetStrength()));
				// The icon comes from the player table row for GetVitality(), passed through
				// ApplySex with GetLuck().
				this.SetValue(SoulItemViewModel.Icon, GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(record.GetVitality()).Value.icon, record.GetLuck()));
				this.SetValue(SoulItemViewModel.ItemName, string.Concat(ColorPalette.YellowColor, record.name));
				this.SetValue(SoulItemViewModel.Level, string.Concat(ColorPalette.DefaultColor, "LV  ", record.lv));
				this.SetValue(SoulItemViewModel.ButtonHeight, 40);
				// GetLuck() 0 selects talk group 13 and the "xingbienan" icon; any other value
				// selects group 14 and "xingbienv".
				if (record.GetLuck() == 0)
				{
					this.talkGroup = 13;
					this.SetValue(SoulItemViewModel.GenderIcon, "xingbienan");
				}
				else
				{
					this.talkGroup = 14;
					this.SetValue(SoulItemViewModel.GenderIcon, "xingbienv");
				}
				// The integer Random.Range excludes its maximum, so this returns 1 or 2, giving
				// about a one-in-two chance of a bubble.
				if (UnityEngine.Random.Range(1, 3) == 1)
				{
					this.ShowBubble(this.talkGroup);
				}
			}
			else
			{
				this.SetValue(SoulItemViewModel.Level, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-wupuren"));
				this.SetValue(SoulItemViewModel.ButtonHeight, 30);
			}
			// This runs after the record branch and overrides Category, Icon, Background, Level
			// and ButtonHeight for locked slots.
			if (itemKind == 1)
			{
				this.SetValue(SoulItemViewModel.Category, "Soul");
				this.SetValue(SoulItemViewModel.Icon, "lianhunsuo");
				this.SetValue(SoulItemViewModel.Background, "huoban-cangku-ck");
				// Num is the Amount from the ServantExtend row keyed by the unlock stage.
				this.SetValue(SoulItemViewModel.Level, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-qinukaiqi", new object[]
				{
					"Num",
					GameGlobals.GetInstance().GetDataManager().ServantExtend().GetItem(unlockStage).Value.Amount
				}));
				this.SetValue(SoulItemViewModel.ButtonHeight, 30);
				int lv = GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
				// Below level 4, stages 2 and 3 are both locked, needing 4 and 7 respectively.
				// From level 4 to 6 only stage 3 is locked, and from level 7 on no stage is.
				if (lv < 4)
				{
					if (this.UnlockStage >= 2)
					{
						if (this.UnlockStage == 2)
						{
							this.SetValue(SoulItemViewModel.ButtonHeight, 40);
							this.SetValue(SoulItemViewModel.Level, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-VIPdengjibugou", new object[]
							{
								"Num",
								4
							}));
						}
						else
						{
							this.SetValue(SoulItemViewModel.ButtonHeight, 40);
							this.SetValue(SoulItemViewModel.Level, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-VIPdengjibugou", new object[]
							{
								"Num",
								7
							}));
						}
						ItemsControl.SetCanSelect(this, false);
						this.SetValue(SoulItemViewModel.Background, "lianhun-huitailan");
					}
				}
				else if (lv < 7 && this.UnlockStage == 3)
				{
					this.SetValue(SoulItemViewModel.ButtonHeight, 40);
					this.SetValue(SoulItemViewModel.Level, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-VIPdengjibugou", new object[]
					{
						"Num",
						7
					}));
					ItemsControl.SetCanSelect(this, false);
					this.SetValue(SoulItemViewModel.Background, "lianhun-huitailan");
				}
			}
		}
		
		public void ShowBubble(int group)
		{
			float delay = 5f;
			int line = UnityEngine.Random.Range(1, 5);
			string key = string.Concat(new object[]
			{
				"lianhun-qipaoshuohua-",
				group,
				"-",
				line
			});
			this.SetValue(SoulItemViewModel.TalkText, GameGlobals.GetInstance().GetCurrentUserData().Localize(key));
			// The bubble stays up for the 5-second delay set above.
			GameGlobals.GetInstance().TaskManager.StartCoroutine(this.HideTalkAfter(delay), 0u);
		}
		
		private IEnumerator HideTalkAfter(float time)
		{
			// The bubble becomes visible at once, and the remaining time is counted down by frame
			// time.
			this.SetValue(SoulItemViewModel.TalkVisibility, GuiCore.Visibility.Visible);
			while (time > 0f)
			{
				time -= Time.deltaTime;
				yield return null;
			}
			this.SetValue(SoulItemViewModel.TalkVisibility, GuiCore.Visibility.Hidden);
			// After the bubble hides, ServantPanel.hasPendingAction is cleared.
			ServantPanel.hasPendingAction = false;
			yield return null;
		}
	}
}
