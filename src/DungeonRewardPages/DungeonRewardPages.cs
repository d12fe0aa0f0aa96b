/*
 * Builds the reward summary shown after a dungeon run. The constructor fills the title, confirm
 * text and description from game state, puts wallet gains into the Rewards list, then splits the
 * remaining wallet entries and item stacks into pages of five. Each reward is a RewardItem, and
 * each page is a RewardPage holding up to five of them under a 1-based number. When the bound
 * CurrentPage changes, its number is compared with pageCount to show or hide the start and end
 * arrows. Wallet members with ids 3 and 12 go only to the pages; all others go only to Rewards.
 */
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Localization;
using App.Text2;
using App2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
using Game.Items3;
using Game.Items4;
using Game.Members;
using Game.Party;
using Localization;

namespace DungeonRewardPages
{
	internal class DungeonRewardPages : ViewModelBase
	{
		private const int PageSize = 5;
		public static BindableProperty Text;
		public static BindableProperty QueDing;
		public static BindableProperty Rewards;
		public static BindableProperty Title;
		public static BindableProperty TurnPagesSource;
		public static BindableProperty CurrentPage;
		private ObservableList<RewardItem> rewards;
		public static BindableProperty ShowStartArrow;
		public static BindableProperty ShowEndArrow;
		private List<RewardPage> pages;
		/// <summary>
		/// Set by BuildPages and left at 0 when there are no items; OnPropertyChanged compares
		/// against it to find the last page.
		/// </summary>
		private int pageCount;
		public static void Dummy()
		{
		}
		/// <summary>
		/// b is the percentage handed to SetDescription, and the party's members feed both the
		/// wallet list and the pages.
		/// </summary>
		public DungeonRewardPages(Party2 a, int b)
		{
			rewards = new ObservableList<RewardItem>();
			pages = new List<RewardPage>();
			SetValue(TurnPagesSource, pages);
			SetTitle();
			SetConfirmText();
			SetDescription(b);
			AddWalletRewards(a.GetMembers());
			BuildPages(a.item, a.GetMembers());
		}
		/// <summary>
		/// Takes the members chosen by FilterByWalletRewards, skips ids 3 and 12, and builds a
		/// text, value and icon RewardItem for each. Rewards is set even when nothing was added, so
		/// the binding then gets an empty list.
		/// </summary>
		private void AddWalletRewards(List<PartyMember> list)
		{
			List<PartyMember> a = GameHelpers.FilterByWalletRewards(list);
			for (int b = 0; b < a.Count; b++)
			{
				if (a[b].GetMemberId() != 3 && a[b].GetMemberId() != 12)
				{
					// The second argument is a concatenated string, so the text/value/icon
					// overload of RewardItem is the one chosen.
					RewardItem c = new RewardItem(GameHelpers.GetWalletText(GameHelpers.ToWalletType(a[b].GetMemberId()), true), ColorPalette.GreenColor + "+" + a[b].value, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(a[b].GetMemberId())));
					rewards.Add(c);
				}
			}
			SetValue(Rewards, rewards);
		}


