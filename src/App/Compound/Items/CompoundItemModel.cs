/*
 * Builds the view data for one grid entry, either from a mail entry or as an empty placeholder.
 * The mail constructor fills the atlas, icon, coloured name and unlock visibility through
 * UpdateDisplay. For unread mail it then adds a red-prefixed title. It sets ChooseIcon when the
 * mail id equals the player's selected mount id while MountSlots is 1. The parameterless
 * constructor sets IsDefault, shows a fixed common icon, makes the entry unselectable and hides
 * the Unlock element.
 */
namespace App.Compound.Items
{
	public class CompoundItemModel : global::Dependency.ViewModelBase
	{
		public static global::App.Bindings2.BindableProperty Atlas;

		public static global::App.Bindings2.BindableProperty FantasticIcon;

		public static global::App.Bindings2.BindableProperty FantasticName;

		public static global::App.Bindings2.BindableProperty Visibility;

		public static global::App.Bindings2.BindableProperty Unlock;

		public static global::App.Bindings2.BindableProperty RequestLevel;

		public static global::App.Bindings2.BindableProperty ChooseIcon;

		/// <summary>
		/// Null for placeholders built by the parameterless constructor.
		/// </summary>
		public global::App.Mails.MailEntry SourceItem;

		public bool IsDefault;

		public CompoundItemModel(global::App.Mails.MailEntry mail)
		{
            this.SourceItem = mail;
            this.UpdateDisplay();
            // UpdateDisplay already greys the atlas for unread mail; this step adds the title only
            // in that case, so read mail leaves RequestLevel at its null default.
            if (!mail.IsRead)
            {
                string levelText = mail.MailData.Value.GetTitle();
                this.SetValue(CompoundItemModel.RequestLevel, global::App.Text2.ColorPalette.RedColor + levelText);
            }
            // A matching id alone does not set the icon; MountSlots must also be exactly 1.
            if (this.SourceItem.MailId == global::App.GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId && global::App.GameGlobals.GetInstance().GetLocalPlayerState().Mounts.MountSlots == 1)
            {
                this.SetValue(CompoundItemModel.ChooseIcon, "gou");
            }
		}

		public CompoundItemModel()
		{
            this.IsDefault = true;
            this.SetValue(CompoundItemModel.Atlas, "Common");
            this.SetValue(CompoundItemModel.FantasticIcon, "bottom-3");
            // Turns selection off for this entry through the items control's attached setting, so
            // a placeholder cannot become the selected item.
            global::App.Items2.ItemsControl.SetCanSelect(this, false);
            this.SetValue(CompoundItemModel.Unlock, global::App2.GuiCore.Visibility.Hidden);
		}

		/// <summary>
		/// Requires SourceItem, so call it only on entries built from a mail. Call it again after
		/// the mail's read state changes to switch between the Boss and Boss_Gray atlases.
		/// </summary>
		public void UpdateDisplay()
		{
			if (this.SourceItem.IsRead)
            {
                this.SetValue(CompoundItemModel.Atlas, "Boss");
            }
            else
            {
                this.SetValue(CompoundItemModel.Atlas, "Boss_Gray");
            }
            this.SetValue(CompoundItemModel.FantasticIcon, this.SourceItem.MailData.Value.Icon);
            // The palette value is a colour tag placed in front of the text, so the name is shown
            // with YellowColor prepended.
            this.SetValue(CompoundItemModel.FantasticName, global::App.Text2.ColorPalette.YellowColor + this.SourceItem.MailData.Value.Name);
            this.SetValue(CompoundItemModel.Unlock, global::App2.GuiCore.Visibility.Visible);
		}

		static CompoundItemModel()
		{
            CompoundItemModel.Atlas = global::App.Bindings2.BindableProperty.Register("Atlas", typeof (string), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            CompoundItemModel.FantasticIcon = global::App.Bindings2.BindableProperty.Register("FantasticIcon", typeof (string), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            CompoundItemModel.FantasticName = global::App.Bindings2.BindableProperty.Register("FantasticName", typeof (string), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            CompoundItemModel.Visibility = global::App.Bindings2.BindableProperty.Register("Visibility", typeof (global::App2.GuiCore.Visibility), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));
            CompoundItemModel.Unlock = global::App.Bindings2.BindableProperty.Register("Unlock", typeof (global::App2.GuiCore.Visibility), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));
            CompoundItemModel.RequestLevel = global::App.Bindings2.BindableProperty.Register("RequestLevel", typeof (string), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            // The default is the literal four-letter text "null", not a null reference, so entries
            // that fail the mount check carry that string.
            CompoundItemModel.ChooseIcon = global::App.Bindings2.BindableProperty.Register("chooseIcon", typeof (string), typeof (CompoundItemModel), new global::App.Bindings.Sources.PropertyMetadata("null"));
		}
	}
}
