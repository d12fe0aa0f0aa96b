/*
 * Shows one skill slot: its icon, a usage-over-level text and a name, all read from the slot's
 * EmoteData. The constructor stores the slot and fills the properties at once. RefreshSkill can be
 * called again to re-read them after the slot changes.
 */
namespace App.Mount.Skills
{
	public class MountSkillModel : global::Dependency.ViewModelBase
	{
		public static global::App.Bindings2.BindableProperty MountSkillIcon;

		public static global::App.Bindings2.BindableProperty SkillLevel;

		public static global::App.Bindings2.BindableProperty SkillName;

		public static global::App.Bindings2.BindableProperty HaveIcon;

		public global::App.Emotes.EmoteSlot SourceSkill;

		public MountSkillModel(global::App.Emotes.EmoteSlot slot)
		{
            this.SourceSkill = slot;
            this.RefreshSkill();
		}

		public void RefreshSkill()
		{
			SetValue(MountSkillIcon, SourceSkill.EmoteData.Value.Icon);

			// Builds "UseCount/Level", so a slot with UseCount 3 and Level 10 yields "3/10".
			string level = SourceSkill.UseCount.ToString();
			level += "/";

			level += SourceSkill.EmoteData.Value.Level.ToString();
			SetValue(SkillLevel, level);

			// SkillName is taken from the data's Description field.
			SetValue(SkillName, SourceSkill.EmoteData.Value.Description);
		}

		static MountSkillModel()
		{
            MountSkillModel.MountSkillIcon = global::App.Bindings2.BindableProperty.Register("MountSkillIcon", typeof (string), typeof (MountSkillModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            MountSkillModel.SkillLevel = global::App.Bindings2.BindableProperty.Register("SkillLevel", typeof (string), typeof (MountSkillModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            MountSkillModel.SkillName = global::App.Bindings2.BindableProperty.Register("SkillName", typeof (string), typeof (MountSkillModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            MountSkillModel.HaveIcon = global::App.Bindings2.BindableProperty.Register("HaveIcon", typeof (global::App2.GuiCore.Visibility), typeof (MountSkillModel), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));
		}
	}
}
