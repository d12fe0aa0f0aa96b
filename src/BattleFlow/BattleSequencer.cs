/*
 * Runs one battle from its start to its teardown: an optional cutscene wait, a fade into the
 * battle, starting the battle controller, and then a finish sequence with server result checking,
 * reward handling and asset unloading. Start subscribes to reward and skill-trigger events, then
 * calls StartBattle, which creates the BattleController and launches the EnterBattle coroutine.
 * The finish sequence is started once, by either the controller's BattleEnded event or an exit
 * event, and both paths share the finishRoutine guard. FinishBattle sets the unloaded flag that
 * IsFinished reports, and ExitBattle then restores the camera and player and broadcasts the end of
 * the battle.
 */
namespace BattleFlow
{
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using BattleCore;
    using TaskRuntime;
    using BattleFlow;
    using App.Events;
    using App;
    using App.Assets;
    using App.Cutscenes;
    using ArmyEvents;
    using Battle;
    using Effects.Transitions;
    using Game.Client;
    using Logging;
    using Messages;
    using Messages2;
    using Models.Animal;
    using Models.Countdown;
    using Models.Group;
    using Models.Range;
    using Models.Target;
    using Phases.Waits;
    using x.Game;
    using x.Game.MonoBehavior;
    using UnityEngine;

    /// <summary>
    /// A task that drives one battle; its TaskHandle members forward to Start, Resume, ExitBattle
    /// and OnExitEvent, and its pause and event hooks act only while the battle is started.
    /// </summary>
    public class BattleSequencer : TaskHandle, BattleBehaviour, IPausable, IEventListener
    {
        /// <summary>
        /// An optional cutscene that must end before the battle starts; when it is null, Start
        /// begins the battle at once.
        /// </summary>
        private Cutscene2 cutscene;

        private BattleContext context;

        private BattleController controller;

        /// <summary>
        /// Set near the end of FinishBattle, after the controller's routine has ended; IsFinished
        /// and IsBattleUnloaded both report it.
        /// </summary>
        private bool isUnloaded;

        /// <summary>
        /// True from StartBattle until FinishBattle begins.
        /// </summary>
        private bool isRunning;

        /// <summary>
        /// True only once EnterBattle has finished its fade-in and listener setup, and cleared when
        /// FinishBattle runs; pause, resume and exit events are ignored while it is false.
        /// </summary>
        private bool isBattleStarted;

        /// <summary>
        /// Captured in EnterBattle before the camera intro turns the camera, and written back in
        /// ExitBattle and in the reward branch of FinishBattle.
        /// </summary>
        private Quaternion savedCameraRotation;

        private TaskHandle cameraIntroTask;

        private EventSubscription rewardSubscription;

        private EventSubscription triggerSubscription;

        /// <summary>
        /// Non-null once a finish sequence has begun; OnBattleEnded and OnEvent check it so only
        /// one sequence starts.
        /// </summary>
        private TaskHandle finishRoutine;

        public BattleSequencer(BattleContext a)
        {
            this.context = a;
        }

        public BattleSequencer(BattleContext a, Cutscene2 b)
        {
            this.context = a;
            this.cutscene = b;
        }

        ~BattleSequencer()
        {
        }

        /// <summary>
        /// Both subscriptions are made right away, even while a cutscene is still playing, so a
        /// reward broadcast during the cutscene is still recorded.
        /// </summary>
        public void Start()
        {
            if (cutscene != null) {
                // WaitForCutscene polls the cutscene once per frame and then calls StartBattle.
                GameGlobals.GetInstance().TaskManager.StartCoroutine(WaitForCutscene(cutscene, StartBattle), 0u);
            } else {
                StartBattle();
            }

            rewardSubscription = EventBus.Subscribe(MessageKeys.BattleReward);
            rewardSubscription.Handler = OnReward;
            // A fighter's skill button (BattleActorView.OnSkillUsed) picks its position for the battle.
            triggerSubscription = EventBus.Subscribe(MessageKeys.BattlePlayerTriggerSkill);
            triggerSubscription.Handler = OnPlayerTriggerSkill;
        }

