/*
 * Data for changing the world time scale, run by a SetTimeScaleAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.TimeScaleActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.WorldSpeed
{
	[Name("CutsceneActionData_WorldSpeed")]
	public class WorldSpeedActionData : CutsceneActionBase
	{
		[Description("速度")]
		public float Speed;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new SetTimeScaleAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "speed" is required float text, parsed with the current culture.
			Speed = float.Parse(data.GetEntries()["speed"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("speed", Speed.ToString());
			return data;
		}
	}
}
