/*
 * Data for fading text on screen: a duration and the text, run by a FadeTextAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.FadeTextActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.FadeText
{
	[Name("CutsceneActionData_FadeText")]
	public class FadeTextActionData : CutsceneActionBase
	{
		[Description("持续时间")]
		public float Duration;
		[Description("文字内容")]
		public string Text;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new FadeTextAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			// "text" is optional; when it is absent, the constructor's empty string stays and is
			// what SaveData writes back.
			if (data.GetEntries().ContainsKey("text")) {
				Text = data.GetEntries()["text"].ToString();
			}
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("text", Text);
			return data;
		}

		public FadeTextActionData()
		{
			Text = "";
		}
	}
}
