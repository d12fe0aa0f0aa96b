/*
 * Drives the local player's movement and scene-flow reactions. It subscribes to click,
 * scene-loaded, path-finding and battle messages, and turns screen clicks into raycasts that go to
 * pointer triggers, NPCs or ground moves. It also walks the player to NPCs or into other scenes
 * through coroutines. Short approach routines are stored in pendingRoutine and advanced by Tick,
 * while scene-changing flows run on the global TaskManager and poll the scene manager each frame
 * until the target scene is current and not loading. pendingNpcId and pendingSceneId carry a
 * target across a scene change, and inputReady, cleared by StartTask and restored when loading
 * ends, gates IsIdle and with it click handling.
 */
namespace Gameplay.LocalPlayer
{
    public class LocalPlayerController : AbstractModels.ModelBase
    {
        /// <summary>
        /// Null until Initialize creates it; Tick and OnQuestAccepted dereference it without a
        /// check, so Initialize must run first.
        /// </summary>
        public Gameplay.PlayerState moveSystem;
        // The name other files call moveSystem by.
        public Gameplay.PlayerState MoveSystem { get { return moveSystem; } }
        /// <summary>
        /// Advanced one step per Tick instead of by the task manager; assigning a new routine drops
        /// the old one without running it to the end.
        /// </summary>
        public System.Collections.IEnumerator pendingRoutine;
        /// <summary>
        /// Non-zero means an NPC approach wants to end in a talk. MoveToNpc and
        /// CreateNpcInteractRoutine set it, and a ground click clears it, so a later ground click
        /// stops a running approach from opening the talk panel.
        /// </summary>
        public int pendingNpcId;
        public int pendingClickId;
        /// <summary>
        /// Set before a dungeon or scene change starts and reset to zero by a ground click.
        /// </summary>
        public int pendingSceneId;
        /// <summary>
        /// True from the constructor, so only the first loading screen opens with
        /// OpenLoading(false); every later one passes true.
        /// </summary>
        private bool firstLoad;
        /// <summary>
        /// Seconds since the last throttled position request, grown by Tick and reset by
        /// SendPosition.
        /// </summary>
        private float positionSendTimer;
        /// <summary>
        /// While false, IsIdle is false and clicks are ignored; StartTask clears it and
        /// CreateSceneLoadRoutine sets it again at its end.
        /// </summary>
        private bool inputReady;
        private float moveElapsed;
        /// <summary>
        /// Handed to TaskManager.StopTask each time a scene-loaded message arrives.
        /// </summary>
        private TaskRuntime.TaskHandle sceneTask;
        /// <summary>
        /// Set between BattleWait and BattleStart; while it is non-null, IsIdle returns false.
        /// </summary>
        private App.Effects.Handles.EffectHandle fightingEffect;
        /// <summary>
        /// Created on the first forceQuit click and then reused by moving it to each new hit point.
        /// </summary>
        private x.Game.MonoBehavior.ClickLoopController clickLoop;
        private App.Events.Groups.SubscriptionGroup subscriptions;
        /// <summary>
        /// Set by StopClickLoopEffect so that later clicks do not start a second copy of that
        /// routine.
        /// </summary>
        private bool clickLoopEnding;

        /// <summary>
        /// Hooks the five message handlers onto the group made in the constructor and then builds
        /// moveSystem. The SceneLoaded message goes to OnQuestAccepted and FindPath goes to
        /// OnQuestAction.
        /// </summary>
        public void Initialize()
        {
            UnityEngine.Debug.Log("Init LocalPlayerController");
            subscriptions.SubscribeDefault(Messages.MessageKeys.InputClickScene, new System.Action<ArmyEvents.ArmyEvent>(OnPointerClick));
            subscriptions.SubscribeDefault(Messages.MessageKeys.SceneLoaded, new System.Action<ArmyEvents.ArmyEvent>(OnQuestAccepted));
            subscriptions.SubscribeDefault(Messages.MessageKeys.FindPath, new System.Action<ArmyEvents.ArmyEvent>(OnQuestAction));
            subscriptions.SubscribeDefault(Messages.MessageKeys.BattleWaitBattle, new System.Action<ArmyEvents.ArmyEvent>(OnBattleWait));
            subscriptions.SubscribeDefault(Messages.MessageKeys.BattleStart, new System.Action<ArmyEvents.ArmyEvent>(OnBattleStart));
            moveSystem = new Gameplay.PlayerState();
            moveSystem.InitializeRuntimeData();
        }

        /// <summary>
        /// Runs once per frame. It steps pendingRoutine and clears it once MoveNext returns false,
        /// then adds the frame time to the send timer and updates moveSystem timers.
        /// </summary>
        public void Tick()
        {
            if (pendingRoutine != null && !pendingRoutine.MoveNext())
            {
                pendingRoutine = null;
            }

            positionSendTimer += UnityEngine.Time.deltaTime;
            moveSystem.UpdateTimers();
        }

