/*
 * Template selector registered as "GrowingLineSelector" that chooses a layout for each
 * ActivityUnlockView from its unlock count.
 */
using Activity;
using Annotations;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace Selector
{
	[RegisteredName("GrowingLineSelector")]
	internal class LineSelectorLabel:TemplateSelectorBase
	{ 

	    /// <summary>
	    /// Three visible slots resolve to the template named "temp3".
	    /// </summary>
	    public override DataTemplate SelectTemplate(object dc, ViewModelBase dh)
		{

			ActivityUnlockView temp = dc as ActivityUnlockView;
			return this.FindTemplate("temp" + temp.CountUnlocks());

		}
	} 

}
