/*
 * Plays back a list of recorded battle reports as one continuous preview, one BattleController per
 * report, on a battlefield loaded from the SkillPreviews scene. A task manager ticks the sequence,
 * and each tick advances the RunSteps iterator by one step. The first report goes through
 * SetupScene, which fades the screen, loads the field, places totems and runs a camera intro.
 * Later reports follow after about a second each. The sequence ends through FinishBattle in one of
 * two ways: when the last report's controller raises BattleEnded, or when a battle event triggers
 * FadeOut. FinishBattle fades to black, unloads preview assets and sets the finished flag that
 * IsFinished reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleFlow;
using BattleCore;
using TaskRuntime;
using App;
using App.Assets;
using App.Battle;
using App.Events;
using global::x.Game;
using global::x.Game.MonoBehavior;
using Battle;
using Effects.Transitions;
using Logging;
using Messages;
using Messages2;
using Models.Animal;
using Models.Group;

namespace App.Battle.Totems {
    public class PreBattleSequence : TaskHandle, BattleBehaviour, IPausable, IEventListener {
        /// <summary>
        /// Source of the reports, battle type, stage id, user data and auto-start flag that
        /// CreateController copies into each step's context.
        /// </summary>
        private BattleConfig config;

        /// <summary>
        /// Controller of the current step. It is replaced on every step and stays null until the
        /// first tick runs RunSteps, which is why Pause, Resume and OnEvent check it for null.
        /// </summary>
        private BattleController controller;

        /// <summary>
        /// Index into config.Reports of the step now playing. IsLastStep compares it with the last
        /// index.
        /// </summary>
        private int stepIndex;

        /// <summary>
        /// Set only at the very end of FinishBattle, so it stays false until the closing fades and
        /// unloads are done.
        /// </summary>
        private bool finished;

        /// <summary>
        /// Set when either finish path starts. It keeps OnBattleEnded and OnEvent from starting a
        /// second teardown.
        /// </summary>
        private bool finishing;

        private IEnumerator routine;

        /// <summary>
        /// Camera rotation saved in SetupScene before the preview changes the camera.
        /// RestoreBattleCamera puts it back.
        /// </summary>
        private Quaternion savedCameraRotation;

        private TaskHandle cameraIntroTask;

        /// <summary>
        /// Field found in the SkillPreviews scene the first time SetupScene runs. Later steps reuse
        /// it through CreateController.
        /// </summary>
        private BattleField battleField;

        public PreBattleSequence(BattleConfig battleConfig) {
            this.config = battleConfig;
            this.stepIndex = 0;
            // Calling RunSteps only builds the iterator. None of its body, including creating the
            // first controller, runs until the first UpdateSequence.
            this.routine = this.RunSteps();
        }

        public void ResetSequence() {
            this.finished = false;
            this.finishing = false;
        }

        public int StepIndex {
            get {
                return this.stepIndex;
            }
        }

        public void UpdateSequence() {
            // Once MoveNext returns false the iterator is dropped, and later ticks do nothing.
            // Ending the routine does not set finished; only FinishBattle does.
            if (this.routine != null && !this.routine.MoveNext()) {
                this.routine = null;
            }
        }

        private IEnumerator RunSteps() {
            // Step 0's controller gets a null BattleField here, because battleField is only
            // assigned inside SetupScene, which then patches the context. Reports must hold at
            // least one entry, since CreateController indexes Reports[0].
            this.controller = this.CreateController(this.stepIndex);
            TaskManager.Instance().StartCoroutine(this.SetupScene(), 0u);
            while (!this.controller.IsRoutineFinished) {
                yield return null;
            }
            // Steps 1 to Count-1 run without SetupScene and reuse the already loaded field and
            // camera state. With a single report the loop body never runs.
            for (int index = 1; index < this.config.Reports.Count; index++) {
                float delay = 1f;
                // The frame is yielded before deltaTime is subtracted, so the wait lasts whole
                // frames adding up to at least one second, about 60 frames at 60 fps.
                while (delay > 0f) {
                    yield return null;
                    delay -= Time.deltaTime;
                }
                // stepIndex is set before CreateController so the controller reads the new report
                // and IsLastStep sees the new step.
                this.stepIndex = index;
                this.controller = this.CreateController(this.stepIndex);
                TaskHandle pendingTask = TaskManager.Instance().StartCoroutine(this.controller.CreateSkipWaitRoutine(), 0u);
                while (!pendingTask.IsFinished) {
                    yield return null;
                }
                // New totems are placed only after the skip-wait routine has finished.
                this.CreateTotems();
                this.controller.BattleContext.IsWin = true;
                TaskManager.Instance().StartTask(this.controller, 0u);
                while (!this.controller.IsRoutineFinished) {
                    yield return null;
                }
            }
        }

        private void CreateTotems() {
            // Only ANIMAL units get a totem. Each one is loaded by template id, spawned at the
            // field's transform, and then placed by CreateTotem at the T1 cell on its own side.
            foreach (BattleUnitConfig skillAction in this.controller.BattleContext.Units) {
                if (skillAction.Role == Actor2.Role.ANIMAL) {
                    GameObject totemPrefab = ResourceManager.GetInstance().LoadObject<GameObject>("Battle/MythicalCreatures/Totem_" + skillAction.TemplateId);
                    GameObject clone = (GameObject)UnityEngine.Object.Instantiate(totemPrefab, this.controller.BattleContext.BattleField.transform.position, this.controller.BattleContext.BattleField.transform.rotation);
                    TotemData tmpTotem = clone.GetComponent<TotemData>();
                    Quaternion rotation;
                    Vector3 position = this.controller.BattleContext.BattleField.GetCellPosition(skillAction.Side, BattleField.Position.T1, out rotation);
                    // Max energy is set before the starting energy is applied to the totem.
                    tmpTotem.m_maxEnergy = skillAction.MaxEnergy;
                    DebugLog.LogFormatted("Battle", "create totem[{0}], init energy: {1}", skillAction.Side, skillAction.Energy);
                    tmpTotem.SetTotemEnergy(skillAction.Energy);
                    // Side is used as a 1-based slot, so side 1 fills slot 0 and side 2 fills slot
                    // 1 of all three field arrays. A second ANIMAL unit on the same side
                    // overwrites that slot.
                    int index = (int)skillAction.Side - 1;
                    this.controller.BattleContext.BattleField.m_totemBasics[index] = tmpTotem.CreateTotem(position, rotation);
                    this.controller.BattleContext.BattleField.m_demoTotems[index] = clone;
                    this.controller.BattleContext.BattleField.m_totemDatas[index] = tmpTotem;
                    // The beast's energy window follows its totem (UIAnimalBattle).
                    GameGlobals.GetInstance().GetGuiManager().OpenAnimalBattle(this.controller.BattleContext.BattleField.m_totemBasics[index], skillAction);
                }
            }
        }

        private void OnBattleEnded() {
            // Every step's controller is subscribed, but only the last step's end starts the
            // teardown. For example, with 3 reports only the end at stepIndex 2 does. Unlike the
            // event path, this one passes true, so BattlePreBlackQuit listeners run first.
            if (this.IsLastStep && !this.finishing) {
                this.finishing = true;
                TaskManager.Instance().StartCoroutine(this.FinishBattle(true), 0u);
            }
        }

        public void RestoreBattleCamera() {
            // The intro coroutine is stopped first so it cannot move the camera again after the
            // rotation is restored.
            if (this.cameraIntroTask != null) {
                GameGlobals.GetInstance().TaskManager.StopTask(this.cameraIntroTask, null);
            }
            GameGlobals.GetInstance().GetCameraController().SetDistance(0f);
            GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation = this.savedCameraRotation;
            GameGlobals.GetInstance().GetCameraController().SetIdleTarget(GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform());
            GameGlobals.GetInstance().GetCameraController().SetCullingEnabled(true);
        }

        public bool IsFinished {
            get {
                return this.finished;
            }
        }

        // The task interfaces' names: the sequence starts by clearing its finished flag and
        // advances one step of its routine per tick.
        public void OnStart() {
            this.ResetSequence();
        }

        public void Tick() {
            this.UpdateSequence();
        }

        /// <summary>Nothing is left to do once the routine has set finished.</summary>
        public void Finish() {
        }

        /// <summary>Stopping drops the routine, so no further step runs.</summary>
        public void Stop(object reason) {
            this.routine = null;
        }

        /// <summary>The sequence yields no result.</summary>
        public object GetResult() {
            return null;
        }

        void IEventListener.OnEvent(BattleEvent a) {
            // Events whose IsStarted flag is set are not handled by this listener and throw.
            if (a.IsStarted) {
                throw new NotSupportedException();
            }
            if (this.controller == null) {
                return;
            }
            // Once the finishing fades have started, further events are ignored, so the fade and
            // teardown cannot start a second time.
            if (this.finished || this.finishing) {
                return;
            }
            this.finishing = true;
            // This path runs FadeOut, which skips the BattlePreBlackQuit stage of FinishBattle.
            GameGlobals.GetInstance().TaskManager.StartCoroutine(this.FadeOut(), 0u);
        }

        void IPausable.Pause() {
            if (this.controller != null) {
                this.controller.PauseBattle();
            }
        }

        void IPausable.Resume() {
            if (this.controller != null) {
                this.controller.ResumeBattle();
            }
        }

        private IEnumerator FadeOut() {
            // FinishBattle starts right away and runs alongside the steps below. This coroutine
            // waits for it at the end, so it finishes no earlier than the teardown.
            TaskHandle fadeTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.FinishBattle(false), 0u);
            float delay = 0.5f;
            while (delay > 0f) {
                yield return null;
                delay -= Time.deltaTime;
            }
            // After half a second the controller is skipped to its end. The fade that follows runs
            // on SceneMask, not the ScreenMask used by FinishBattle, and goes from the current
            // color to transparent black.
            this.controller.SkipToEnd();
            SceneMaskEffectDat_FadeToColor fadeEffect = new SceneMaskEffectDat_FadeToColor {
                m_useCurrentColor = true, m_targetColor = new Color(0f, 0f, 0f, 0f), m_easingType = EasingType.Default
            };
            MaskTransition fadeHandle = GameGlobals.GetInstance().SceneMask.StartTransition(fadeEffect, 0.5f);
            while (!fadeHandle.IsDone()) {
                yield return null;
            }
            while (!fadeTask.IsFinished) {
                yield return null;
            }
        }

        private bool IsLastStep {
            get {
                // True when stepIndex is the last report's index, for example 2 when there are 3
                // reports. With one report, step 0 is already the last.
                return this.stepIndex == this.config.Reports.Count - 1;
            }
        }

        /// <summary>
        /// The step is read from stepIndex, not from offset. offset is used only as the current
        /// index when the config's StageId is -1.
        /// </summary>
        private BattleController CreateController(int offset) {
            // Each context is rebuilt from the report and then given the shared battlefield and
            // the config's settings.
            BattleContext skillHandlerEntranceData = BattleManager.FromBattleRecord(this.config.Reports[this.stepIndex]);
            skillHandlerEntranceData.BattleType = this.config.BattleType;
            skillHandlerEntranceData.BattleField = this.battleField;
            skillHandlerEntranceData.CanSkip = this.config.AutoStart;
            // UserData is copied only for ArmyPVP battles. Other battle types keep whatever value
            // FromBattleRecord produced.
            if (this.config.BattleType == BattleType.ArmyPVP) {
                skillHandlerEntranceData.UserData = this.config.UserData;
            }
            // A StageId of -1 makes the stage follow the step, so the third report gets stage 2.
            // Any other value gives every step the same stage.
            if (this.config.StageId != -1) {
                skillHandlerEntranceData.Stage = this.config.StageId;
            }
            else {
                skillHandlerEntranceData.Stage = offset;
            }
            BattleController aoe = new BattleController(skillHandlerEntranceData);
            aoe.BattleEnded += this.OnBattleEnded;
            // Each new controller resets listeners to round 1 and reports the stage it is playing.
            EventBus.Broadcast(MessageKeys.BattleRoundChanged, new RoundMessage {
                Round = 1
            });
            EventBus.Broadcast(MessageKeys.BattleCurrentIndexChanged, new BattleFlow.StageIndexMessage {
                index = skillHandlerEntranceData.Stage
            });
            return aoe;
        }

        private IEnumerator SetupScene() {
            SceneMaskEffectData_BattleFadeOut fadeOutEffect = new SceneMaskEffectData_BattleFadeOut();
            // The screen fades out over 0.8 seconds before anything is loaded or spawned behind
            // it.
            MaskTransition maskHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeOutEffect, 0.8f);
            while (!maskHandle.IsDone()) {
                yield return null;
            }
            TaskHandle loadTask = TaskManager.Instance().StartCoroutine(this.controller.CreateSkipWaitRoutine(), 0u);
            while (!loadTask.IsFinished) {
                yield return null;
            }
            // The SkillPreviews scene is loaded additively only if neither a cached field nor the
            // scene object exists. The single yield gives the additive load a frame to complete
            // before GameObject.Find looks for the field.
            if (this.battleField == null) {
                if (GameObject.Find("/SkillPreviews") == null) {
                    ResourceManager.GetInstance().PreloadMapBundle("SkillPreviews");
                    Application.LoadLevelAdditive("SkillPreviews".ToLower());
                    yield return null;
                }
                GameObject previewObject = GameObject.Find("/SkillPreviews/BattleField");
                this.battleField = previewObject.GetComponent<BattleField>();
                // This fills in the null BattleField that step 0's context was created with.
                this.controller.BattleContext.BattleField = this.battleField;
            }
            AnimalRecord startMessage = new AnimalRecord {
                Controller = this.controller
            };
            EventBus.Broadcast(MessageKeys.BattleBlackInit, startMessage);
            GameGlobals.GetInstance().GetCameraController().SetCullingEnabled(false);
            // The rotation is saved before the totems and camera intro change anything, so
            // RestoreBattleCamera can return to it.
            this.savedCameraRotation = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation;
            this.CreateTotems();
            GameGlobals.GetInstance().GetAiManager().ResetAll();
            // The stop request stays set while the controller gets ready and the camera intro and
            // fade-in run. It is cleared only after the fade-in is done.
            this.controller.isStopRequested = true;
            GameGlobals.GetInstance().TaskManager.StartTask(this.controller, 0u);
            while (!this.controller.IsReady) {
                yield return null;
            }
            this.cameraIntroTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(BattleController.RunCameraIntro(this.controller.BattleContext.BattleField), 0u);
            SceneMaskEffectData_BattleFadeIn fadeInEffect = new SceneMaskEffectData_BattleFadeIn();
            maskHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeInEffect, 0.5f);
            while (!maskHandle.IsDone()) {
                yield return null;
            }
            this.controller.isStopRequested = false;
        }

        private IEnumerator FinishBattle(bool doPreBlackQuit) {
            // Only the OnBattleEnded path passes true.
            if (doPreBlackQuit) {
                GroupRecord preQuitMessage = new GroupRecord {
                    Controller = this.controller
                };
                EventBus.Broadcast(MessageKeys.BattlePreBlackQuit, preQuitMessage);
                // Listeners add their tasks to Tasks while handling the broadcast. Every one of
                // them must finish before the screen starts fading.
                foreach (TaskHandle task in preQuitMessage.Tasks) {
                    while (!task.IsFinished) {
                        yield return null;
                    }
                }
            }
            SceneMaskEffectData_BattleFinishFadeIn fadeInEffect = new SceneMaskEffectData_BattleFinishFadeIn();
            MaskTransition fadeInHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeInEffect, 0.3f);
            while (!fadeInHandle.IsDone()) {
                yield return null;
            }
            // This effect object is used twice: first to fade from transparent to opaque black,
            // and later, with its colors swapped, to fade back out.
            SceneMaskEffectDat_FadeToColor fadeToBlackEffect = new SceneMaskEffectDat_FadeToColor {
                m_initColor = new Color(0f, 0f, 0f, 0f), m_targetColor = new Color(0f, 0f, 0f, 1f), m_easingType = EasingType.Default
            };
            MaskTransition fadeToBlackHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeToBlackEffect, 0.5f);
            while (!fadeToBlackHandle.IsDone()) {
                yield return null;
            }
            // The preview scene and its assets are removed while the screen is fully black.
            GameObject previews = GameObject.Find("/SkillPreviews");
            if (previews != null) {
                UnityEngine.Object.Destroy(previews);
                GameGlobals.GetInstance().GetResourceManager().UnloadSkillPreviews();
            }
            GroupRecord finishMessage = new GroupRecord {
                Controller = this.controller
            };
            // BattleBlackQuit listeners may add tasks, and all of them are awaited before the
            // Battle bundle is unloaded and garbage is collected.
            EventBus.Broadcast(MessageKeys.BattleBlackQuit, finishMessage);
            foreach (TaskHandle task in finishMessage.Tasks) {
                while (!task.IsFinished) {
                    yield return null;
                }
            }
            ResourceManager.GetInstance().UnloadBundleByName("Battle");
            UnityEngine.Resources.UnloadUnusedAssets();
            GC.Collect();
            // The hold on the controller is released only after cleanup, and the routine waits for
            // the controller to finish.
            this.controller.isHoldRequested = false;
            while (!this.controller.IsRoutineFinished) {
                yield return null;
            }
            // Three more frames pass before the fade back from black starts.
            yield return null;
            yield return null;
            yield return null;
            fadeToBlackEffect.m_initColor = new Color(0f, 0f, 0f, 1f);
            fadeToBlackEffect.m_targetColor = new Color(0f, 0f, 0f, 0f);
            fadeToBlackHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeToBlackEffect, 0.5f);
            while (!fadeToBlackHandle.IsDone()) {
                yield return null;
            }
            SceneMaskEffectData_BattleFinishFadeOut fadeOutEffect = new SceneMaskEffectData_BattleFinishFadeOut();
            MaskTransition fadeOutHandle = GameGlobals.GetInstance().ScreenMask.StartTransition(fadeOutEffect, 0.3f);
            while (!fadeOutHandle.IsDone()) {
                yield return null;
            }
            // The battle manager's stage id is reset before finished is set and the end-transition
            // message is broadcast.
            GameGlobals.GetInstance().GetBattleManager().StageId = 0;
            this.finished = true;
            EventBus.BroadcastEmpty(MessageKeys.BattleEndTransitionFinish);
        }
    }
}
