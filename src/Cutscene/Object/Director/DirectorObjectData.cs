/*
 * Director object with no fields; its actor is an EmptyActor that takes no data.
 */
using App.Attributes;
using App.Cutscenes.Actors;
using App.Yaml.Mappings;
using Cutscene.Object.Base;

namespace Cutscene.Object.Director
{
	[Name("CutsceneObjectData_Director")]
	class DirectorObjectData : CutsceneObjectBase
	{
		public override CutsceneActor CreateEntity() {
			return new EmptyActor();
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
