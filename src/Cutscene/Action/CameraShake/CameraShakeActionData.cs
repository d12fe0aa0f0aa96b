/*
 * Data for a camera shake: a duration and an amplitude, saved as float text and run by a
 * CameraMoveAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.CameraShake
{
	[Name("CutsceneActionData_CameraShake")]
	public class CameraShakeActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;
		[Description("振幅")]
		public float Amplitude;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new CameraMoveAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// Both keys are required. float.Parse and float.ToString both use the current culture,
			// so text round-trips only when saved and loaded under the same culture.
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			Amplitude = float.Parse(data.GetEntries()["amplitude"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("amplitude", Amplitude.ToString());
			return data;
		}
	}
}
