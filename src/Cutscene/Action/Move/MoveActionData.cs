/*
 * Data for moving the actor to a numbered slot, saved under "slot" and run by a MoveAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.Move
{
	[Name("CutsceneActionData_Move")]
	public class MoveActionData : CutsceneActionBase
	{
		[Description("位置")]
		public int Slot;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new MoveAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// int.Parse throws on text that is not an integer.
			Slot = int.Parse(data.GetEntries()["slot"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("slot", Slot.ToString());
			return data;
		}
	}
}
