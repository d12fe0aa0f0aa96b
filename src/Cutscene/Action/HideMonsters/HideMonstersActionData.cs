/*
 * Action with no fields, identified only by its saved "type" and run as a FadeAction.
 */
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.HideMonsters
{
	[Name("CutsceneActionData_HideMonsters")]
	public class HideMonstersActionData : CutsceneActionBase
	{
		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new FadeAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
