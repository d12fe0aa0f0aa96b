/*
 * Picks the data template for a turntable page by its built page name, so a page with number 3
 * gets the template found under "Page3".
 */
using Annotations;
using App.Templates;
using App.TurntableModel;
using global::Dependency;
using Login.Templates;
namespace App.ArmyBattleMapText
{
	[RegisteredName("ArmyBattleMapTS")]
	internal class PageTextProvider : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase parentItem)
		{
			string pageName = (item as TurntablePage).BuildPageName();
			return this.FindTemplate(pageName);
		}
	}
}
