/*
 * Holds the bindable display state of one skill slot, built from a RewardEntry and the panel tab
 * it appears in. A static constructor registers twelve properties. SetSkill stores the entry and
 * tab and runs RefreshSkill, which looks up the name and icon in the active or passive skill table
 * by dropId, or marks the slot as learnable when dropId is -1. Book icon and count, the new and
 * chosen markers, learn text and level description are set by separate calls. UpdateBook needs
 * itemIndex and stackCount assigned first.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using Localization;
using Rewards;
using SkillPanels;
using TabType = SkillPanels.SkillPanel2.TabType;
using Visibility = App2.GuiCore.Visibility;

namespace App.Skills4
{
	public class SkillItemViewModel : ViewModelBase
	{
		public static BindableProperty SkillIconProperty;
		public static BindableProperty IconBgProperty;
		public static BindableProperty QualityProperty;
		public static BindableProperty BookIconProperty;
		public static BindableProperty HaveSkillIconProperty;
		public static BindableProperty CanLearnSkillProperty;
		public static BindableProperty SkillNameProperty;
		public static BindableProperty SkillLvProperty;
		public static BindableProperty IsChoosedProperty;
		public static BindableProperty LearnSkillProperty;
		public static BindableProperty IsNewProperty;
		public static BindableProperty BookCountProperty;
		public RewardEntry skillData;
		/// <summary>
		/// Decides in RefreshSkill whether dropId is read from the active skill table (Activity) or
		/// the passive one.
		/// </summary>
		public TabType tabType;
		public int itemIndex;
		/// <summary>
		/// Read only by UpdateBook, where a value above 1 is shown as a count.
		/// </summary>
		public int stackCount;
		// Callers name skillData SkillData as well.
		public RewardEntry SkillData { get { return skillData; } }

		/// <summary>
		/// Returns the entry's dropId as text, e.g. 1203 gives "1203".
		/// </summary>
		public override string ToString()
		{
			return skillData.dropId.ToString();
		}

		public SkillItemViewModel( RewardEntry skill, TabType type )
		{
			SetSkill( skill, type );
		}

		public void SetSkill( RewardEntry skill, TabType type )
		{
			skillData = skill;
			tabType = type;
			RefreshSkill();
		}

		/// <summary>
		/// Resets the marker to hidden, then shows it if dropId appears in PendingIds or, failing
		/// that, in QueuedIds; the first match ends the search. Null or empty lists are skipped.
		/// </summary>
		public void UpdateIsNew()
		{
			SetValue( IsNewProperty, Visibility.Hidden );
			if( GameGlobals.GetInstance().GetLocalPlayerState().PendingIds != null )
			{
				if( GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Count > 0 )
				{
					foreach( int num in GameGlobals.GetInstance().GetLocalPlayerState().PendingIds )
					{
						if( num == skillData.dropId )
						{
							SetValue( IsNewProperty, Visibility.Visible );
							return;
						}
					}
				}
			}
			if( GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds != null )
			{
				if( GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Count > 0 )
				{
					foreach( int num2 in GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds )
					{
						if( num2 == skillData.dropId )
						{
							SetValue( IsNewProperty, Visibility.Visible );
							return;
						}
					}
				}
			}
		}

		public void ShowChoosed()
		{
			SetValue( IsChoosedProperty, Visibility.Visible );
		}

		public void HideChoosed()
		{
			SetValue( IsChoosedProperty, Visibility.Hidden );
		}

		public void UpdateBook()
		{
			// itemIndex must already hold a valid item table key (the book item), because it is read directly.
			SetValue( BookIconProperty, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem( itemIndex ).Data.icon );
			SetValue( QualityProperty, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem( itemIndex ).Data.GetQuality() );
			// A stack of 3 shows "3"; a stack of 1 or less shows no count.
			if( stackCount > 1 )
			{
				SetValue( BookCountProperty, stackCount.ToString() );
				return;
			}
			SetValue( BookCountProperty, "" );
		}

		public void SetLearnText( string text )
		{
			SetValue( LearnSkillProperty, text );
		}

		/// <summary>
		/// Writes SkillLv, which RefreshSkill also writes with "LV" text, so whichever runs last is
		/// shown.
		/// </summary>
		public void UpdateDescription()
		{
			string str = "";
			// A lifetime of exactly 9999 selects a fixed text with no number; any other value
			// fills the "level" placeholder, e.g. 12 gives "12".
			if( skillData.lifetime == 9999 )
			{
				str = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText( "jineng-shuoming5" );
			}
			else
			{
				str = LocaleHelper.FormatPlaceholders( GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText( "jineng-shuoming4" ), new string[]{ "level", skillData.lifetime.ToString() } );
			}
			SetValue( SkillLvProperty, str );
		}

		public void RefreshSkill()
		{
			// A null entry hides the icon only; CanLearnSkill and the text properties keep their
			// earlier values.
			if( skillData == null )
			{
				SetValue( HaveSkillIconProperty, Visibility.Hidden );
				return;
			}
			// dropId -1 marks a slot without a skill, which is handled after this block by showing
			// CanLearnSkill.
			if( skillData.dropId != -1 )
			{
				// Only the Activity tab prefixes the name with the default colour code. Other tabs use
				// the raw passive skill name.
				if( tabType == TabType.Activity )
				{
					SetValue( IconBgProperty, "beijing-jineng-yuan" );
					SetValue( SkillNameProperty, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetActiveSkillTable().GetItem( skillData.dropId ).Data.name );
					SetValue( SkillIconProperty, GameGlobals.GetInstance().GetDataManager().GetActiveSkillTable().GetItem( skillData.dropId ).Data.icon );
				}
				else
				{
					SetValue( IconBgProperty, "beijing-jineng-fang" );
					SetValue( SkillNameProperty, GameGlobals.GetInstance().GetDataManager().GetPassiveSkillTable().GetItem( skillData.dropId ).Data.name );
					SetValue( SkillIconProperty, GameGlobals.GetInstance().GetDataManager().GetPassiveSkillTable().GetItem( skillData.dropId ).Data.icon );
				}
				// For example, minCount 5 gives the default colour code followed by "LV5".
				SetValue( SkillLvProperty, ColorPalette.DefaultColor + "LV" + skillData.minCount );
				SetValue( HaveSkillIconProperty, Visibility.Visible );
				return;
			}
			// Name, icon and background are left as they were; only the two visibility flags
			// change.
			SetValue( CanLearnSkillProperty, Visibility.Visible );
			SetValue( HaveSkillIconProperty, Visibility.Hidden );
		}

		/// <summary>
		/// Registers the twelve properties before any instance exists; Quality defaults to 1,
		/// HaveSkillIcon to visible and the other visibility flags to hidden.
		/// </summary>
		static SkillItemViewModel()
		{
			SkillIconProperty = BindableProperty.Register( "SkillIcon", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( null ) );
			IconBgProperty = BindableProperty.Register( "IconBg", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( null ) );
			QualityProperty = BindableProperty.Register( "Quality", typeof( int ), typeof( SkillItemViewModel ), new PropertyMetadata( 1, null ) );
			BookIconProperty = BindableProperty.Register( "BookIcon", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( null ) );
			HaveSkillIconProperty = BindableProperty.Register( "HaveSkillIcon", typeof( Visibility ), typeof( SkillItemViewModel ), new PropertyMetadata( Visibility.Visible, null ) );
			CanLearnSkillProperty = BindableProperty.Register( "CanLearnSkill", typeof( Visibility ), typeof( SkillItemViewModel ), new PropertyMetadata( Visibility.Hidden, null ) );
			SkillNameProperty = BindableProperty.Register( "SkillName", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( "", null ) );
			SkillLvProperty = BindableProperty.Register( "SkillLv", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( "", null ) );
			IsChoosedProperty = BindableProperty.Register( "IsChoosed", typeof( Visibility ), typeof( SkillItemViewModel ), new PropertyMetadata( Visibility.Hidden, null ) );
			LearnSkillProperty = BindableProperty.Register( "LearnSkill", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( "", null ) );
			IsNewProperty = BindableProperty.Register( "IsNew", typeof( Visibility ), typeof( SkillItemViewModel ), new PropertyMetadata( Visibility.Hidden, null ) );
			BookCountProperty = BindableProperty.Register( "BookCount", typeof( string ), typeof( SkillItemViewModel ), new PropertyMetadata( "", null ) );
		}
	}
}