		/// <summary>
		/// Orders page entries as ids 3 and 12 from the full member list, not the filtered one,
		/// followed by every item stack, then slices them into pages.
		/// </summary>
		private void BuildPages(List<ItemStack> list, List<PartyMember> wallet)
		{
			List<RewardItem> items = new List<RewardItem>();
			for (int i = 0; i < wallet.Count; i++)
			{
				if (wallet[i].GetMemberId() == 3)
				{
					// The int value selects the overload that treats the first argument as the
					// icon and the third as the description.
					RewardItem a0 = new RewardItem("ICON-zhuangbei-yuanbao", wallet[i].value, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fuben-yuanbao", new object[] { "num", wallet[i].value }));
					items.Add(a0);
				}
				else if (wallet[i].GetMemberId() == 12)
				{
					RewardItem a1 = new RewardItem("ICON-zhuangbei-xinyangzhi", wallet[i].value, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fuben-xinyangzhi", new object[] { "num", wallet[i].value }));
					items.Add(a1);
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				RewardItem a = new RewardItem(list[j]);
				items.Add(a);
			}
			// This is ceiling division. For 7 items, 7 % 5 = 2, so 7 / 5 + 1 = 2 pages. 10 items
			// give exactly 2 pages, and 0 items give none.
			pageCount = (items.Count % 5 == 0 ? items.Count / 5 : items.Count / 5 + 1);
			for (int i = 0; i < pageCount; i++)
			{
				ObservableList<RewardItem> pageItems = new ObservableList<RewardItem>();
				// Skips slots past the end, so with 7 items page 2 (i = 1) takes only indices 5
				// and 6.
				for (int j = i * 5; j < i * 5 + 5; j++)
				{
					if (j < items.Count)
					{
						pageItems.Add(items[j]);
					}
				}
				pages.Add(new RewardPage(i + 1, pageItems));
			}
		}

		private void SetTitle()
		{
			if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene())
			{
				SetValue(Title, "shilianmengjing-wenzi");
			}
			else
			{
				SetValue(Title, "tanxianwancheng-wenzi");
			}
		}

		private void SetConfirmText()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			// The tutorial scene and a completed stage share one button label, and every other
			// case gets the second key.
			if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene() || GameGlobals.GetInstance().Dungeon.IsStageComplete())
			{
				SetValue(QueDing, localizer.Translate("btn-queding", false));
			}
			else
			{
				SetValue(QueDing, localizer.Translate("yingxiongfuben-jixutiaozhan", false));
			}
		}

