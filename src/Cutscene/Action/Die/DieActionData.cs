/*
 * Action with no fields: it loads nothing and saves an empty mapping, so only the "type" key that
 * the entry adds identifies it; it runs as a HideUiAction.
 */
using App.Attributes;
using App.Cutscene.HideUiActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.Die
{
	[Name("CutsceneActionData_Die")]
	public class DieActionData : CutsceneActionBase
	{
		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new HideUiAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
