/*
 * Data for a screen fade-out: a duration and an optional white fade, run by a FadeOutScreenAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.FadeOutActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.FadeOut
{
	[Name("CutsceneActionData_FadeOut")]
	public class FadeOutActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;
		[Description("使用白色")]
		public bool UseWhite;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new FadeOutScreenAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			// "useWhite" is optional on load and stays false when absent, but SaveData always
			// writes it, so a reloaded file carries the key.
			if (data.GetEntries().ContainsKey("useWhite")) {
				UseWhite = bool.Parse(data.GetEntries()["useWhite"].ToString());
			}
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("useWhite", UseWhite.ToString());
			return data;
		}
	}
}
