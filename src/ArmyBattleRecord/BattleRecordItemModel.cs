/*
 * Builds one row of the legion battle report list from a report envelope. The report's checksum is
 * compared with the server time: while it lies in the future, the replay button is hidden and a
 * per-frame countdown runs; once it has passed, each side's name gets a coloured win or loss label
 * and the "vs" text is cleared. The Battle field is read again by the view when a replay is
 * requested.
 */
using App;
using App.Bindings;
using App.Bindings2;
using App.Text2;
using App.Wire.Envelope;
using App2.GuiCore;
using Client.Utilities;
using System.Collections;
using Dependency;
using App.Bindings.Sources;

namespace ArmyBattleRecord
{
	class BattleRecordItemModel : ViewModelBase
	{
		public static BindableProperty CountProperty = BindableProperty.Register("Count", typeof(string), typeof(BattleRecordItemModel), new PropertyMetadata(""));
		public static BindableProperty Name1Property = BindableProperty.Register("Name1", typeof(string), typeof(BattleRecordItemModel), new PropertyMetadata(""));
		public static BindableProperty VSProperty = BindableProperty.Register("VS", typeof(string), typeof(BattleRecordItemModel), new PropertyMetadata(""));
		public static BindableProperty Name2Property = BindableProperty.Register("Name2", typeof(string), typeof(BattleRecordItemModel), new PropertyMetadata(""));
		public static BindableProperty TimeProperty = BindableProperty.Register("Time", typeof(string), typeof(BattleRecordItemModel), new PropertyMetadata(""));
		public static BindableProperty CanLookProperty = BindableProperty.Register("CanLook", typeof(Visibility), typeof(BattleRecordItemModel), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Read by the battle window to build the replay record key and index.
		/// </summary>
		public Envelope2 Battle;
		/// <summary>
		/// Seconds until the replay becomes viewable; a float so per-frame deltaTime can be
		/// subtracted.
		/// </summary>
		private float lefttime;
		public BattleRecordItemModel(Envelope2 report)
		{
			Battle = report;
			// E.g. a checksum of 1000 with a server time of 940 leaves 60 seconds, so the
			// countdown branch runs.
			lefttime = report.GetChecksum() - GameGlobals.GetInstance().GetLocalLogic().GetServerTime();
			if (lefttime <= 0f)
			{
				SetValue(TimeProperty, "");
				SetValue(CanLookProperty, Visibility.Visible);
			}
			else
			{
				// The task handle is not kept, so this countdown cannot be stopped from here.
				GameGlobals.GetInstance().TaskManager.StartTask(CountDown(), 0u);
				SetValue(CanLookProperty, Visibility.Hidden);
			}
			var duo = GameGlobals.GetInstance().GetCurrentUserData();
			SetValue(CountProperty, duo.LocalizeFormat("juntuanzhan-zhandouchangci", new object[]
			{
				"Num",
				report.GetRetries()
			}));
			string name1 = ColorPalette.DefaultColor + report.GetHeader().GetSender();
			string name2 = ColorPalette.DefaultColor + report.GetHeader().GetRecipient();
			string vs = ColorPalette.DefaultColor + "vs";
			// The difference is recomputed here. The result labels are only added when the time
			// has already passed; rows built during a countdown keep the plain names and "vs"
			// after it ends.
			if (report.GetChecksum() - GameGlobals.GetInstance().GetLocalLogic().GetServerTime() <= 0)
			{
				// The left side wins when version equals priority and the right side when flags
				// equals priority; if neither matches, both get the loss label.
				if (report.GetHeader().GetVersion() == report.GetHeader().GetPriority())
				{
					name1 += ColorPalette.GreenColor + duo.Translate("juntuanzhan-sheng", false);
				}
				else
				{
					name1 += ColorPalette.RedColor + duo.Translate("juntuanzhan-fu", false);
				}
				vs = "";
				if (report.GetHeader().GetFlags() == report.GetHeader().GetPriority())
				{
					name2 += ColorPalette.GreenColor + duo.Translate("juntuanzhan-sheng", false);
				}
				else
				{
					name2 += ColorPalette.RedColor + duo.Translate("juntuanzhan-fu", false);
				}
			}
			SetValue(Name1Property, name1);
			SetValue(Name2Property, name2);
			SetValue(VSProperty, vs);
		}
		private IEnumerator CountDown()
		{
			// Shows the clock every frame; CanLook is switched back on when it ends.
			while (this.lefttime >= 0f)
			{
				lefttime -= UnityEngine.Time.deltaTime;
				// The int cast truncates toward zero, so 0.7 seconds left shows as 0.
				SetValue(TimeProperty, GameHelpers.FormatClock(((int)lefttime)));
				yield return null;
			}
			SetValue(TimeProperty, "");
			SetValue(CanLookProperty, Visibility.Visible);
		}
	}
}
