/*
 * Action with no fields that stops background music through a StopBgmAction; its saved type is
 * "StopBGM".
 */
using App.Attributes;
using App.Cutscene.BgmStopActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.StopBgm
{
	[Name("CutsceneActionData_StopBGM")]
	public class StopBgmActionData : CutsceneActionBase
	{
		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new StopBgmAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
