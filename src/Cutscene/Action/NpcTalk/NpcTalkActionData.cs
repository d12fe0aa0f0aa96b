/*
 * Data for an NPC speech line: which NPC, the text, how long it shows and a reverse flag, run by a
 * DialogueAction.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscene.DialogueActions;
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using Cutscene.Action.Base;

namespace Cutscene.Action.NpcTalk
{
	[Name("CutsceneActionData_NpcTalk")]
	public class NpcTalkActionData : CutsceneActionBase
	{
		[Description("NPC id")]
		public int NpcId;
		[Description("对话内容")]
		public string Text;
		[Description("显示时间")]
		public float Duration;
		[Description("是否反向显示")]
		public bool Reverse;

		public override CutsceneAction CreateRunner(CutsceneRunner runner) {
			return new DialogueAction(runner, this);
		}

		public override void LoadData(YamlMapping data) {
			// All four keys are required here, unlike FadeText, where "text" is optional; the key
			// is "npcId", while NpcObjectData uses lowercase "npcid".
			Duration = float.Parse(data.GetEntries()["duration"].ToString());
			NpcId = int.Parse(data.GetEntries()["npcId"].ToString());
			Text = data.GetEntries()["text"].ToString();
			Reverse = bool.Parse(data.GetEntries()["reverse"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("duration", Duration.ToString());
			data.AddScalar("text", Text);
			data.AddScalar("npcId", NpcId.ToString());
			data.AddScalar("reverse", Reverse.ToString());
			return data;
		}

		public NpcTalkActionData()
		{
			Text = "";
			// New lines show for 5 by default; loading always overwrites this value.
			Duration = 5;
		}
	}
}
