/*
 * Starts the game from a Unity object that survives level loads. Awake sets the language, sleep
 * and frame-rate options and starts the Bootup coroutine. On first boot Bootup shows two logos and
 * extracts bundles if needed. It then builds GameGlobals, plays the opening, fetches a notice,
 * fades out and starts scene loading. Update and LateUpdate tick GameGlobals every frame. A
 * SystemReset event runs DoReset, which replaces this object with a fresh one, so bootstrapping
 * repeats without the first-boot steps.
 */
using App.Events;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using x.Game.MonoBehavior;
using App;
using App.Assets;
using App.Localization;
using App.TestingData;
using App.TestingUi;
using App.Yaml.Documents;
using App.Yaml.Mappings;
using ArmyEvents;
using Logging;
using Messages;
using Client.Platform;

namespace x.Game
{
    class Bootstrap : MonoBehaviour
    {
        /// <summary>
        /// This is static, so it survives the object replacement in DoReset. Once Bootup has run,
        /// every later boot skips the logos and the bundle extraction.
        /// </summary>
        static bool m_firstBoot = true;

        private void Awake()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            TextLocalizer.currentLanguage = PlatformInfo.ResolveLanguage();

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Debug.Log("dataPath:" + Application.dataPath);
            Debug.Log("persistentDataPath:" + Application.persistentDataPath);
            Debug.Log("streamingAssetsPath:" + Application.streamingAssetsPath);

            // With no persistent data path the object is destroyed and the app quits before any
            // boot work starts, because later steps read files there.
            if (string.IsNullOrEmpty(Application.persistentDataPath))
            {
                Destroy(gameObject);
                Application.Quit();
                return;
            }

            // The object persists across level loads, so only DoReset's explicit DestroyImmediate
            // ends it.
            DontDestroyOnLoad(gameObject);

            StartCoroutine(Bootup());

            Application.backgroundLoadingPriority = ThreadPriority.Low;

            // If a file named nofpslimit exists in persistent data, targetFrameRate is left as it
            // is.
            if (!File.Exists(Path.Combine(Application.persistentDataPath, "nofpslimit")))
            {
                // A device spec of 2 or higher, once cast to int, sets a target of 0; any lower
                // value caps the rate at 30.
                if ((int)PlatformInfo.GetDeviceSpec() >= 2)
                {
                    Application.targetFrameRate = 0;
                }
                else
                {
                    Application.targetFrameRate = 30;
                }
            }
        }

        /// <summary>
        /// Loads the empty scene, waits one frame, then destroys this object. That destruction runs
        /// OnDestroy, which unsubscribes and disposes GameGlobals. A new object is then built with
        /// the same component type, and its Awake starts bootstrapping again.
        /// </summary>
        IEnumerator DoReset()
        {
            DebugLog.LogInfo("system reset!!");
            ResourceManager.GetInstance().PreloadMapBundle("empty");
            Application.LoadLevel("empty");
            yield return null;

            DestroyImmediate(gameObject);
            new GameObject("bootstrap", GetType());
        }

        private void OnDestroy()
        {
            if (m_subSystemReset != null)
            {
                m_subSystemReset.Unsubscribe();
                m_subSystemReset = null;
            }
            GameGlobals.GetInstance().Dispose();
        }

        /// <summary>
        /// Returns true only when the LocalBundlesOk preference is 1 and the stored bundle version
        /// equals the app's metadata version. For example, a stored default of "0" against metadata
        /// 5 returns false, which triggers extraction. int.Parse throws on a non-numeric string.
        /// </summary>
        bool CheckBuiltinRes()
        {
            var localVersion = int.Parse(PlayerPrefs.GetString("xml/LocalBundlesVersion", "0"));
            DebugLog.LogInfo("local bundle version: " + localVersion);
            var appVersion = int.Parse(PlatformInfo.GetMetadata("X_BUNDLE_VERSION"));
            DebugLog.LogInfo("app bundle version: " + appVersion);
            return PlayerPrefs.GetInt("xml/LocalBundlesOk", 0) == 1 && appVersion == localVersion;
        }

