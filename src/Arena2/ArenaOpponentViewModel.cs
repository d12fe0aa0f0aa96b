/*
 * Builds the display strings for one arena opponent entry from a RankRecord. The static
 * constructor registers five string bindable properties, and the instance constructor fills all of
 * them once from the record, so later changes to the record do not reach the view. Index and
 * OpponentId are copied out for callers that need to tell entries apart.
 */
using App;
using App.Bindings2;
using App.DataTables;
using App.Localization;
using App.Text2;
using global::App.Bindings.Sources;
using Config;
using global::Dependency;
using Game.Rank;
using Game.Weapons;

namespace Arena2
{
	internal class ArenaOpponentViewModel : ViewModelBase
	{
		public static BindableProperty HeadPicture;
		public static BindableProperty OpponentName;
		public static BindableProperty OpponentLevel;
		public static BindableProperty OpponentCombat;
		public static BindableProperty OpponentRank;
		private TextLocalizer localizer;
		private DataTable<WeaponData> weaponTable;
		public RankRecord Opponent;
		public int Index;
		public int OpponentId;
		// Set to 1 by ArenaTab when the player already ranks above this opponent.
		public int State;
		
		static ArenaOpponentViewModel()
		{
			// The registered name "HeadPictureName" differs from this field's name, as
			// "OpponentLv" does for OpponentLevel below.
			HeadPicture = BindableProperty.Register("HeadPictureName", typeof(string), typeof(ArenaOpponentViewModel), new PropertyMetadata(null));
			OpponentName = BindableProperty.Register("OpponentName", typeof(string), typeof(ArenaOpponentViewModel), new PropertyMetadata(null));
			OpponentLevel = BindableProperty.Register("OpponentLv", typeof(string), typeof(ArenaOpponentViewModel), new PropertyMetadata(null));
			OpponentCombat = BindableProperty.Register("OpponentCombat", typeof(string), typeof(ArenaOpponentViewModel), new PropertyMetadata(null));
			OpponentRank = BindableProperty.Register("OpponentRank", typeof(string), typeof(ArenaOpponentViewModel), new PropertyMetadata(null));
		}
		
		public ArenaOpponentViewModel(RankRecord opponent, int index)
		{
			localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			weaponTable = GameGlobals.GetInstance().GetDataManager().Player();
			Opponent = opponent;
			Index = index;
			OpponentId = opponent.uid;
			// The name is prefixed with the yellow colour code; the level, combat and rank lines
			// that follow instead use a localized label.
			SetValue(ArenaOpponentViewModel.OpponentName, string.Concat(ColorPalette.YellowColor, Opponent.name));
			// Each of these three labels is a localized prefix, one space, then the value: with
			// prefix P and lv 35 the text is "P 35".
			SetValue(ArenaOpponentViewModel.OpponentLevel, string.Concat(localizer.Localize("zuoqi-level"), " ", Opponent.lv.ToString()));
			SetValue(ArenaOpponentViewModel.OpponentCombat, string.Concat(localizer.Localize("doushendian-zhanli"), " ", Opponent.GetStrength()));
			SetValue(ArenaOpponentViewModel.OpponentRank, string.Concat(localizer.Localize("shijieBOSS-paiming"), " ", Opponent.rank));
			// The head icon comes from the weapon table row keyed by the opponent's GetAgility()
			// value. Its icon name goes through ApplySex with GetWisdom() first, and the result
			// then gets AddSixtySuffix.
			SetValue(ArenaOpponentViewModel.HeadPicture, GameConstants2.AddSixtySuffix(GameConstants2.ApplySex(weaponTable.GetItem(opponent.GetAgility()).Value.icon, opponent.GetWisdom())));
		}
	}
}
