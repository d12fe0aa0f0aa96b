/*
 * Reads a YAML config once into static tables that map areas, battles and finished quests to
 * cutscene names, then starts cutscenes by name, holding at most one per manager. Every trigger
 * lookup ends in PlayCutscene, where a numeric name plays only if it is above the id stored in
 * ReserveA. A held cutscene must finish and be cleared by ClearFinished before another can start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaskRuntime;
using global::App.Collections2;
using App.Cutscenes.Notices;
using App.Cutscenes.Options;
using App.Cutscenes.Ranges;
using App.Yaml;
using App.Yaml.Documents;
using App.Yaml.Mappings;
using App2.Cutscene;
using Cutscene.Data;
using Game.Client;
using Loaders;
using Logging;

namespace App.Cutscenes.Manager {
    public class CutsceneManager {
        // Fields
        private Cutscene2 currentCutscene;
        /// <summary>
        /// Static, so all instances share one parse; it is set only after every entry parses, so an
        /// exception leaves it false and the tables partly filled.
        /// </summary>
        private static bool initialized;
        /// <summary>
        /// Area triggers grouped by scene id; each range holds the phase in End and the area name
        /// in Label.
        /// </summary>
        private static Dictionary<int, List<CutsceneRange>> areaCutscenes =
           new Dictionary<int, List<CutsceneRange>>(IntComparer.Default);
        /// <summary>
        /// Before-battle triggers grouped by scene id; each option holds the battle id in Level and
        /// the cutscene name in Tag.
        /// </summary>
        private static Dictionary<int, List<CutsceneOption>> beforeBattleCutscenes =
           new Dictionary<int, List<CutsceneOption>>(IntComparer.Default);
        /// <summary>
        /// Same layout, for triggers after a battle.
        /// </summary>
        private static Dictionary<int, List<CutsceneOption>> afterBattleCutscenes =
           new Dictionary<int, List<CutsceneOption>>(IntComparer.Default);
        /// <summary>
        /// One entry per quest id, its cutscene name in Message.
        /// </summary>
        private static Dictionary<int, CutsceneNotice> questCutscenes =
           new Dictionary<int, CutsceneNotice>(IntComparer.Default);

        // Methods
        public void Initialize() {
            UnityEngine.Debug.Log("Init CutsceneManager");
            if (initialized) {
                return;
            }
            // Each root key is a cutscene name, and its mapping carries triggerType plus that
            // type's fields; a non-numeric id makes int.Parse throw.
            UnityEngine.TextAsset asset = GameGlobals.GetInstance().GetResourceManager()
               .LoadObject<UnityEngine.TextAsset>("Cutscene/config");
            YamlDocument document = YamlDocument.Parse(asset.text);
            foreach (KeyValuePair<string, YamlNode> pair in (document.GetRoot()
               as YamlMapping).GetEntries()) {
                string key = pair.Key.ToString();
                YamlMapping mapping = pair.Value as YamlMapping;

                // Enum.Parse throws on an unknown name; a known type other than these four throws
                // NotSupportedException.
                CutsceneTriggerType triggerType = (CutsceneTriggerType)
                   Enum.Parse(typeof(CutsceneTriggerType),
                   mapping.GetEntries()["triggerType"].ToString());
                CutsceneTriggerType type = triggerType;
                if (type != CutsceneTriggerType.Area) {
                    if (type == CutsceneTriggerType.BeforeBattle) {
                        // Example: sceneId 3 and battleId 12 under key b1 add an option with Tag
                        // b1, Priority 3 and Level 12 to scene 3's list.
                        int battleSceneId = int.Parse(mapping.GetEntries()["sceneId"].ToString());
                        int battleId = int.Parse(mapping.GetEntries()["battleId"].ToString());
                        List<CutsceneOption> options = null;
                        if (!beforeBattleCutscenes.TryGetValue(battleSceneId, out options)) {
                            options = new List<CutsceneOption>();
                            beforeBattleCutscenes.Add(battleSceneId, options);
                        }
                        CutsceneOption option = new CutsceneOption();
                        option.Tag = key;
                        // Priority repeats the table key; lookups match only on Level.
                        option.Priority = battleSceneId;
                        option.Level = battleId;
                        options.Add(option);
                        continue;
                    }
                    if (type == CutsceneTriggerType.AfterBattle) {
                        int battleSceneId = int.Parse(mapping.GetEntries()["sceneId"].ToString());
                        int battleId = int.Parse(mapping.GetEntries()["battleId"].ToString());
                        List<CutsceneOption> options = null;
                        if (!afterBattleCutscenes.TryGetValue(battleSceneId, out options)) {
                            options = new List<CutsceneOption>();
                            afterBattleCutscenes.Add(battleSceneId, options);
                        }
                        CutsceneOption option = new CutsceneOption();
                        option.Tag = key;
                        option.Priority = battleSceneId;
                        option.Level = battleId;
                        options.Add(option);
                        continue;
                    }
                    if (type == CutsceneTriggerType.QuestFinish) {
                        int questId = int.Parse(mapping.GetEntries()["questId"].ToString());
                        CutsceneNotice notice = new CutsceneNotice();
                        notice.Message = key;
                        notice.Code = questId;
                        // Add throws on a repeated quest id, whereas repeated battle or area keys
                        // just grow a list.
                        questCutscenes.Add(questId, notice);
                    }
                    else {
                        throw new NotSupportedException("unsupported cutscene trigger: " + type);
                    }
                    continue;
                }
                // For area entries, Start repeats the scene id and Description holds the cutscene
                // name.
                int sceneId = int.Parse(mapping.GetEntries()["sceneId"].ToString());
                int scenePhase = int.Parse(mapping.GetEntries()["scenePhase"].ToString());
                string areaName = mapping.GetEntries()["areaName"].ToString();
                List<CutsceneRange> ranges = null;
                if (!areaCutscenes.TryGetValue(sceneId, out ranges)) {
                    ranges = new List<CutsceneRange>();
                    areaCutscenes.Add(sceneId, ranges);
                }
                CutsceneRange range = new CutsceneRange();
                range.Label = areaName;
                range.Description = key;
                range.Start = sceneId;
                range.End = scenePhase;
                ranges.Add(range);
            }
            initialized = true;
        }

        /// <summary>
        /// Drops the held cutscene only once it reports finished; until then, StartCutscene refuses
        /// to start another.
        /// </summary>
        public void ClearFinished() {
            if (this.currentCutscene != null && this.currentCutscene.IsFinished) {
                this.currentCutscene = null;
            }
        }

        /// <summary>
        /// Example: with ReserveA at 5, the name 5 returns null, while 7 with nothing held sets
        /// ReserveA to 7, sends the request and starts. Names that are not numbers skip the check.
        /// </summary>
        public Cutscene2 PlayCutscene(string name) {
            int id = 0;
            bool alreadyPlayed = false;
            if (int.TryParse(name, out id)) {
                if (id <= GameGlobals.GetInstance().GetLocalPlayerState().ReserveA) {
                    alreadyPlayed = true;
                }
                else if (this.currentCutscene == null) {
                    // The new highest id is stored locally and sent before the cutscene starts,
                    // only while no other cutscene is held, so one that cannot start yet is not seen.
                    GameGlobals.GetInstance().GetLocalPlayerState().ReserveA = id;
                    RequestSender.GetInstance().SendIdRequestB(id);
                }
            }
            // If a cutscene is held, a new numeric id is neither stored nor sent, and
            // StartCutscene returns null.
            if (!alreadyPlayed) {
                return StartCutscene(name);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the scene has no range with this phase and area name; otherwise it
        /// plays the first match in config order.
        /// </summary>
        public Cutscene2 PlayAreaCutscene(int sceneId, int scenePhase, string areaName) {
            if (!areaCutscenes.ContainsKey(sceneId)) {
                return null;
            }
            List<CutsceneRange> source = areaCutscenes[sceneId];
            CutsceneRange match = source.Find(
               range => range.End == scenePhase && range.Label == areaName);
            if (match == null) {
                return null;
            }
            return this.PlayCutscene(match.Description);
        }

        /// <summary>
        /// Plays the first before-battle option whose Level equals the battle id, or returns null.
        /// </summary>
        public Cutscene2 PlayBattleCutscene(int sceneId, int battleId) {
            if (!beforeBattleCutscenes.ContainsKey(sceneId)) {
                return null;
            }
            List<CutsceneOption> source = beforeBattleCutscenes[sceneId];
            CutsceneOption match = source.Find(option => option.Level == battleId);
            if (match == null) {
                return null;
            }
            return this.PlayCutscene(match.Tag);
        }

        /// <summary>
        /// The same lookup, against the after-battle table.
        /// </summary>
        public Cutscene2 PlayAfterBattleCutscene(int sceneId, int battleId) {
            if (!afterBattleCutscenes.ContainsKey(sceneId)) {
                return null;
            }
            List<CutsceneOption> source = afterBattleCutscenes[sceneId];
            CutsceneOption match = source.Find(option => option.Level == battleId);
            if (match == null) {
                return null;
            }
            return this.PlayCutscene(match.Tag);
        }

        /// <summary>
        /// Returns null for a quest with no entry.
        /// </summary>
        public Cutscene2 PlayQuestCutscene(int questId) {
            if (!questCutscenes.ContainsKey(questId)) {
                return null;
            }
            CutsceneNotice notice = questCutscenes[questId];
            return this.PlayCutscene(notice.Message);
        }

        /// <summary>
        /// Skips the ReserveA check, so a numeric name started here is not recorded.
        /// </summary>
        public Cutscene2 StartCutscene(string name) {
            if (this.currentCutscene != null) {
                DebugLog.LogError("cutscene is already running!");
                return null;
            }
            DebugLog.LogInfo("run cutscene: " + name);
            // Loads Cutscene/name.yaml; the text asset is destroyed once parsed, and only the data
            // is kept.
            UnityEngine.TextAsset textAsset = GameGlobals.GetInstance().GetResourceManager()
               .LoadObject<UnityEngine.TextAsset>(string.Format("Cutscene/{0}.yaml", name));
            CutsceneData cutscene = CutsceneData.Deserialize(textAsset.text);
            BaseLoader.DestroyAsset(textAsset);
            this.currentCutscene = new Cutscene2(cutscene);
            this.currentCutscene.Prepare();
            return this.currentCutscene;
        }

        public TaskHandle PlayAsync(string name) {
            return TaskManager.Instance().StartCoroutine(this.PlayRoutine(name), 0);
        }

        private IEnumerator PlayRoutine(string name) {
            yield break;
        }

        /// <summary>
        /// Returns the held cutscene, which may be finished but not yet cleared, or null.
        /// </summary>
        public Cutscene2 CurrentCutscene() {
            return this.currentCutscene;
        }

        public CutsceneManager() {
        }
    }
}
