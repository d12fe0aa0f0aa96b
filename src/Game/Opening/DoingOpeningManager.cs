/*
 * Runs the scripted opening as a chain of coroutines. StartOpening arms a loader routine that the
 * owner steps by calling TickRoutines each frame; it loads a scene, plays four cutscenes in turn,
 * dresses up the main player, opens the mute and skip overlay, then arms a delayed routine that
 * spawns the opening enemy. RunSpawnRoutine and BeginOpening start later stages on the task
 * manager instead. The last stage, or a skip, starts one fade to black that tears down the actors,
 * loads an empty level and fades back, with fadeStarted ensuring only one fade runs.
 */
namespace Game.Opening
{
    using System;
    using System.Collections;
    using UnityEngine;
    using x.Game;
    using x.Game.MonoBehavior;
    using Actor;
    using TaskRuntime;
    using AbstractModels;
    using App;
    using App.Assets;
    using App.Battle.OpeningScene;
    using App.Cutscenes;
    using Cutscene.Skip;
    using global::Effects.Transitions;
    using Phases.Waits;
    using UiFactories;

    public class DoingOpeningManager : ModelBase
    {
        /// <summary>
        /// Both routines are advanced only by TickRoutines, one step per call, and set back to null
        /// once they finish.
        /// </summary>
        private IEnumerator sceneRoutine;
        private IEnumerator openingRoutine;
        /// <summary>
        /// Shared by FinishOpeningRoutine and SkipToFade, so whichever reaches the fade first
        /// starts it. StartOpening clears it.
        /// </summary>
        private bool fadeStarted;

        public ActorController openingEnemy;

        /// <summary>
        /// True from StartOpening until FadeOutRoutine has faded the screen back in.
        /// </summary>
        public bool isOpening;

        public GameObject pendingEffect;
        public GameObject clickEffect;

        public DoingOpeningManager()
        {
        }

        public void StartOpening()
        {
            // Creating the iterator runs none of its body; nothing happens until the first
            // TickRoutines call.
            this.openingRoutine = this.PrecacheRoutine();
            this.isOpening = true;
            this.fadeStarted = false;
        }

        private IEnumerator PrecacheRoutine()
        {
            TaskHandle resourcesStreamLoader = GameGlobals.Instance().GetGameFlow().LoadScene("CrystalHeart");
            while (!resourcesStreamLoader.IsDone())
            {
                yield return null;
            }
            Debug.Log("start precache.");
            IEnumerator precache = this.OpeningEffectsRoutine();
            // The nested routine is stepped by hand and yields once per step, so its cutscene
            // waits stretch over the outer routine's frames.
            while (precache.MoveNext())
            {
                yield return null;
            }
            Debug.Log("precache end.");
            // Armed here, but first stepped on the next TickRoutines call, because the current
            // call has already checked sceneRoutine before stepping openingRoutine.
            this.sceneRoutine = this.DelayedSpawnRoutine();
            ActorController mainPlayer = GameGlobals.Instance().GetActorManager().MainPlayer;
            mainPlayer.ChangeModel("rx2_cb_liuermihou", ActorConfigInitInfo.CreateMainPlayer());
            mainPlayer.GetAnimation().SetEnabled(true);
            mainPlayer.GetActorInfo().Name = GameGlobals.Instance().GetDataManager().GetLanguage().GetText("Opening-Mainplayer");
            GameGlobals.Instance().GetGuiManager().CloseAll();
            // The mute and skip overlay stands while the opening runs (FadeOutRoutine releases it).
            GameGlobals.Instance().GetGuiManager().OpenMuteAndSkip();
            GameGlobals.Instance().GetLocalLogic().OpeningViewed = 1;
            yield break;
        }

        public void TickRoutines()
        {
            // A non-null routine moves one step per call. When MoveNext returns false the routine
            // has finished, so it is dropped and never stepped again.
            if (this.sceneRoutine != null && !this.sceneRoutine.MoveNext())
            {
                this.sceneRoutine = null;
            }
            if (this.openingRoutine != null && !this.openingRoutine.MoveNext())
            {
                this.openingRoutine = null;
            }
        }

        private IEnumerator OpeningEffectsRoutine()
        {
            // The four cutscenes run strictly in order, and each must report done before the next
            // is requested.
            TaskHandle flow = GameGlobals.Instance().GetCutsceneManager().PlayAsync("Opening01");
            while (!flow.IsDone())
            {
                yield return null;
            }
            flow = GameGlobals.Instance().GetCutsceneManager().PlayAsync("Opening02");
            while (!flow.IsDone())
            {
                yield return null;
            }
            flow = GameGlobals.Instance().GetCutsceneManager().PlayAsync("Opening03");
            while (!flow.IsDone())
            {
                yield return null;
            }
            flow = GameGlobals.Instance().GetCutsceneManager().PlayAsync("Opening04");
            while (!flow.IsDone())
            {
                yield return null;
            }
            WidgetFactory.CreateSkillName("", "ICON-beidongjineng-baoji1", true);
            yield break;
        }

