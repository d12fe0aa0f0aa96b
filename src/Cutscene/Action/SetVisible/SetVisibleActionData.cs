/*
 * Data for showing or hiding a target, run by an NpcTargetAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.NpcTargetActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.SetVisible
{
	[Name("CutsceneActionData_SetVisible")]
	public class SetVisibleActionData : CutsceneActionBase
	{
		[Description("是否显示")]
		public bool Visible;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new NpcTargetAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "visible" is required; the value is bool text as written by bool.ToString.
			Visible = bool.Parse(data.GetEntries()["visible"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("visible", Visible.ToString());
			return data;
		}
	}
}
