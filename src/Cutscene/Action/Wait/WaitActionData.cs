/*
 * Data for a wait step with a duration and an event name, run by a WaitEventAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.Wait
{
	[Name("CutsceneActionData_Wait")]
	public class WaitActionData : CutsceneActionBase
	{
		[Description("等待时间")]
		public float Duration;
		[Description("等待事件")]
		public string WaitEventName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new WaitEventAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			// Both keys are required; the name is saved under "eventName", not under the field's
			// name.
			WaitEventName = data.GetEntries()["eventName"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("eventName", WaitEventName);
			return data;
		}

		public WaitActionData()
		{
			WaitEventName = "";
		}
	}
}
