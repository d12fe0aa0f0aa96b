/*
 * Holds one instance of each game subsystem and drives them through a fixed life cycle: the
 * constructor builds them and records itself as the static instance, Init starts them and creates
 * three mask effect cameras, Tick and FixedTick call them in a set order, and Dispose tears down
 * part of them and clears the static instance. Other code reaches the subsystems through Get,
 * GetInstance or Instance and the accessors below, so all callers share the instance constructed
 * last. Calls must run as constructor, Init, any number of Tick and FixedTick, then Dispose,
 * because the mask cameras stay null until Init.
 */
using global::Client.Platform;
using TaskRuntime;
using Gui;
using Actor;
using App.AiManagement;
using App.Assets;
using App.Battle;
using App.Battle3;
using App.Battle4;
using App.Camera;
using App.Config;
using App.Cutscenes.Manager;
using App.DailyReset;
using App.Dungeon;
using App.Effects.Management;
using App.Events;
using App.Input;
using App.Localization;
using App.Net;
using App.Quests.Manager;
using App.Social.Friends;
using App.Sound;
using App.Windows;
using Assistants;
using EffectCameras;
using EquipmentPanels;
using Game.Config;
using Game.Opening;
using Gameplay;
using Gameplay.LocalPlayer;
using LessonSystem;
using Logging;
using Messages;
using PlayerModel;
using Players;
using Pooling;
using SceneManagement;
using Scopes;
using UnityEngine;
using x.Game;

namespace App
{
    /// <summary>
    /// 全局
    /// </summary>
    public class GameGlobals
    {   
        /// <summary>
        /// Assigns s_instance before building anything, so Get already returns this object while
        /// the subsystem constructors below run, and a second GameGlobals replaces the first for
        /// every caller. Each subsystem is only constructed here; none is started until Init.
        /// </summary>
        public GameGlobals()
        {
            s_instance = this;
            Debug.Log("Create Globals...");
            Constants = new ConfigStore();
            m_platform = new PlatformInfo();
            m_sceneManager = new SceneManager();
            m_taskManager = new TaskManager();
            m_eventBus = new EventBus();
            m_actorManager = new PlayerManager();
            m_resourceManager = new ResourceManager();
            m_quest = new QuestManager();
            m_searchGod = new SearchGod();
            m_socialAndWhisper = new FriendManager();
            m_assistantManager = new AssistantManager();
            m_worldBossMgr = new UnitStatus();
            m_hudManager = new EquipmentInfoPanel();
            m_localPlayerController = new LocalPlayerController();
            m_cameraController = new CameraController();
            m_inputController = new InputController();
            m_localLogic = new LocalLogic();
            m_aiManager = new AiManager();
            m_battleManager = new BattleManager();
            m_guiManager = new GuiManager();
            m_dungeon = new DungeonManager();
            m_effectManager = new EffectManager();
            m_dataManager = new ConfigManager();
            m_netManager = new NetManager();
            m_cutsceneManager = new CutsceneManager();
            m_lessonManager = new LessonManager();
            m_soundManager = new SoundManager();
            m_singleMode = new SingleMode();
            m_rushManager = new PlayerDataModel();
            m_uiManager = new UiManager();
            m_objectPool = new ObjectPool();
            m_gameSetup = new ExclusiveWindowTracker();
            m_timeTrigger = new DailyResetChecker();
        }

        /// <summary>
        /// Get, GetInstance and Instance all return the same static field: null before any
        /// GameGlobals is constructed and again after Dispose, so callers that may run outside that
        /// window must check for null.
        /// </summary>
        public static GameGlobals Get()
        {
            return s_instance;
        }

        public static GameGlobals GetInstance() { return s_instance; }

        public static GameGlobals Instance() { return s_instance; }

