/*
 * Turns one QuestEntry into a row of display strings for the quest list, on either tab. The
 * constructor builds per-row arrays of the icon, icon-visibility and reward properties.
 * InitButtons then sets the two buttons from the tab and the quest state. BuildQuestText builds
 * the title, requirement and level lines and finally calls BuildRewardText to fill the reward
 * slots. Every value is read from the quest's Config record, its Steps and the data manager tables
 * when the row is built, and only another call to BuildQuestText refreshes the texts.
 */
using global::App.Bindings.Sources;
using App;
using App.Bindings2;
using App.Characters3;
using App.Localization;
using App.Missions;
using App.Quests.Entries;
using App.Text2;
using global::Dependency;
using ItemWrappers;
using Localization;
using QuestPanels;
using x.Game;

namespace QuestTabData
{
	public class QuestTabItem : ViewModelBase
	{
		public static BindableProperty AcceptNameProperty;
		
		public static BindableProperty AcceptNeedProperty;
		
		public static BindableProperty AcceptLvProperty;
		
		public static BindableProperty Btn1Text;
		
		public static BindableProperty Btn2Text;
		
		public static BindableProperty Btn2Enable;
		
		public static BindableProperty ShowBtn1;
		
		public static BindableProperty Icon1;
		
		public static BindableProperty ShowIcon1;
		
		public static BindableProperty Reward1;
		
		public static BindableProperty Icon2;
		
		public static BindableProperty ShowIcon2;
		
		public static BindableProperty Reward2;
		
		public static BindableProperty Icon3;
		
		public static BindableProperty ShowIcon3;
		
		public static BindableProperty Reward3;
		
		public static BindableProperty Icon4;
		
		public static BindableProperty ShowIcon4;
		
		public static BindableProperty Reward4;
		
		public static BindableProperty Reward5;
		
		public static BindableProperty Reward6;
		
		public static BindableProperty RewardText;
		
		public string AcceptName
		{
			get
			{
				return (string)GetValue(AcceptNameProperty);
			}
			set
			{
				SetValue(AcceptNameProperty, value);
			}
		}
		
		public string AcceptNeed
		{
			get
			{
				return (string)GetValue(AcceptNeedProperty);
			}
			set
			{
				SetValue(AcceptNeedProperty, value);
			}
		}
		
		public string AcceptLv
		{
			get
			{
				return (string)GetValue(AcceptLvProperty);
			}
			set
			{
				SetValue(AcceptLvProperty, value);
			}
		}
		
		/// <summary>
		/// There are four icon slots against six reward slots: slots 5 and 6 carry text only, which
		/// is why BuildRewardText checks i &lt; 4 before it touches the icon arrays.
		/// </summary>
		private BindableProperty[] iconProperties;
		
		private BindableProperty[] iconVisibilityProperties;
		
		private BindableProperty[] rewardProperties;
		
		/// <summary>
		/// The entry this row was built from; QuestPanel's button handlers read it back from the
		/// clicked row.
		/// </summary>
		public QuestEntry quest;
		
		/// <summary>
		/// Fixed at construction; InitButtons reads it to choose the button layout.
		/// </summary>
		public QuestPanel.TabType tabKind;
		
		public QuestTabItem(QuestEntry item, QuestPanel.TabType tabType)
		{
			// These arrays must exist before BuildQuestText runs, because its last step,
			// BuildRewardText, indexes them.
			this.iconProperties = new BindableProperty[]
			{
				Icon1,
				Icon2,
				Icon3,
				Icon4
			};
			this.iconVisibilityProperties = new BindableProperty[]
			{
				ShowIcon1,
				ShowIcon2,
				ShowIcon3,
				ShowIcon4
			};
			this.rewardProperties = new BindableProperty[]
			{
				Reward1,
				Reward2,
				Reward3,
				Reward4,
				Reward5,
				Reward6
			};
			this.quest = item;
			this.tabKind = tabType;
			InitButtons();
			BuildQuestText();
		}
		
