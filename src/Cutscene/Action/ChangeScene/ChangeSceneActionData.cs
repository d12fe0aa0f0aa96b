/*
 * Data for a scene change, saved under "sceneName" and run by a PreloadAssetAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.PreloadActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.ChangeScene
{
	[Name("CutsceneActionData_ChangeScene")]
	public class ChangeSceneActionData : CutsceneActionBase
	{
		[Description("场景名")]
		public string SceneName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new PreloadAssetAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// Read without a presence check; the empty default lasts only until LoadData runs.
			SceneName = data.GetEntries()["sceneName"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("sceneName", SceneName);
			return data;
		}

		public ChangeSceneActionData()
		{
			SceneName = "";
		}
	}
}