        /// <summary>
        /// The event must be a PairRecord: for any other type the as-cast gives null and reading
        /// First throws. OnPositionSelected is optional, but the listener is called in every case.
        /// </summary>
        private void OnPlayerTriggerSkill(ArmyEvent a)
        {
            if (context.OnPositionSelected != null) {
                context.OnPositionSelected((a as Models.Pair.PairRecord).First);
            }
            // The battle's listener hears of the player's pick (the energy given to a skill): a guide waiting on it
            // resumes the battle it paused.
            context.Listener.OnEnergyChanged((a as Models.Pair.PairRecord).First);
        }

        /// <summary>
        /// The stored reward decides which branch FinishBattle takes and whether ExitBattle moves
        /// the player back; FinishBattle clears it when the result is not 1.
        /// </summary>
        private void OnReward(ArmyEvent a)
        {
            var b = (a as CountdownRecord);
            context.Reward = b.Unit;
        }

        /// <summary>
        /// The controller's BattleEnded handler is attached before EnterBattle starts, so an end
        /// raised during entry still reaches OnBattleEnded.
        /// </summary>
        private void StartBattle()
        {
            // Where the player stands before the battle: FinishBattle puts the player back there.
            context.ReturnPosition = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetPosition();
            context.ReturnDirection = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform().rotation;
            controller = new BattleController(context);
            controller.BattleEnded += OnBattleEnded;

            GameGlobals.GetInstance().TaskManager.StartCoroutine(EnterBattle(controller), 0u);

            // Set at once, while EnterBattle is still fading in, not when the fight starts.
            isRunning = true;
        }

        private IEnumerator WaitForCutscene(Cutscene2 cs, Action onCutsceneEnd)
        {
            while (!cs.IsFinished) {
                yield return null;
            }
            onCutsceneEnd.Invoke();
        }

        private void OnBattleEnded()
        {
            // The guard makes repeated end notifications (or the end of a battle left by the pause
            // menu, RunExit) start only one finish routine. The hold keeps the controller from
            // finishing before that FinishBattle releases it at the end.
            if (finishRoutine == null) {
                controller.isHoldRequested = true;
                finishRoutine = GameGlobals.GetInstance().TaskManager.StartCoroutine(FinishBattle(true, false), 0u);
            }
        }

        public void Resume()
        {
        }

        /// <summary>
        /// Releases both subscriptions and the camera intro, sets the camera back to its pre-battle
        /// rotation and player follow, and then reports the end of the battle.
        /// </summary>
        public void ExitBattle()
        {
            if (rewardSubscription != null) {
                rewardSubscription.Unsubscribe();
            }
            if (triggerSubscription != null) {
                triggerSubscription.Unsubscribe();
            }
            if (cameraIntroTask != null) {
                GameGlobals.GetInstance().TaskManager.StopTask(cameraIntroTask, null);
            }

            GameGlobals.GetInstance().GetCameraController().SetDistance(0f);
            GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation = savedCameraRotation;
            GameGlobals.GetInstance().GetCameraController().SetFollowTarget(GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform());
            GameGlobals.GetInstance().GetCameraController().SetCullingEnabled(true);

            // Outside single mode, the end record carries the reward and the controller. The
            // player is put back at the saved position only when there is a reward and the game is
            // in neither a tutorial scene nor a replay.
            if (!GameGlobals.GetInstance().GetSingleMode().IsActive) {
                var e = new TargetRecord();
                e.Unit = context.Reward;
                e.Animal = controller;
                if (context.Reward != null) {
                    if (!GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene() && !GameGlobals.GetInstance().GetGameFlow().IsInReplay()) {
                        GameGlobals.GetInstance().Dungeon.SetPlayerDirection(context.ReturnDirection);
                        GameGlobals.GetInstance().Dungeon.SetPlayerPosition(context.ReturnPosition);
                    }
                }
                EventBus.Broadcast(MessageKeys.BattleEnd, e);
            } else {
                // In single mode, the end record carries only the controller, and single mode is
                // told after the broadcast.
                var b = new TargetRecord();
                b.Animal = controller;
                EventBus.Broadcast(MessageKeys.BattleEnd, b);
                GameGlobals.GetInstance().GetSingleMode().OnBattleExited();
            }
        }

        /// <summary>
        /// Only the reward subscription is released here; the skill-trigger subscription stays
        /// until ExitBattle.
        /// </summary>
        public void OnExitEvent(object a)
        {
            if (rewardSubscription != null) {
                rewardSubscription.Unsubscribe();
            }
        }

