/*
 * Registers a bindable Template property holding a SettingsNode, with a default of null, and a CLR
 * wrapper that reads and writes it through GetValue and SetValue.
 */
using Annotations;
using App.Bindings2;
using App.Settings;
using global::App.Bindings.Sources;
using global::Dependency;
using MarkerAttributes;

namespace App.Templates
{
	[Marker]
	[RegisteredName("DataTemplate")]
	public class DataTemplate : ViewModelBase
	{
		public static readonly BindableProperty TemplateProperty;
		
		public static void Dummy()
		{
		}
		
		static DataTemplate()
		{
			TemplateProperty = BindableProperty.Register("Template", typeof(SettingsNode), typeof(DataTemplate), new PropertyMetadata(null));
		}
		
		public SettingsNode Template
		{
			get
			{
				return (SettingsNode)GetValue(TemplateProperty);
			}
			set
			{
				SetValue(TemplateProperty, value);
			}
		}
	}
}
