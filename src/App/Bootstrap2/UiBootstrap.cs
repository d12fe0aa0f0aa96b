/*
 * Builds the persistent GUI root object and owns the GUI services. The constructor publishes
 * itself as the static instance, so GetInstance returns null before one is constructed and the
 * latest one afterwards. CreateUiRoot sets up the root GameObject, its camera and UI event camera,
 * then creates the event bus, task manager, resource manager and template registry; the getters
 * return null until it has run.
 */
using TemplateRegistries;
using App.Events;
using TaskRuntime;
using Gui;
using App.Assets;
using UnityEngine;
using x.Game;

// GUI系统类
// 负责该系统初始化
// 维护上/下文
namespace App.Bootstrap2
{
    class UiBootstrap
    {
        private static UiBootstrap instance;
        public UiBootstrap()
        {
            instance = this;
        }
        public static UiBootstrap GetInstance()
        {
            return instance;
        }
        private ResourceManager resourceManager;
        public ResourceManager GetPrimaryService()
        {
            return resourceManager;
        }
        private TaskManager taskManager;
        public TaskManager TaskManager
        {
            get { return taskManager; }
        }
        private TemplateRegistry templateRegistry;
        public TemplateRegistry GetSecondaryService()
        {
            return templateRegistry;
        }
        private EventBus eventBus;
        public EventBus GetTertiaryService()
        {
            return eventBus;
        }
        private UIRoot uiRoot;
        public void CreateUiRoot()
        {
            GameObject tUIRootObj = new GameObject("UIRoot");
            // Keeps the UI root alive across scene loads.
            Object.DontDestroyOnLoad(tUIRootObj);

            uiRoot = tUIRootObj.AddComponent<UIRoot>();
            uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
            uiRoot.manualHeight = GuiManager.MaxWindowSize;
            UnityEngine.Camera tCamera = tUIRootObj.AddComponent<UnityEngine.Camera>();
            // Clearing only depth, with a depth of 100, draws the GUI over the output of cameras
            // with lower depth; the clip planes from -2 to 2 keep only objects in a thin slab
            // around the camera.
            tCamera.clearFlags = CameraClearFlags.Depth;
            tCamera.orthographic = true;
            tCamera.orthographicSize = 1f;
            tCamera.farClipPlane = 2f;
            tCamera.nearClipPlane = -2f;
            tCamera.cullingMask = Layers.GUIMask;
            tCamera.depth = 100f;

            UICamera tUICamera = tUIRootObj.AddComponent<UICamera>();
            tUICamera.eventType = UICamera.EventType.UI_3D;
            tUICamera.eventReceiverMask = (LayerMask)Layers.GUIMask;
            


            tUIRootObj.layer = Layers.GUI;



            eventBus = new EventBus();
            
            taskManager = new TaskManager();
            resourceManager = new ResourceManager();
            templateRegistry = new TemplateRegistry();

            // Every service is created before any of them is set up, then they are reset,
            // initialized and flushed in that order.
            taskManager.Reset();

            resourceManager.Initialize();

            templateRegistry.Flush();

        }

        /// <summary>
        /// Calls Tick2 on the task manager, so it throws NullReferenceException if CreateUiRoot has
        /// not run.
        /// </summary>
        public void StopTasks()
        {
            taskManager.Tick2();
        }
    }
}
