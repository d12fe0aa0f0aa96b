/*
 * Holds the bindable values for one row of the partner list. The static constructor registers
 * eight properties with their defaults, and the constructor fills them from the hero record found
 * by the profile's partner id, so a row is complete once built. The panel later calls HideNewBadge
 * on a row when that row becomes selected. Race is registered but not set here, so it keeps its
 * empty default.
 */
using App.Bindings2;
using App2.GuiCore;
using App.Player.Profile;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using GameConstants;
using GameData;
using ItemWrappers;
using x.xGUI;

namespace App.Partners.Items
{
	public class PartnerItem : ViewModelBase
	{
		public static BindableProperty Icon;
		public static BindableProperty PartnerName;
		public static BindableProperty Race;
		public static BindableProperty Type;
		public static BindableProperty Fame;
		public static BindableProperty Have;
		public static BindableProperty Atlas;
		public static BindableProperty New;
		/// <summary>
		/// Profile the row was built from; the panel reads its partnerId when this row becomes the
		/// selected item.
		/// </summary>
		public PlayerProfile2 Partner;

		/// <summary>
		/// Items not owned (not PartnerOwned) use the gray atlas; owned ones keep the default "Boss". The
		/// new badge is only ever set visible here and is left at its default otherwise.
		/// </summary>
		public PartnerItem(PlayerProfile2 partner)
		{
			Partner = partner;
			ItemRef<HeroData> item = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(Partner.partnerId);
			SetValue(PartnerItem.Icon, item.Value.icon);
			SetValue(PartnerItem.PartnerName, item.Value.name);
			// The title gets the default color markup as a prefix, so the text reaches the view
			// already colored.
			SetValue(PartnerItem.Type, ColorPalette.DefaultColor + item.Value.GetTitle());
			// Reads as the localized "fame" label, a colon and space, then GetDef(); for example,
			// a label of Fame and a value of 120 give "Fame: 120".
			SetValue(PartnerItem.Fame, GameGlobals.GetInstance().GetCurrentUserData().Localize("fame") + ": " + item.Value.GetDef());
			if (partner.GetCurrency() == GameConstants2.PartnerOwned)
			{
				SetValue(PartnerItem.Have, Visibility.Visible);
			}
			else
			{
				SetValue(PartnerItem.Have, Visibility.Hidden);
				SetValue(PartnerItem.Atlas, "Boss_Gray");
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().IsPartnerActive(partner.partnerId))
			{
				SetValue(PartnerItem.New, Visibility.Visible);
			}
		}

		/// <summary>
		/// The panel calls this when the row is selected. The row reads the active state only in
		/// its constructor, so the badge has to be hidden on the instance directly.
		/// </summary>
		public void HideNewBadge()
		{
			SetValue(PartnerItem.New, Visibility.Hidden);
		}

		/// <summary>
		/// Runs once per type, before any instance sets values. Any value the constructor leaves
		/// unset, such as Race, shows these defaults.
		/// </summary>
		static PartnerItem()
		{
			PartnerItem.Icon = BindableProperty.Register("Icon", typeof(string), typeof(PartnerItem), new PropertyMetadata(""));
			PartnerItem.PartnerName = BindableProperty.Register("PartnerName", typeof(string), typeof(PartnerItem), new PropertyMetadata(""));
			PartnerItem.Race = BindableProperty.Register("Race", typeof(string), typeof(PartnerItem), new PropertyMetadata(""));
			PartnerItem.Type = BindableProperty.Register("Type", typeof(string), typeof(PartnerItem), new PropertyMetadata(""));
			PartnerItem.Fame = BindableProperty.Register("Fame", typeof(string), typeof(PartnerItem), new PropertyMetadata(""));
			PartnerItem.Have = BindableProperty.Register("Have", typeof(Visibility), typeof(PartnerItem), new PropertyMetadata(Visibility.Hidden));
			PartnerItem.Atlas = BindableProperty.Register("Atlas", typeof(string), typeof(PartnerItem), new PropertyMetadata("Boss"));
			PartnerItem.New = BindableProperty.Register("New", typeof(Visibility), typeof(PartnerItem), new PropertyMetadata(Visibility.Hidden));
		}
	}
}