        /// <summary>
        /// Starts the subsystems in the listed order, beginning with the config version, the object
        /// pool's recycle root, the platform and the data tables, and ending with the mask cameras
        /// and a transition on the screen mask. Nothing here guards against a second call, so every
        /// start method would run again if Init were called twice.
        /// </summary>
        public void Init()
        {
            Debug.Log("Init Globals");

            Constants.StoreVersion();
            m_objectPool.CreateRecycleRoot();
            m_platform.InitPlatform();
            m_dataManager.InitializeTables();
            m_sceneManager.Initialize();
            m_taskManager.Reset();
            m_resourceManager.Initialize();
            m_actorManager.Init();
            m_quest.Initialize();
            m_searchGod.Init();
            m_worldBossMgr.Initialize();
            m_hudManager.RegisterHandler();
            m_assistantManager.Subscribe();
            m_socialAndWhisper.RegisterListeners();
            m_localPlayerController.Initialize();
            m_cameraController.Initialize();
            m_inputController.Initialize();
            m_localLogic.Initialize();
            m_aiManager.Initialize();
            m_battleManager.Initialize();
            m_guiManager.InitGui();
            m_effectManager.Initialize();
            m_netManager.Init();
            m_dungeon.Initialize();
            m_cutsceneManager.Initialize();
            m_lessonManager.SubscribeEvents();
            m_soundManager.Init();
            m_uiManager.Init();
            m_rushManager.SubscribeAll();

            // The three mask cameras exist only from here on; SceneMask, ScreenMask and
            // ScreenMaskUI return null before Init, and Tick, Dispose and FPS.Awake dereference
            // them, so calling any of those earlier throws NullReferenceException.
            m_sceneMask = new EffectCamera("SceneMask");
            m_screenMask = new EffectCamera("ScreenMask");
            m_screenMaskUI = new EffectCamera("ScreenMaskUI");

            // Start and target colour are the same black and m_useCurrentColor is false, so the
            // screen mask's transition starts from a fixed black rather than from whatever colour
            // the mask holds; 0.1f is passed with it to StartTransition.
            SceneMaskEffectDat_FadeToColor fadeToBlack = new SceneMaskEffectDat_FadeToColor();
            fadeToBlack.m_initColor = Color.black;
            fadeToBlack.m_useCurrentColor = false;
            fadeToBlack.m_targetColor = Color.black;
            m_screenMask.StartTransition(fadeToBlack, 0.1f);
            DebugLog.LogInfo("Globals init ok");
        }

        /// <summary>
        /// Destroys the mask cameras first, then calls a teardown method on part of the subsystems:
        /// the event bus is cleared, networking closed, asset bundles unloaded and the pool's
        /// recycle root destroyed last. Subsystems with no call here, such as the quest or AI
        /// manager, get no teardown at all. Dispose needs Init to have run, since the mask
        /// properties are null before it.
        /// </summary>
        public void Dispose()
        {
            this.SceneMask.DestroyCamera();
            this.ScreenMask.DestroyCamera();
            this.ScreenMaskUI.DestroyCamera();
            
            m_actorManager.Destroy();
            m_eventBus.ClearAll();
            m_battleManager.DestroySkillPreviews();
            m_guiManager.DestroyUiRoot();
            m_inputController.Release();
            m_netManager.Close();
            m_localLogic.Release();
            m_lessonManager.UnsubscribeEvents();
            m_soundManager.DestroyBgm();
            m_resourceManager.UnloadAllBundles();
            m_objectPool.DestroyRecycleRoot();
     
            // Clearing the static instance last means Get returns null from now on and
            // GetMainPlayer throws; this object's own fields still reference the subsystems.
            s_instance = null;
        }