        private void SendPosition(UnityEngine.Vector3 position)
        {
            // Throttles to one request per 3 seconds, and calls in between are dropped, not
            // queued. For example, with the timer at 2.5 nothing is sent and the timer keeps
            // growing; at 3.1 the request goes out and the timer returns to 0.
            if (positionSendTimer < 3f)
            {
                return;
            }

            Game.Client.RequestSender.GetInstance().SendPositionRequest(position);
            positionSendTimer = 0f;
        }

        /// <summary>
        /// In dungeon or special scenes the target is first reported through the throttled
        /// SendPosition. The main player then walks to the target. Only a Success result sends the
        /// reached position, while every result is passed on to moveCallback.
        /// </summary>
        public void MoveTo(UnityEngine.Vector3 target, System.Action<x.Game.MoveResult> moveCallback = null)
        {
            if (SceneManagement.SceneManager.GetInstance().IsDungeonScene() || App.GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
                SendPosition(target);
            }

            var player = App.GameGlobals.GetInstance().GetActorManager().MainPlayer;
            player.MoveToGround(target, mr =>
            {
                if (mr == x.Game.MoveResult.Success)
                {
                    Game.Client.RequestSender.GetInstance().SendPositionRequestB(player.GetPosition());
                }

                if (moveCallback != null)
                {
                    moveCallback(mr);
                }
            });
            // Fires as soon as the move starts, not when it ends; moveElapsed is reset with it.
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.MainPlayerMoved);
            moveElapsed = 0f;
        }

        /// <summary>
        /// Removes the waiting effect and nulls the field, which lets IsIdle become true again once
        /// the battle itself ends.
        /// </summary>
        private void OnBattleStart(ArmyEvents.ArmyEvent evt)
        {
            if (fightingEffect != null)
            {
                fightingEffect.Stop();
                fightingEffect = null;
            }
        }

        /// <summary>
        /// Attaches the resource "Comm/Fighting" to the main player's "FX_Top" socket so it follows
        /// the player, stores it in fightingEffect and stops the current move.
        /// </summary>
        private void OnBattleWait(ArmyEvents.ArmyEvent evt)
        {
            App.Effects.EffectSpawnInfo spawnInfo = new App.Effects.EffectSpawnInfo();
            spawnInfo.Prefab = App.Assets.ResourceManager.GetInstance().LoadObject<UnityEngine.GameObject>("Comm/Fighting");
            spawnInfo.followParent = true;
            spawnInfo.parent = App.GameGlobals.GetMainPlayer().FindSocket("FX_Top").transform;
            spawnInfo.lifetime = 0f;
            fightingEffect = App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(spawnInfo);
            App.GameGlobals.GetInstance().GetActorManager().MainPlayer.StopMove();
        }

        /// <summary>
        /// Runs on each SceneLoaded message. It registers the player's root transform and model
        /// radius with every trigger area of the new scene and hooks OnTriggerArea. It may then
        /// show the mount intro, and finally stops sceneTask.
        /// </summary>
        public void OnQuestAccepted(ArmyEvents.ArmyEvent evt)
        {
            var player = App.GameGlobals.GetInstance().GetActorManager().MainPlayer;
            var root = player.GetRootObject().transform;
            var radius = player.GetModelConfig().m_radius;
            foreach (var area in App.GameGlobals.GetInstance().GetGameFlow().GetAllTriggerAreas())
            {
                area.RegisterArea(root, radius);
                area.TrigerAreaEvent += OnTriggerArea;
            }

            // The intro shows only when both the mount count and slots are non-zero. Zeroing the
            // count first means the next scene load skips it until the count is set again.
            if (moveSystem.Mounts.MountCount != 0 && moveSystem.Mounts.MountSlots != 0)
            {
                moveSystem.Mounts.MountCount = 0;
                moveSystem.ShowMountIntro(moveSystem.Mounts.MountSlots);
            }

            App.GameGlobals.GetInstance().TaskManager.StopTask(sceneTask, null);
        }

