/*
 * Data for moving the camera to a numbered slot over a duration, run by a MoveCameraAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.CameraMoveActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.MoveCamera
{
	[Name("CutsceneActionData_MoveCamera")]
	public class MoveCameraActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;
		[Description("位置")]
		public int Slot;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new MoveCameraAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// Both keys are required; the duration uses current-culture float parsing.
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			Slot = int.Parse(data.GetEntries()["slot"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("slot", Slot.ToString());
			return data;
		}
	}
}