		private void InitButtons()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			// On the taken tab both buttons show, and the second is disabled while the quest is
			// CAN_COMPLETE. On the takeable tab the first button is hidden and only the second
			// button's text is set, so Btn1Text keeps its null default.
			if (this.tabKind == QuestPanel.TabType.AcceptQuest)
			{
				SetValue(ShowBtn1, GuiCore.Visibility.Visible);
				SetValue(Btn1Text, localizer.Translate("renwu-zhixing", false));
				SetValue(Btn2Text, localizer.Translate("renwu-fanqi", false));
				if (this.quest.State == QuestStateEnum.CAN_COMPLETE)
				{
					SetValue(Btn2Enable, false);
				}
				else
				{
					SetValue(Btn2Enable, true);
				}
			}
			else
			{
				SetValue(Btn2Enable, true);
				SetValue(ShowBtn1, GuiCore.Visibility.Hidden);
				SetValue(Btn2Text, localizer.Translate("renwu-jiequ", false));
			}
			// Main quests, ids below YellowQuestLimit, always have the second button disabled, on both tabs and
			// whatever the earlier branch set.
			if (this.quest.QuestId < GameGlobals.GetInstance().Quest.YellowQuestLimit)
			{
				SetValue(Btn2Enable, false);
			}
		}
		
		public void BuildQuestText()
		{
			// text holds the requirement sentence and stays empty for quest types other than the
			// four handled here; str holds the progress count.
			string text = "";
			string str = "";
			// Each branch fills the quest's Extra template with a name, and the two counted types
			// also fill in a count.
			if (this.quest.Type == QuestType.COLLECT_ITEM)
			{
				text = this.quest.Config.Value.GetExtra();
				// Progress comes from the first step when there is one, and is 0 otherwise.
				// Example: Steps[0].RequiredItemCount 3 and GetDuration 10 give "3/10"; with no
				// steps the result is "0/10".
				if (this.quest.Steps.Count > 0)
				{
					str = this.quest.Steps[0].RequiredItemCount + "/" + this.quest.Config.Value.GetDuration();
				}
				else
				{
					str = "0/" + this.quest.Config.Value.GetDuration();
				}
				ItemRef<Character> item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(this.quest.Config.Value.GetBonus());
				// The monster title is prefixed with the colour for its rank.
				string text2 = ColorPalette.GetLevelColor(item.Value.GetRank()) + item.Value.GetTitle();
				text = LocaleHelper.FormatPlaceholders(text, new object[]
				{
					"count",
					str,
					"name",
					text2
				});
			}
			else if (this.quest.Type == QuestType.SCENE)
			{
				text = this.quest.Config.Value.GetExtra();
				string text2 = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(this.quest.Config.Value.sceneId).Value.name;
				text = LocaleHelper.FormatPlaceholders(text, new object[]
				{
					"name",
					text2
				});
			}
			else if (this.quest.Type == QuestType.GETITEM)
			{
				text = this.quest.Config.Value.GetExtra();
				// This type reads progress from the second step, so it needs at least two steps;
				// with fewer, the count shows 0 against GetLimit.
				if (this.quest.Steps.Count > 1)
				{
					str = this.quest.Steps[1].RequiredItemCount + "/" + this.quest.Config.Value.GetLimit();
				}
				else
				{
					str = "0/" + this.quest.Config.Value.GetLimit();
				}
				string text2 = GameGlobals.GetInstance().GetDataManager().Item().GetItem(this.quest.Config.Value.GetDelay()).Value.name;
				text = LocaleHelper.FormatPlaceholders(text, new object[]
				{
					"count",
					str,
					"name",
					text2
				});
			}
			else if (this.quest.Type == QuestType.TALK)
			{
				text = this.quest.Config.Value.GetExtra();
				string text2 = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(this.quest.Config.Value.GetCost()).Value.Name;
				text = LocaleHelper.FormatPlaceholders(text, new object[]
				{
					"name",
					text2
				});
			}
			this.AcceptName = this.quest.Config.Value.GetTitle();
			// The title gets the main, other or separate suffix from GetQuestKindSuffix.
			this.AcceptName += this.GetQuestKindSuffix(this.quest.QuestId);
			string text3 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-xuqiu");
			// The label is followed by a full-width colon and then the requirement text in green;
			// when text is empty, only the label and the colour code remain.
			text3 += "：";
			this.AcceptNeed = text3;
			this.AcceptNeed = this.AcceptNeed + ColorPalette.GreenColor + text;
			string text4 = "";
			// The level number is shown in green once the player's Level reaches the quest score,
			// and in red before that.
			if (GameGlobals.GetMainPlayer().GetActorInfo().Level >= this.quest.Config.Value.GetScore())
			{
				text4 += ColorPalette.GreenColor;
			}
			else
			{
				text4 += ColorPalette.RedColor;
			}
			text3 = "";
			string format = "";
			// The template starts in white, and its level placeholder receives the red or green
			// code followed by the score, so only the number changes colour. Example: at Level 8
			// with score 10, the placeholder becomes the red code followed by "10".
			format = ColorPalette.WhiteColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-xuyaodengji", false);
			text3 = LocaleHelper.FormatPlaceholders(format, new string[]
			{
				"level",
				text4 + this.quest.Config.Value.GetScore()
			});
			this.AcceptLv = text3;
			this.BuildRewardText();
		}
		