        /// <summary>
        /// Reacts only to the Enter state and dispatches on the area type. A type other than the
        /// three checked ones plays a cutscene keyed by the current scene id, the scene stage and
        /// the area's GameObject name.
        /// </summary>
        private void OnTriggerArea(x.Game.MonoBehavior.TriggerArea area, UnityEngine.Transform target, x.Game.MonoBehavior.TriggerArea.AreaState state)
        {
            if (state == x.Game.MonoBehavior.TriggerArea.AreaState.Enter)
            {
                if (area.m_areaType == x.Game.MonoBehavior.AreaType.DungeonEntrance)
                {
                    // The dungeon panel opens only when the player is idle, so an entrance crossed
                    // during a battle, cutscene or load shows nothing.
                    if (IsIdle())
                    {
                        App.GameGlobals.GetInstance().GetGuiManager().OpenDungeon();
                    }
                }
                else if (area.m_areaType == x.Game.MonoBehavior.AreaType.Opening)
                {
                    App.GameGlobals.GetInstance().GetSingleMode().BeginOpening();
                }
                else if (area.m_areaType == x.Game.MonoBehavior.AreaType.WorldBoss)
                {
                    // The request is sent only while the world boss is not dead.
                    if (!App.GameGlobals.GetInstance().WorldBoss.GetIsDead())
                    {
                        Game.Client.RequestSender.GetInstance().SendNoArgRequestM();
                    }
                }
                else
                {
                    var sceneManager = App.GameGlobals.GetInstance().GetGameFlow();
                    App.GameGlobals.GetInstance().GetCutsceneManager().PlayAreaCutscene(sceneManager.GetCurrentSceneId(), sceneManager.GetSceneStage(), area.name);
                }
            }
        }

        /// <summary>
        /// Casts up to three rays from the main camera's position in order: pointer triggers, which
        /// may block the click, then NPCs, then the clickable ground. The click is ignored when the
        /// player is not idle or no main camera exists.
        /// </summary>
        public void OnPointerClick(ArmyEvents.ArmyEvent evt)
        {
            if (!IsIdle())
            {
                return;
            }

            if (App.GameGlobals.GetInstance().GetCameraController().MainCamera == null)
            {
                return;
            }

            // The click event is read as a MoveRecord for its screen position and its forceQuit
            // flag.
            var moveRecord = evt as Models.Move.MoveRecord;
            // Only this ray's direction is used; each raycast below starts at the controller
            // camera's position.
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(moveRecord.position);
            UnityEngine.RaycastHit hit;
            UnityEngine.Collider collider;
            UnityEngine.Camera camera = App.GameGlobals.GetInstance().GetCameraController().MainCamera;
            if (UnityEngine.Physics.Raycast(camera.transform.position, ray.direction, out hit, float.PositiveInfinity, x.Game.Layers.PointerTriggerMask))
            {
                UnityEngine.Debug.Log("clicked pointTrigger: " + hit.collider.gameObject);
                collider = hit.collider;
                if (collider != null)
                {
                    Models.View.ViewRecord viewRecord = new Models.View.ViewRecord();
                    UnityEngine.Debug.Log("send message: InputTouched");
                    // The receiver gets a fresh ViewRecord, and if it marks it visible the click
                    // is consumed before any NPC or ground handling.
                    collider.SendMessage("InputTouched", viewRecord);
                    if (viewRecord.IsVisible)
                    {
                        UnityEngine.Debug.Log("blocked!");
                        return;
                    }
                }
            }

            // Any NPC-layer hit ends the click, even when no actor is found or it is hidden, so
            // such a click never falls through to a ground move.
            if (UnityEngine.Physics.Raycast(camera.transform.position, ray.direction, out hit, float.PositiveInfinity, x.Game.Layers.NPCMask))
            {
                collider = hit.collider;
                var npc = App.GameGlobals.GetInstance().GetActorManager().GetActorByObject(collider.gameObject);
                if (npc != null && npc.IsVisible())
                {
                    App.GameGlobals.GetInstance().GetLocalPlayerController().MoveToNpc(npc);
                }

                return;
            }

            if (UnityEngine.Physics.Raycast(camera.transform.position, ray.direction, out hit, float.PositiveInfinity, x.Game.Layers.SceneClickMask))
            {
                UnityEngine.Vector3 position = hit.point;
                // Clearing these means a running approach no longer opens a talk panel when it
                // arrives.
                pendingNpcId = 0;
                pendingClickId = 0;
                MoveTo(position);
                // A normal click plays a one-shot marker 0.6 units above the hit point and
                // destroys it after 1 second. A forceQuit click moves the reusable loop marker
                // there and sets its m_timer to 1.
                if (!moveRecord.forceQuit)
                {
                    UnityEngine.GameObject clickPrefab = App.Assets.ResourceManager.GetInstance().LoadObject<UnityEngine.GameObject>("Comm/CommEffect/Comm_Click");
                    UnityEngine.GameObject clickEffect = UnityEngine.Object.Instantiate(clickPrefab, hit.point + (UnityEngine.Vector3.up * 0.6f), clickPrefab.transform.rotation) as UnityEngine.GameObject;
                    UnityEngine.Object.Destroy(clickEffect, 1f);
                }
                else
                {
                    if (clickLoop == null)
                    {
                        UnityEngine.GameObject loopObject = App.Assets.ResourceManager.GetInstance().LoadObject<UnityEngine.GameObject>("Comm/CommEffect/Comm_ClickLoop");
                        loopObject = UnityEngine.Object.Instantiate(loopObject) as UnityEngine.GameObject;
                        clickLoop = loopObject.AddComponent<x.Game.MonoBehavior.ClickLoopController>();
                    }

                    clickLoop.transform.position = hit.point + (UnityEngine.Vector3.up * 0.6f);
                    clickLoop.m_timer = 1f;
                }

                // When single mode holds a pending effect, it is destroyed and an end effect plays
                // at spawner slot 18 for 0.5 seconds.
                if (App.GameGlobals.GetInstance().GetSingleMode().PendingEffect != null)
                {
                    UnityEngine.Object.Destroy(App.GameGlobals.GetInstance().GetSingleMode().PendingEffect);
                    UnityEngine.GameObject endPrefab = App.Assets.ResourceManager.GetInstance().LoadObject<UnityEngine.GameObject>("Comm/CommEffect/LocalGame_Click_End");
                    UnityEngine.Vector3 slotPosition;
                    UnityEngine.Quaternion slotRotation;
                    App.GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetSlotTransform3D(18, out slotPosition, out slotRotation);
                    UnityEngine.GameObject endEffect = UnityEngine.Object.Instantiate(endPrefab, slotPosition, slotRotation) as UnityEngine.GameObject;
                    UnityEngine.Object.Destroy(endEffect, 0.5f);
                }

                // Starts the delayed removal of single mode's ClickEffect at most once, guarded by
                // clickLoopEnding.
                if (App.GameGlobals.GetInstance().GetSingleMode().ClickEffect != null && !clickLoopEnding)
                {
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(StopClickLoopEffect(), 0u);
                }

                pendingSceneId = 0;
            }
        }

