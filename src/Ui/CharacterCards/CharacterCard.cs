/*
 * A view model for one roster member's card. The static constructor registers bindable properties
 * with defaults, and the instance constructor fills them from the given `PartyRoster`. Most
 * visibilities come in pairs (`IsSelect`/`NotSelect`, `Lock`/`UnLock`,
 * `MyImmortal`/`NotMyImmortal`, `HaveGod`/`NotHaveGod`) that the `Show…`, `Update…` and `Set…`
 * methods switch together. Construction takes one of two paths: with `ifHaveOrNot` set, only the
 * skill-level text is written; otherwise the card shows the recruited or the not-recruited state.
 * The not-recruited path runs `CheckRequirements`, which tests the formation's thresholds against
 * live player data and stores the outcome in `MeetsRequirements`.
 */
using App;
using App.Bindings2;
using App.Localization;
using App.Teams;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using x.Game;
using Visibility = App2.GuiCore.Visibility;

namespace Ui.CharacterCards
{
	public class CharacterCard : ViewModelBase
	{
		public static BindableProperty IconProperty;

		public static BindableProperty HaveIconProperty;

		public static BindableProperty CharacterNameProperty;

		public static BindableProperty CharacterLvProperty;

		public static BindableProperty CharacterProLvProperty;

		public static BindableProperty CharacterSkillLvProperty;

		/// <summary>
		/// `IsSelect` and `NotSelect` start as Hidden and Visible, the same opposite pair that
		/// `SetSelectedVisibility` keeps.
		/// </summary>
		public static BindableProperty IsSelectProperty;

		public static BindableProperty NotSelectProperty;

		public static BindableProperty LockProperty;

		public static BindableProperty UnLockProperty;

		public static BindableProperty MyImmortalProperty;

		public static BindableProperty NotMyImmortalProperty;

		public static BindableProperty HaveGodProperty;

		public static BindableProperty NotHaveGodProperty;

		/// <summary>
		/// The roster entry behind the card, read by every method. The constructor reads
		/// `info.TeamId` at once, so a null `info` throws before anything is bound.
		/// </summary>
		public PartyRoster CharacterInfo;

		public bool IsUnlocked;

		/// <summary>
		/// Holds the result of the most recent `CheckRequirements` call and stays false until that
		/// method first runs.
		/// </summary>
		public bool MeetsRequirements;

