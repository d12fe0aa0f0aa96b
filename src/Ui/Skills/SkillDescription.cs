/*
 * Wraps one skill description string as a bindable `SkillDes` property, set once by the
 * constructor and defaulting to empty.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Ui.Skills
{
	public class SkillDescription : ViewModelBase
	{
		public static BindableProperty SkillDesProperty;

		static SkillDescription()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			SkillDescription.SkillDesProperty = BindableProperty.Register("SkillDes", typeof(string), typeof(SkillDescription), new PropertyMetadata("", null));
		}

		public SkillDescription(string text)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.SetValue(SkillDescription.SkillDesProperty, text);
		}
	}
}
