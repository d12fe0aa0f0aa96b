/*
 * Data for playing an animation by index, saved under "anim" and run by an AnimationAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.PlayAnimation
{
	[Name("CutsceneActionData_PlayAnimation")]
	public class PlayAnimationActionData : CutsceneActionBase
	{
		[Description("动作序号")]
		public int AnimationIndex;

		public override CutsceneAction CreateRunner(CutsceneRunner runner)
		{
			return new AnimationAction(runner, this);
		}

		public override void LoadData(YamlMapping data)
		{
			// The key is "anim", not the field name, so both methods must keep the same key.
			AnimationIndex = int.Parse(data.GetEntries()["anim"].ToString());
		}

		public override YamlMapping SaveData()
		{
			YamlMapping data = new YamlMapping();
			data.AddScalar("anim", AnimationIndex.ToString());
			return data;
		}
	}
}
