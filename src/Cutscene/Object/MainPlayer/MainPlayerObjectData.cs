/*
 * Main player object with no fields; its actor is a PlayerActor that takes no data.
 */
using App.Attributes;
using App.Cutscenes.Actors;
using App.Yaml.Mappings;
using Cutscene.Object.Base;

namespace Cutscene.Object.MainPlayer
{
	[Name("CutsceneObjectData_MainPlayer")]
	class MainPlayerObjectData : CutsceneObjectBase
	{
		public override CutsceneActor CreateEntity() {
			return new PlayerActor();
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
