/*
 * Holds the bindable display state of one character entry: a static constructor registers ten
 * properties with their defaults, and each instance keeps a TradeOffer. Constructing the object or
 * calling SetCharacter stores the offer and runs RefreshCharacter, which sets only the icon
 * visibility and the owner name. The icon, job and skill text, and the star, state and compound
 * icons are filled by separate calls that read game tables and player state through GameGlobals.
 * Until those calls are made, these properties stay at their registered defaults.
 */
using App;
using App.Bindings2;
using App.Player.Profile;
using global::App.Bindings.Sources;
using global::Dependency;
using GameData;
using Trades;
using Client.Utilities;
using Localization;
using Visibility = App2.GuiCore.Visibility;

namespace App.Characters5
{
	public class CharacterViewModel : ViewModelBase
	{
		public static BindableProperty IconProperty;
		public static BindableProperty HaveIconProperty;
		public static BindableProperty CharacterNameProperty;
		public static BindableProperty CharacterJobProperty;
		public static BindableProperty CharacterSkillProperty;
		public static BindableProperty HaveStateIconProperty;
		public static BindableProperty StateIconProperty;
		public static BindableProperty StarIconProperty;
		public static BindableProperty HaveStarIconProperty;
		public static BindableProperty HaveCompoundIconProperty;
		/// <summary>
		/// Read by RefreshCharacter; a null value hides the icon and leaves the name as it was.
		/// </summary>
		public TradeOffer characterData;

		public CharacterViewModel( TradeOffer character )
		{
			SetCharacter( character );
		}

		public void SetCharacter( TradeOffer character )
		{
			characterData = character;
			RefreshCharacter();
		}

		/// <summary>
		/// heroId 0 selects the main player, whose icon and job come from its own actor info; any
		/// other id is looked up in the hero table and the partner list. skillId -1 means no skill.
		/// </summary>
		public void UpdateCharacterInfo( int heroId, int skillId )
		{
			if( heroId == 0 )
			{
				string icon = GameGlobals.GetInstance().GetDataManager().GetRoleTable().GetItem( GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job ).Data.icon;
				// The role icon name is adjusted by the player's sex before it is bound.
				icon = global::Config.GameConstants2.ApplySex( icon, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Sex );
				SetValue( IconProperty, icon );
				SetValue( CharacterJobProperty, GameGlobals.GetInstance().GetCurrentUserData().GetText( "huoban-zhujue" ) + " " + GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem( GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job ).Data.GetName() );
			}
			else
			{
				HeroData hero = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem( heroId ).Data;
				SetValue( IconProperty, hero.icon );
				// Job text is the ethnicity label, a space, then the job table name keyed by the
				// hero's GetCharm value.
				SetValue( CharacterJobProperty, GameHelpers.GetEthnicityLabel( hero.GetEthnicityType() ) + " " + GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem( hero.GetCharm() ).Data.GetName() );
				PlayerProfile2 profile = GameGlobals.GetInstance().GetLocalPlayerState().Partners[heroId];
				// Star values are written only for a level above 0; at 0 they keep whatever an
				// earlier call set, which is hidden by default.
				if( profile.GetLevel() > 0 )
				{
					SetValue( StarIconProperty, GameHelpers.GetStarText( profile.GetLevel() ) );
					SetValue( HaveStarIconProperty, Visibility.Visible );
				}
			}
			if( skillId != -1 )
			{
				// The array pairs the placeholder name "skill" with the active skill's name from
				// the skill table.
				SetValue( CharacterSkillProperty, LocaleHelper.FormatPlaceholders( GameGlobals.GetInstance().GetCurrentUserData().GetText( "jineng-jinengxianshi" ), new string[]{ "skill", GameGlobals.GetInstance().GetDataManager().GetActiveSkillTable().GetItem( skillId ).Data.name } ) );
				return;	
			}
			// With skillId -1 the same text is filled with the "jineng-none" text instead.
			SetValue( CharacterSkillProperty, LocaleHelper.FormatPlaceholders( GameGlobals.GetInstance().GetCurrentUserData().GetText( "jineng-jinengxianshi" ), new string[]{ "skill", GameGlobals.GetInstance().GetCurrentUserData().GetText( "jineng-none" ) } ) );
		}

		public void SetCompoundIconVisibility( Visibility visibility )
		{
			SetValue( HaveCompoundIconProperty, visibility );
		}

		public void UpdateStateIcon( int state )
		{
			// Two state constants map to their own icon names; any other state hides the icon and
			// leaves StateIcon unchanged.
			if( state == GameConstants.GameConstants2.StateInBattle )
			{
				SetValue( HaveStateIconProperty, Visibility.Visible );
				SetValue( StateIconProperty, "canzhanzhong" );
			}
			else
			{
				if( state == GameConstants.GameConstants2.StateInFormation )
				{
					SetValue( HaveStateIconProperty, Visibility.Visible );
					SetValue( StateIconProperty, "luezhenzhong" );
				}
				else
				{
					SetValue( HaveStateIconProperty, Visibility.Hidden );
				}
			}

		}

		public void RefreshCharacter()
		{
			// A null offer hides the icon and returns before the name is touched, so an earlier
			// name stays bound.
			if( characterData == null )
			{
				SetValue( HaveIconProperty, Visibility.Hidden );
				return;
			}
			SetValue( HaveIconProperty, Visibility.Visible );
			SetValue( CharacterNameProperty, characterData.ownerName );
		}

		/// <summary>
		/// Runs before the first instance is built, so every property exists before the
		/// constructor's SetValue calls; each metadata value is the property's default until
		/// SetValue changes it.
		/// </summary>
		static CharacterViewModel()
		{
			IconProperty = BindableProperty.Register( "Icon", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( null ) );
			HaveIconProperty = BindableProperty.Register( "HaveIcon", typeof( Visibility ), typeof( CharacterViewModel ), new PropertyMetadata( Visibility.Visible, null ) );
			CharacterNameProperty = BindableProperty.Register( "CharacterName", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( "", null ) );
			CharacterJobProperty = BindableProperty.Register( "CharacterJob", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( "", null ) );
			CharacterSkillProperty = BindableProperty.Register( "CharacterSkill", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( "", null ) );
			HaveStateIconProperty = BindableProperty.Register( "HaveStateIcon", typeof( Visibility ), typeof( CharacterViewModel ), new PropertyMetadata( Visibility.Hidden, null ) );
			StateIconProperty = BindableProperty.Register( "StateIcon", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( "", null ) );
			StarIconProperty = BindableProperty.Register( "StarIcon", typeof( string ), typeof( CharacterViewModel ), new PropertyMetadata( "" ) );
			HaveStarIconProperty = BindableProperty.Register( "HaveStarIcon", typeof( Visibility ), typeof( CharacterViewModel ), new PropertyMetadata( Visibility.Hidden ) );
			HaveCompoundIconProperty = BindableProperty.Register( "HaveCompoundIcon", typeof( Visibility ), typeof( CharacterViewModel ), new PropertyMetadata( Visibility.Hidden ) );
		}
	}
}