        public bool IsRunning
        {
            get {
                return isRunning;
            }
        }

        #region IPausable
        /// <summary>
        /// Ignored before EnterBattle completes and after FinishBattle has begun.
        /// </summary>
        void IPausable.Pause()
        {
            if (!isBattleStarted) {
                return;
            }
            if (controller != null) {
                controller.PauseBattle();
            }
        }

        void IPausable.Resume()
        {
            if (!isBattleStarted) {
                return;
            }
            if (controller != null) {
                controller.ResumeBattle();
            }
        }
        #endregion

        #region IEventListener
        /// <summary>
        /// Starts the exit path only while the battle is started and no finish is under way; later
        /// exit events are dropped.
        /// </summary>
        void IEventListener.OnEvent(BattleEvent a)
        {
            if (!isBattleStarted || finishRoutine != null) {
                return;
            }

            finishRoutine = GameGlobals.GetInstance().TaskManager.StartCoroutine(RunExit(a.GiveUp, a.KeepBlack), 0u);
        }

        /// <summary>
        /// Starts the finish sequence without the pre-black step. After about half a second (about
        /// 30 frames at 60 fps, because the frame time is subtracted after each yield), it either
        /// fast-forwards a given-up battle or skips to the end, and then waits for the finish.
        /// </summary>
        private IEnumerator RunExit(bool giveup, bool keepblack)
        {
            // doPreBlackQuit is false, so listeners of BattlePreBlackQuit are not notified on this
            // path. Kept as the finish routine, so the battle's end (OnBattleEnded) starts no second one.
            TaskHandle blackTask = finishRoutine = GameGlobals.GetInstance().TaskManager.StartCoroutine(FinishBattle(false, keepblack), 0u);
            float waitTimer = 0.5f;
            while (waitTimer > 0f) {
                yield return null;
                waitTimer -= Time.deltaTime;
            }
            // A skill preview has no end to play to (its action replays until stopped): it is skipped.
            if (giveup && !controller.BattleContext.IsPreviewMode) {
                controller.EnableFastForward();
            } else {
                controller.SkipToEnd();
            }
            while (!blackTask.IsRoutineFinished) {
                yield return null;
            }
        }
        #endregion