        /// <summary>
        /// Waits about 2 seconds by subtracting frame time, then destroys single mode's ClickEffect
        /// and plays an end effect at the Opening_CutsceneClick slot for 0.3 seconds. Because the
        /// loop runs while remaining is at or above zero, at a steady 0.016 seconds per frame it
        /// yields about 126 times.
        /// </summary>
        private System.Collections.IEnumerator StopClickLoopEffect()
        {
            clickLoopEnding = true;
            float remaining = 2f;
            while (remaining >= 0f)
            {
                remaining -= UnityEngine.Time.deltaTime;
                yield return null;
            }

            UnityEngine.Object.Destroy(App.GameGlobals.GetInstance().GetSingleMode().ClickEffect);
            UnityEngine.GameObject prefab = App.Assets.ResourceManager.GetInstance().LoadObject<UnityEngine.GameObject>("Comm/CommEffect/LocalGame_ClickLoop_End");
            UnityEngine.Vector3 pos;
            UnityEngine.Quaternion rot;
            App.GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetSlotTransform3D(x.Game.kAssistantSlotFunc.Opening_CutsceneClick, out pos, out rot);
            UnityEngine.GameObject effect = UnityEngine.Object.Instantiate(prefab, pos, rot) as UnityEngine.GameObject;
            UnityEngine.Object.Destroy(effect, 0.3f);
            yield break;
        }

        /// <summary>
        /// True only when input is ready, no battle or cutscene is current, no scene is loading, no
        /// fighting effect is shown and dungeon auto mode is off; any one of these blocks clicks
        /// and the dungeon entrance panel.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsIdle()
        {
            return inputReady && App.GameGlobals.GetInstance().GetBattleManager().CurrentBattle() == null && App.GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() == null && App.GameGlobals.GetInstance().GetGameFlow().IsSceneLoading == false && fightingEffect == null && !App.GameGlobals.GetInstance().Dungeon.GetAutoMode();
        }

        /// <summary>
        /// Lets other code open or close the input gate directly, outside the loading flow.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void SetInputReady(bool ready)
        {
            inputReady = ready;
        }

        /// <summary>
        /// Picks an approach point, records the NPC's TryUID as pending and replaces
        /// pendingRoutine. The iterator body runs lazily, so the walk itself starts on the next
        /// Tick's MoveNext, not here.
        /// </summary>
        public void MoveToNpc(Actor.ActorController npc)
        {
            UnityEngine.Vector3 pos = GetApproachPosition(npc);
            pendingNpcId = npc.GetActorInfo().TryUID;
            pendingRoutine = CreateApproachRoutine(pos, npc, "click");
        }

        /// <summary>
        /// Restarts the approach to the remembered NPC, for example after a scene change. Nothing
        /// happens when no NPC is pending, the current scene is a world scene or the actor is not
        /// found. pendingNpcId is left unchanged.
        /// </summary>
        public void ResumePendingNpcMove()
        {
            SceneManagement.SceneManager sceneManager = App.GameGlobals.GetInstance().GetGameFlow();
            if (pendingNpcId == 0 || sceneManager.IsWorldScene())
            {
                return;
            }

            var npc = App.GameGlobals.GetInstance().GetActorManager().FindActor(pendingNpcId);
            if (npc == null)
            {
                return;
            }

            UnityEngine.Vector3 pos = GetApproachPosition(npc);
            pendingRoutine = CreateApproachRoutine(pos, npc, "click");
        }