		private void BuildRewardText()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			// Slots fill in a fixed order with no gaps: stone, potential, money and exp, each with
			// its icon, and then up to two item rewards as text. Each filled reward advances i by
			// one, so i never exceeds 6, the length of rewardProperties.
			base.SetValue(RewardText, localizer.Localize("renwu-jiangli") + " : ");
			MissionRecord record = this.quest.Config.Value;
			int i = 0;
			if (record.GetPriority() > 0)
			{
				base.SetValue(this.iconProperties[i], "jingshi");
				base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Visible);
				base.SetValue(this.rewardProperties[i], localizer.Localize("stone") + "X" + record.GetPriority());
				i++;
			}
			if (record.GetCooldown() > 0)
			{
				base.SetValue(this.iconProperties[i], "qianneng");
				base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Visible);
				base.SetValue(this.rewardProperties[i], localizer.Localize("potential") + "X" + record.GetCooldown());
				i++;
			}
			if (record.GetThreshold() > 0)
			{
				base.SetValue(this.iconProperties[i], "yinbi");
				base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Visible);
				base.SetValue(this.rewardProperties[i], localizer.Localize("money") + "X" + record.GetThreshold());
				i++;
			}
			if (record.GetMultiplier() > 0)
			{
				base.SetValue(this.iconProperties[i], "exp");
				base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Visible);
				base.SetValue(this.rewardProperties[i], localizer.Localize("exp") + "X" + record.GetMultiplier());
				i++;
			}
			// An item reward shows the item's name and a count from a second getter, and it hides
			// the icon of its slot when that slot has one.
			if (record.GetTimeout() > 0)
			{
				string name = GameGlobals.GetInstance().GetDataManager().Item().GetItem(record.GetTimeout()).Value.name;
				base.SetValue(this.rewardProperties[i], string.Concat(new object[]
				{
					name,
					"X",
					record.GetTier()
				}));
				// The i < 4 check keeps the index inside the four-entry icon arrays, since slots 5
				// and 6 have no icon.
				if (i < 4)
				{
					base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Hidden);
				}
				i++;
			}
			if (record.GetStock() > 0)
			{
				string name = GameGlobals.GetInstance().GetDataManager().Item().GetItem(record.GetStock()).Value.name;
				base.SetValue(this.rewardProperties[i], string.Concat(new object[]
				{
					name,
					"X",
					record.GetWeight()
				}));
				if (i < 4)
				{
					base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Hidden);
				}
				i++;
			}
			// Any icon slot left unused is hidden. Example: when only GetPriority and
			// GetMultiplier are above 0, stone goes to slot 1, exp to slot 2, and icons 3 and 4
			// are hidden; the unused Reward texts keep their "" default.
			while (i < 4)
			{
				base.SetValue(this.iconVisibilityProperties[i], GuiCore.Visibility.Hidden);
				i++;
			}
		}
		
		/// <summary>
		/// The suffix uses the same id ranges as the filters. Ids exactly equal to YellowQuestLimit or CrayQuestLimit, like
		/// ids above CrayQuestLimit, get the separate suffix here.
		/// </summary>
		private string GetQuestKindSuffix(int questId)
		{
			string result;
			if (questId < GameGlobals.GetInstance().Quest.YellowQuestLimit)
			{
				result = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-renwuzhuxian");
			}
			else if (questId > GameGlobals.GetInstance().Quest.YellowQuestLimit && questId < GameGlobals.GetInstance().Quest.CrayQuestLimit)
			{
				result = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-renwuzhixian");
			}
			else
			{
				result = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("renwu-renwuteshu");
			}
			return result;
		}
		
		/// <summary>
		/// Runs before the first row is built, so the static properties placed in the per-row
		/// arrays are already registered. Icon visibility and ShowBtn1 default to Visible, which is
		/// why unused icon slots must be hidden explicitly.
		/// </summary>
		static QuestTabItem()
		{
			AcceptNameProperty = BindableProperty.Register("AcceptName", typeof(string), typeof(QuestTabItem), new PropertyMetadata(null));
			AcceptNeedProperty = BindableProperty.Register("AcceptNeed", typeof(string), typeof(QuestTabItem), new PropertyMetadata(null));
			AcceptLvProperty = BindableProperty.Register("AcceptLv", typeof(string), typeof(QuestTabItem), new PropertyMetadata(null));
			Btn1Text = BindableProperty.Register("Btn1Text", typeof(string), typeof(QuestTabItem), new PropertyMetadata(null));
			Btn2Text = BindableProperty.Register("Btn2Text", typeof(string), typeof(QuestTabItem), new PropertyMetadata(null));
			Btn2Enable = BindableProperty.Register("Btn2Enable", typeof(bool), typeof(QuestTabItem), new PropertyMetadata(null));
			ShowBtn1 = BindableProperty.Register("ShowBtn1", typeof(GuiCore.Visibility), typeof(QuestTabItem), new PropertyMetadata(GuiCore.Visibility.Visible));
			Icon1 = BindableProperty.Register("Icon1", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			ShowIcon1 = BindableProperty.Register("ShowIcon1", typeof(GuiCore.Visibility), typeof(QuestTabItem), new PropertyMetadata(GuiCore.Visibility.Visible));
			Reward1 = BindableProperty.Register("Reward1", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			Icon2 = BindableProperty.Register("Icon2", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			ShowIcon2 = BindableProperty.Register("ShowIcon2", typeof(GuiCore.Visibility), typeof(QuestTabItem), new PropertyMetadata(GuiCore.Visibility.Visible));
			Reward2 = BindableProperty.Register("Reward2", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			Icon3 = BindableProperty.Register("Icon3", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			ShowIcon3 = BindableProperty.Register("ShowIcon3", typeof(GuiCore.Visibility), typeof(QuestTabItem), new PropertyMetadata(GuiCore.Visibility.Visible));
			Reward3 = BindableProperty.Register("Reward3", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			Icon4 = BindableProperty.Register("Icon4", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			ShowIcon4 = BindableProperty.Register("ShowIcon4", typeof(GuiCore.Visibility), typeof(QuestTabItem), new PropertyMetadata(GuiCore.Visibility.Visible));
			Reward4 = BindableProperty.Register("Reward4", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			Reward5 = BindableProperty.Register("Reward5", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			Reward6 = BindableProperty.Register("Reward6", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
			RewardText = BindableProperty.Register("RewardText", typeof(string), typeof(QuestTabItem), new PropertyMetadata(""));
		}
	}
}