        /// <summary>
        /// Runs one update pass in a fixed order, from platform and network through input, local
        /// logic, player, camera, tasks, AI, battle and actors to quests, effects, GUI, dungeon,
        /// cutscenes, the three masks, lessons, single mode, bundle cache and the daily reset
        /// check. Each call sits in its own ScopeGuard named by a label; labels and method names
        /// differ, for example CameraController.Tick wraps Prepare, while the camera's Tick runs in
        /// FixedTick.
        /// </summary>
        public void Tick()
        {
            // The using block disposes each guard when its call returns or throws; an exception
            // still leaves Tick at once, so the remaining steps of that pass do not run.
            using (new ScopeGuard("PlatformManager.Tick"))
            {
                m_platform.Tick();
            }

            using (new ScopeGuard("NetManager.Tick"))
            {
                m_netManager.Update();
            }
            using (new ScopeGuard("InputController.Tick"))
            {
                m_inputController.Tick();
            }

            using (new ScopeGuard("LocalLogic.Tick"))
            {
                m_localLogic.Tick();
            }

            using (new ScopeGuard("LocalPlayerController.Tick"))
            {
                m_localPlayerController.Tick();
            }

            using (new ScopeGuard("CameraController.Tick"))
            {
                m_cameraController.Prepare();
            }

            // Tick2 runs here in the main pass; PostTick2 for the same TaskManager runs in
            // FixedTick.
            using (new ScopeGuard("TaskManager.Tick"))
            {
                m_taskManager.Tick2();
            }

            using (new ScopeGuard("AIManager.Tick"))
            {
                m_aiManager.UpdateAll();
            }

            using (new ScopeGuard("BattleManager.Tick"))
            {
                m_battleManager.ClearFinishedBattle();
            }

            using (new ScopeGuard("ActorManager.Tick"))
            {
                m_actorManager.ResetAllActors();
            }

            using (new ScopeGuard("Quest.Tick"))
            {
                m_quest.OnLoaded();
            }

            using (new ScopeGuard("SearchGod.Tick"))
            {
                m_searchGod.Tick();
            }

            using (new ScopeGuard("EffectManager.Tick"))
            {
                m_effectManager.UpdateEffects();
            }

            using (new ScopeGuard("GUIManager.Tick"))
            {
                m_guiManager.UpdateFrame();
            }

            using (new ScopeGuard("Dungeon.Tick"))
            {
                m_dungeon.UpdateRoutines();
            }

            using (new ScopeGuard("CutsceneManager.Tick"))
            {
                m_cutsceneManager.ClearFinished();
            }

            // The masks tick in the order screen, scene, then screen UI, after the cutscene step;
            // all three must exist, which only Init ensures.
            using (new ScopeGuard("ScreenMask.Tick"))
            {
                this.ScreenMask.Tick();
            }

            using (new ScopeGuard("SceneMask.Tick"))
            {
                this.SceneMask.Tick();
            }

            using (new ScopeGuard("ScreenMaskUI.Tick"))
            {
                this.ScreenMaskUI.Tick();
            }

            using (new ScopeGuard("LessonManager.Tick"))
            {
                m_lessonManager.UpdateLessons();
            }
            using (new ScopeGuard("SingleMode.Tick"))
            {
                m_singleMode.TickRoutines();
            }

            using (new ScopeGuard("ResourceManager.Tick"))
            {
                m_resourceManager.ClearBundleCache();
            }
            // The daily reset check is the last step, so it runs once per Tick after every other
            // subsystem has updated for that pass.
            using (new ScopeGuard("TimeTrigger.Tick"))
            {
                m_timeTrigger.CheckDailyReset();
            }          
        }

        /// <summary>
        /// Second update entry, separate from Tick: runs the task manager's post pass, the camera
        /// controller's Tick and the GUI's mouse handling, in that order. How often it runs is
        /// decided by its caller.
        /// </summary>
        public void FixedTick()
        {
            m_taskManager.PostTick2();
            m_cameraController.Tick();
            m_guiManager.HandleMouseInput();
         
        }

        /// <summary>
        /// Static and touches no instance field, so it works even when no GameGlobals exists; it
        /// broadcasts SystemReset with no payload through a static EventBus method, not through
        /// GetSystemController.
        /// </summary>
        public static void ResetSystem()
        {
            EventBus.BroadcastEmpty(MessageKeys.SystemReset);
        }

        public PlatformInfo GetPlatformManager()
        {
            return m_platform;
        }

        public UiManager GetUiManager()
        {
            return m_uiManager;
        }

        public TaskManager TaskManager
        {
            get { return m_taskManager; }
        }

        public SceneManager GetGameFlow()
        {
            return m_sceneManager;
        }

        public CameraController GetCameraController()
        {
            return m_cameraController;
        }

        /// <summary>
        /// Returns the EventBus created in the constructor; Dispose calls ClearAll on this same
        /// bus.
        /// </summary>
        public EventBus GetSystemController()
        {
            return m_eventBus;
        }

        public PlayerManager GetActorManager()
        {
            return m_actorManager;
        }

        public ResourceManager GetResourceManager()
        {
            return m_resourceManager;
        }

        public LocalPlayerController GetLocalPlayerController()
        {
            return m_localPlayerController;
        }

        public InputController GetInputController()
        {
            return m_inputController;
        }

        public LocalLogic GetLocalLogic() 
        {
            return m_localLogic;
        }

        public AiManager GetAiManager()
        {
            return m_aiManager;
        }

        public BattleManager GetBattleManager()
        {
            return m_battleManager;
        }

        public GuiManager GetGuiManager()
        {
            return m_guiManager;
        }

        public EffectManager GetEffectManager()
        {
            return m_effectManager;
        }

        public SingleMode GetSingleMode()
        {
            return m_singleMode;
        }

        public EffectCamera SceneMask
        {
            get { return m_sceneMask; }
        }

        public EffectCamera ScreenMask
        {
            get { return m_screenMask; }
        }

        public EffectCamera ScreenMaskUI
        {
            get { return m_screenMaskUI; }
        }