        /// <summary>
        /// Returns the player's own position when the NPC is closer than 3 units, so the player
        /// stays put. Otherwise it returns a point 1.5 to 3 units out from the NPC along its
        /// forward direction, turned by a whole-degree angle from -60 to 59 around the vertical
        /// axis. For example, an NPC at (10,0,10) facing +Z with angle 0 and distance 2 gives
        /// (10,0,12).
        /// </summary>
        private UnityEngine.Vector3 GetApproachPosition(Actor.ActorController npc)
        {
            var npcTransform = npc.GetTransform();
            UnityEngine.Vector3 position = npcTransform.position;
            if ((position - App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position).magnitude < 3)
            {
                return App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().position;
            }

            UnityEngine.Quaternion rotation = UnityEngine.Quaternion.Euler(0, UnityEngine.Random.Range(-60, 60), 0);
            UnityEngine.Vector3 direction = rotation * npcTransform.forward;
            // Flattening keeps the offset horizontal even when the NPC is tilted, and normalizing
            // restores unit length so the random distance is the true offset.
            direction.y = 0;
            direction.Normalize();
            position += direction * UnityEngine.Random.Range(1.5f, 3f);
            return position;
        }

        /// <summary>
        /// Starts the walk on its first step and yields each frame until MoveTo's callback fires.
        /// It opens the NPC talk only after a successful move, while an NPC is still pending, no
        /// talk popup is open, no "/UIRoot/LessonMask" object exists and no exclusive popups are
        /// counted.
        /// </summary>
        private System.Collections.IEnumerator CreateApproachRoutine(UnityEngine.Vector3 pos, Actor.ActorController unit, string data)
        {
            // The initial value is never read, because the loop waits until the callback has
            // overwritten it.
            x.Game.MoveResult moveResult = x.Game.MoveResult.Success;
            bool moveFinished = false;
            MoveTo(pos, result =>
            {
                moveResult = result;
                moveFinished = true;
            });
            while (!moveFinished)
            {
                yield return null;
            }

            if (moveResult == x.Game.MoveResult.Success)
            {
                if (pendingNpcId != 0)
                {
                    if (App.GameGlobals.GetInstance().GetGuiManager().GetPopup<NpcTalk.NpcTalkPanel>() == null)
                    {
                        if (UnityEngine.GameObject.Find("/UIRoot/LessonMask") == null)
                        {
                            if (App.GameGlobals.GetInstance().GetGuiManager().CountExclusivePopups() == 0)
                            {
                                App.GameGlobals.GetInstance().GetGuiManager().OpenNpcTalk();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles FindPath by quest state. For CAN_COMPLETE or CAN_ACCEPT it walks straight to the
        /// target NPC if the NPC is in this scene, and otherwise starts a routine that changes
        /// scene first. For ACCEPT, the None, GETITEM and SCENE types travel to the configured
        /// scene, while LESSON goes to the complete target NPC. Other states and types do nothing.
        /// </summary>
        private void OnQuestAction(ArmyEvents.ArmyEvent evt)
        {
            App.Events2.ActionMessage message = evt as App.Events2.ActionMessage;
            App.Quests.Entries.QuestEntry quest = message.Entry;
            SceneManagement.SceneManager sceneManager = App.GameGlobals.GetInstance().GetGameFlow();
            App.GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            int sceneId = 0;
            int targetId = 0;
            Actor.ActorController target = null;
            if (quest.State == x.Game.QuestStateEnum.CAN_COMPLETE || quest.State == x.Game.QuestStateEnum.CAN_ACCEPT)
            {
                targetId = quest.ActiveTargetId();
                target = App.GameGlobals.GetInstance().GetActorManager().FindActor(targetId);
                if (target != null)
                {
                    MoveToNpc(target);
                    return;
                }
                else
                {
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateNpcInteractRoutine(targetId), 0u);
                    return;
                }
            }
            else if (quest.State == x.Game.QuestStateEnum.ACCEPT)
            {
                if (quest.Type == x.Game.QuestType.None || quest.Type == x.Game.QuestType.GETITEM || quest.Type == x.Game.QuestType.SCENE)
                {
                    sceneId = quest.Config.Value.sceneId;
                    // When the quest's scene is already current, nothing further happens.
                    if (sceneId != sceneManager.GetCurrentSceneId())
                    {
                        App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateEnterSceneRoutine(sceneId, true), 0u);
                        return;
                    }
                }
                else if (quest.Type == x.Game.QuestType.LESSON)
                {
                    targetId = quest.CompleteTargetId;
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateNpcInteractRoutine(targetId), 0u);
                }
            }
        }

        /// <summary>
        /// The target scene is the NpcTalk entry's GetRank value. From a world scene the player
        /// confirms in a message box, whose OK action records the NPC and sends a request;
        /// elsewhere a scene change is requested if needed. The routine then waits for the scene,
        /// then for the actor, and finally hands the approach to pendingRoutine so Tick runs it.
        /// </summary>
        public System.Collections.IEnumerator CreateNpcInteractRoutine(int npcId)
        {
            Actor.ActorController npc = null;
            SceneManagement.SceneManager sceneManager = App.GameGlobals.GetInstance().GetGameFlow();
            App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            int targetSceneId = App.GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcId).Value.GetRank();
            if (sceneManager.IsWorldScene())
            {
                bool confirmed = false;
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("renwu-tuichufuben"), Game.MessageBox.MessageBox2.ButtonType.OKCancel, () =>
                {
                    pendingNpcId = npcId;
                    confirmed = true;
                    Game.Client.RequestSender.GetInstance().SendStateOnlyRequestD();
                }, null, null);
                // The flow goes on only after the OK action has run.
                while (!confirmed)
                {
                    yield return null;
                }
            }
            else
            {
                pendingNpcId = npcId;
                if (targetSceneId != sceneManager.GetCurrentSceneId())
                {
                    Game.Client.RequestSender.GetInstance().SendChangeScene(targetSceneId);
                }

                yield return null;
            }

            // For example, with target 5 and current 3, this keeps yielding through the load until
            // scene 5 is current and IsSceneLoading is false.
            while (targetSceneId != sceneManager.GetCurrentSceneId() || sceneManager.IsSceneLoading)
            {
                yield return null;
            }

            npc = App.GameGlobals.GetInstance().GetActorManager().FindActor(npcId);
            // Actors can appear after loading finishes, so the lookup is repeated each frame until
            // it succeeds.
            while (npc == null)
            {
                yield return null;
                npc = App.GameGlobals.GetInstance().GetActorManager().FindActor(npcId);
            }

            UnityEngine.Vector3 position = GetApproachPosition(npc);
            pendingRoutine = CreateApproachRoutine(position, npc, "click");
        }

        /// <summary>
        /// Stores showArrow under the UI key "dungeon:ShowArrow". Scenes in world range go through
        /// CreateMoveToDungeonRoutine, and others through a plain scene change request. From a
        /// world scene the player must confirm first; the routine then waits until the player is
        /// out of the world scene and nothing is loading before doing the same.
        /// </summary>
        public System.Collections.IEnumerator CreateEnterSceneRoutine(int sceneId, bool showArrow = true)
        {
            bool leaveDungeon = false;
            Logging.DebugLog.LogInfo("findscene: " + sceneId);
            App.GameGlobals.GetInstance().GetUiManager().SetValue("dungeon:ShowArrow", showArrow);
            SceneManagement.SceneManager sceneState = App.GameGlobals.GetInstance().GetGameFlow();
            App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            bool inWorldRange = false;
            // Computed once and used by both the direct branch and the after-confirmation branch.
            if (SceneManagement.SceneManager.IsInWorldRange(sceneId))
            {
                inWorldRange = true;
            }

            if (sceneState.IsWorldScene())
            {
                bool confirmed = false;
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("renwu-tuichufuben"), Game.MessageBox.MessageBox2.ButtonType.OKCancel, () =>
                {
                    pendingSceneId = sceneId;
                    leaveDungeon = true;
                    confirmed = true;
                    Game.Client.RequestSender.GetInstance().SendStateOnlyRequestD();
                }, null, null);
                while (!confirmed)
                {
                    yield return null;
                }
            }
            else
            {
                if (inWorldRange)
                {
                    pendingSceneId = sceneId;
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateMoveToDungeonRoutine(sceneId), 0u);
                }
                else
                {
                    Game.Client.RequestSender.GetInstance().SendChangeScene(sceneId);
                }

                // The direct branch does all its work here, and leaveDungeon stays false, so the
                // final block is skipped.
                yield return null;
            }

