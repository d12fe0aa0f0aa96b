/*
 * Data that raises a named event, run by a CallbackAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.RaiseEvent
{
	[Name("CutsceneActionData_RaiseEvent")]
	public class RaiseEventActionData : CutsceneActionBase
	{
		[Description("引发事件")]
		public string EventName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new CallbackAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// Saved under "eventName", the same key WaitActionData uses for the event it waits on.
			EventName = data.GetEntries()["eventName"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("eventName", EventName);
			return data;
		}

		public RaiseEventActionData()
		{
			EventName = "";
		}
	}
}
