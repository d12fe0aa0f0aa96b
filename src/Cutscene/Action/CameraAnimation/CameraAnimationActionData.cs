/*
 * Data for a camera animation step, saved under "animName" and played by a WaitMusicAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.MusicWaitActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.CameraAnimation
{
	[Name("CutsceneActionData_CameraAnimation")]
	public class CameraAnimationActionData : CutsceneActionBase
	{
		[Description("动画名称")]
		public string AnimationName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new WaitMusicAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// Read without a presence check, so every mapping must carry "animName"; the
			// constructor's empty string matters only for data that is never loaded.
			AnimationName = data.GetEntries()["animName"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("animName", AnimationName);
			return data;
		}

		public CameraAnimationActionData()
		{
			AnimationName = "";
		}
	}
}
