/*
 * Holds a cutscene's trigger fields and its entries, each of which is one object plus its ordered
 * actions. Serialize writes the trigger fields as scalars and each entry's ToData mapping under
 * "sequences". Deserialize reverses this. For each object and action it prefixes the saved "type"
 * and asks TypeRegistry for an instance, then calls LoadData. The prefixed names must equal the
 * Name attributes on the data classes, which ToData strips when saving.
 */
using System.Collections.Generic;
using App.Reflection;
using App.Yaml;
using App.Yaml.Documents;
using App.Yaml.Mappings;
using App.Yaml.Sequences;
using Cutscene.Action.Base;
using Cutscene.Entries;
using Cutscene.Object.Base;

namespace Cutscene.Data
{
	public class CutsceneData
	{
		public List<CutsceneObjectEntry> Entries;
		public App2.Cutscene.CutsceneTriggerType TriggerType;
		public int SceneId;
		public int ScenePhase;
		public int BattleId;
		public int QuestId;
		public string EventName;
		public string AreaName;

		public string Serialize()
		{
			YamlMapping root = new YamlMapping();
			// The enum is saved by member name, and Deserialize parses that name back, so renaming
			// a member breaks files saved earlier.
			root.AddScalar("triggerType", TriggerType.ToString());
			root.AddScalar("sceneId", SceneId.ToString());
			root.AddScalar("scenePhase", ScenePhase.ToString());
			root.AddScalar("battleId", BattleId.ToString());
			root.AddScalar("questId", QuestId.ToString());
			root.AddScalar("eventName", EventName);
			root.AddScalar("areaName", AreaName);
			YamlSequence sequences = new YamlSequence();
			root.Add("sequences", sequences);
			// Entries are written in list order, and each writes its own object and actions.
			foreach (CutsceneObjectEntry entry in Entries)
			{
				YamlMapping entryData = entry.ToData();
				sequences.AddItem(entryData);
			}
			YamlDocument document = new YamlDocument(root);
			return document.ToYamlString();
		}

		public static CutsceneData Deserialize(string text) {
            YamlDocument document = YamlDocument.Parse(text);
            YamlMapping root = document.GetRoot() as YamlMapping;
            YamlSequence sequences = root.GetEntries()["sequences"] as YamlSequence;
            // A "sequences" value that is not a YAML sequence gives null instead of a partial
            // result, so callers must check for null.
            if (sequences == null) {
                return null;
            }
            CutsceneData result = new CutsceneData();
            // Enum.Parse here is case-sensitive and throws on an unknown name.
            result.TriggerType = (App2.Cutscene.CutsceneTriggerType)System.Enum.Parse(typeof(App2.Cutscene.CutsceneTriggerType), root.GetEntries()["triggerType"].ToString());
            // Each numeric field is required, and int.Parse throws on non-integer text.
            result.SceneId = int.Parse(root.GetEntries()["sceneId"].ToString());
            result.ScenePhase = int.Parse(root.GetEntries()["scenePhase"].ToString());
            result.BattleId = int.Parse(root.GetEntries()["battleId"].ToString());
            result.QuestId = int.Parse(root.GetEntries()["questId"].ToString());
            result.EventName = root.GetEntries()["eventName"].ToString();
            result.AreaName = root.GetEntries()["areaName"].ToString();
            result.Entries = new List<CutsceneObjectEntry>();
            foreach (YamlNode node in sequences.GetItems()) {
                CutsceneObjectEntry entry = new CutsceneObjectEntry();
                // The direct cast throws if a sequence item is not a mapping.
                YamlMapping entryData = (YamlMapping)node;
                YamlMapping objectData = entryData.GetEntries()["object"] as YamlMapping;
                entry.Object = CreateObject(objectData);
                entry.Actions = new List<CutsceneActionBase>();
                YamlSequence actions = entryData.GetEntries()["actions"] as YamlSequence;
                // Actions are added in file order.
                foreach (YamlNode actionNode in actions.GetItems()) {
                    YamlMapping actionData = actionNode as YamlMapping;
                    entry.Actions.Add(CreateAction(actionData));
                }
                result.Entries.Add(entry);
            }
            return result;
        }

        private static CutsceneActionBase CreateAction(YamlMapping data) {
            CutsceneActionBase action = null;
            // Example: type "Move" becomes "CutsceneActionData_Move", the Name on MoveActionData;
            // background music needs "PlayBGM", because the match is on the attribute text.
            string typeName = "CutsceneActionData_" + data.GetEntries()["type"].ToString();
            action = TypeRegistry.CreateInstanceOf<CutsceneActionBase>(typeName);
            // LoadData runs on a freshly made instance, so constructor defaults stay for optional
            // keys.
            action.LoadData(data);
            return action;
		}

		private static CutsceneObjectBase CreateObject(YamlMapping data) {
            CutsceneObjectBase cutsceneObject = null;
            // Example: "NPC" becomes "CutsceneObjectData_NPC", which names NpcObjectData.
            string typeName = "CutsceneObjectData_" + data.GetEntries()["type"].ToString();
            cutsceneObject = TypeRegistry.CreateInstanceOf<CutsceneObjectBase>(typeName);
            cutsceneObject.LoadData(data);
            return cutsceneObject;
		}

		public CutsceneData()
		{
			// Empty strings let Serialize write both names even when they are never set.
			EventName = "";
			AreaName = "";
		}
	}
}