        private IEnumerator DelayedSpawnRoutine()
        {
            // Counts down by frame time, so the wait is half a second of game time whatever the
            // frame rate, about 30 frames at 60 frames per second.
            float delay = 0.5f;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
            this.SpawnOpeningEnemy();
            Cutscene2 openingTask = GameGlobals.Instance().GetCutsceneManager().PlayCutscene("Opening01");
            while (!openingTask.IsFinished)
            {
                yield return null;
            }
            yield break;
        }

        private void SpawnOpeningEnemy()
        {
            Vector2 slotPosition;
            float slotAngle;
            // The slot gives a ground point and a heading. The point's x and y become world x and
            // z at height 0, and the angle becomes a turn about the vertical axis. For example,
            // slot (4, 7) with angle 90 puts the enemy at (4, 0, 7) turned 90 degrees around Y.
            GameGlobals.Instance().GetGameFlow().GetSlotConfig().GetSlotTransform(kAssistantSlotFunc.Opening_CutsceneClick, out slotPosition, out slotAngle);
            ActorController enemy = GameGlobals.Instance().GetActorManager().CreateMonster(1000, "hy1_w_xionghun");
            enemy.GetActorInfo().Name = GameGlobals.Instance().GetDataManager().GetLanguage().GetText("Opening-Enemy");
            this.openingEnemy = enemy;
            Vector3 position = new Vector3(slotPosition.x, 0f, slotPosition.y);
            Quaternion rotation = Quaternion.Euler(new Vector3(0f, slotAngle, 0f));
            enemy.SetPosition(position);
            enemy.SetRotation(rotation);
            // The as-cast yields null if the AI manager returns anything else, and then the
            // controller tuning below is skipped.
            OpeningBattleScene battleScene = GameGlobals.Instance().GetAiManager().Create<OpeningBattleScene>(enemy) as OpeningBattleScene;
            if (battleScene != null)
            {
                battleScene.Controller().arriveDistance = 25f;
                battleScene.Controller().patrolRadius = 0f;
                battleScene.Controller().followTimeout = 2f;
            }
        }

        public void BeginOpening()
        {
            GameGlobals.Instance().Dungeon.StopCloud();
            GameGlobals.Instance().GetActorManager().MainPlayer.StopMove();
            // This stage runs on the task manager, not through TickRoutines.
            GameGlobals.Instance().TaskManager.StartCoroutine(this.FinishOpeningRoutine(), 0u);
        }

        public void RunSpawnRoutine()
        {
            GameGlobals.Instance().TaskManager.StartCoroutine(this.SpawnSceneActorsRoutine(), 0u);
        }

        private IEnumerator SpawnSceneActorsRoutine()
        {
            // Nothing is placed until Opening03 has finished. Then the click marker, two named
            // NPCs and the cloud target are all taken from slot config entries.
            Cutscene2 openingTask = GameGlobals.Instance().GetCutsceneManager().PlayCutscene("Opening03");
            while (!openingTask.IsFinished)
            {
                yield return null;
            }
            GameObject item = ResourceManager.GetInstance().Load<GameObject>("Comm/CommEffect/LocalGame_ClickLoop");
            GameGlobals.Instance().GetGameFlow().GetSlotConfig().GetSlotTransform3D(kAssistantSlotFunc.Opening_CutsceneClick, out Vector3 vector, out Quaternion quaternion);
            this.clickEffect = UnityEngine.Object.Instantiate(item, vector, quaternion) as GameObject;
            // origin_y here and origin_x below hold slot headings, applied as a turn about Y just
            // like the enemy's.
            GameGlobals.Instance().GetGameFlow().GetSlotConfig().GetSlotTransform(kAssistantSlotFunc.Opening_Assistant1, out Vector2 vector2, out float origin_y);
            ActorController entity = GameGlobals.Instance().GetActorManager().CreateCutsceneNpc(5997, "rx2_cb_heshang");
            entity.GetActorInfo().Name = GameGlobals.Instance().GetDataManager().GetNpcTable().GetItem(5997).Value.Name;
            Vector3 position = new Vector3(vector2.x, 0f, vector2.y);
            Quaternion localRotation = Quaternion.Euler(new Vector3(0f, origin_y, 0f));
            entity.SetPosition(position);
            entity.SetRotation(localRotation);
            entity.GetAnimation().SetEnabled(true);
            GameGlobals.Instance().GetGameFlow().GetSlotConfig().GetSlotTransform(kAssistantSlotFunc.Opening_Assistant2, out Vector2 vector3, out float origin_x);
            ActorController item2 = GameGlobals.Instance().GetActorManager().CreateCutsceneNpc(5996, "rx3_sc_yaohou");
            item2.GetActorInfo().Name = GameGlobals.Instance().GetDataManager().GetNpcTable().GetItem(5996).Value.Name;
            position = new Vector3(vector3.x, 0f, vector3.y);
            localRotation = Quaternion.Euler(new Vector3(0f, origin_x, 0f));
            item2.SetPosition(position);
            item2.SetRotation(localRotation);
            item2.GetAnimation().SetEnabled(true);
            GameGlobals.Instance().GetGameFlow().GetSlotConfig().GetSlotTransform3D(kAssistantSlotFunc.Opening_CloudTrace, out Vector3 vector4, out Quaternion quaternion2);
            GameGlobals.Instance().Dungeon.MoveCloudTo(vector4);
            yield break;
        }

