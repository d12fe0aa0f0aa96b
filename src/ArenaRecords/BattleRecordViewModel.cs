/*
 * Turns one BattleResultRecord into the texts for an arena battle record entry: a green timestamp,
 * a localized sentence about the challenge and its outcome, a video title taken from the record
 * summary, and an underlined "VS" line. GetTurn() == 1 puts the main player first in both
 * sentences; any other value puts the record's name first. Everything is computed once in the
 * constructor. BuildRecordText uses the localizer field, so that field has to be assigned before
 * the SetValue calls.
 */
using App;
using App.Bindings2;
using App.Localization;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
using Game.Battle2;

namespace ArenaRecords
{
	internal class BattleRecordViewModel : ViewModelBase
	{
		public static BindableProperty ChallengeTime;
		public static BindableProperty ChallengeRecord;
		public BattleResultRecord Record;
		public string VideoTitle;
		public string VersusText;
		private TextLocalizer localizer;
		
		static BattleRecordViewModel()
		{
			ChallengeTime = BindableProperty.Register("ChallengeTime", typeof(string), typeof(BattleRecordViewModel), new PropertyMetadata(null));
			ChallengeRecord = BindableProperty.Register("ChallengeRecord", typeof(string), typeof(BattleRecordViewModel), new PropertyMetadata(null));
		}
		
		public BattleRecordViewModel(BattleResultRecord record)
		{
			localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			Record = record;
			// GetScore() is passed as the timestamp and formatted as "yyyy-MM-dd HH:mm:ss" by
			// GameHelpers.FormatTimestamp, with the green colour code in front.
			SetValue(BattleRecordViewModel.ChallengeTime, string.Concat(ColorPalette.GreenColor, FormatTime("yyyy-MM-dd HH:mm:ss", record.GetScore())));
			// This call depends on localizer having been assigned on the first line of the
			// constructor.
			SetValue(BattleRecordViewModel.ChallengeRecord, BuildRecordText());
			VideoTitle = record.GetSummary();
			VersusText = BuildVersusText();
		}
		
		private string FormatTime(string format, int timestamp)
		{
			return GameHelpers.FormatTimestamp(format, timestamp);
		}
		
		private string BuildVersusText()
		{
			string text = null;
			if (Record.GetTurn() == 1)
			{
				// No spaces are inserted around "VS": names A and B give "[u]AVSB[/u]".
				text = "[u]" + GameGlobals.GetMainPlayer().GetActorInfo().Name + "VS" + Record.name + "[/u]";
			}
			else
			{
				text = "[u]" + Record.name + "VS" + GameGlobals.GetMainPlayer().GetActorInfo().Name + "[/u]";
			}
			return text;
		}
		
		private string BuildRecordText()
		{
			// The sentence has three parts. A prefix depends on the turn. Then the outcome picks
			// key luxiangpinjie4 or luxiangpinjie3. Then GetDamage() picks the tail: 0 appends the
			// fixed key 5, 2 appends key 6 and 1 appends key 7, both formatted with Num set to the
			// rank. Any other damage value leaves only the prefix, which ends in a comma.
			string text = null;
			if (Record.GetTurn() == 1)
			{
				text = localizer.Localize("duoshendian-luxiangpinjie2") + localizer.Localize("duoshendian-luxiangpinjie1") + Record.name + ",";
				// In this branch result 0 selects key 4 and any other result selects key 3. The
				// other branch tests result == 1 instead, so the same result value is worded
				// differently depending on the turn.
				if (Record.result == 0)
				{
					if (Record.GetDamage() == 0)
					{
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.Localize("duoshendian-luxiangpinjie5");
					}
					else if (Record.GetDamage() == 2)
					{
						// The arguments are a name/value pair. The rank is wrapped in the green
						// colour code and followed by the default colour code, so only the number
						// is green.
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie6", new object[]
						{
							"Num",
							ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
						});
					}
					else if (Record.GetDamage() == 1)
					{
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie7", new object[]
						{
							"Num",
							ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
						});
					}
				}
				else if (Record.GetDamage() == 0)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.Localize("duoshendian-luxiangpinjie5");
				}
				else if (Record.GetDamage() == 2)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie6", new object[]
					{
						"Num",
						ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
					});
				}
				else if (Record.GetDamage() == 1)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie7", new object[]
					{
						"Num",
						ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
					});
				}
			}
			else
			{
				// This prefix reverses the order used above: default colour code, record name, key
				// 1, key 2, then a comma.
				text = ColorPalette.DefaultColor + Record.name + localizer.Localize("duoshendian-luxiangpinjie1") + localizer.Localize("duoshendian-luxiangpinjie2") + ",";
				// Here result 1, not 0, selects key 4; every other result falls through to the key
				// 3 branches.
				if (Record.result == 1)
				{
					if (Record.GetDamage() == 0)
					{
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.Localize("duoshendian-luxiangpinjie5");
					}
					else if (Record.GetDamage() == 2)
					{
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie6", new object[]
						{
							"Num",
							ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
						});
					}
					else if (Record.GetDamage() == 1)
					{
						text = text + localizer.Localize("duoshendian-luxiangpinjie4") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie7", new object[]
						{
							"Num",
							ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
						});
					}
				}
				else if (Record.GetDamage() == 0)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.Localize("duoshendian-luxiangpinjie5");
				}
				else if (Record.GetDamage() == 2)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie6", new object[]
					{
						"Num",
						ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
					});
				}
				else if (Record.GetDamage() == 1)
				{
					text = text + localizer.Localize("duoshendian-luxiangpinjie3") + "," + localizer.LocalizeFormatWith(false, "duoshendian-luxiangpinjie7", new object[]
					{
						"Num",
						ColorPalette.GreenColor + Record.rank + ColorPalette.DefaultColor
					});
				}
			}
			// If GetDamage() is not 0, 1 or 2, the text is just the prefix.
			return text;
		}
	}
}
