/*
 * Data that switches the target actor's animation between battle and idle mode, run by
 * IdleModeRunner.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;
using Cutscene.Runtime.IdleMode;

namespace Cutscene.Action.IdleMode
{
	[Name("CutsceneActionData_IdleMode")]
	public class IdleModeActionData : CutsceneActionBase
	{
		[Description("战斗模式")]
		public bool BattleMode;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new IdleModeRunner(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "battleMode" is required; bool.Parse accepts the "True"/"False" text that
			// bool.ToString writes.
			BattleMode = bool.Parse(data.GetEntries()["battleMode"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("battleMode", BattleMode.ToString());
			return data;
		}

		public IdleModeActionData()
		{
			// Battle mode is the default only for new, unloaded data.
			BattleMode = true;
		}
	}
}
