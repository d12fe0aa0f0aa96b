/*
 * Data for starting background music by name, run by a PlayBgmAction; its saved type is "PlayBGM",
 * taken from the Name attribute.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.BgmPlayActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.PlayBgm
{
	[Name("CutsceneActionData_PlayBGM")]
	public class PlayBgmActionData : CutsceneActionBase
	{
		[Description("bgm名称")]
		public string BgmName;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new PlayBgmAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// "bgmName" is required on load.
			BgmName = data.GetEntries()["bgmName"].ToString();
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("bgmName", BgmName);
			return data;
		}
	}
}
