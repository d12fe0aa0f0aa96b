/*
 * Base for cutscene object data: LoadData and SaveData handle YAML, and CreateEntity makes its
 * runtime actor.
 */
using App.Cutscenes.Actors;
using App.Yaml.Mappings;
using AbstractModels;

namespace Cutscene.Object.Base
{
	public abstract class CutsceneObjectBase : ModelBase
	{
		public abstract CutsceneActor CreateEntity();

		public abstract void LoadData(YamlMapping data);

		public abstract YamlMapping SaveData();
	}
}