        /// <summary>
        /// Fades out, loads the battle, provides a battlefield when the context has none, places
        /// the totems, starts the controller held in place, plays the camera intro with the
        /// fade-in, and only then lets the fight run.
        /// </summary>
        private IEnumerator EnterBattle(BattleController battleSession)
        {
            var fadeOutData = new x.Game.SceneMaskEffectData_BattleFadeOut();

            MaskTransition maskTween = GameGlobals.GetInstance().ScreenMask.Play(fadeOutData, 0.8f);
            while (!maskTween.IsDone()) {
                yield return null;
            }

            // The controller's loading routine must finish before the battlefield is checked,
            // because loading can fill BattleField.
            TaskHandle loadTask = TaskManager.Instance().StartCoroutine(battleSession.CreateSkipWaitRoutine(), 0u);
            while (!loadTask.IsRoutineFinished) {
                yield return null;
            }

            // With no battlefield, the SkillPreviews scene is loaded additively under a lower-case
            // name, unless it already exists. One frame is yielded so its objects can be found
            // before the BattleField component is looked up.
            if (battleSession.BattleContext.BattleField == null) {
                if (GameObject.Find("/SkillPreviews") == null) {
                    ResourceManager.GetInstance().PreloadMapBundle("SkillPreviews");
                    Application.LoadLevelAdditive("SkillPreviews".ToLower());
                    yield return null;
                }
                GameObject battleFieldObject = GameObject.Find("/SkillPreviews/BattleField");
                battleSession.BattleContext.BattleField = battleFieldObject.GetComponent<BattleField>();
            }
            var enterEvent = new AnimalRecord();

            enterEvent.Controller = controller;
            // Listeners get the controller before the camera culling is switched off.
            EventBus.Broadcast(MessageKeys.BattleBlackInit, enterEvent);
            GameGlobals.GetInstance().GetCameraController().SetCullingEnabled(false);

            savedCameraRotation = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation;

            // One totem is created for each unit whose role is ANIMAL, instantiated from a
            // resource path built from the unit's Id and then moved to that side's T1 cell.
            foreach (BattleUnitConfig a in context.Units) {
                if (a.Role == Actor2.Role.ANIMAL) {
                    var b = ResourceManager.GetInstance().Load<GameObject>("Battle/MythicalCreatures/Totem_" + a.Id);
                    var c = (GameObject)UnityEngine.Object.Instantiate(b, context.BattleField.transform.position, context.BattleField.transform.rotation);
                    var d = c.GetComponent<TotemData>();
                    Quaternion e;
                    Vector3 f = context.BattleField.GetCellPosition(a.side, BattleField.Position.T1, out e);
                    d.m_maxEnergy = a.MaxEnergy;
                    DebugLog.LogFormatted("Battle", "create totem[{0}], init energy: {1}", new object[] { a.side, a.Energy });
                    d.SetTotemEnergy(a.Energy);
                    // The side value less one is the slot in the battlefield's totem arrays, so a
                    // side whose value is 1 fills slot 0.
                    var g = (int)a.side - 1;

                    context.BattleField.m_totemBasics[g] = d.CreateTotem(f, e);
                    context.BattleField.m_demoTotems[g] = c;
                    context.BattleField.m_totemDatas[g] = d;
                    // The beast's energy window follows its totem (UIAnimalBattle).
                    GameGlobals.GetInstance().GetGuiManager().OpenAnimalBattle(context.BattleField.m_totemBasics[g], a);
                }
            }
            GameGlobals.GetInstance().GetAiManager().Initialize();

            // The controller starts with a stop request so that it prepares without fighting. The
            // request is cleared at the end of this routine, after the fade-in and the listener
            // setup.
            controller.isStopRequested = true;
            GameGlobals.GetInstance().TaskManager.StartTask(controller, 0u);
            while (!controller.IsReady) {
                yield return null;
            }
            // The camera intro runs as its own task, alongside the fade-in below, and ExitBattle
            // can stop it.
            cameraIntroTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(BattleController.RunCameraIntro(controller.BattleContext.BattleField), 0u);
            var fadeInData = new x.Game.SceneMaskEffectData_BattleFadeIn();

            maskTween = GameGlobals.GetInstance().ScreenMask.Play(fadeInData, 0.5f);
            while (!maskTween.IsDone()) {
                yield return null;
            }
            // The battle's listener (a tutorial's guide) sets up on the shown battle window before the fight starts.
            context.Listener.OnBattleSetup(context);
            controller.isStopRequested = false;
            isBattleStarted = true;
        }