            if (leaveDungeon)
            {
                while (sceneState.IsWorldScene() || sceneState.IsSceneLoading)
                {
                    yield return null;
                }

                if (inWorldRange)
                {
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateMoveToDungeonRoutine(sceneId), 0u);
                }
                else
                {
                    Game.Client.RequestSender.GetInstance().SendChangeScene(sceneId);
                }
            }
        }

        /// <summary>
        /// Scans only the direct children of the root "/Areas" and returns IsInMesh of the first
        /// DungeonEntrance area found; later entrance areas are not checked. Returns false when
        /// "/Areas" is missing or has no such child.
        /// </summary>
        public bool IsInDungeonEntranceArea(UnityEngine.Vector3 position)
        {
            UnityEngine.GameObject areas = UnityEngine.GameObject.Find("/Areas");
            if (areas != null)
            {
                for (int i = 0; i < areas.transform.childCount; i++)
                {
                    var child = areas.transform.GetChild(i);
                    var area = child.GetComponent<x.Game.MonoBehavior.TriggerArea>();
                    if (area != null)
                    {
                        if (area.m_areaType == x.Game.MonoBehavior.AreaType.DungeonEntrance)
                        {
                            return area.IsInMesh(position);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the instance scene entry. Hero instances open the hero dungeon panel, and only
        /// when the player's level is high enough. Other instances read a target scene from
        /// GetRankOrder and stop on 0. The dungeon panel opens at once if that scene is current;
        /// otherwise the routine requests a change, waits until the scene is current and loaded,
        /// then opens it.
        /// </summary>
        public System.Collections.IEnumerator CreateMoveToDungeonRoutine(int sceneId)
        {
            Logging.DebugLog.LogInfo("MoveToDungeon: " + sceneId);
            SceneManagement.SceneManager sceneManager = App.GameGlobals.GetInstance().GetGameFlow();
            ItemWrappers.ItemRef<App.Scenes.SceneEntry> sceneInfo = App.GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(sceneId);
            if (sceneInfo.Value.GetInstanceType() == GameDefinitions.GameConstants2.InstanceType.Hero)
            {
                // For example, a sort order of 30 with a player level of 25 ends the routine with
                // no panel and no message.
                if (sceneInfo.Value.GetSortOrder() > App.GameGlobals.GetMainPlayer().GetActorInfo().Level)
                {
                    yield break;
                }

                HeroDungeons.HeroDungeonPanel.HeroDungeonId = sceneId;
                App.GameGlobals.GetInstance().GetGuiManager().OpenDungeonHero();
                yield break;
            }

            int targetSceneId = sceneInfo.Value.GetRankOrder();
            bool waitingForScene = false;
            if (targetSceneId == 0)
            {
                yield break;
            }

            Logging.DebugLog.LogInfo("tarSceneId: " + targetSceneId);
            if (targetSceneId == sceneManager.GetCurrentSceneId())
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenDungeon();
            }
            else
            {
                waitingForScene = true;
                Game.Client.RequestSender.GetInstance().SendChangeScene(targetSceneId);
            }

            if (waitingForScene)
            {
                while (targetSceneId != sceneManager.GetCurrentSceneId() || sceneManager.IsSceneLoading)
                {
                    yield return null;
                }

                App.GameGlobals.GetInstance().GetGuiManager().OpenDungeon();
            }
        }

        /// <summary>
        /// Returns null without a loading screen when task.__n37f32c1df4678b7211424bea() is already
        /// true. Otherwise it closes the input gate and returns the handle of the loading routine,
        /// which reopens it at its end.
        /// </summary>
        public TaskRuntime.TaskHandle StartTask(TaskRuntime.TaskHandle task)
        {
            if (task.__n37f32c1df4678b7211424bea())
            {
                return null;
            }

            inputReady = false;
            return App.GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateSceneLoadRoutine(task), 0u);
        }

        /// <summary>
        /// Fades to black and opens the loading view with a random tip, then fades the mask back to
        /// clear over it. Progress is shown each frame until task.__n37f32c1df4678b7211424bea() is
        /// true. It then fades to black and waits, closes the view, shows the player and resets
        /// trigger areas. After one frame it fades in unless the opening or a battle-trigger
        /// cutscene is running, and finally reopens input and broadcasts LoadingEnd.
        /// </summary>
        private System.Collections.IEnumerator CreateSceneLoadRoutine(TaskRuntime.TaskHandle task)
        {
            x.Game.SceneMaskEffectDat_FadeToColor fadeEffect = new x.Game.SceneMaskEffectDat_FadeToColor();
            fadeEffect.m_useCurrentColor = true;
            fadeEffect.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 1f);
            fadeEffect.m_easingType = x.Game.EasingType.CubicIn;
            // Not awaited here; the loading view opens while this fade runs.
            Effects.Transitions.MaskTransition fadeTween = App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeEffect, 0.5f);
            App.GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
            App.Loading.LoadingView loadingView = App.GameGlobals.GetInstance().GetGuiManager().OpenLoading(!firstLoad) as App.Loading.LoadingView;
            firstLoad = false;
            App.Loading.Models.LoadingViewModel loadingViewModel = loadingView.DataContext as App.Loading.Models.LoadingViewModel;
            System.Random random = new System.Random();
            // The upper bound is exclusive, so keys run from "loadingtips-1" to "loadingtips-35".
            int tipIndex = random.Next(1, 36);
            string tipKey = "loadingtips-" + tipIndex;
            string tipText = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(tipKey);
            loadingViewModel.BarTip = tipText;
            loadingViewModel.AmountValue = 0f;
            fadeEffect = new x.Game.SceneMaskEffectDat_FadeToColor();
            fadeEffect.m_useCurrentColor = true;
            fadeEffect.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 0f);
            fadeEffect.m_easingType = x.Game.EasingType.CubicIn;
            App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeEffect, 0.5f);
            while (!task.__n37f32c1df4678b7211424bea())
            {
                loadingViewModel.AmountValue = task.GetProgress();
                // For example, a progress of 0.4567 shows as "45.67%".
                loadingViewModel.ProWordS = string.Format("{0:F2}%", task.GetProgress() * 100f);
                yield return null;
            }

            loadingViewModel.AmountValue = 1f;
            loadingViewModel.ProWordS = "100%";
            fadeEffect = new x.Game.SceneMaskEffectDat_FadeToColor();
            fadeEffect.m_useCurrentColor = true;
            fadeEffect.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 1f);
            fadeEffect.m_easingType = x.Game.EasingType.CubicIn;
            fadeTween = App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeEffect, 0.5f);
            while (!fadeTween.IsDone())
            {
                yield return null;
            }

            loadingView.Release();
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.LoadingEndBlack);
            App.GameGlobals.GetMainPlayer().SetVisible(true);
            System.Collections.Generic.IEnumerable<x.Game.MonoBehavior.TriggerArea> triggerAreas = SceneManagement.SceneManager.GetInstance().GetAllTriggerAreas();
            foreach (var area in triggerAreas)
            {
                area.ResetAll();
            }

            // Waits one frame before reading the current cutscene, so state set up in that frame
            // is seen.
            yield return null;
            App.Cutscenes.Cutscene2 dungeonState = App.GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene();
            // When the opening is running or the current cutscene has a battle trigger, the screen
            // is left black here.
            if (!(App.GameGlobals.GetInstance().GetSingleMode().IsOpening || (dungeonState != null && dungeonState.HasBattleTrigger())))
            {
                fadeEffect = new x.Game.SceneMaskEffectDat_FadeToColor();
                fadeEffect.m_useCurrentColor = true;
                fadeEffect.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 0f);
                fadeEffect.m_easingType = x.Game.EasingType.CubicIn;
                fadeTween = App.GameGlobals.GetInstance().ScreenMask.StartTransition(fadeEffect, 1f);
                while (!fadeTween.IsDone())
                {
                    yield return null;
                }
            }

            // Input is reopened only after any fade-in has finished.
            inputReady = true;
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.LoadingEnd);
        }

        /// <summary>
        /// Preloads, one at a time, the prefab of each monster collected for the scene and battle
        /// status. When a monster's GetAgility value is non-zero, it is used as a skill id and that
        /// skill's prefab is loaded too. Each load is awaited before the next starts.
        /// </summary>
        private System.Collections.IEnumerator CreatePreloadBattleRoutine(int sceneId, System.Collections.Generic.List<Game.Battle.BattleInfo> battleStatus)
        {
            System.Collections.Generic.List<int> unitIds = App.GameGlobals.GetInstance().Dungeon.CollectMonsterIds(sceneId, battleStatus);
            foreach (int unitId in unitIds)
            {
                ItemWrappers.ItemRef<App.Characters3.Character> characterInfo = App.GameGlobals.GetInstance().GetDataManager().Monster().GetItem(unitId);
                string characterPath = "CharacterPrefabs/" + characterInfo.Value.GetSummary();
                TaskRuntime.TaskHandle loadRequest = App.Assets.ResourceManager.GetInstance().LoadAssetAsync<UnityEngine.GameObject>(characterPath);
                while (!loadRequest.__n37f32c1df4678b7211424bea())
                {
                    yield return null;
                }

                if (characterInfo.Value.GetAgility() != 0)
                {
                    ItemWrappers.ItemRef<Game.Cards.CardData> skillInfo = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(characterInfo.Value.GetAgility());
                    string skillPath = "SkillPrefabs/" + skillInfo.Value.GetTitle();
                    loadRequest = App.Assets.ResourceManager.GetInstance().LoadAssetAsync<UnityEngine.GameObject>(skillPath);
                    while (!loadRequest.__n37f32c1df4678b7211424bea())
                    {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the first-load flag, opens input and creates the subscription group that Initialize
        /// needs.
        /// </summary>
        public LocalPlayerController()
        {
            firstLoad = true;
            inputReady = true;
            subscriptions = new App.Events.Groups.SubscriptionGroup();
        }
    }
}
