/*
 * Predicate holder that matches a profile against a stored one by partnerId alone. It finds the
 * list slot to replace.
 */
using App.Player.Profile;

namespace App.Partners3
{
	internal partial class PartnerPanel
	{
		private sealed class PartnerMatcher
		{
			public PlayerProfile2 Partner;

			public bool MatchesPartner(PlayerProfile2 data)
			{
				return Partner.partnerId == data.partnerId;
			}
		}
	}
}
