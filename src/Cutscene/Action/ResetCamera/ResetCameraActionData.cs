/*
 * Data for resetting the camera over a duration, run by a RotateCameraAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.CameraRotateActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.ResetCamera
{
	[Name("CutsceneActionData_ResetCamera")]
	public class ResetCameraActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new RotateCameraAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "duration" is required and is parsed as current-culture float text.
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			return data;
		}
	}
}