		/// <summary>
		/// a is shown twice as a percentage: a = 80 gives an orange "80%" and a green "+80%". The
		/// tutorial branch instead fills a level placeholder with ExtraCounters[1001] plus one and
		/// returns.
		/// </summary>
		private void SetDescription(int a)
		{
			TextLocalizer d = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene())
			{
				SetValue(Text, LocaleHelper.FormatPlaceholders(d.Localize("chengzhangboss-shengjishuoming"), new object[] { "Lv", (GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters[1001] + 1).ToString() }));
				return;
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().Quests.IsHeroActor())
			{
				string c = d.Localize("fuben-wanchengdu") + "：    " + ColorPalette.OrangeColor + a + "%    " + d.Localize("fuben-tongguanshouyi") + ColorPalette.GreenColor + "  +" + a + "%";
				SetValue(Text, c);
				// The score line is only added when both the Quests check and the Dungeon check pass;
				// otherwise the single-line text set above stays.
				if (GameGlobals.GetInstance().Dungeon.IsStageComplete())
				{
					string txt = c;
					c = txt + "\n" + d.Localize("fuben-pingfen") + GameGlobals.GetInstance().GetLocalPlayerState().Quests.GetBestScore();
					SetValue(Text, c);
					return;
				}
			}
			else
			{
				SetValue(Text, d.Localize("fuben-tianchongshuoming"));
			}
		}

		/// <summary>
		/// Only a non-null CurrentPage is handled, and it is cast to RewardPage. With pageCount 3,
		/// page 1 hides the start arrow, page 2 shows both and page 3 hides the end arrow; with one
		/// page both stay hidden.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty sender, object oldValue, object newValue)
		{
			base.OnPropertyChanged(sender, oldValue, newValue);
			if (sender == CurrentPage)
			{
				if (newValue != null)
				{
					var b = (newValue as RewardPage).PageNumber;
					if (b == 1)
					{
						SetValue(ShowStartArrow, GuiCore.Visibility.Hidden);
					}
					else
					{
						SetValue(ShowStartArrow, GuiCore.Visibility.Visible);
					}
					if (b == pageCount)
					{
						SetValue(ShowEndArrow, GuiCore.Visibility.Hidden);
					}
					else
					{
						SetValue(ShowEndArrow, GuiCore.Visibility.Visible);
					}
				}
			}
		}
		static DungeonRewardPages()
		{
			Text = BindableProperty.Register("Text", typeof(string), typeof(DungeonRewardPages), new PropertyMetadata(""));
			QueDing = BindableProperty.Register("QueDing", typeof(string), typeof(DungeonRewardPages), new PropertyMetadata(""));
			Rewards = BindableProperty.Register("Rewards", typeof(ObservableList<RewardItem>), typeof(DungeonRewardPages), new PropertyMetadata(null));
			Title = BindableProperty.Register("Title", typeof(string), typeof(DungeonRewardPages), new PropertyMetadata(""));
			TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(List<RewardPage>), typeof(DungeonRewardPages), new PropertyMetadata(null));
			CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(DungeonRewardPages), new PropertyMetadata(null));
			ShowStartArrow = BindableProperty.Register("ShowStartArrow", typeof(GuiCore.Visibility), typeof(DungeonRewardPages), new PropertyMetadata(GuiCore.Visibility.Hidden));
			ShowEndArrow = BindableProperty.Register("ShowEndArrow", typeof(GuiCore.Visibility), typeof(DungeonRewardPages), new PropertyMetadata(GuiCore.Visibility.Hidden));
		}
		public class RewardItem : ViewModelBase
		{
			public static BindableProperty Text;
			public static BindableProperty Value;
			public static BindableProperty Icon;
			public static BindableProperty Quality;
			public static BindableProperty BgName;
			public ItemStack SourceItem;
			public string Description;
			public static void Dummy()
			{
			}
			public RewardItem(string a, string b, string c)
			{
				Setup(a, b, c, 0);
			}

			/// <summary>
			/// Page entries use this constructor: empty text, Quality 1 and a background that
			/// replaces the registered default.
			/// </summary>
			public RewardItem(string a, int b, string c)
			{
				SetValue(BgName, "icon-beijing-click");
				Description = c;
				Setup("", b.ToString(), a, 1);
			}

			/// <summary>
			/// The icon and Quality come from the item record looked up by itemId, and SourceItem
			/// keeps the stack itself.
			/// </summary>
			public RewardItem(ItemStack a)
			{
				SourceItem = a;
				ItemRecord b = GameGlobals.GetInstance().GetDataManager().Item().GetItem(a.itemId).Value;
				Setup("", a.GetCount().ToString(), b.icon, b.GetStat12());
			}

			/// <summary>
			/// Every Value gets the green colour prefix, and a null icon becomes an empty string.
			/// </summary>
			private void Setup(string a, string b, string c, int d)
			{
				SetValue(Text, a);
				SetValue(Value, ColorPalette.GreenColor + b);
				if (string.IsNullOrEmpty(c))
				{
					c = "";
				}
				SetValue(Icon, c);
				SetValue(Quality, d);
			}

			static RewardItem()
			{
				Text = BindableProperty.Register("Text", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
				Value = BindableProperty.Register("Value", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
				Icon = BindableProperty.Register("Icon", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
				Quality = BindableProperty.Register("Quality", typeof(int), typeof(RewardItem), new PropertyMetadata(0));
				BgName = BindableProperty.Register("BgName", typeof(string), typeof(RewardItem), new PropertyMetadata("icon-di-huawen"));
			}
		}
		public class RewardPage : ViewModelBase
		{
			public static BindableProperty Items;
			public int PageNumber;
			public static void Dummy()
			{
			}
			public RewardPage(int a, ObservableList<RewardItem> items)
			{
				PageNumber = a;
				SetValue(Items, items);
			}

			static RewardPage()
			{
				Items = BindableProperty.Register("Items", typeof(ObservableList<RewardItem>), typeof(RewardPage), new PropertyMetadata(null));
			}
		}

	}

}
