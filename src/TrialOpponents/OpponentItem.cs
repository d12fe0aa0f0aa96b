/*
 * Builds the row for one trial opponent: the constructor reads a character once and sets the head
 * picture atlas and name, the name text, the ShouDai key and the combat text. A defeated opponent
 * is shown gray throughout. Otherwise the name uses the default color, and the combat number is
 * red when the local player's PlayRounds is below the character's Experience and green when it is
 * equal or higher.
 */
using App;
using App.Bindings2;
using App.Characters4;
using App.DataTables;
using App.Localization;
using App.Text2;
using Config;
using Game.Weapons;

namespace TrialOpponents
{
	internal class OpponentItem : global::Dependency.ViewModelBase
	{
		public static BindableProperty HeadPictureAtlas;
		public static BindableProperty HeadPictureName;
		public static BindableProperty ShouDai;
		public static BindableProperty OppName;
		public static BindableProperty OppCombat;
		/// <summary>
		/// Used once per row to find the head picture entry.
		/// </summary>
		private DataTable<WeaponData> weaponTable;
		private TextLocalizer localizer;
		public OpponentItem(Character character, bool defeated)
		{
			this.weaponTable = GameGlobals.GetInstance().GetDataManager().Player();
			this.localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			// The picture name comes from the Player table entry keyed by character.Health, passed
			// through ApplySex together with character.Level.
			string value = GameConstants2.ApplySex(this.weaponTable.GetItem(character.Health).Value.icon, character.Level);
			string text = null;
			string text2 = null;
			string text3 = null;
			string text4 = null;
			if (defeated)
			{
				text4 = ColorPalette.GrayColor + character.name;
				text = "Boss_Gray";
				text2 = "shilianzhan-shoudai-hui";
				text3 = ColorPalette.GrayColor + character.Experience.ToString();
			}
			else
			{
				text4 = ColorPalette.DefaultColor + character.name;
				text = "Boss";
				text2 = "shilianzhan-shoudai";
				// For example, PlayRounds 900 against Experience 1000 gives red, and 1000 against
				// 1000 gives green.
				if (GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds < character.Experience)
				{
					text3 = ColorPalette.RedColor + character.Experience.ToString();
				}
				else
				{
					text3 = ColorPalette.GreenColor + character.Experience.ToString();
				}
			}
			// The values are set only after both branches finish, so each property is written once
			// per row.
			this.SetValue(OpponentItem.HeadPictureAtlas, text);
			this.SetValue(OpponentItem.HeadPictureName, value);
			this.SetValue(OpponentItem.OppName, text4);
			this.SetValue(OpponentItem.ShouDai, text2);
			this.SetValue(OpponentItem.OppCombat, text3);
		}
		static OpponentItem()
		{
			OpponentItem.HeadPictureAtlas = BindableProperty.Register("HeadPictureAtlas", typeof(string), typeof(OpponentItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			OpponentItem.HeadPictureName = BindableProperty.Register("HeadPictureName", typeof(string), typeof(OpponentItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			OpponentItem.ShouDai = BindableProperty.Register("ShouDai", typeof(string), typeof(OpponentItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			OpponentItem.OppName = BindableProperty.Register("OppName", typeof(string), typeof(OpponentItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			OpponentItem.OppCombat = BindableProperty.Register("OppCombat", typeof(string), typeof(OpponentItem), new global::App.Bindings.Sources.PropertyMetadata(null));
		}
	}
}
