/*
 * Data for a screen fade-in, whose only field is a duration, run by a FadeInScreenAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.FadeInActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.FadeIn
{
	[Name("CutsceneActionData_FadeIn")]
	public class FadeInActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new FadeInScreenAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "duration" is required, and the float text is parsed with the current culture.
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			return data;
		}
	}
}