        /// <summary>
        /// Waits for pre-quit listeners when asked, fades to black, removes skill previews, checks
        /// the result with the server when needed, waits for the quit listeners and the controller,
        /// unloads the battle bundles, and then fades back in either through the reward path or
        /// directly.
        /// </summary>
        private IEnumerator FinishBattle(bool doPreBlackQuit, bool keepblack = false)
        {
            // Listeners add their tasks to the record's Tasks, and each task is awaited in turn
            // before the fade starts.
            if (doPreBlackQuit) {
                var preFinishEvent = new GroupRecord();
                preFinishEvent.Controller = controller;
                EventBus.Broadcast(MessageKeys.BattlePreBlackQuit, preFinishEvent);

                foreach (TaskHandle activeTask in preFinishEvent.Tasks) {
                    while (!activeTask.IsRoutineFinished) {
                        yield return null;
                    }
                }
            }

            // Cleared first, so pause, resume and exit events are ignored for the rest of the
            // sequence.
            isBattleStarted = false;
            isRunning = false;

            var fadeInData = new x.Game.SceneMaskEffectData_BattleFinishFadeIn();
            MaskTransition fadeInTween = GameGlobals.GetInstance().ScreenMask.Play(fadeInData, 0.5f);
            while (!fadeInTween.IsDone()) {
                yield return null;
            }

            // This fade to black is reused below with its colors swapped to fade back out of
            // black.
            var fadeToBlackData = new x.Game.SceneMaskEffectDat_FadeToColor();
            fadeToBlackData.m_initColor = new Color(0, 0, 0, 0);

            fadeToBlackData.m_targetColor = new Color(0, 0, 0, 1);
            fadeToBlackData.m_easingType = x.Game.EasingType.Default;

            MaskTransition fadeToBlackTween = GameGlobals.GetInstance().ScreenMask.Play(fadeToBlackData, 0.3f);
            while (!fadeToBlackTween.IsDone()) {
                yield return null;
            }

            // Present only when EnterBattle loaded the preview scene; it is destroyed while the
            // screen is black.
            GameObject skillPreviewObject = GameObject.Find("/SkillPreviews");
            if (skillPreviewObject != null) {
                UnityEngine.Object.Destroy(skillPreviewObject);
                GameGlobals.GetInstance().GetResourceManager().UnloadSkillPreviews();
            }

            var finishEvent = new GroupRecord();
            finishEvent.Controller = controller;

            // Only types that need a server check and are neither SingleMode nor PveRecord reach
            // this point; any type not handled below throws.
            if (context.NeedsServerCheck && context.Type != BattleType.SingleMode &&
                context.Type != BattleType.PveRecord) {
                int resultStage = 0;
                int resultRound = 0;
                // Normal and GrowingBoss report the stage and the battle manager's energy (StageId: the
                // battle id of the monster touched, ActorAiBehaviour.OnEnterRange).
                // Question reports the stage and the question id. Rush reports stage -1 and round
                // 0.
                if (context.Type == BattleType.Normal) {
                    resultStage = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                    resultRound = GameGlobals.GetInstance().GetBattleManager().StageId;
                } else if (context.Type == BattleType.Question) {
                    resultStage = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                    resultRound = context.QuestionId;
                } else if (context.Type == BattleType.GrowingBoss) {
                    resultStage = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                    resultRound = GameGlobals.GetInstance().GetBattleManager().StageId;
                } else if (context.Type == BattleType.Rush) {
                    resultStage = -1;
                    resultRound = 0;
                } else {
                    throw new NotImplementedException();
                }
                DebugLog.LogInfo("send battle end: " + context.Result);
                // Result must hold a value here. A waiting screen stays up until the server
                // answers.
                RequestSender.GetInstance().SendEventsRequest(context.Result.Value, resultStage, resultRound, context.Duration, context.Events);
                GameGlobals.GetInstance().GetGuiManager().ShowWaiting(null, GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("ruowangluo-tishi1"));

                // A nullable bool: null means no answer yet, true comes from BattlePveEnd, and
                // false from a check error.
                bool? checkOk = null;
                EventSubscription sub = EventBus.Subscribe(MessageKeys.BattlePveEnd);
                sub.Handler = args => {
                    checkOk = true;
                    sub.Unsubscribe();
                };
                EventSubscription subError = EventBus.Subscribe(MessageKeys.BattleCheckError);
                subError.Handler = args => {
                    var v = (args as RangeRecord);
                    // Only an error with a non-zero Min and a Max of 13 sets false. Any other
                    // error ends this subscription only, and the wait then relies on BattlePveEnd.
                    if (v.Min != 0 && v.Max == 13) {
                        checkOk = false;
                    }
                    subError.Unsubscribe();
                };

                while (!checkOk.HasValue) {
                    yield return null;
                }

                // Each handler unsubscribes only itself, so both subscriptions are released here.
                sub.Unsubscribe();
                subError.Unsubscribe();
                GameGlobals.GetInstance().GetGuiManager().HideWaiting();

                // A failed check replaces the result with 2. Any result other than 1 then drops
                // the reward, so the reward branch below runs only for a result of 1.
                if (checkOk == false) {
                    context.Result = 2;
                }

                if (context.Result != 1) {
                    context.Reward = null;
                }

                Debug.Log("battle check ok!");
            }

            // Listeners can add tasks to the record, and each one is awaited before the controller
            // is released.
            EventBus.Broadcast(MessageKeys.BattleBlackQuit, finishEvent);
            foreach (TaskHandle quitTask in finishEvent.Tasks) {
                while (!quitTask.IsRoutineFinished) {
                    yield return null;
                }
            }

            // Releasing the hold set in OnBattleEnded lets the controller finish. Three extra
            // frames then pass before unloading begins.
            controller.isHoldRequested = false;
            while (!controller.IsRoutineFinished) {
                yield return null;
            }
            yield return null;
            yield return null;
            yield return null;

            // From here on IsFinished is true, while the rest of this routine still runs.
            isUnloaded = true;

            ResourceManager.GetInstance().UnloadBundleByName("Battle");
            ResourceManager.GetInstance().UnloadBundleByName("SkillPrefabs");

            Resources.UnloadUnusedAssets();
            GC.Collect();

            // With a reward, the StageId value is committed, reset to 0, and passed to the
            // after-battle cutscene for the current scene.
            if (context.Reward != null) {
                int savedEnergy = GameGlobals.GetInstance().GetBattleManager().StageId;
                GameGlobals.GetInstance().GetBattleManager().CommitEnergy(savedEnergy);

                GameGlobals.GetInstance().GetBattleManager().StageId = 0;
                GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation = savedCameraRotation;

                Cutscene2 resultCutscene = GameGlobals.GetInstance().GetCutsceneManager().PlayAfterBattleCutscene(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId(), savedEnergy);
                // When the returned cutscene has a battle trigger, the screen is not faded back
                // from black.
                if (!(resultCutscene != null && resultCutscene.HasBattleTrigger())) {
                    yield return WaitFactory.CreateTimeWait(0.5f);

                    fadeToBlackData.m_initColor = new Color(0, 0, 0, 1);
                    fadeToBlackData.m_targetColor = new Color(0, 0, 0, 0);

                    fadeToBlackTween = GameGlobals.GetInstance().ScreenMask.Play(fadeToBlackData, 0.3f);
                    while (!fadeToBlackTween.IsDone()) {
                        yield return null;
                    }
                }

                var fadeOutData = new x.Game.SceneMaskEffectData_BattleFinishFadeOut();
                MaskTransition fadeOutTween = GameGlobals.GetInstance().ScreenMask.Play(fadeOutData, 0.5f);
                while (!fadeOutTween.IsDone()) {
                    yield return null;
                }

                // Waits for the after-battle cutscene to end before the final broadcast.
                if (resultCutscene != null) {
                    while (!resultCutscene.IsFinished) {
                        yield return null;
                    }
                }
            } else {
                // With keepblack set, the screen stays black. Otherwise the fade from black is
                // started but not awaited, and it runs with the finish fade-out below.
                if (!keepblack) {
                    fadeToBlackData.m_initColor = new Color(0, 0, 0, 1);

                    fadeToBlackData.m_targetColor = new Color(0, 0, 0, 0);
                    fadeToBlackTween = GameGlobals.GetInstance().ScreenMask.Play(fadeToBlackData, 0.5f);
                }
                var finalFadeOutData = new x.Game.SceneMaskEffectData_BattleFinishFadeOut();

                MaskTransition finalFadeOutTween = GameGlobals.GetInstance().ScreenMask.Play(finalFadeOutData, 0.5f);
                while (!finalFadeOutTween.IsDone()) {
                    yield return null;
                }

                GameGlobals.GetInstance().GetBattleManager().StageId = 0;
            }

            // Sent last on both branches, after every fade has completed.
            EventBus.BroadcastEmpty(MessageKeys.BattleEndTransitionFinish);
        }

        public bool IsBattleUnloaded
        {
            get {
                return isUnloaded;
            }
        }

        /// <summary>
        /// No result or progress is reported to the task runtime: the result is null and the
        /// progress is 0.
        /// </summary>
        public object CurrentResult
        {
            get {
                return null;
            }
        }

        public float Progress
        {
            get {
                return 0f;
            }
        }

        // The task interfaces' names: the sequencer starts the battle, has nothing to do per tick,
        // is finished once the battle is unloaded, then exits the battle; a stop only releases
        // the reward subscription.
        public void OnStart()
        {
            Start();
        }

        public void Tick()
        {
            Resume();
        }

        public void Finish()
        {
            ExitBattle();
        }

        public void Stop(object reason)
        {
            OnExitEvent(reason);
        }

        /// <summary>
        /// Mirrors IsBattleUnloaded, so the task counts as finished from the point where
        /// FinishBattle sets the flag.
        /// </summary>
        public bool IsFinished
        {
            get {
                return isUnloaded;
            }
        }

        public object GetResult()
        {
            return CurrentResult;
        }

        float TaskHandle.GetProgress()
        {
            return Progress;
        }
    }
}
