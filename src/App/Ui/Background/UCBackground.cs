/*
 * Registers the control under the name "UCBackground" and sets its class metadata to the same
 * name; it adds no properties of its own.
 */
using Annotations;
using global::App.Bindings.Sources;
using CustomControls;
using global::Dependency;

namespace App.Ui.Background
{
	[RegisteredName("UCBackground")]
	internal class UCBackground : CustomUserControl
	{
		static UCBackground()
		{
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(UCBackground), new PropertyMetadata("UCBackground", null));
		}
	}
}