		static CharacterCard()
		{
			// The bootstrap runs before any property is registered, and each instance constructor
			// repeats the call.
			Bootstrapper.Bootstrap3.EnsureInitialized();
			CharacterCard.IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(CharacterCard), new PropertyMetadata(null));
			CharacterCard.HaveIconProperty = BindableProperty.Register("HaveIcon", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
			// `CharacterName` defaults to a single space, while the level texts default to empty
			// strings.
			CharacterCard.CharacterNameProperty = BindableProperty.Register("CharacterName", typeof(string), typeof(CharacterCard), new PropertyMetadata(" ", null));
			CharacterCard.CharacterLvProperty = BindableProperty.Register("CharacterLv", typeof(string), typeof(CharacterCard), new PropertyMetadata("", null));
			CharacterCard.CharacterProLvProperty = BindableProperty.Register("CharacterProLv", typeof(string), typeof(CharacterCard), new PropertyMetadata("", null));
			CharacterCard.CharacterSkillLvProperty = BindableProperty.Register("CharacterSkillLv", typeof(string), typeof(CharacterCard), new PropertyMetadata("", null));
			CharacterCard.IsSelectProperty = BindableProperty.Register("IsSelect", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Hidden, null));
			CharacterCard.NotSelectProperty = BindableProperty.Register("NotSelect", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
			CharacterCard.LockProperty = BindableProperty.Register("Lock", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Hidden, null));
			CharacterCard.UnLockProperty = BindableProperty.Register("UnLock", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
			CharacterCard.MyImmortalProperty = BindableProperty.Register("MyImmortal", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
			CharacterCard.NotMyImmortalProperty = BindableProperty.Register("NotMyImmortal", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Hidden, null));
			CharacterCard.HaveGodProperty = BindableProperty.Register("HaveGod", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
			CharacterCard.NotHaveGodProperty = BindableProperty.Register("NotHaveGod", typeof(Visibility), typeof(CharacterCard), new PropertyMetadata(Visibility.Visible, null));
		}

		public CharacterCard(PartyRoster info, bool ifHaveOrNot)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.CharacterInfo = info;
			// A `TeamId` of 0 stores the literal text "null" as the icon rather than a null
			// reference, so the binding still receives a string.
			if (info.TeamId != 0)
			{
				this.SetValue(CharacterCard.IconProperty, info.Formation.icon);
			}
			else
			{
				this.SetValue(CharacterCard.IconProperty, "null");
			}
			// On this path the name, level texts and recruited visibilities keep their registered
			// defaults. The suffix is `Position` for battle entries and 1 otherwise, so `Position`
			// 3 gives the localized prefix followed by "3".
			if (ifHaveOrNot)
			{
				GameGlobals.GetInstance().GetCurrentUserData();
				if (this.CharacterInfo.IsFromBattle)
				{
					this.SetValue(CharacterCard.CharacterSkillLvProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-level") + this.CharacterInfo.Position);
				}
				else
				{
					this.SetValue(CharacterCard.CharacterSkillLvProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-level") + 1);
				}
			}
			else
			{
				// Without `ifHaveOrNot`, `IsFromBattle` alone chooses between the recruited and
				// the not-recruited display.
				if (this.CharacterInfo.IsFromBattle)
				{
					this.ShowRecruited();
				}
				else
				{
					this.ShowNotRecruited();
				}
			}
		}

		/// <summary>
		/// Runs three independent checks, and a formation value of 0 skips that check. They test
		/// player level against `lv`, the PRESTIGE wallet against `GetPower()` times the
		/// sub-effect's `DurationSeconds()`, and the bag count of the `GetCost()` item against
		/// `GetCooldown()`. For example, a power of 10 and a duration of 30 need at least 300
		/// prestige. All three must pass, and the result is both cached and returned.
		/// </summary>
		public bool CheckRequirements()
		{
			bool flag = true;
			bool flag2 = true;
			bool flag3 = true;
			if (this.CharacterInfo.Formation.lv != 0 && GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level < this.CharacterInfo.Formation.lv)
			{
				flag = false;
			}
			if (this.CharacterInfo.Formation.GetPower() != 0 && GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.PRESTIGE) < this.CharacterInfo.Formation.GetPower() * this.CharacterInfo.Formation.GetSubEffect().DurationSeconds())
			{
				flag2 = false;
			}
			if (this.CharacterInfo.Formation.GetCooldown() != 0)
			{
				// Here `GetCost()` supplies the item looked up in the bag, and `GetCooldown()` is
				// the count that item must reach.
				int value = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(this.CharacterInfo.Formation.GetCost());
				if (value < this.CharacterInfo.Formation.GetCooldown())
				{
					flag3 = false;
				}
			}
			this.MeetsRequirements = (flag && flag2 && flag3);
			return flag && flag2 && flag3;
		}

		/// <summary>
		/// Shows the lock overlay, hides the unlocked one, and replaces the skill-level text with a
		/// localized string.
		/// </summary>
		public void ShowLocked()
		{
			this.IsUnlocked = true;
			base.SetValue(CharacterCard.LockProperty, Visibility.Visible);
			base.SetValue(CharacterCard.UnLockProperty, Visibility.Hidden);
			this.SetValue(CharacterCard.CharacterSkillLvProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("xunxian-weijiesuo"));
		}

		/// <summary>
		/// Both visibilities follow `IsFromBattle`: a battle entry shows `MyImmortal`, and any
		/// other entry shows `NotMyImmortal`.
		/// </summary>
		public void UpdateImmortalState()
		{
			if (this.CharacterInfo.IsFromBattle)
			{
				this.SetValue(CharacterCard.MyImmortalProperty, Visibility.Visible);
				this.SetValue(CharacterCard.NotMyImmortalProperty, Visibility.Hidden);
				return;
			}
			this.SetValue(CharacterCard.MyImmortalProperty, Visibility.Hidden);
			this.SetValue(CharacterCard.NotMyImmortalProperty, Visibility.Visible);
		}

		/// <summary>
		/// `NotSelect` is hidden only when `show` is Visible, so either Hidden or Collapsed leaves
		/// `NotSelect` visible.
		/// </summary>
		public void SetSelectedVisibility(Visibility show)
		{
			this.SetValue(CharacterCard.IsSelectProperty, show);
			if (show == Visibility.Visible)
			{
				this.SetValue(CharacterCard.NotSelectProperty, Visibility.Hidden);
				return;
			}
			this.SetValue(CharacterCard.NotSelectProperty, Visibility.Visible);
		}

		/// <summary>
		/// `NotHaveGod` is Collapsed rather than Hidden and so takes no layout space. The name gets
		/// the green color prefix, `CharacterLv` shows `MemberId`, and the pro-level text is a
		/// localized prefix plus `Position`.
		/// </summary>
		public void ShowRecruited()
		{
			this.SetValue(CharacterCard.HaveGodProperty, Visibility.Visible);
			this.SetValue(CharacterCard.NotHaveGodProperty, Visibility.Collapsed);
			TextLocalizer userInfo = GameGlobals.GetInstance().GetCurrentUserData();
			this.SetValue(CharacterCard.CharacterNameProperty, ColorPalette.GreenColor + this.CharacterInfo.Formation.name);
			this.SetValue(CharacterCard.CharacterLvProperty, this.CharacterInfo.MemberId.ToString());
			this.SetValue(CharacterCard.CharacterProLvProperty, userInfo.Localize("xunxian-xianjidengji") + this.CharacterInfo.Position.ToString());
		}

		/// <summary>
		/// Calls `CheckRequirements`, which also refreshes `MeetsRequirements`, and picks one of
		/// two localized pro-level texts from its result. The name uses the default color prefix.
		/// </summary>
		public void ShowNotRecruited()
		{
			this.SetValue(CharacterCard.HaveGodProperty, Visibility.Hidden);
			this.SetValue(CharacterCard.NotHaveGodProperty, Visibility.Visible);
			this.SetValue(CharacterCard.CharacterNameProperty, ColorPalette.DefaultColor + this.CharacterInfo.Formation.name);
			if (!this.CheckRequirements())
			{
				this.SetValue(CharacterCard.CharacterProLvProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("xunxian-haiweiyaoqing"));
				return;
			}
			this.SetValue(CharacterCard.CharacterProLvProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("xunxian-keyiyaoqing"));
		}
	}
}
