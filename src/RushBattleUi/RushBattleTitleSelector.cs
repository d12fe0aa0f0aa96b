/*
 * Chooses a template per list item by exact runtime type. StageNumViewModel gets "title" and
 * anything else gets "normal", including subclasses.
 */
using Annotations;
using App.StageNums;
using App.Templates;
using global::Dependency;
using Login.Templates;

#pragma warning disable 67, 108, 114, 162, 219, 414

namespace RushBattleUi
{
	[RegisteredName("RushBattleSelector")]
	internal class RushBattleTitleSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase owner)
		{
			if (item.GetType() == typeof(StageNumViewModel))
			{
				return this.FindTemplate("title");
			}
			return this.FindTemplate("normal");
		}
	}
}