        IEnumerator Bootup()
        {
            if (m_firstBoot)
            {
                GameObject prefab = Resources.Load<GameObject>("Platform/StartLogo");
                GameObject obj = Instantiate(prefab) as GameObject;
                // Unity's null comparison treats a destroyed object as null, so this loop waits
                // until the logo destroys itself.
                while (obj != null)
                {
                    yield return null;
                }
                prefab = Resources.Load<GameObject>("Platform/SoltaTraLogo");
                obj = Instantiate(prefab) as GameObject;
                while (obj != null)
                {
                    yield return null;
                }
                Camera.main.backgroundColor = Color.black;
                yield return null;

                if (!CheckBuiltinRes())
                {
                    GameObject bundleExtractor = new GameObject("extractBuiltins");
                    bundleExtractor.AddComponent<ExtractBuiltins>();
                    // This waits in the same way until the extractor component destroys its own
                    // object.
                    while (bundleExtractor != null)
                    {
                        yield return null;
                    }
                }
            }

            m_firstBoot = false;

            new GameGlobals();

            GameGlobals.GetInstance().Init();

            // The subscription is made after Init, and its handler restarts bootstrapping through
            // DoReset on this instance.
            m_subSystemReset = EventBus.Subscribe(MessageKeys.SystemReset);
            m_subSystemReset.Handler = (ArmyEvent args) => { StartCoroutine(DoReset()); };

            GameObject objFPS = new GameObject("fps");
            // The FPS object is parented to this one, so it is destroyed along with it during a
            // reset.
            objFPS.transform.parent = transform;
            objFPS.transform.position = new Vector3(0f, 1f, 0f);
            objFPS.AddComponent<FPS>();
            objFPS.AddComponent<DebugTools.DebugPanel>();
            
            ResourceManager.GetInstance().ApplyPendingConfig();

            // An OpeningViewed value of 0 or 1 plays the opening. The loop waits while IsOpening
            // is true, then stores 2 so later boots skip it.
            if(GameGlobals.GetInstance().GetLocalLogic().OpeningViewed < 2)
                GameGlobals.GetInstance().GetSingleMode().StartOpening();

            while (GameGlobals.GetInstance().GetSingleMode().IsOpening)
            {
                yield return null;
            }

            GameGlobals.GetInstance().GetLocalLogic().OpeningViewed = 2;

            // Fades from the current colour to transparent black over 0.5 seconds. This task is
            // not awaited; the variable is reused for the fade-out below.
            var screenMaskData = new SceneMaskEffectDat_FadeToColor();
            screenMaskData.m_easingType = EasingType.Default;
            screenMaskData.m_useCurrentColor = true;
            screenMaskData.m_targetColor = new Color(0f, 0f, 0f, 0f);
            var task = GameGlobals.GetInstance().ScreenMask.StartTransition(screenMaskData, 0.5f);

            var urls = GameGlobals.GetInstance().GetPlatformManager().GetAppSetting("URL_urls");
            var pUrls = Path.Combine(Application.persistentDataPath, "urls");
            // If a file named urls exists in persistent data, its full text replaces the app
            // setting's base URL.
            if (File.Exists(pUrls))
            {
                urls = File.ReadAllText(pUrls);
            }

            // With base U, SDK version S and game version G, the request is
            // U?platform=S&version=G.
            var uri = string.Format("{0}?platform={1}&version={2}", urls, GameGlobals.GetInstance().GetPlatformManager().GetSdkVersion(), GameGlobals.GetInstance().GetPlatformManager().GameVersion);
            Debug.Log("request: " + uri);
            GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(null, GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
            WWW w = new WWW(uri);

            while (!w.isDone)
                yield return null;
            GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();

            // On a request error, the error is only logged and the flow continues to the fade-out.
            if(string.IsNullOrEmpty(w.error))
            {
                DebugLog.LogInfo("response: " + w.text);
                var json = YamlDocument.Parse(w.text);
                var dic = json.GetRoot() as YamlMapping;
                // The notice is shown unless SdkVersion is 3 or the mapping's notice value is
                // empty.
                if (GameGlobals.GetInstance().GetPlatformManager().SdkVersion != 3 && !string.IsNullOrEmpty(dic["notice"].ToString()))
                {
                    System.Action adjust = null;
                    TestingViewModel.TestDescriptionText = dic["notice"].ToString();
                    bool destroyTesting = false;
                    // The testing window appears unless the xml/testing preference is 1. Closing
                    // it sets destroyTesting, which ends the wait loop; otherwise the flag is set
                    // at once.
                    if (PlayerPrefs.GetInt("xml/testing") != 1)
                    {
                        var msgBox = GameGlobals.GetInstance().GetGuiManager().OpenTestingActivity() as TestingWindow;
                        if (adjust == null)
                        {
                            adjust = () => { destroyTesting = true; };
                        }

                        msgBox.onClose = adjust;
                    }
                    else
                        destroyTesting = true;

                    while (!destroyTesting)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                DebugLog.LogError(w.error);
            }
            // Reuses the same data to fade to opaque black, and this time waits for completion
            // before scene loading starts.
            screenMaskData.m_targetColor = new Color(0f, 0f, 0f, 1f);
            task = GameGlobals.GetInstance().ScreenMask.StartTransition(screenMaskData, 0.5f);
            while (!task.IsDone())
            {
                yield return null;
            }
            GameGlobals.GetInstance().GetPlatformManager().StartSceneLoad();
        }

        void OnPlatformMessage(string msg)
        {
            DebugLog.LogInfo("onPlatformMessage: " + msg);
            // Logs the message and passes it unchanged to the platform manager.
            GameGlobals.GetInstance().GetPlatformManager().HandleSdkMessage(msg);
        }

        private void Update()
        {
            // This guard skips ticking while GetInstance returns null.
            if (GameGlobals.GetInstance() != null)
            {
                GameGlobals.GetInstance().Tick();
            }
        }

        private void LateUpdate()
        {
            if (GameGlobals.GetInstance() != null)
            {
                // LateUpdate runs once per frame after Update, so FixedTick is tied to frames
                // here, not physics steps.
                GameGlobals.GetInstance().FixedTick();
            }
        }

        /// <summary>
        /// The subscription is kept so OnDestroy can unsubscribe it before GameGlobals is disposed.
        /// </summary>
        private EventSubscription m_subSystemReset = null;
    }
}
