/*
 * Builds one row of the team battle list from a record: its data text, the two side names joined
 * by "vs", and a localized line naming the occupier. The sender occupies when the header's version
 * equals its priority, and the recipient occupies in every other case. The Record field is read by
 * the battle window to build replay keys.
 */
using App;
using App.Bindings;
using App.Bindings2;
using App.Text2;
using App.Wire.Record;
using Dependency;
using App.Bindings.Sources;

namespace TeamBattleItem
{
	class TeamBattleItemModel : ViewModelBase
	{
		public static BindableProperty Text1Property = BindableProperty.Register("Text1", typeof(string), typeof(TeamBattleItemModel), new PropertyMetadata(""));
		public static BindableProperty Text2Property = BindableProperty.Register("Text2", typeof(string), typeof(TeamBattleItemModel), new PropertyMetadata(""));
		public static BindableProperty Text3Property = BindableProperty.Register("Text3", typeof(string), typeof(TeamBattleItemModel), new PropertyMetadata(""));
		/// <summary>
		/// The battle window reads its rank, kind, header and date prefix to build one replay key
		/// per round.
		/// </summary>
		public Record2 Record;
		public TeamBattleItemModel(Record2 single)
		{
			Record = single;
			SetValue(Text1Property, ColorPalette.DefaultColor + single.data);
			SetValue(Text2Property, ColorPalette.DefaultColor + single.GetHeader().GetSender() + "    vs     " + single.GetHeader().GetRecipient());
			string occupy = "";
			// Unlike the report rows, there is no case where neither side wins: any mismatch names
			// the recipient.
			if (single.GetHeader().GetVersion() == single.GetHeader().GetPriority())
			{
				occupy = single.GetHeader().GetSender();
			}
			else
			{
				occupy = single.GetHeader().GetRecipient();
			}
			SetValue(Text3Property, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuanzhan-zhanlingjudian", new object[]
			{
				"Name",
				occupy
			}));
		}
	}
}
