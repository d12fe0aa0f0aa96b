/*
 * Data for spawning an effect by name, saved under "effect" and run by a SpawnEffectAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.EffectActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.PlayEffect
{
	[Name("CutsceneActionData_PlayEffect")]
	public class PlayEffectActionData : CutsceneActionBase
	{
		[Description("特效名")]
		public string EffectName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new SpawnEffectAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "effect" is required; the constructor's empty name applies only before loading.
			EffectName = data.GetEntries()["effect"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("effect", EffectName.ToString());
			return data;
		}

		public PlayEffectActionData()
		{
			EffectName = "";
		}
	}
}