        private IEnumerator FinishOpeningRoutine()
        {
            Cutscene2 openingTask = GameGlobals.Instance().GetCutsceneManager().PlayCutscene("Opening04");
            while (!openingTask.IsFinished)
            {
                // Refreshes every actor's name display on each frame while the cutscene plays.
                GameGlobals.Instance().GetActorManager().ForEachActor(new Action<ActorController>(GameGlobals.Instance().GetGuiManager().UpdateActorName));
                yield return null;
            }
            // A skip may already have started the fade, in which case this stage ends without
            // starting another.
            if (!this.fadeStarted)
            {
                this.fadeStarted = true;
                TaskManager.Instance().StartCoroutine(this.FadeOutRoutine(), 0u);
            }
            yield break;
        }

        private IEnumerator FadeOutRoutine()
        {
            SceneMaskEffectDat_FadeToColor effect = new SceneMaskEffectDat_FadeToColor
            {
                m_easingType = EasingType.Default,
                m_useCurrentColor = true,
                m_targetColor = new Color(0f, 0f, 0f, 1f)
            };
            // Fades from the current mask colour to opaque black and waits for it, so the teardown
            // below happens under full cover.
            MaskTransition transition = GameGlobals.Instance().ScreenMask.PlayEffect(effect, 0.1f);
            while (!transition.IsDone())
            {
                yield return null;
            }
            // Under the black, the player gets a blank model, the overlay closes, every actor is
            // destroyed and the empty level is loaded.
            GameGlobals.GetMainPlayer().ChangeModel("blank_model", ActorConfigInitInfo.CreateMainPlayer());
            MuteSkipScreen _opening = GameGlobals.Instance().GetGuiManager().FindWindow<MuteSkipScreen>();
            if (_opening != null)
            {
                _opening.Release();
            }
            // A skipped cutscene's story talk, still open, is closed with the overlay.
            App.Story.StoryTalkView talk = GameGlobals.Instance().GetGuiManager().FindWindow<App.Story.StoryTalkView>();
            if (talk != null)
            {
                talk.Release();
            }
            GameGlobals.Instance().GetActorManager().DestroyAllActors();
            ResourceManager.GetInstance().PreloadMapBundle("empty");
            Application.LoadLevel("empty");
            yield return WaitFactory.CreateTimeWait(1f);
            // The same effect object is reused with a transparent target. Because it starts from
            // the current colour, this fades from black back to clear.
            effect.m_targetColor = new Color(0f, 0f, 0f, 0f);
            transition = GameGlobals.Instance().ScreenMask.PlayEffect(effect, 0.1f);
            while (!transition.IsDone())
            {
                yield return null;
            }
            // Cleared only after the fade back has completed, so the opening counts as running
            // through the whole teardown.
            this.isOpening = false;
            yield break;
        }

        public void SkipToFade()
        {
            // A skip before the first cutscene starts (the overlay opens half a second before it) drops its start too.
            this.sceneRoutine = null;
            Cutscene2 cutscene = GameGlobals.Instance().GetCutsceneManager().CurrentCutscene();
            if (cutscene != null)
            {
                cutscene.Skip();
            }
            // The fade starts at once, whether or not a cutscene was playing to skip, unless it is already running.
            if (!this.fadeStarted)
            {
                this.fadeStarted = true;
                TaskManager.Instance().StartCoroutine(this.FadeOutRoutine(), 0u);
            }
        }
    }
}
