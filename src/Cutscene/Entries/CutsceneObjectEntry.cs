using App.Attributes;
using App.Cutscenes;
using App.Cutscenes.Runtime;
using App.Yaml.Mappings;
using App.Yaml.Sequences;
using AbstractModels;
using Cutscene.Action.Base;
using Cutscene.Object.Base;
using System.Collections.Generic;

namespace Cutscene.Entries
{
	/// <summary>
	/// One actor in a cutscene and the ordered actions it runs.
	/// </summary>
	public class CutsceneObjectEntry : ModelBase
	{
		public CutsceneObjectBase Object;
		public List<CutsceneActionBase> Actions;

		/// <summary>
		/// The "type" key is added after SaveData, so subclasses must not write their own "type"
		/// key.
		/// </summary>
		public YamlMapping ToData()
		{
			YamlMapping data = new YamlMapping();
			YamlMapping objectData = Object.SaveData();
			// Strips the prefix from the class's Name attribute, the name CutsceneData looks the
			// type up by, e.g. CameraObjectData saves as "Camera".
			objectData.AddScalar("type", ((NameAttribute)System.Attribute.GetCustomAttribute(Object.GetType(), typeof(NameAttribute))).Name.Replace("CutsceneObjectData_", ""));
			data.Add("object", objectData);
			YamlSequence actions = new YamlSequence();
			foreach (CutsceneActionBase action in Actions)
			{
				YamlMapping actionData = action.SaveData();
				// Same rule as for the object type, e.g. MoveActionData saves as "Move".
				actionData.AddScalar("type", ((NameAttribute)System.Attribute.GetCustomAttribute(action.GetType(), typeof(NameAttribute))).Name.Replace("CutsceneActionData_", ""));
				actions.AddItem(actionData);
			}
			data.Add("actions", actions);
			return data;
		}

		public CutsceneRunner CreateRuntime(Cutscene2 cutscene) {
			return new CutsceneRunner(this, cutscene);
		}

		public CutsceneObjectEntry()
		{
			Actions = new List<CutsceneActionBase>();
		}
	}
}
