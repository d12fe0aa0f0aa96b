/*
 * Base for cutscene action data: LoadData and SaveData move fields to and from YAML, and
 * CreateRunner builds the runtime action.
 */
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using AbstractModels;

namespace Cutscene.Action.Base
{
	public abstract class CutsceneActionBase : ModelBase
	{
		public abstract void LoadData(YamlMapping data);

		public abstract CutsceneAction CreateRunner(CutsceneRunner runner);

		public abstract YamlMapping SaveData();
	}
}
