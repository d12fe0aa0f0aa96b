/*
 * NPC object that stores one id and spawns a SpawnedActor from this data.
 */
using App.Annotations;
using App.Attributes;
using App.Cutscenes.Actors;
using App.Yaml.Mappings;
using Cutscene.Object.Base;

namespace Cutscene.Object.Npc
{
	[Name("CutsceneObjectData_NPC")]
	public class NpcObjectData : CutsceneObjectBase
	{
		[Description("NPC id")]
		public int NpcId;

		public override CutsceneActor CreateEntity() {
			return new SpawnedActor(this);
		}

		public override void LoadData(YamlMapping data) {
			// The key is lowercase "npcid", unlike NpcTalkActionData's "npcId".
			NpcId = int.Parse(data.GetEntries()["npcid"].ToString());
		}

		public override YamlMapping SaveData() {
			YamlMapping data = new YamlMapping();
			data.AddScalar("npcid", NpcId.ToString());
			return data;
		}
	}
}