        public ConfigManager GetDataManager()
        {
            return m_dataManager;
        }

        public NetManager GetNetManager()
        {
            return m_netManager;
        }

        public DungeonManager Dungeon
        {
            get { return m_dungeon; }
        }

        public QuestManager Quest
        {
            get { return m_quest; }
        }

        public SearchGod SearchGod
        {
            get
            {
                return m_searchGod;
            }
        }

        public FriendManager SocialAndWhisper
        {
            get
            {
                return m_socialAndWhisper;
            }
        }

        public AssistantManager Assistant
        {
            get
            {
                return m_assistantManager;
            }
        }

        public UnitStatus WorldBoss
        {
            get { return m_worldBossMgr; }
        }

        public PlayerDataModel Rush
        {
            get
            {
                return m_rushManager;
            }
        }

        public EquipmentInfoPanel GetHudManager()
        {
            return m_hudManager;
        }

        /// <summary>
        /// Returns the object pool; the ConfigManager is returned by GetDataManager.
        /// </summary>
        public ObjectPool GetConfigManager()
        {
            return m_objectPool;
        }

        /// <summary>
        /// Goes through Get, so with no live instance, before construction or after Dispose, it
        /// throws NullReferenceException rather than returning null.
        /// </summary>
        public static ActorController GetMainPlayer()
        {
            return GameGlobals.Get().GetActorManager().MainPlayer;
        }

        public CutsceneManager GetCutsceneManager()
        {
            return m_cutsceneManager;
        }

        /// <summary>
        /// Returns the SoundManager, the same one Dispose tells to destroy its background music.
        /// </summary>
        public SoundManager GetInteractionManager()
        {
            return m_soundManager;
        }

        /// <summary>
        /// Asks the data manager for MultiLanguage on every call rather than caching it, so the
        /// result follows whatever the data manager holds at that moment.
        /// </summary>
        public TextLocalizer GetCurrentUserData()
        {
            return GetDataManager().MultiLanguage();
        }

        /// <summary>
        /// Reads moveSystem from the local player controller on each call, so it reflects that
        /// field's current value.
        /// </summary>
        public PlayerState GetLocalPlayerState()
        {
            return GetLocalPlayerController().moveSystem;
        }

        /// <summary>
        /// Built in the constructor and set nowhere else, since the setter is private; Init calls
        /// StoreVersion on it before starting any subsystem.
        /// </summary>
        public ConfigStore Constants { get; private set; }

        public ExclusiveWindowTracker GetGameSetup()
        {
            return m_gameSetup;
        }

        public DailyResetChecker GetTimeTrigger()
        {
            return m_timeTrigger;
        }

        /// <summary>
        /// The one instance every static accessor returns; written by the constructor and cleared
        /// by Dispose.
        /// </summary>
        private static GameGlobals s_instance;

        /// <summary>
        /// Created in Init, not in the constructor; null until then.
        /// </summary>
        private EffectCamera m_sceneMask;
        private EffectCamera m_screenMask;
        private EffectCamera m_screenMaskUI;

        private PlatformInfo m_platform;
        private SceneManager m_sceneManager;
        private TaskManager m_taskManager;
        private EventBus m_eventBus;
        private PlayerManager m_actorManager;
        private ResourceManager m_resourceManager;
        private LocalPlayerController m_localPlayerController;
        private InputController m_inputController;
        private CameraController m_cameraController;
        private LocalLogic m_localLogic;
        private AiManager m_aiManager;
        private BattleManager m_battleManager;
        private GuiManager m_guiManager;
        private EffectManager m_effectManager;
        private NetManager m_netManager;
        private DungeonManager m_dungeon;
        private QuestManager m_quest;
        private SearchGod m_searchGod;
        private PlayerDataModel m_rushManager;
        private FriendManager m_socialAndWhisper;
        private AssistantManager m_assistantManager;
        private UnitStatus m_worldBossMgr;
        private SingleMode m_singleMode;
        private EquipmentInfoPanel m_hudManager;
        private CutsceneManager m_cutsceneManager;
        private LessonManager m_lessonManager;
        private SoundManager m_soundManager;
        private UiManager m_uiManager;
        private ConfigManager m_dataManager;
        private ExclusiveWindowTracker m_gameSetup;
        /// <summary>
        /// This initializer runs before the constructor body, which assigns a new ObjectPool at
        /// once, so the pool every later call uses is the constructor's.
        /// </summary>
        private ObjectPool m_objectPool = new ObjectPool();
        private DailyResetChecker m_timeTrigger;
      
    }

}
