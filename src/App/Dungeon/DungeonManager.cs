/*
 * Tracks one dungeon run and keeps the scene in step with the progress data it receives.
 * Initialize subscribes to reward, question, battle-end and black-quit messages on the event bus,
 * plus two loading-end messages. UpdateInstanceInfo stores or merges each Progress3. In a world
 * scene, either that update or a finished black loading screen runs OnDungeonInstanceInfo. That
 * method builds the BoardState2 and spawns monsters and chests when GetDelay() is 1, deletes
 * monsters of steps marked extra 1, and then either steers toward the lowest open battle or drops
 * the final treasure chest. Walking, chests and auto mode run as coroutines on the global
 * TaskManager, and their handles are kept so a new move stops the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Actor;
using TaskRuntime;
using App.Events;
using App.ActorAi;
using App.Assets;
using App.Battle;
using App.Battles2;
using App.Characters3;
using App.Events.Groups;
using App.Messages.Shapes;
using App.Progress2;
using App.Scenes;
using App.Scores;
using App.Text2;
using ArmyEvents;
using AbstractModels;
using Game.Battle;
using Game.Client;
using Game.Events;
using Game.Party;
using GameData.Battle;
using GameDefinitions;
using Gameplay.LocalPlayer;
using ItemWrappers;
using Logging;
using Messages;
using Models.ActorRecord;
using Models.Battle;
using Models.BoardState;
using Models.Equipment;
using Models.Group;
using Models.Index;
using Models.Pet;
using Models.QuestionEventData;
using Models.ResultBundle;
using Models.ResultSet;
using Models.RewardCounts;
using Models.StatBlock;
using Models.Target;
using Models.Unit;
using SceneManagement;
using UnityEngine;
using x.Game;
using x.Game.MonoBehavior;

namespace App.Dungeon
{
    /// <summary>
    /// Run state lives in private fields behind accessor methods. The constructor creates the
    /// reward bundle, subscription group, routine list and object map, and Initialize creates the
    /// progress, question and stats objects.
    /// </summary>
    public class DungeonManager : ModelBase
    {
        /// <summary>
        /// Board for the current run. Cursor collects gold and Selected collects score; Layers,
        /// Round and Origin are also kept here. OnDungeonInstanceInfo replaces it when GetDelay()
        /// is 1, and OnEnsureBattleInfo puts an empty one here if it is still null when main
        /// loading ends.
        /// </summary>
        private BoardState2 battleInfo;
        private StatBlock2 dungeonStats;
        private QuestionEventData2 questEvent;
        /// <summary>
        /// Total is set from each dungeon reward's percent in OnDungeonReward.
        /// </summary>
        public ResultSet2 Progress;
        /// <summary>
        /// FindRewardEntry searches these entries and ResetRunTimeInfo clears them at the start of
        /// a run.
        /// </summary>
        private ResultBundle2 rewardBundle;
        private EventSubscription rewardSubscription;
        private EventSubscription questionSubscription;
        private EventSubscription battleEndSubscription;
        private EventSubscription blackQuitSubscription;
        /// <summary>
        /// Holds the two loading-end handlers that Initialize registers, apart from the four
        /// subscriptions kept in their own fields.
        /// </summary>
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// At most one move coroutine runs at a time: MoveTo, MoveToEntity, StopCloud and
        /// OnDungeonInstanceInfo stop this handle before they replace or drop it.
        /// </summary>
        private TaskHandle moveTask;
        private TaskHandle chestTask;
        /// <summary>
        /// Created by ShowTowardMarker and destroyed by DestroyTowardMarker. The move routines
        /// rotate it and place it at the player, and UpdateRoutines hides it during cutscenes.
        /// </summary>
        public GameObject TowardMarker;
        /// <summary>
        /// Set by StartSceneLoad and advanced one step per UpdateRoutines call until it finishes.
        /// </summary>
        public IEnumerator ActiveRoutine;
        private List<IEnumerator> routines;
        private Dictionary<int, GameObject> spawnedObjects;
        /// <summary>
        /// Latest Progress3 received. It is replaced outright when the incoming GetDelay() is 1;
        /// otherwise fields are merged into this same object.
        /// </summary>
        private Progress3 instanceInfo;
        /// <summary>
        /// Maps battleId to the actors spawned for it. Keys are removed as their steps get extra 1,
        /// and AutoModeRoutine keeps running while any remain.
        /// </summary>
        private Dictionary<int, List<ActorController>> monstersByBattle;
        /// <summary>
        /// Smallest battleId below 500 among steps whose extra is not 1, or -1 when there is none.
        /// </summary>
        private int currentBattleId;
        private bool autoMode;
        private TaskHandle autoTask;
        /// <summary>
        /// Stops the final chest routine from starting twice in one run; it is reset when a run is
        /// rebuilt.
        /// </summary>
        private bool chestOpened;
        /// <summary>
        /// Must run before any message arrives and before Progress, QuestEvent or DungeonStats are
        /// read, because those stay null until the end of this method.
        /// </summary>
        public void Initialize()
        {
            UnityEngine.Debug.Log("Init Dungeon");
            this.rewardSubscription = EventBus.Subscribe(MessageKeys.DungeonReward);
            this.rewardSubscription.Handler = new System.Action<ArmyEvent>(this.OnDungeonReward);
            this.battleEndSubscription = EventBus.Subscribe(MessageKeys.BattleEnd);
            this.battleEndSubscription.Handler = new System.Action<ArmyEvent>(this.OnBattleEnd);
            this.questionSubscription = EventBus.Subscribe(MessageKeys.DungeonQuestion);
            this.questionSubscription.Handler = new System.Action<ArmyEvent>(this.OnDungeonQuestion);
            this.blackQuitSubscription = EventBus.Subscribe(MessageKeys.BattleBlackQuit);
            this.blackQuitSubscription.Handler = new System.Action<ArmyEvent>(this.OnBattleBlackQuit);
            // These two go through the SubscriptionGroup, so they have no field of their own to
            // unsubscribe by.
            this.subscriptions.SubscribeDefault(MessageKeys.MainLoadingEnd, new System.Action<ArmyEvent>(this.OnEnsureBattleInfo));
            this.subscriptions.SubscribeDefault(MessageKeys.LoadingEndBlack, new System.Action<ArmyEvent>(this.OnLoadingEndBlack));
            this.Progress = new ResultSet2();
            this.questEvent = new QuestionEventData2();
            this.dungeonStats = new StatBlock2();
        }
        /// <summary>
        /// Returns 0 while no instance info has been received.
        /// </summary>
        [SpecialName]
        public int Percent()
        {
            return (this.instanceInfo != null) ? this.instanceInfo.percent : 0;
        }
        /// <summary>
        /// Returns false with no instance info. Otherwise it looks up every step's battleId in the
        /// GrowingBoss table and returns false at the first record whose GetStars() is 1. It
        /// returns true when no record matches, which includes an empty step list.
        /// </summary>
        [SpecialName]
        public bool IsComplete()
        {
            bool result;
            if (this.instanceInfo == null)
            {
                result = false;
            }
            else
            {
                foreach (BattleInfo current in this.instanceInfo.GetSteps())
                {
                    List<BattleRecord> list = GameGlobals.GetInstance().GetDataManager().GrowingBoss().GetByBattle(current.battleId);
                    using (List<BattleRecord>.Enumerator enumerator2 = list.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            BattleRecord current2 = enumerator2.Current;
                            if (current2.GetStars() == 1)
                            {
                                result = false;
                                return result;
                            }
                        }
                    }
                }
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Needs instanceInfo to be set, since OnDungeonInstanceInfo reads it without a check.
        /// Outside a world scene the message is ignored.
        /// </summary>
        private void OnLoadingEndBlack(ArmyEvent evt)
        {
            if (GameGlobals.GetInstance().GetGameFlow().IsWorldScene())
            {
                this.OnDungeonInstanceInfo();
            }
        }
        /// <summary>
        /// Brings the scene in line with instanceInfo. It chooses the next battle, rebuilds the
        /// board and spawns actors on a new run, removes monsters whose steps are marked extra 1,
        /// and then either walks toward the next battle or finishes the run with the chest. Both
        /// UpdateInstanceInfo and the black loading end call it, so it runs again on every merged
        /// update.
        /// </summary>
        private void OnDungeonInstanceInfo()
        {
            UnityEngine.Debug.Log("OnDungeonInstanceInfo");
            SceneManager sceneManager = GameGlobals.GetInstance().GetGameFlow();
            sceneManager.GetMainSpawner();
            // Example: open steps with ids 7, 3, 12 and 600 give the list 7, 3, 12, because 600 is
            // not below 500. After sorting, currentBattleId is 3. With no open steps it stays -1.
            this.currentBattleId = -1;
            List<int> list = new List<int>();
            foreach (BattleInfo current in this.instanceInfo.GetSteps())
            {
                if (current.GetExtra() != 1 && current.battleId < 500)
                {
                    list.Add(current.battleId);
                }
            }
            if (list.Count > 0)
            {
                list.Sort();
                this.currentBattleId = list[0];
            }
            // The board, monsters, chests and marker are only rebuilt when GetDelay() is 1; merged
            // updates reuse what already exists.
            if (this.instanceInfo.GetDelay() == 1)
            {
                // Cleared before spawning so the final chest can drop again for this new run.
                this.chestOpened = false;
                this.monstersByBattle = this.SpawnMonsters();
                this.SpawnChests();
                this.ResetRunTimeInfo();
                this.battleInfo = new BoardState2();
                this.battleInfo.IsLocked = false;
                // Layers ends up as GetWindow(); the 1 set first is overwritten a few lines later.
                this.battleInfo.Layers = 1;
                this.battleInfo.Cursor = 0;
                this.battleInfo.Selected = 0;
                this.battleInfo.Layers = this.instanceInfo.GetWindow();
                // Round starts at 1 and gains one for each non-empty text on the current scene
                // entry, so it ranges from 1 to 3. With both texts set it is 3, and
                // IsStageComplete is then true only once Layers is at least 3.
                this.battleInfo.Round = 1;
                ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
                if (!string.IsNullOrEmpty(item.Value.GetFlavorText()))
                {
                    this.battleInfo.Round++;
                }
                if (!string.IsNullOrEmpty(item.Value.GetExtraText()))
                {
                    this.battleInfo.Round++;
                }
                // Origin takes the main spawner's start position; the rotation returned with it is
                // not used.
                SceneManager.GetInstance().GetMainSpawner().GetStartPosition3D(out this.battleInfo.Origin, out UnityEngine.Quaternion quaternion);
                this.ShowTowardMarker();
            }
            // Index and Phase are refreshed on every call, not only on a new run.
            this.battleInfo.Index = this.instanceInfo.GetLimit();
            this.battleInfo.Phase = this.instanceInfo.num;
            // Every step marked extra 1 has its actors deleted through the actor manager and its
            // key dropped. Later calls skip it because the ContainsKey check fails once the key is
            // gone.
            using (List<BattleInfo>.Enumerator enumerator2 = this.instanceInfo.GetSteps().GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    BattleInfo current2 = enumerator2.Current;
                    if (current2.GetExtra() == 1 && this.monstersByBattle != null && this.monstersByBattle.ContainsKey(current2.battleId))
                    {
                        foreach (ActorController current3 in this.monstersByBattle[current2.battleId])
                        {
                            GameGlobals.GetInstance().GetActorManager().DeleteActor(current3);
                        }
                        this.monstersByBattle.Remove(current2.battleId);
                    }
                }
            }
            // The previous walk is stopped first so two routines never steer the marker at once.
            if (this.moveTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.moveTask, null);
                this.moveTask = null;
            }
            ActorController target;
            // HasActiveBattles uses the same test that chose currentBattleId, so the id is valid
            // here. The code also expects monstersByBattle to hold a non-empty list under that id.
            if (this.HasActiveBattles())
            {
                target = this.monstersByBattle[this.currentBattleId][0];
                this.moveTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.MoveToMonsterRoutine(target), 2u);
            }
            else
            {
                // With no open battle left, auto mode and player movement stop before the chest
                // drops.
                this.SetAutoMode(false);
                if (!this.chestOpened)
                {
                    this.chestTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.OpenTreasureChestRoutine(), 0u);
                    this.chestOpened = true;
                    this.DestroyTowardMarker();
                }
            }
        }
        /// <summary>
        /// Returns true at the first step whose extra is not 1 and whose battleId is below 500.
        /// Returns false with no instance info or when no step passes.
        /// </summary>
        public bool HasActiveBattles()
        {
            bool result;
            if (this.instanceInfo == null)
            {
                result = false;
            }
            else
            {
                foreach (BattleInfo current in this.instanceInfo.GetSteps())
                {
                    if (current.GetExtra() != 1 && current.battleId < 500)
                    {
                        result = true;
                        return result;
                    }
                }
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Creates an empty board only when none exists, so a board built by OnDungeonInstanceInfo
        /// survives main loading.
        /// </summary>
        private void OnEnsureBattleInfo(ArmyEvent evt)
        {
            if (this.battleInfo == null)
            {
                this.battleInfo = new BoardState2();
            }
        }
        /// <summary>
        /// The event is read as a TargetRecord. With no Unit, the failure panel opens and
        /// BattleFail is broadcast when the battle is Normal and not over, or else when the current
        /// scene is an Elite instance; in any other case nothing happens. A present Unit is
        /// forwarded through RequestBattle.
        /// </summary>
        private void OnBattleEnd(ArmyEvent evt)
        {
            TargetRecord enterDungeonResult = evt as TargetRecord;
            ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
            if (enterDungeonResult.Unit == null)
            {
                if (enterDungeonResult.Animal.GetContext().BattleType == BattleType.Normal && !enterDungeonResult.Animal.GetContext().IsOver)
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenBattleFailure();
                    EventBus.BroadcastEmpty(MessageKeys.BattleFail);
                }
                else if (item != null && item.Value.GetInstanceType() == GameConstants2.InstanceType.Elite)
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenBattleFailure();
                    EventBus.BroadcastEmpty(MessageKeys.BattleFail);
                }
            }
            else
            {
                this.RequestBattle(enterDungeonResult.Unit);
            }
        }
        /// <summary>
        /// Only Normal battles are handled. If the context's SelectedTarget is 1, the player's
        /// current spot becomes the board Origin. Any other value, null included, moves the player
        /// back to Origin and turns auto mode off.
        /// </summary>
        private void OnBattleBlackQuit(ArmyEvent evt)
        {
            GroupRecord changeBattlePhaseResult = evt as GroupRecord;
            if (changeBattlePhaseResult.Controller.GetContext().BattleType == BattleType.Normal)
            {
                if (this.battleInfo != null)
                {
                    int? num = changeBattlePhaseResult.Controller.GetContext().SelectedTarget;
                    // The null test makes this true only when SelectedTarget has a value equal to
                    // 1, because GetValueOrDefault alone would also give 0 for null.
                    if (num.GetValueOrDefault() == 1 & num != null)
                    {
                        this.battleInfo.Origin = GameGlobals.GetMainPlayer().GetPosition();
                    }
                    else
                    {
                        GameGlobals.GetMainPlayer().SetPosition(this.battleInfo.Origin);
                        this.SetAutoMode(false);
                    }
                }
                else
                {
                    DebugLog.LogError("no dungeon info, battletype may error!");
                }
            }
        }
        /// <summary>
        /// Wraps the party and the main player in a UnitRecord and broadcasts DungeonBattleReward.
        /// Battle ends, ITEM question events and dungeon rewards all go through here.
        /// </summary>
        public void RequestBattle(Party2 party)
        {
            UnitRecord setSpawnFightInfo = new UnitRecord();
            setSpawnFightInfo.Party = party;
            setSpawnFightInfo.Actor = GameGlobals.GetInstance().GetActorManager().MainPlayer;
            EventBus.Broadcast(MessageKeys.DungeonBattleReward, setSpawnFightInfo);
        }
        /// <summary>
        /// Adds to the board's Selected; the score is dropped while no board exists.
        /// </summary>
        public void AddEventScore(int score)
        {
            if (this.battleInfo != null)
            {
                this.battleInfo.Selected += score;
            }
        }
        /// <summary>
        /// Adds to the board's Cursor; the gold is dropped while no board exists.
        /// </summary>
        public void AddEventGold(int gold)
        {
            if (this.battleInfo != null)
            {
                this.battleInfo.Cursor += gold;
            }
        }
        /// <summary>
        /// BUFF, FIGHT and ITEM map to the matching QuestionEventType, and every other type becomes
        /// COUNT.
        /// </summary>
        private QuestionEventType ToQuestionEventType(GameEvent.EventType eventType)
        {
            QuestionEventType result;
            switch (eventType)
            {
                case GameEvent.EventType.BUFF:
                    result = QuestionEventType.BUFF;
                    return result;
                case GameEvent.EventType.FIGHT:
                    result = QuestionEventType.FIGHT;
                    return result;
                case GameEvent.EventType.ITEM:
                    result = QuestionEventType.ITEM;
                    return result;
            }
            result = QuestionEventType.COUNT;
            return result;
        }
        /// <summary>
        /// Clears the question choice, the reward entries and the reward summary. It is called only
        /// when a run is rebuilt.
        /// </summary>
        private void ResetRunTimeInfo()
        {
            this.questEvent.Choice = 0;
            this.rewardBundle.Entries.Clear();
            this.rewardBundle.Summary.Reset();
        }
        /// <summary>
        /// Returns the marks list held by instanceInfo, or null before any info arrives.
        /// </summary>
        [SpecialName]
        public List<int> BattleIds()
        {
            return (this.instanceInfo == null) ? null : this.instanceInfo.GetMarks();
        }
        /// <summary>
        /// Increments the board's Pending count and hides the small loading indicator that
        /// SpawnChestRoutine shows after its request. It records the event id and mapped type in
        /// questEvent, then acts on the type: BUFF broadcasts DungeonAddBuff and adds a Dungeon
        /// buff to the player, ITEM sends the style's party through RequestBattle, and FIGHT starts
        /// a Question PvE battle.
        /// </summary>
        private void OnDungeonQuestion(ArmyEvent evt)
        {
            // DungeonInfo() returns battleInfo, so a board must already exist when a question
            // arrives.
            this.DungeonInfo().Pending++;
            GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
            PetRecord respDungeonQuestionEvent = evt as PetRecord;
            ShapeInfo shape = respDungeonQuestionEvent.Shape;
            DebugLog.LogInfo("question event: " + shape.GetStyle().GetEventType().ToString() + "  id: " + shape.GetStyle().GetEventId());
            this.questEvent.Choice = shape.GetStyle().GetEventId();
            this.questEvent.EventType = this.ToQuestionEventType(shape.GetStyle().GetEventType());
            if (shape.GetStyle().GetEventType() == GameEvent.EventType.BUFF)
            {
                IndexRecord indexRecord = new IndexRecord();
                indexRecord.Index = shape.GetStyle().GetParam();
                EventBus.Broadcast(MessageKeys.DungeonAddBuff, indexRecord);
                GameGlobals.GetInstance().GetActorManager().MainPlayer.AddBuff(shape.GetStyle().GetParam(), BuffType.Dungeon);
            }
            else if (shape.GetStyle().GetEventType() == GameEvent.EventType.ITEM)
            {
                this.RequestBattle(shape.GetStyle().GetParty());
            }
            else if (shape.GetStyle().GetEventType() == GameEvent.EventType.FIGHT)
            {
                BattleEntryRecord resetDataAndLoadScene = new BattleEntryRecord();
                resetDataAndLoadScene.Battle = shape.GetTexture();
                resetDataAndLoadScene.BattleType = BattleType.Question;
                // The Question battle carries the event id in Count, the same id stored in
                // questEvent.Choice.
                resetDataAndLoadScene.Count = shape.GetStyle().GetEventId();
                EventBus.Broadcast(MessageKeys.BattlePveStart, resetDataAndLoadScene);
            }
        }
        /// <summary>
        /// Linear search that returns the first entry with a matching itemId, or null when there is
        /// none.
        /// </summary>
        private RewardCounts2 FindRewardEntry(int itemId)
        {
            for (int i = 0; i < this.rewardBundle.Entries.Count; i++)
            {
                RewardCounts2 entry = this.rewardBundle.Entries[i];
                if (itemId == entry.itemId)
                {
                    return entry;
                }
            }
            return null;
        }
        /// <summary>
        /// Stores the reward's percent on Progress.Total and forwards its summary through
        /// RequestBattle. It then opens the win panel with the same summary and percent. Progress
        /// must exist, so Initialize has to have run.
        /// </summary>
        private void OnDungeonReward(ArmyEvent evt)
        {
            EquipmentRecord rewardResult = evt as EquipmentRecord;
            Score4 score = rewardResult.Equipment;
            this.Progress.Total = score.percent;
            this.RequestBattle(rewardResult.Equipment.GetSummary());
            GameGlobals.GetInstance().GetGuiManager().OpenBattleWin(score.GetSummary(), score.percent);
        }
        /// <summary>
        /// Sets the scene stage from GetWindow() first. When GetDelay() is 1 the new object becomes
        /// instanceInfo. Otherwise the scalar fields and marks are copied onto the held object, and
        /// each incoming step updates the held step with the same battleId. The held list therefore
        /// keeps its own order and length.
        /// </summary>
        public void UpdateInstanceInfo(Progress3 info)
        {
            GameGlobals.GetInstance().GetGameFlow().SetSceneStage(info.GetWindow());
            if (info.GetDelay() == 1)
            {
                this.instanceInfo = info;
            }
            else
            {
                // The merge branch requires an earlier info with GetDelay() 1 to have been stored.
                this.instanceInfo.SetDelay(info.GetDelay());
                this.instanceInfo.SetWindow(info.GetWindow());
                this.instanceInfo.num = info.num;
                this.instanceInfo.percent = info.percent;
                this.instanceInfo.SetLimit(info.GetLimit());
                this.instanceInfo.SetMarks(info.GetMarks());
                using (List<BattleInfo>.Enumerator enumerator = info.GetSteps().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        BattleInfo status = enumerator.Current;
                        // Find returns the first held step with the same battleId, so every
                        // incoming step has to exist in the held list.
                        BattleInfo battlePhaseStatus = this.instanceInfo.GetSteps().Find((BattleInfo data) => data.battleId == status.battleId);
                        battlePhaseStatus.SetExtra(status.GetExtra());
                        battlePhaseStatus.value = status.value;
                    }
                }
            }
            // A fresh entry's info comes before the scene change (S2C #8, then #4): the dungeon's board is built at its
            // loading end (OnLoadingEndBlack), not against the scene being left.
            if (GameGlobals.GetInstance().GetGameFlow().IsWorldScene())
            {
                this.OnDungeonInstanceInfo();
            }
        }
        /// <summary>
        /// Only the head of each row is tested. The method returns the first head with Level below
        /// 500 and Tier 0, skipping empty rows, or null when none qualifies.
        /// </summary>
        private ActorRecord2 FindFirstUnclearedRow()
        {
            using (List<List<ActorRecord2>>.Enumerator enumerator = this.battleInfo.Rows.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    List<ActorRecord2> current = enumerator.Current;
                    ActorRecord2 result;
                    if (current.Count > 0 && current[0].Level < 500 && current[0].Tier == 0)
                    {
                        result = current[0];
                        return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// MoveToPositionRoutine does not move the player itself. It turns the marker along the nav
        /// path as the player moves and ends once the player is within 0.0002 of the next corner.
        /// </summary>
        public void MoveTo(Vector3 position)
        {
            if (this.moveTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.moveTask, null);
                this.moveTask = null;
            }
            this.moveTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.MoveToPositionRoutine(position), 2u);
        }
        /// <summary>
        /// The opening's guide: the toward marker is shown at the player and turned toward the
        /// position as the player goes, until StopCloud.
        /// </summary>
        public void MoveCloudTo(Vector3 position)
        {
            if (this.TowardMarker == null)
            {
                this.ShowTowardMarker();
            }
            this.MoveTo(position);
        }

        /// <summary>
        /// Each step is skipped when nothing is running or no marker is shown, so repeated calls do
        /// nothing more.
        /// </summary>
        public void StopCloud()
        {
            if (this.moveTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.moveTask, null);
                this.moveTask = null;
            }
            this.DestroyTowardMarker();
        }

        // Puts the player back where the battle took it from.
        public void SetPlayerPosition(Vector3 position)
        {
            GameGlobals.GetInstance().GetActorManager().MainPlayer.SetPosition(position);
        }

        public void SetPlayerDirection(Quaternion rotation)
        {
            GameGlobals.GetInstance().GetActorManager().MainPlayer.SetRotation(rotation);
        }

        /// <summary>
        /// Same replace-the-walk pattern as MoveTo, but it follows the monster's current position
        /// each frame.
        /// </summary>
        public void MoveToEntity(ActorController target)
        {
            if (this.moveTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.moveTask, null);
                this.moveTask = null;
            }
            this.moveTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.MoveToMonsterRoutine(target), 2u);
        }
        /// <summary>
        /// True once Layers reaches Round. For example, Layers 2 with Round 3 is false, and Layers
        /// 3 is true. A board must exist.
        /// </summary>
        [SpecialName]
        public bool IsStageComplete()
        {
            return this.battleInfo.Layers >= this.battleInfo.Round;
        }
        /// <summary>
        /// Only stores the routine. The scene load begins on the next UpdateRoutines call, which
        /// advances it.
        /// </summary>
        public void StartSceneLoad(string sceneName)
        {
            this.ActiveRoutine = this.LoadSceneRoutine(sceneName);
        }
        /// <summary>
        /// Yields while the scene flow reports loading, then copies the new scene's start position
        /// into the board Origin. A board must exist by then.
        /// </summary>
        private IEnumerator LoadSceneRoutine(string strScene)
        {
            SceneManager instanceController = GameGlobals.GetInstance().GetGameFlow();
            instanceController.LoadScene(strScene);
            while (GameGlobals.GetInstance().GetGameFlow().IsSceneLoading)
            {
                yield return null;
            }
            UnityEngine.Quaternion startRotation;
            SceneManager.GetInstance().GetMainSpawner().GetStartPosition3D(out this.battleInfo.Origin, out startRotation);
        }
        /// <summary>
        /// Starts one chest coroutine per index from 0 up to num minus 1; a num of zero or less
        /// starts none.
        /// </summary>
        public void SpawnChests()
        {
            for (int i = 0; i < this.instanceInfo.num; i++)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(this.SpawnChestRoutine(i), 0u);
            }
        }
        /// <summary>
        /// Collects distinct ids, in first-seen order, for steps whose extra is not 1. A
        /// GrowingBoss scene uses GetScore() of the GrowingBoss records for each battle and returns
        /// there. Other scenes use GetRound() of the InstanceMonster records for the scene and
        /// battle.
        /// </summary>
        public List<int> CollectMonsterIds(int sceneId, List<BattleInfo> battleStatus)
        {
            List<int> list = new List<int>();
            SceneEntry entry = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(sceneId).Value;
            if (entry.GetInstanceType() == GameConstants2.InstanceType.GrowingBoss)
            {
                using (List<BattleInfo>.Enumerator enumerator = battleStatus.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        BattleInfo current = enumerator.Current;
                        if (current.GetExtra() != 1)
                        {
                            List<BattleRecord> list2 = GameGlobals.GetInstance().GetDataManager().GrowingBoss().GetByBattle(current.battleId);
                            using (List<BattleRecord>.Enumerator enumerator2 = list2.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    BattleRecord data = enumerator2.Current;
                                    // FindIndex returning -1 means the id has not been added yet,
                                    // which is what keeps the list free of duplicates.
                                    if (list.FindIndex((int id) => data.GetScore() == id) == -1)
                                    {
                                        list.Add(data.GetScore());
                                    }
                                }
                            }
                        }
                    }
                    return list;
                }
            }
            using (List<BattleInfo>.Enumerator enumerator3 = battleStatus.GetEnumerator())
            {
                while (enumerator3.MoveNext())
                {
                    BattleInfo current2 = enumerator3.Current;
                    if (current2.GetExtra() != 1)
                    {
                        List<App.Battles.BattleRecord> list3 = GameGlobals.GetInstance().GetDataManager().InstanceMonster().GetByBattle(sceneId, current2.battleId);
                        using (List<App.Battles.BattleRecord>.Enumerator enumerator4 = list3.GetEnumerator())
                        {
                            while (enumerator4.MoveNext())
                            {
                                App.Battles.BattleRecord data2 = enumerator4.Current;
                                if (list.FindIndex((int id) => data2.GetRound() == id) == -1)
                                {
                                    list.Add(data2.GetRound());
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// For each step whose extra is not 1, spawns one actor per BattleSlot that MonsterAgent
        /// lists for the scene, stage and battle, and files them under the battleId. Talk lines are
        /// the non-empty caption, subtitle and footer, in that order.
        /// </summary>
        private Dictionary<int, List<ActorController>> SpawnBossMonsters(int sceneId, int stage, List<BattleInfo> battleStatus)
        {
            Dictionary<int, List<ActorController>> dictionary = new Dictionary<int, List<ActorController>>();
            using (List<BattleInfo>.Enumerator enumerator = battleStatus.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BattleInfo current = enumerator.Current;
                    if (current.GetExtra() != 1)
                    {
                        List<ActorController> list = new List<ActorController>();
                        List<BattleSlot> list2 = GameGlobals.GetInstance().GetDataManager().MonsterAgent().GetByKindAndBattle(sceneId, stage, current.battleId);
                        int num = 0;
                        foreach (BattleSlot current2 in list2)
                        {
                            Character item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(current2.GetCount()).Value;
                            // Example: battle 4, third slot (num 2) gives actor id 10000 + 400 + 2
                            // = 10402. The counter restarts at 0 for each step.
                            int num2 = 10000 + current.battleId * 100 + num;
                            num++;
                            List<string> list4 = new List<string>();
                            if (!string.IsNullOrEmpty(current2.GetCaption()))
                            {
                                list4.Add(current2.GetCaption());
                            }
                            if (!string.IsNullOrEmpty(current2.GetSubtitle()))
                            {
                                list4.Add(current2.GetSubtitle());
                            }
                            if (!string.IsNullOrEmpty(current2.GetFooter()))
                            {
                                list4.Add(current2.GetFooter());
                            }
                            ActorController item2 = this.SpawnMonster(num2, current.battleId, current2.slot, ColorPalette.GetLevelColor(item.GetRank()) + item.GetTitle(), item.GetSummary(), current2.GetEndTime().DurationSeconds(), current2.GetStartTime().DurationSeconds(), current2.time.DurationSeconds(), list4);
                            list.Add(item2);
                        }
                        // Dictionary.Add throws if two steps share a battleId.
                        dictionary.Add(current.battleId, list);
                    }
                }
                return dictionary;
            }
        }
        /// <summary>
        /// Places a new monster at the main spawner's 2D slot. Slot x and y become world x and z at
        /// height 0, and the slot angle turns it about Y. MapId records its battle. AI timing and
        /// talk lines are applied only when the AI manager returns an ActorAiBehaviour.
        /// </summary>
        private ActorController SpawnMonster(int actorId, int battleId, int slot, string displayName, string model, float endTime, float startTime, float duration, List<string> talks)
        {
            SceneManager sceneManager = GameGlobals.GetInstance().GetGameFlow();
            Spawner spawner = sceneManager.GetMainSpawner();
            Vector2 slotPosition = Vector2.zero;
            spawner.GetSlotTransform(slot, out slotPosition, out float angle);
            ActorController actor = GameGlobals.GetInstance().GetActorManager().CreateMonster(actorId, model);
            actor.GetActorInfo().Name = displayName;
            actor.GetActorInfo().MapId = battleId;
            Vector3 position = new Vector3(slotPosition.x, 0f, slotPosition.y);
            actor.SetPosition(position);
            actor.SetRotation(Quaternion.Euler(0f, angle, 0f));
            ActorAiBehaviour actorAi = GameGlobals.GetInstance().GetAiManager().Create<ActorAiBehaviour>(actor) as ActorAiBehaviour;
            if (actorAi != null)
            {
                actorAi.Controller().arriveDistance = endTime; // the three settings the other spawners set, in their order
                actorAi.Controller().patrolRadius = startTime;
                actorAi.Controller().followTimeout = duration;
                actorAi.SetTalkLines(talks);
            }
            return actor;
        }
        /// <summary>
        /// Tutorial scenes use one random-slot monster per battle. Special scenes spawn nothing,
        /// which leaves an empty map. Every other scene spawns from the boss tables with the
        /// current scene and GetWindow() as the stage.
        /// </summary>
        private Dictionary<int, List<ActorController>> SpawnMonsters()
        {
            Dictionary<int, List<ActorController>> result;
            if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene())
            {
                result = this.SpawnTutorialMonsters(this.instanceInfo.GetSteps());
            }
            else if (GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
                result = new Dictionary<int, List<ActorController>>();
            }
            else
            {
                result = this.SpawnBossMonsters(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId(), this.instanceInfo.GetWindow(), this.instanceInfo.GetSteps());
            }
            return result;
        }
        /// <summary>
        /// Spawns one monster per step whose extra is not 1, taken from the GrowingBoss record
        /// FindActiveByBattle returns. A record whose GetStars() is 1 takes slot 6. Each other
        /// record draws a random slot from 0 to 5, and the draw removes that slot so no two such
        /// monsters share it.
        /// </summary>
        private Dictionary<int, List<ActorController>> SpawnTutorialMonsters(List<BattleInfo> battleStatus)
        {
            List<int> list = new List<int>
            {
                0,
                1,
                2,
                3,
                4,
                5
            };
            int num = 6;
            Dictionary<int, List<ActorController>> dictionary = new Dictionary<int, List<ActorController>>();
            int i = 0;
            using (List<BattleInfo>.Enumerator enumerator = battleStatus.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BattleInfo current = enumerator.Current;
                    if (current.GetExtra() != 1)
                    {
                        List<ActorController> list3 = new List<ActorController>();
                        BattleRecord battleRecord = GameGlobals.GetInstance().GetDataManager().GrowingBoss().FindActiveByBattle(current.battleId);
                        Character item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(battleRecord.GetScore()).Value;
                        // Example: battle 2 as the first open step (i 0) gives 10000 + 2000 + 0 =
                        // 12000. Here i counts open steps across the whole call.
                        int num2 = 10000 + current.battleId * 1000 + i;
                        i++;
                        List<string> list4 = new List<string>();
                        if (!string.IsNullOrEmpty(battleRecord.GetTitle()))
                        {
                            list4.Add(battleRecord.GetTitle());
                        }
                        if (!string.IsNullOrEmpty(battleRecord.GetSubtitle()))
                        {
                            list4.Add(battleRecord.GetSubtitle());
                        }
                        if (!string.IsNullOrEmpty(battleRecord.GetNote()))
                        {
                            list4.Add(battleRecord.GetNote());
                        }
                        int num3 = 0;
                        if (battleRecord.GetStars() == 1)
                        {
                            num3 = num;
                        }
                        else
                        {
                            // The int overload of Random.Range excludes its upper bound, so the
                            // index always falls inside the remaining list.
                            int index = UnityEngine.Random.Range(0, list.Count);
                            num3 = list[index];
                            list.RemoveAt(index);
                        }
                        ActorController item2 = this.SpawnMonster(num2, current.battleId, num3, ColorPalette.GetLevelColor(item.GetRank()) + item.GetTitle(), item.GetSummary(), battleRecord.GetRewardRepeat().DurationSeconds(), battleRecord.GetRewardFirst().DurationSeconds(), battleRecord.time.DurationSeconds(), list4);
                        list3.Add(item2);
                        dictionary.Add(current.battleId, list3);
                    }
                }
                return dictionary;
            }
        }
        /// <summary>
        /// Loads "Comm/" plus the name asynchronously and yields until the handle's
        /// __n37f32c1df4678b7211424bea() returns true. It instantiates the result of
        /// __n81952ffc9e83ffe5f6f8ac3e() when that is a GameObject and logs the name otherwise. A
        /// null handle logs an error and stops the routine.
        /// </summary>
        private IEnumerator SpawnCommObjectRoutine(string name)
        {
            TaskHandle dropTask = ResourceManager.GetInstance().LoadAssetAsync<GameObject>("Comm/" + name);
            if (dropTask == null)
            {
                UnityEngine.Debug.LogError("ITask is null");
                yield break;
            }
            while (!dropTask.__n37f32c1df4678b7211424bea())
            {
                yield return null;
            }
            object dropResult = dropTask.__n81952ffc9e83ffe5f6f8ac3e();
            GameObject dropObject = dropResult as GameObject;
            if (dropObject == null)
            {
                UnityEngine.Debug.Log("invalid Drop name: " + name);
            }
            else
            {
                UnityEngine.Object.Instantiate(dropObject);
            }
        }
        /// <summary>
        /// Final chest of a run. It waits one second, then until no battle or cutscene is active,
        /// and loads the chest and arrow prefabs together. After another second and a second battle
        /// and cutscene check, it drops the chest 2 units along negative x from the player with the
        /// arrow 5 units above it. Once the chest is touched and one more second has passed,
        /// SendPairRequest goes out with the board's Layers.
        /// </summary>
        public IEnumerator OpenTreasureChestRoutine()
        {
            float timer = 1f;
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            while (GameGlobals.GetInstance().GetBattleManager().CurrentBattle() != null || GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
            {
                yield return null;
            }
            TaskHandle chestPrefab = ResourceManager.GetInstance().LoadAssetAsync<GameObject>("Comm/treasurechest");
            TaskHandle arrowPrefab = ResourceManager.GetInstance().LoadAssetAsync<GameObject>("Comm/Common_Box_Arrow");
            // Both handles are polled together, so the routine continues only when each has
            // reported through __n37f32c1df4678b7211424bea().
            while (!chestPrefab.__n37f32c1df4678b7211424bea() || !arrowPrefab.__n37f32c1df4678b7211424bea())
            {
                yield return null;
            }
            object chestPrefabObject = chestPrefab.__n81952ffc9e83ffe5f6f8ac3e();
            GameObject chestModel = chestPrefabObject as GameObject;
            float delay = 1f;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
            // Loading takes frames, so a battle or cutscene that began in the meantime is also
            // waited out before the chest appears.
            while (BattleManager.Instance().CurrentBattle() != null)
            {
                yield return null;
            }
            while (GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
            {
                yield return null;
            }
            GameObject arrowModel = arrowPrefab.__n81952ffc9e83ffe5f6f8ac3e() as GameObject;
            GameObject arrowObject = UnityEngine.Object.Instantiate(arrowModel) as GameObject;
            arrowObject.transform.position = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position + new Vector3(-2f, 5f, 0f);
            GameObject chestObject = UnityEngine.Object.Instantiate(chestModel) as GameObject;
            chestObject.layer = Layers.PointerTrigger;
            chestObject.transform.position = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position + new Vector3(-2f, 0f, 0f);
            EventBus.BroadcastEmpty(MessageKeys.HideButton);
            UnityEngine.Animation anim = chestObject.GetComponentInChildren<UnityEngine.Animation>();
            anim.Play("treasurechestdrop");
            Chest chest = chestObject.AddComponent<Chest>();
            bool opened = false;
            // The handler clears itself on the first touch, so later touches neither replay the
            // animation nor set the flag again.
            chest.m_onTouched = () =>
            {
                anim.Play("treasurechestopen");
                opened = true;
                chest.m_onTouched = null;
            };
            while (!opened)
            {
                yield return null;
            }
            timer = 1f;
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            // Layers is read here, after the touch, so the board must still exist when the chest
            // is opened.
            RequestSender.GetInstance().SendPairRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), this.battleInfo.Layers);
        }
        /// <summary>
        /// Places a normal chest at the box spawner's slot and opens it on touch, then sends
        /// SendPairRequestB with the result code and a level. Afterwards it shows the small loading
        /// indicator with localized text and removes the chest's StartEffect child if there is one.
        /// </summary>
        public IEnumerator SpawnChestRoutine(int slot)
        {
            Vector3 pos = Vector3.zero;
            UnityEngine.Animation anim = null;
            Chest chest = null;
            bool opened = false;
            SceneManager instanceController = GameGlobals.GetInstance().GetGameFlow();
            Spawner spawner = instanceController.GetBoxSpawner();
            int dungeonLevel = 0;
            // The level is read before loading starts and stays 0 in the tutorial, so later board
            // changes do not alter the value sent.
            if (!GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene())
            {
                dungeonLevel = this.battleInfo.Layers;
            }
            TaskHandle chestPrefab = ResourceManager.GetInstance().LoadAssetAsync<GameObject>("Comm/treasurechest_normal");
            while (!chestPrefab.__n37f32c1df4678b7211424bea())
            {
                yield return null;
            }
            GameObject chestModel = chestPrefab.__n81952ffc9e83ffe5f6f8ac3e() as GameObject;
            GameObject chestObject = UnityEngine.Object.Instantiate(chestModel) as GameObject;
            chestObject.layer = Layers.PointerTrigger;
            Quaternion rotation;
            spawner.GetSlotTransform3D(slot, out pos, out rotation);
            chestObject.transform.position = pos;
            // The rotation product applies right to left: the prefab's own rotation, then the slot
            // rotation, then a 180 degree turn about Y.
            chestObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f) * rotation * chestObject.transform.rotation;
            anim = chestObject.GetComponentInChildren<UnityEngine.Animation>();
            anim.Play("treasurechestdrop");
            chest = chestObject.AddComponent<Chest>();
            opened = false;
            chest.m_onTouched = () =>
            {
                Vector3 offset = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position - pos;
                offset.y = 0f;
                float distance = offset.magnitude;
                // Distance is measured on the ground plane only. For example, 2.5 units opens the
                // chest at once, while 4 units first walks the player there.
                if (distance - 3f < 0.0001f)
                {
                    anim.Play("treasurechestopen");
                    opened = true;
                    chest.m_onTouched = null;
                    return;
                }
                ActorController player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
                player.MoveToGround(pos, (MoveResult result) =>
                {
                    // The chest opens only when the walk reports the default MoveResult value. Any
                    // other result leaves it closed, and a later touch tries again.
                    if (result == default(MoveResult))
                    {
                        anim.Play("treasurechestopen");
                        opened = true;
                        chest.m_onTouched = null;
                    }
                });
            };
            while (!opened)
            {
                yield return null;
            }
            RequestSender.GetInstance().SendPairRequestB(GameGlobals.GetInstance().GetNetManager().GetResultCode(), dungeonLevel);
            GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(default(float?), GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
            Transform startEffectTransform = chestObject.transform.Find("StartEffect");
            if (startEffectTransform != null)
            {
                UnityEngine.Object.Destroy(startEffectTransform.gameObject);
            }
        }
        /// <summary>
        /// Each call loads and instantiates a new marker at the player and replaces the field;
        /// MoveCloudTo only calls it when none exists.
        /// </summary>
        public void ShowTowardMarker()
        {
            GameObject original = ResourceManager.GetInstance().LoadObject<GameObject>("Comm/Comm_Toward");
            this.TowardMarker = (UnityEngine.Object.Instantiate(original) as GameObject);
            this.TowardMarker.transform.position = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position;
        }
        /// <summary>
        /// Waits one second and then, only if the local controller's pendingClickId is non-zero,
        /// walks it to the actor with this id. Nothing happens when no actor is found.
        /// </summary>
        private IEnumerator MoveToMonsterByIdRoutine(int monsterId)
        {
            float timer = 1f;
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            LocalPlayerController playerController = GameGlobals.GetInstance().GetLocalPlayerController();
            if (playerController.pendingClickId != 0)
            {
                ActorController monster = GameGlobals.GetInstance().GetActorManager().FindActor(monsterId);
                if (monster != null)
                {
                    playerController.MoveTo(monster.GetTransform().position, null);
                }
            }
        }
        /// <summary>
        /// Recomputes the nav path every frame and treats its second corner as the next heading.
        /// While that corner is more than 0.0002 away horizontally, the marker faces it and sits at
        /// the player's root. A path with fewer than two corners just waits for the next frame.
        /// </summary>
        private IEnumerator MoveToPositionRoutine(Vector3 pos)
        {
            ActorController player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
            NavMeshPath navPath = new NavMeshPath();
            bool arrived = false;
            while (!arrived)
            {
                Vector3 playerPosition = player.GetPosition();
                // An area mask of -1 lets the path cross every NavMesh area.
                NavMesh.CalculatePath(playerPosition, pos, -1, navPath);
                if (navPath.corners.Length > 1)
                {
                    Vector3 corner = navPath.corners[1];
                    Vector3 direction = corner - playerPosition;
                    direction.y = 0f;
                    float distance = direction.magnitude;
                    direction.Normalize();
                    if (distance > 0.0002f)
                    {
                        if (this.TowardMarker != null)
                        {
                            this.TowardMarker.transform.rotation = Quaternion.LookRotation(direction);
                            this.TowardMarker.transform.position = player.GetRootObject().transform.position;
                        }
                    }
                    else
                    {
                        arrived = true;
                    }
                }
                yield return null;
            }
        }
        /// <summary>
        /// Like MoveToPositionRoutine, but it targets the monster's position each frame and stops
        /// as soon as the monster's root object is gone.
        /// </summary>
        private IEnumerator MoveToMonsterRoutine(ActorController monster)
        {
            ActorController player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
            NavMeshPath navPath = new NavMeshPath();
            bool arrived = false;
            while (!arrived)
            {
                Vector3 playerPosition = player.GetPosition();
                if (monster.GetRootObject() == null)
                {
                    yield break;
                }
                NavMesh.CalculatePath(playerPosition, monster.GetPosition(), -1, navPath);
                if (navPath.corners.Length > 1)
                {
                    Vector3 corner = navPath.corners[1];
                    Vector3 direction = corner - playerPosition;
                    direction.y = 0f;
                    float distance = direction.magnitude;
                    direction.Normalize();
                    // The routine ends when the corner is reached, and also at the first
                    // two-corner path if no marker is present.
                    if (distance > 0.0002f && this.TowardMarker != null)
                    {
                        this.TowardMarker.transform.rotation = Quaternion.LookRotation(direction);
                        this.TowardMarker.transform.position = player.GetRootObject().transform.position;
                    }
                    else
                    {
                        arrived = true;
                    }
                }
                yield return null;
            }
        }
        [SpecialName]
        public bool GetAutoMode()
        {
            return this.autoMode;
        }
        /// <summary>
        /// Any running auto task is stopped first, so enabling again restarts the routine.
        /// Disabling stops the player's movement.
        /// </summary>
        [SpecialName]
        public void SetAutoMode(bool enabled)
        {
            this.autoMode = enabled;
            if (this.autoTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.autoTask, null);
            }
            if (this.autoMode)
            {
                this.autoTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.AutoModeRoutine(), 0u);
            }
            else
            {
                GameGlobals.GetMainPlayer().StopMove();
            }
        }
        /// <summary>
        /// Each lap reads currentBattleId again, so a battle advanced by OnDungeonInstanceInfo
        /// becomes the next target. The routine ends when the map is empty or has no key for that
        /// id.
        /// </summary>
        private IEnumerator AutoModeRoutine()
        {
            while (this.monstersByBattle.Count != 0)
            {
                if (!this.monstersByBattle.ContainsKey(this.currentBattleId))
                {
                    yield break;
                }
                ActorController targetMonster = this.monstersByBattle[this.currentBattleId][0];
                while (GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
                {
                    yield return null;
                }
                bool reached = false;
                // The callback sets the flag for any result, so a failed walk still moves on to
                // waiting for a battle.
                GameGlobals.GetMainPlayer().MoveToGround(targetMonster.GetPosition(), (MoveResult result) =>
                {
                    reached = true;
                });
                while (!reached)
                {
                    yield return null;
                }
                while (GameGlobals.GetInstance().GetBattleManager().CurrentBattle() == null)
                {
                    yield return null;
                }
                // The current battle is itself a handle; the lap waits until its
                // __n37f32c1df4678b7211424bea() returns true.
                TaskHandle waitTask = GameGlobals.GetInstance().GetBattleManager().CurrentBattle();
                while (!waitTask.__n37f32c1df4678b7211424bea())
                {
                    yield return null;
                }
                // The yield comes before the subtraction, so the half second starts counting from
                // the next frame.
                float waitTimer = 0.5f;
                while (waitTimer > 0f)
                {
                    yield return null;
                    waitTimer -= Time.deltaTime;
                }
            }
        }
        /// <summary>
        /// Returns the Monster entry's GetSummary(), the same value SpawnMonster receives as the
        /// model, or an empty string when the id is unknown.
        /// </summary>
        public string GetMonsterName(int monsterId)
        {
            ItemRef<Character> item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(monsterId);
            string result;
            if (item != null)
            {
                result = item.Value.GetSummary();
            }
            else
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Returns the Monster entry's GetPower(), or 0 when the id is unknown.
        /// </summary>
        public int GetMonsterLevel(int monsterId)
        {
            ItemRef<Character> item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(monsterId);
            int result;
            if (item != null)
            {
                result = item.Value.GetPower();
            }
            else
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Uses the same level color plus title format as the names given to spawned monsters, or
        /// an empty string for an unknown id.
        /// </summary>
        public string GetMonsterFullName(int monsterId)
        {
            ItemRef<Character> item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(monsterId);
            string result;
            if (item != null)
            {
                result = ColorPalette.GetLevelColor(item.Value.GetRank()) + item.Value.GetTitle();
            }
            else
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Returns null when the group has no entry, because TryGetValue sets the out value to its
        /// default on a miss.
        /// </summary>
        public List<ActorRecord2> GetRoomNodes(int group)
        {
            List<ActorRecord2> result = null;
            this.battleInfo.ActorsByGroup.TryGetValue(group, out result);
            return result;
        }
        /// <summary>
        /// Clearing the field also lets MoveCloudTo create a fresh marker the next time it is
        /// called.
        /// </summary>
        public void DestroyTowardMarker()
        {
            if (this.TowardMarker != null)
            {
                UnityEngine.Object.Destroy(this.TowardMarker);
                this.TowardMarker = null;
            }
        }
        /// <summary>
        /// Each call hides the marker while a cutscene plays and advances ActiveRoutine one step,
        /// dropping it when finished. It then advances each stored routine, setting finished ones
        /// to null in place so list indexes stay stable.
        /// </summary>
        public void UpdateRoutines()
        {
            if (this.TowardMarker != null)
            {
                this.TowardMarker.SetActive(GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() == null);
            }
            if (this.ActiveRoutine != null && !this.ActiveRoutine.MoveNext())
            {
                this.ActiveRoutine = null;
            }
            if (this.routines != null && this.routines.Count > 0)
            {
                for (int i = 0; i < this.routines.Count; i++)
                {
                    if (this.routines[i] != null && !this.routines[i].MoveNext())
                    {
                        this.routines[i] = null;
                    }
                }
            }
        }
        /// <summary>
        /// True only when instance info exists and its GetDelay() is 1.
        /// </summary>
        [SpecialName]
        public bool IsStarted()
        {
            return this.instanceInfo != null && this.instanceInfo.GetDelay() == 1;
        }
        /// <summary>
        /// Returns the step list held by instanceInfo, or null before any info arrives.
        /// </summary>
        public List<BattleInfo> GetBattleStatus()
        {
            return (this.instanceInfo == null) ? null : this.instanceInfo.GetSteps();
        }
        [SpecialName]
        // The furthest normal and elite scenes cleared, under the name the progress checks use.
        public StatBlock2 GetProgress()
        {
            return this.DungeonStats();
        }

        /// <summary>
        /// Null until OnEnsureBattleInfo or a rebuilt run creates the board.
        /// </summary>
        public BoardState2 DungeonInfo()
        {
            return this.battleInfo;
        }
        [SpecialName]
        public QuestionEventData2 QuestEvent()
        {
            return this.questEvent;
        }
        [SpecialName]
        public StatBlock2 DungeonStats()
        {
            return this.dungeonStats;
        }
        /// <summary>
        /// Returns the requested stage when it can be entered. Otherwise it walks the current
        /// town's instances of the same type from the last index down and returns the first one
        /// with a smaller id that can be entered, or null. Example: with ids 101 to 106 and 105
        /// locked, 106 is skipped and 104 is tried next.
        /// </summary>
        public SceneEntry FindNextStage(int stageId)
        {
            ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(stageId);
            SceneEntry result;
            if (this.CanEnterStage(stageId))
            {
                result = item.Value;
            }
            else
            {
                int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetTownInstances(num, item.Value.GetInstanceType());
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    ItemRef<SceneEntry> entry = list[i];
                    if (entry.Value.id < stageId && this.CanEnterStage(entry.Value.id))
                    {
                        result = entry.Value;
                        return result;
                    }
                }
                result = null;
            }
            return result;
        }
        /// <summary>
        /// A player level below the entry's sort order rules the stage out. For Normal stages the
        /// highest enterable id is derived from the stats' Tertiary; for other types the entry's
        /// cost amount is compared against the stats' Primary.
        /// </summary>
        public bool CanEnterStage(int stageId)
        {
            ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(stageId);
            bool result;
            if (GameGlobals.GetMainPlayer().GetActorInfo().Level < item.Value.GetSortOrder())
            {
                result = false;
            }
            else
            {
                int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetTownInstances(num, item.Value.GetInstanceType());
                if (item.Value.GetInstanceType() == GameConstants2.InstanceType.Normal)
                {
                    // Example with town list 201, 202, 203. Tertiary 0 gives 201. Tertiary 202 at
                    // index 1 gives the next entry, 203. Tertiary 203 is the last entry and stays
                    // 203.
                    int okId = GameGlobals.GetInstance().Dungeon.DungeonStats().Tertiary;
                    int num2 = list.FindIndex((ItemRef<SceneEntry> data2) => data2.ID == okId);
                    ItemRef<SceneEntry> item2 = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(okId);
                    if (okId == 0)
                    {
                        // An id missing from this town falls to the first entry when its rank
                        // order is below the current scene id, and to the last when above.
                        okId = list[0].ID;
                    }
                    else if (item2 != null && num2 == -1 && item2.Value.GetRankOrder() < num)
                    {
                        okId = list[0].ID;
                    }
                    else if (item2 != null && num2 == -1 && item2.Value.GetRankOrder() > num)
                    {
                        okId = list[list.Count - 1].ID;
                    }
                    else if (item2 != null && num2 != -1 && num2 < list.Count - 1)
                    {
                        okId = list[num2 + 1].ID;
                    }
                    // A stage is enterable when its id is at most okId, so every earlier stage in
                    // the town also qualifies.
                    result = (item.Value.id <= okId);
                }
                else
                {
                    int okId = GameGlobals.GetInstance().Dungeon.DungeonStats().Primary;
                    if (okId == 0)
                    {
                        // With no Primary recorded, only stages whose cost amount is 1 can be
                        // entered.
                        result = (item.Value.GetCostAmount() == 1);
                    }
                    else
                    {
                        // Example: a Primary whose cost amount is 4 allows stages with cost amount
                        // up to 5.
                        result = (item.Value.GetCostAmount() <= GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(okId).Value.GetCostAmount() + 1);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Creates only the collections and the reward bundle; Initialize still has to run for
        /// subscriptions and the remaining objects.
        /// </summary>
        public DungeonManager()
        {
            this.rewardBundle = new ResultBundle2();
            this.subscriptions = new SubscriptionGroup();
            this.routines = new List<IEnumerator>();
            this.spawnedObjects = new Dictionary<int, GameObject>();
        }
    }
}
