/*
 * Data for placing the actor directly at a numbered slot, run by a SlotPositionAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.Teleport
{
	[Name("CutsceneActionData_Teleport")]
	public class TeleportActionData : CutsceneActionBase
	{
		[Description("位置")]
		public int Slot;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new SlotPositionAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "slot" is required integer text.
			Slot = int.Parse(data.GetEntries()["slot"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("slot", Slot.ToString());
			return data;
		}
	}
}
