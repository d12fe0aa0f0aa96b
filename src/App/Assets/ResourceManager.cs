/*
 * Loads game assets by name through an AssetLoaderHub, opens map asset bundles by scene-name
 * prefix, fetches and caches web textures, and runs a coroutine that reads a remote version
 * document, downloads changed bundle archives and a game dll package, checks their CRCs and
 * extracts them. Initialize must run first, because it creates the hub and fills mapBundles with
 * one null slot per series name. PreloadMapBundle later fills a slot, and UnloadMapBundles empties
 * it again. Every typed wrapper calls LoadObjectOut for synchronous loads, and the async request
 * repeats those steps inside a task that finishes on its first tick. Long jobs are coroutines
 * started on TaskManager, which returns a TaskHandle; the stepwise zip and .xbdl decompressors
 * yield progress fractions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;

using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

using ICSharpCode.SharpZipLib.Checksum;
using Compression;
using TaskRuntime;
using Gui;
using AbstractModels;
using global::Gif;
using Logging;
using Handles;
using App.Assets2;
using App.Bootstrap2;
using App.Yaml;
using App.Yaml.Mappings;
using App.Yaml.Sequences;
using App.Yaml.Documents;
using App.Native;
using App.Localization;
using App.Loading.Models;
using Phases.Waits;
using GameDataRecords;
using Ui;
using Game.MessageBox;
using x.Game;

namespace App.Assets
{
    public partial class ResourceManager : ModelBase
    {
        /// <summary>
        /// Call this before any load or map-bundle call, because it creates loaderHub and
        /// mapBundles. It resets the CacheHandle registry before anything else.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("Init ResourceManager");
            CacheHandle.ResetRegistry();
            loaderHub = new AssetLoaderHub();

            // MapSeries is a text resource with one series per line. For a line such as
            // "forest|extra", only the trimmed part before the bar, "forest", becomes the key.
            // Trim also strips a trailing carriage return left by splitting on newline alone. Each
            // key starts with a null bundle, which PreloadMapBundle fills on demand.
            // Dictionary.Add throws on a repeated key, so a name listed twice stops
            // initialization.
            string[] seriesNames = UnityEngine.Resources.Load<TextAsset>("MapSeries").text.Split('\n');
            mapBundles = new Dictionary<string, AssetBundle>();
            foreach (string seriesName in seriesNames) {
                if (seriesName.Contains("|")) {
                    var kvs = seriesName.Split('|');
                    mapBundles.Add(kvs[0].Trim(), null);
                } else {
                    mapBundles.Add(seriesName.Trim(), null);
                }                
			}
        }

        /// <summary>
        /// Unloads every opened map bundle together with its loaded objects, then removes all
        /// series keys. After this, PreloadMapBundle matches nothing until Initialize runs again.
        /// The skill preview bundle is not in mapBundles and stays open.
        /// </summary>
        public void UnloadAllBundles()
        {
            foreach (KeyValuePair<string, AssetBundle> pair in mapBundles)
            {
                if (pair.Value != null)
                {
                    pair.Value.Unload(true);
                }
            }

            mapBundles.Clear();
            loaderHub.InitializeLoaders();
        }

        /// <summary>
        /// Prefixes the name with the GUI texture folder, so "close" becomes "GUItextures/close".
        /// GetTexture then loads it, and LoadObjectOut lowercases it on the way.
        /// </summary>
        public UnityEngine.Texture GetGuiTexture(string name, GameObject gameObject)
        {
            string path = "GUItextures/" + name;
            
            return GetTexture(path, gameObject);
        }

        /// <summary>
        /// Loads a texture. When a GameObject is given, the load's cache handle is added to that
        /// object's ResourceDependency component, and the component is added first if the object
        /// has none. With a null gameObject the handle is simply not recorded.
        /// </summary>
        public Texture GetTexture(string name, GameObject gameObject)
        {
            CacheHandle gdRef = null;
            Texture texture = null;

            // The load goes through the shared instance from GetInstance, not through this object
            // directly.
            texture = ResourceManager.GetInstance().LoadObjectOut<Texture>(name, out gdRef);
            if (gameObject != null)
            {
                x.Game.MonoBehavior.ResourceDependency res = gameObject.GetComponent<x.Game.MonoBehavior.ResourceDependency>();
                if (res == null)
                {
                    res = gameObject.AddComponent<x.Game.MonoBehavior.ResourceDependency>();
                }
                res.m_refs.Add(gdRef);
            }
            return texture;
        }

        /// <summary>
        /// Shuts the hub's loaders down and leaves mapBundles untouched.
        /// </summary>
        public void ClearBundleCache()
        {
            loaderHub.ShutdownLoaders();
        }

        /// <summary>
        /// Null or empty paths are ignored. The path is lowercased to match the keys LoadObjectOut
        /// uses, then handed to the hub's PreloadAsset.
        /// </summary>
        public void ReleaseAsset(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            path = path.ToLower();

            loaderHub.PreloadAsset(path);
        }

        /// <summary>
        /// Same as LoadObjectOut, with the handle discarded.
        /// </summary>
        public object LoadObject(string name, Type type)
        {
            CacheHandle gdRef;

            return this.LoadObjectOut(name, type, out gdRef);
        }

        /// <summary>
        /// Core synchronous load behind every typed wrapper below. Names are lowercased, so
        /// "UI/Panel" and "ui/panel" reach the hub as the same key. gdRef is the CacheHandle the
        /// hub returned, or null when the hub returned the object directly. An empty name returns
        /// null and leaves gdRef null.
        /// </summary>
        public object LoadObjectOut(string name, Type type, out CacheHandle gdRef)
        {
            gdRef = null;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            Type orignType = type;
            name = name.ToLower();

            // Component types cannot be loaded directly, so the prefab GameObject is loaded and
            // the component is taken from it afterwards. For example, LoadObject<Camera>("ui/cam")
            // asks the hub for the GameObject "ui/cam" and returns that object's Camera, or null
            // if it has none.
            bool hasComponentArg = type.IsSubclassOf(typeof(Component)) || type == typeof(Component);

            object obj = null;
            if (hasComponentArg) type = typeof(GameObject);                     // if requested is script, we find the prefab
            obj = loaderHub.LoadAsset(name, type);                              // if is prefab, find it in cache, else load it
            // The hub may wrap the asset in a CacheHandle. The handle is kept for the caller,
            // while obj is replaced by the value the handle holds.
            gdRef = obj as CacheHandle;
            if (gdRef != null)
            {
                obj = gdRef.GetValue();
            }
            GameObject go = obj as GameObject;

            if (go != null)
            {
                // Prefabs that carry DependencyInfo get Recovery called with the lowercased name
                // and the handle id, or -1 when there is no handle.
                x.Game.MonoBehavior.DependencyInfo di = go.GetComponent<x.Game.MonoBehavior.DependencyInfo>();
                if (di != null)
                {
                    di.Recovery(name, gdRef != null ? gdRef.GetId() : -1);
                }
            }

            // orignType still holds the requested component type, because type was swapped to
            // GameObject above.
            if (hasComponentArg && obj != null)
            {
                obj = (obj as GameObject).GetComponent(orignType);
            }

            return obj;
        }

        // LoadObject and LoadObjectOut typed by T, under the names their callers use.
        public T LoadObject<T>(string name) where T : class
        {
            return LoadObject(name, typeof(T)) as T;
        }

        public T Load<T>(string name) where T : class
        {
            return LoadObject<T>(name);
        }

        public T LoadAsset<T>(string name) where T : class
        {
            return LoadObject<T>(name);
        }

        public T LoadGui<T>(string name) where T : class
        {
            return LoadObject<T>(name);
        }

        public T Get<T>(string name) where T : class
        {
            return LoadObject<T>(name);
        }

        public T LoadObjectOut<T>(string name, out CacheHandle handle) where T : class
        {
            return LoadObjectOut(name, typeof(T), out handle) as T;
        }

        public T LoadAsset<T>(string name, out CacheHandle handle) where T : class
        {
            return LoadObjectOut<T>(name, out handle);
        }

        public T LoadWithHandle<T>(string name, out CacheHandle handle) where T : class
        {
            return LoadObjectOut<T>(name, out handle);
        }

        /// <summary>
        /// Loads the asset as a GameObject and returns the T component on its root. Returns null
        /// when the asset is missing or has no T.
        /// </summary>
        public T GetComponentFromAsset<T>(string name) where T : Component
        {
            GameObject go = LoadObject<GameObject>(name);
            if (go == null) return null;

            return go.GetComponent<T>();
        }

        /// <summary>
        /// Works like GetComponentFromAsset, but GetComponentInChildren searches the root first and
        /// then its descendants.
        /// </summary>
        public T GetChildComponentFromAsset<T>(string name) where T : Component
        {
            GameObject go = LoadObject<GameObject>(name);
            if (go == null) return null;

            return go.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Task wrapper for an asset load that TaskManager drives. LoadRoutine is created in the
        /// constructor, but as an iterator it runs nothing until the first Tick. That first
        /// MoveNext runs the whole load and reaches yield break, so the task reports finished after
        /// one Tick. Unlike LoadObjectOut, it does not map component types to GameObject and does
        /// not unwrap the hub's CacheHandle, so Result can be a CacheHandle. GetProgress always
        /// returns 0.
        /// </summary>
        public class AssetLoadRequest : ModelBase, BattleBehaviour, TaskHandle
        {
            public AssetLoadRequest(string name, Type type)
            {
                this.assetName = name;
                this.result = null;
                this.loadRoutine = LoadRoutine();
                this.assetType = type;
            }

            public void LogLoadStart()
            {
                DebugLog.LogInfo("start AsyncLoad:" + this.assetName);
            }

            /// <summary>
            /// Steps the routine once and drops it when MoveNext returns false. IsDone depends on
            /// loadRoutine becoming null, and result is set before that happens.
            /// </summary>
            public void AdvanceLoad()
            {
                if (this.loadRoutine != null && !this.loadRoutine.MoveNext())
                {
                    this.loadRoutine = null;
                }
            }
            
            /// <summary>
            /// OnReset and OnYield are empty, so Finish and Stop leave the request's state
            /// unchanged.
            /// </summary>
            public void OnReset() { }

            public void OnYield(object v) { }

            public bool IsDone()
            { 
                return this.loadRoutine == null;
            }

            public object Result()
            {
                return result;
            }

            // The task interfaces' names for the members above.
            public void OnStart()
            {
                LogLoadStart();
            }

            public void Tick()
            {
                AdvanceLoad();
            }

            public void Finish()
            {
                OnReset();
            }

            public void Stop(object reason)
            {
                OnYield(reason);
            }

            public bool IsFinished
            {
                get { return IsDone(); }
            }

            public object GetResult()
            {
                return Result();
            }

            /// <summary>
            /// The path is lowercased here just as in LoadObjectOut, and Recovery on DependencyInfo
            /// gets the handle id or -1 in the same way.
            /// </summary>
            private IEnumerator LoadRoutine()
            {
                string path = this.assetName.ToLower();
                object obj = ResourceManager.GetInstance().loaderHub.LoadAsset(path, this.assetType);
                CacheHandle gd = obj as CacheHandle;
                GameObject go = null;
                if (gd != null)
                {
                    go = gd.GetValue() as GameObject;
                }
                else
                {
                    go = obj as GameObject;
                }

                if (go != null)
                {
                    x.Game.MonoBehavior.DependencyInfo info = go.GetComponent<x.Game.MonoBehavior.DependencyInfo>();
                    if (info != null)
                    {
                        info.Recovery(path, gd != null ? gd.GetId() : -1);
                    }
                }

                this.result = obj;
                yield break;				
			}
			
            public float GetProgress()
			{
                return 0f;
			}

            private string assetName;

            private IEnumerator loadRoutine;

            private object result;

            private Type assetType;
		}

        /// <summary>
        /// Creates the request and starts it on TaskManager. The returned handle is the request
        /// itself, so its IsFinished and GetResult are what the caller sees.
        /// </summary>
        public TaskHandle LoadAssetAsync<T>(string name) where T : UnityEngine.Object
        {
            AssetLoadRequest req = new AssetLoadRequest(name, typeof(T));
            TaskManager.Instance().StartTask(req, 0);
            return req;
        }

        /// <summary>
        /// Does nothing if Initialize has not created the hub yet.
        /// </summary>
        public void UnloadBundleByName(string path)
        {
            if (loaderHub != null) {
                loaderHub.ReleaseLoader(path);
            }
        }

        /// <summary>
        /// Unloads each opened map bundle with its loaded objects and sets its slot back to null.
        /// The keys are kept, so PreloadMapBundle can open the bundles again. Afterwards, unused
        /// assets are unloaded and a garbage collection is forced.
        /// </summary>
        public void UnloadMapBundles()
        {
            if (this.mapBundles != null)
            {
                // The keys are copied first, because assigning through the indexer while
                // enumerating the dictionary itself would invalidate the enumerator.
                foreach (string key in new List<string>(this.mapBundles.Keys))
                {
                    if (this.mapBundles[key] != null)
                    {
                        DebugLog.LogInfo("unload map bundle: " + key);
                        this.mapBundles[key].Unload(true);

                        UnityEngine.Object.Destroy(this.mapBundles[key]);
                        this.mapBundles[key] = null;
                    }
                }                
            }

            UnityEngine.Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Opens the bundle whose series name is a case-insensitive prefix of the scene name, and
        /// opens it at most once. With the key "forest", the scene "Forest_02" opens
        /// maps/forest.bdl under the bundles directory, and a later call for "forest_03" returns
        /// early because the slot is already filled. The first matching key in enumeration order
        /// wins. A scene that matches no key opens nothing.
        /// </summary>
        public void PreloadMapBundle(string sceneName)
        {
            // The skill preview scene uses its own bundle field instead of a mapBundles slot. Only
            // UnloadSkillPreviews unloads it.
            if (sceneName == "SkillPreviews")
            {
                if (skillPreviewBundle == null)
                {
                    skillPreviewBundle = OpenBundle("maps/SkillPreviews.bdl");
                }
                return;
            }
            foreach (KeyValuePair<string, AssetBundle> pair in this.mapBundles)
            {
                if (sceneName.ToLower().StartsWith(pair.Key.ToLower()))
                {
                    if (this.mapBundles[pair.Key] != null)
                    {
                        return;
                    }
                    // The method returns right after this assignment, so the enumeration does not
                    // continue once the dictionary has changed.
                    this.mapBundles[pair.Key] = this.OpenBundle("maps/" + pair.Key + ".bdl");
                    return;
                }
            }
        }

        /// <summary>
        /// Unloads the skill preview bundle together with its loaded objects, if one was opened.
        /// </summary>
        public void UnloadSkillPreviews()
        {
            if (skillPreviewBundle != null)
            {
                skillPreviewBundle.Unload(true);
            }
        }

        /// <summary>
        /// Starts the update coroutine. It yields false once at the start, and false again if the
        /// version request fails or a CRC does not match. It yields true at the end when nothing is
        /// needed or everything was installed. Other steps yield null or a wait.
        /// </summary>
        public TaskHandle CheckForUpdates()
        {
            return TaskManager.Instance().StartCoroutine(CheckForUpdatesRoutine(), 0);
        }

        /// <summary>
        /// True when gamedll.zip exists in persistent data. CheckForUpdatesRoutine checks this
        /// after extraction to decide whether to call ApplyPendingConfig.
        /// </summary>
        public static bool IsDllPackagePresent()
        {
            return File.Exists(Path.Combine(Application.persistentDataPath, "gamedll.zip"));
        }

        /// <summary>
        /// Restarts the game through the platform manager only when the SDK reports a logged-in
        /// session. Otherwise it does nothing.
        /// </summary>
        public void ApplyPendingConfig()
        {
            if (GameGlobals.GetInstance().GetPlatformManager().IsSdkLoggedIn())
            {
                GameGlobals.GetInstance().GetPlatformManager().RestartGame();
            }
        }

        public TaskHandle LoadWebTexture(string url)
        {
            return TaskManager.Instance().StartCoroutine(LoadWebTextureRoutine(url), 0);
        }

        /// <summary>
        /// The result is the yielded value: a cached or downloaded texture, or null on failure.
        /// Only non-GIF textures are stored in webTextures, so a GIF url is downloaded again on
        /// every call.
        /// </summary>
        private IEnumerator LoadWebTextureRoutine(string url)
        {
            if (this.webTextures.ContainsKey(url))
            {
                yield return this.webTextures[url];
            }
            else
            {
                WWW request = new WWW(url);
                // WWW is polled once per frame until the download completes.
                while (!request.isDone)
                {
                    yield return null;
                }
                if (!string.IsNullOrEmpty(request.error))
                {
                    DebugLog.LogError(request.error);
                    DebugLog.LogError("web texture download failed: " + url);
                    yield return null;
                }
                else
                {
                    byte[] bytes = request.bytes;
                    // When the first three bytes match the values tested here, the data goes to
                    // GifDecoder and only frame 0 becomes an RGBA32 texture. A decoding exception
                    // is logged, and the still-null texture is yielded instead.
                    if (bytes[0] == 71 && bytes[1] == 73 && bytes[2] == 70)
                    {
                        Texture2D gifTexture = null;
                        try
                        {
                            GifDecoder gifData = new GifDecoder(request.bytes);
                            byte[] gifBytes = gifData.GetFramePixels(0);
                            gifTexture = new Texture2D(gifData.Width, gifData.Height, UnityEngine.TextureFormat.RGBA32, false);
                            gifTexture.LoadRawTextureData(gifBytes);
                            gifTexture.Apply();
                            DebugLog.LogInfo("gif load ok: " + url);
                        }
                        catch (Exception)
                        {
                            DebugLog.LogError("gif file load error: " + url);
                        }
                        yield return gifTexture;
                        yield break;
                    }
                    // Any other data is read as a texture Unity decodes. A successful result is
                    // cached under the exact url string.
                    Texture2D texture = request.textureNonReadable;
                    if (texture != null)
                    {
                        this.webTextures[url] = texture;
                        yield return texture;
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Steps in order: resolve the version url, fetch and parse the version document, build a
        /// download list, ask the player, download each file with resume and CRC check, extract the
        /// archives, and restart if a dll package is present.
        /// </summary>
        private IEnumerator CheckForUpdatesRoutine()
        {
            // flag is shared by the message box callbacks and the read callbacks. ok releases the
            // wait loop, and buf is the single read buffer.
            DownloadFlag flag = new DownloadFlag();
            yield return false;

            // The version url comes from the URL_version app setting, or a built-in default when
            // that is empty. A version file in persistent data overrides both with its full text.
            string versionUrl = GameGlobals.GetInstance().GetPlatformManager().GetAppSetting("URL_version");
            if (string.IsNullOrEmpty(versionUrl))
            {
                versionUrl = "http://203.0.113.10/xm/version/";
            }
            string versionFilePath = Path.Combine(Application.persistentDataPath, "version");
            if (File.Exists(versionFilePath))
            {
                versionUrl = File.ReadAllText(versionFilePath);
            }
            // The query carries the local bundle version and the platform. For example, with
            // X_BUNDLE_VERSION 12 it contains version=12, followed by the platform kind.
            string requestUrl = string.Format("{0}?version={1}&platform={2}", versionUrl, GameGlobals.GetInstance().GetPlatformManager().GetAppSetting("X_BUNDLE_VERSION"), GameGlobals.GetInstance().GetPlatformManager().PlatformKind);
            WWW versionRequest = new WWW(requestUrl);
            Debug.Log("get version info from: " + requestUrl);
            while (!versionRequest.isDone)
            {
                yield return null;
            }
            // A failed version request ends the routine with false before anything is downloaded.
            if (!string.IsNullOrEmpty(versionRequest.error))
            {
                Debug.LogError(versionRequest.error);
                yield return false;
                yield break;
            }

            YamlDocument versionArchive = YamlDocument.Parse(versionRequest.text);
            YamlMapping versionDocument = versionArchive.GetRoot() as YamlMapping;
            // Bundles count as outdated when the document's version is above the local
            // X_BUNDLE_VERSION. Remote 13 against local 12 makes upToDate false, while equal
            // numbers keep it true. A non-numeric value makes int.Parse throw.
            int remoteVersion = int.Parse(versionDocument["version"].ToString());
            int localVersion = int.Parse(GameGlobals.GetInstance().GetPlatformManager().GetAppSetting("X_BUNDLE_VERSION"));
            // The NeedDownloadExternalBundles preference takes priority. When it is set, only the
            // external archive is queued, and the per-bundle check below is skipped even if
            // bundles are outdated.
            bool needExternal = PlayerPrefs.GetInt("xml/NeedDownloadExternalBundles", 0) != 0;
            bool upToDate = localVersion >= remoteVersion;
            string baseUrl = versionDocument.GetEntries()["baseUrl"].ToString();
            // A trailing slash is added so file names can be appended directly below.
            if (!baseUrl.EndsWith("/"))
            {
                baseUrl += "/";
            }

            // The GameDataRecord fields carry download data here. Name is the local download path,
            // Description is the extraction target, and id is the url. baseCost is the archive CRC
            // and Level is the archive size in bytes. MaxLevel and upgradeCost are the
            // uncompressed size and CRC. iconPath names the kind: "external", "bundle" or
            // "gamedll".
            List<GameDataRecord> downloadFiles = new List<GameDataRecord>();
            if (needExternal)
            {
                YamlMapping external = versionDocument.GetEntries()["externalBundle"] as YamlMapping;
                GameDataRecord record = new GameDataRecord();
                record.Name = Path.Combine(Application.persistentDataPath, "externalBundle");
                // Description is the bundles directory itself. During extraction, File.Exists on
                // it is false, and the archive is unpacked into that directory's parent, which is
                // persistent data.
                record.Description = GetBundlePath("");
                record.id = baseUrl + external["filename"].ToString();
                record.baseCost = uint.Parse(external["crc"].ToString());
                record.Level = int.Parse(external["size"].ToString());
                record.MaxLevel = 0;
                record.upgradeCost = 0;
                record.iconPath = "external";
                downloadFiles.Add(record);
            }
            else if (!upToDate)
            {
                // A listed bundle is queued only when its local file is missing or differs in
                // length or CRC from the uncompressed values. The archive is fetched as the bundle
                // name plus ".rar" and saved next to the bundle with a ".downloaded" suffix.
                YamlSequence bundles = versionDocument.GetEntries()["bundles"] as YamlSequence;
                foreach (YamlNode node in bundles.GetItems())
                {
                    YamlMapping bundle = node as YamlMapping;
                    string bundleName = bundle["name"].ToString();
                    int uncompSize = int.Parse(bundle["uncompSize"].ToString());
                    uint uncompCrc = uint.Parse(bundle["uncompCrc"].ToString());
                    string bundlePath = GetBundlePath(bundleName);
                    bool needDownload = false;
                    FileInfo localFile = new FileInfo(bundlePath);
                    if (!localFile.Exists)
                    {
                        needDownload = true;
                    }
                    else if (localFile.Length != uncompSize || ComputeFileCrc(localFile.FullName) != uncompCrc)
                    {
                        needDownload = true;
                    }
                    if (needDownload)
                    {
                        GameDataRecord record = new GameDataRecord();
                        record.Name = localFile.FullName + ".downloaded";
                        record.Description = localFile.FullName;
                        record.id = baseUrl + bundleName + ".rar";
                        record.baseCost = uint.Parse(bundle["crc"].ToString());
                        record.Level = int.Parse(bundle["size"].ToString());
                        record.MaxLevel = uncompSize;
                        record.upgradeCost = uncompCrc;
                        record.iconPath = "bundle";
                        downloadFiles.Add(record);
                    }
                }
            }

            YamlMapping gameDll = versionDocument.GetEntries()["gamedll"] as YamlMapping;
            string targetVersionText = gameDll.GetEntries()["version"].ToString();
            Version targetVersion = new Version(targetVersionText);
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Debug.Log("current dll version: " + currentVersion + ", target version: " + targetVersion);
            if (targetVersion > currentVersion)
            {
                GameDataRecord record = new GameDataRecord();
                record.Name = Path.Combine(Application.persistentDataPath, "gamedll.zip");
                record.Description = "";
                record.id = baseUrl + gameDll["filename"].ToString();
                record.baseCost = uint.Parse(gameDll["crc"].ToString());
                record.Level = int.Parse(gameDll["size"].ToString());
                record.MaxLevel = 0;
                record.upgradeCost = 0;
                record.iconPath = "gamedll";
                downloadFiles.Add(record);
            }

            // With nothing to download, the routine ends with true and shows no UI.
            if (downloadFiles.Count == 0)
            {
                Debug.Log("all bundles ok, do not need download!");
                yield return true;
                yield break;
            }

            // Starts a screen mask fade toward fully transparent black, beginning from the current
            // colour, before the prompt appears.
            SceneMaskEffectDat_FadeToColor maskEffect = new SceneMaskEffectDat_FadeToColor();
            maskEffect.m_easingType = EasingType.Default;
            maskEffect.m_useCurrentColor = true;
            maskEffect.m_targetColor = new Color(0f, 0f, 0f, 0f);
            GameGlobals.GetInstance().ScreenMask.StartTransition(maskEffect, 0.1f);

            // The size shown is the sum of the archive sizes. 3,145,728 bytes divide to 3072 KB,
            // which is above 1024, so the text becomes "3.00MB". 512,000 bytes give "500.00KB".
            float size = 0;
            foreach (GameDataRecord file in downloadFiles)
            {
                size += file.Level;
                Debug.Log("Need download: " + file.id);
            }

            size = size / 1024;
            string content = null;
            if (size > 1024)
            {
                size = size / 1024;
                content = string.Format("{0:F2}MB", size);
            }
            else
            {
                content = string.Format("{0:F2}KB", size);
            }

            flag.ok = false;
            GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // The routine waits until the player closes the message box. Both the confirm and the
            // cancel callbacks set flag.ok, so the download starts either way.
            guiManager.OpenMessageBox(localizer.LocalizeFormat("xiazaitishi1", new object[] { "number", content }), MessageBox2.ButtonType.OK, flag.SetOkOnConfirm, null, flag.SetOkOnCancel);
            while (!flag.ok)
            {
                yield return null;
            }

            BaseWindow loadingWindow = GameGlobals.GetInstance().GetGuiManager().OpenLoading(false);
            LoadingViewModel progressData = loadingWindow.DataContext as LoadingViewModel;
            // One 32 KB buffer serves every read. Each BeginRead is awaited before the next
            // starts, so the callback always writes the bytes of its own read.
            flag.buf = new byte[32768];

            int curFileIndex = 0;
            foreach (GameDataRecord file in downloadFiles)
            {
                DownloadState downloadState = new DownloadState();
                curFileIndex++;
                int startPos = 0;
                // An existing partial file allows a resume. If it already has the full size and
                // the archive CRC, the file is skipped. If it is longer than expected, it is
                // deleted and downloaded from 0. Otherwise the download resumes at its current
                // length: 40,000 of 100,000 bytes requests a range from byte 40000 and appends.
                if (File.Exists(file.Name))
                {
                    FileInfo partFile = new FileInfo(file.Name);
                    if (partFile.Length == file.Level && ComputeFileCrc(partFile.FullName) == file.baseCost)
                    {
                        continue;
                    }

                    if (partFile.Length > file.Level)
                    {
                        startPos = 0;
                        partFile.Delete();
                    }
                    else
                    {
                        startPos = (int)partFile.Length;
                    }
                }

                Debug.Log(string.Format("download: {0}, targetPath: {1}", file.id, file.Name));
                progressData.ProWordS = GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("xiazaitishi3", new object[] { "down%", "0%", "down#", string.Format("{0}/{1}", curFileIndex, downloadFiles.Count) });

                HttpWebRequest req = null;
                WebResponse rsp = null;
                downloadState.stream = null;
                downloadState.fileStream = null;
                progressData.AmountValue = 0;

                req = WebRequest.Create(file.id) as HttpWebRequest;
                if (startPos > 0)
                {
                    Debug.Log("from: " + startPos);
                    req.AddRange(startPos);
                }

                // The response is awaited by checking IsCompleted each frame, not by blocking on
                // EndGetResponse. BeginGetResponse requires a callback, so an empty one is passed.
                IAsyncResult asyncResult = req.BeginGetResponse(result => { }, null);
                while (!asyncResult.IsCompleted)
                {
                    yield return null;
                }

                rsp = req.EndGetResponse(asyncResult);
                Debug.Log("Response length: " + rsp.ContentLength);

                downloadState.stream = rsp.GetResponseStream();
                Directory.CreateDirectory(Path.GetDirectoryName(file.Name));
                // Append mode keeps the bytes already on disk, matching the range request, and
                // creates the file if it is absent. The directory is created first because
                // creating a FileStream does not create folders.
                downloadState.fileStream = new FileStream(file.Name, FileMode.Append);
                downloadState.downloadedSize = startPos;

                // downloadedSize starts at the resume offset, so the loop ends once the total
                // reaches the archive size from the version document. The shown progress is that
                // ratio: 16,384 of 65,536 bytes shows 25%.
                while (downloadState.downloadedSize < file.Level)
                {
                    ChunkReader reader = new ChunkReader();
                    reader.downloadState = downloadState;
                    reader.flag = flag;
                    reader.readEnd = false;
                    // OnReadComplete writes the chunk and sets readEnd, possibly on another
                    // thread. The coroutine checks readEnd once per frame.
                    asyncResult = downloadState.stream.BeginRead(flag.buf, 0, flag.buf.Length, reader.OnReadComplete, null);
                    while (!reader.readEnd)
                    {
                        yield return null;
                    }

                    progressData.AmountValue = (float)downloadState.downloadedSize / file.Level;
                    progressData.ProWordS = GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("xiazaitishi3", new object[] { "down%", string.Format("{0}%", (int)(progressData.AmountValue * 100)), "down#", string.Format("{0}/{1}", curFileIndex, downloadFiles.Count) });
                }

                downloadState.stream.Close();
                downloadState.fileStream.Close();
                rsp.Close();

                // The CRC covers the whole file, including any resumed part. A mismatch deletes
                // the file, releases the loading window and ends the routine with false.
                uint crc32 = ComputeFileCrc(file.Name);
                if (crc32 != file.baseCost)
                {
                    Debug.LogError("crc not match: " + file.Name);
                    new FileInfo(file.Name).Delete();
                    loadingWindow.Release();
                    yield return false;
                    yield break;
                }

                Debug.Log("crc check ok: " + file.Name);
                Debug.Log("download ok: " + file.Name);
                yield return null;
            }

            progressData.AmountValue = 1;
            yield return null;

            Debug.Log("all download Ok, start decompress.");

            curFileIndex = 0;
            foreach (GameDataRecord file in downloadFiles)
            {
                curFileIndex++;

                // The dll package is not extracted here. It stays as gamedll.zip, which
                // IsDllPackagePresent checks below.
                if (file.iconPath == "gamedll")
                {
                    continue;
                }

                string srcArchivePath = file.Name;
                string extractTarget = file.Description;
                // Any old target file is removed before extraction so the new one takes its place.
                if (File.Exists(extractTarget))
                {
                    File.Delete(extractTarget);
                }

                // Native code extracts the archive into the target's directory. The loop shows the
                // reported percent each frame until extraction reports done, and the archive
                // handle is closed afterwards.
                IntPtr archive = NativeMethods.arc_openAsset(srcArchivePath);
                NativeMethods.arc_extract(archive, Path.GetDirectoryName(extractTarget));
                while (!NativeMethods.arc_isExtractDone(archive))
                {
                    progressData.AmountValue = NativeMethods.arc_getTotalExtractPercent(archive);
                    progressData.ProWordS = GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("xiazaitishi4", new object[] { "setup%", string.Format("{0}%", (int)(progressData.AmountValue * 100)), "setup#", string.Format("{0}/{1}", curFileIndex, downloadFiles.Count) });
                    yield return null;
                }
                NativeMethods.arc_close(archive);

                // The preference is cleared only after the external archive has been unpacked, so
                // an interrupted run still has it set next time.
                if (file.iconPath == "external")
                {
                    PlayerPrefs.SetInt("xml/NeedDownloadExternalBundles", 0);
                }

                // The downloaded archive is deleted once it has been unpacked.
                File.Delete(srcArchivePath);
            }

            // When a dll package is present, a notice is shown, the routine waits half a second,
            // and ApplyPendingConfig may restart the game. The loading window is released after
            // that.
            if (IsDllPackagePresent())
            {
                progressData.AmountValue = 0;
                progressData.ProWordS = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("regengxin-heipingtishi");

                yield return WaitFactory.CreateTimeWait(0.5f);
                yield return null;

                ApplyPendingConfig();
                yield return null;
            }

            loadingWindow.Release();
            yield return true;
        }

        /// <summary>
        /// Streams the file in 32 KB chunks through SharpZipLib's Crc32, so large bundles are never
        /// read into memory at once. File.OpenRead throws for a missing file.
        /// </summary>
        public static uint ComputeFileCrc(string fn)
        {
            FileStream fs =File.OpenRead(fn);
            byte[] buf = new byte[32768];
            int readed = 0;
            Crc32 crc = new Crc32();
            while((readed = fs.Read(buf, 0, buf.Length)) > 0) {
                crc.Update(new ArraySegment<byte>(buf, 0, readed));
            }

            fs.Close();
            return (uint)crc.Value;
        }

        /// <summary>
        /// Returns the file length cast to int, or 0 for a missing file.
        /// </summary>
        static int GetFileSize(string fileName)
        {
            var fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists) {
                return (int)fileInfo.Length;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Extracts the single zip entry whose name equals the file name of destFn; for example,
        /// destFn ".../bundles/a.bdl" reads entry "a.bdl" from srcFn. Errors are logged, not
        /// thrown, and the streams that were opened are closed in finally. A failure can leave a
        /// partial or empty destFn.
        /// </summary>
        public static void ExtractZipEntry(string srcFn, string destFn)
        {
            ZipFile zf = null;
            FileStream fs = null;
            Stream stm = null;

            try {
                zf = new ZipFile(srcFn);
                var entry = zf.GetEntry(Path.GetFileName(destFn));
                stm = zf.GetInputStream(entry);

                fs = File.Create(destFn);
                byte[] buf = new byte[1024 * 1024];
                int readed = 0;
                while ((readed = stm.Read(buf, 0, buf.Length)) > 0) {
                    fs.Write(buf, 0, readed);
                }
            } catch(Exception ex) {
                Debug.LogError(ex.ToString());
            } finally {
                if (stm != null) stm.Close();
                if (fs != null) fs.Close();
                if (zf != null) zf.Close();
            }
        }

        public TaskHandle ExtractZipAsync(string path, string targetPath)
        {
            return TaskManager.Instance().StartCoroutine(ExtractZipRoutineFactory(path, targetPath), 0);
        }

        /// <summary>
        /// Stepwise form of ExtractZipEntry for TaskManager. After each chunk of up to 1 MB is
        /// written, it yields the fraction copied: 2 MB of an 8 MB entry yields 0.25. A final 1.0
        /// follows the loop, and the streams are closed on the step after that.
        /// </summary>
        public static IEnumerator ExtractZipRoutineFactory(string path, string targetPath)
        {
            ZipFile zf = null;
            FileStream outputStream = null;
            Stream inputStream = null;

            zf = new ZipFile(path);
            ZipEntry zipEntry = zf.GetEntry(Path.GetFileName(targetPath));
            inputStream = zf.GetInputStream(zipEntry);

            outputStream = File.Create(targetPath);
            byte[] buffer = new byte[1024 * 1024];
            int bytesRead = 0;
            int totalBytesRead = 0;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0) {
                outputStream.Write(buffer, 0, bytesRead);
                totalBytesRead += bytesRead;

                yield return (float)((double)totalBytesRead / zipEntry.Size);
            }
            yield return 1.0f;

            if (inputStream != null) inputStream.Close();
            if (outputStream != null) outputStream.Close();
            if (zf != null) zf.Close();
        }

        /// <summary>
        /// Decodes an .xbdl file to targetPath. The file holds a 5-byte LZMA properties header,
        /// then an 8-byte little-endian uncompressed size, then the compressed stream. Errors are
        /// logged, not thrown.
        /// </summary>
        public static void DecompressXbdlFile(string path, string targetPath)
        {
            FileStream fs = null;
            FileStream fs2 = null;

            try {
                Debug.Log("Decompress file, from: " + path + ", to: " + targetPath);
           
                fs = File.OpenRead(path);
                fs2 = File.Create(targetPath);
                byte[] header = new byte[5];
                if (fs.Read(header, 0, 5) != 5)
                {
                    throw new Exception("input .xbdl is too short");
                }
                LzmaDecoder decoder = new LzmaDecoder();
                decoder.SetDecoderProperties(header);
                long expectedSize = 0L;
                
                int i;
                // The size bytes are little-endian: 00 10 00 00 00 00 00 00 gives 0x1000, which is
                // 4096 bytes.
                for (i = 0; i < 8; i++)
                {
                    int value = fs.ReadByte();
                    if (value < 0)
                    {
                        throw new Exception("Can't Read 1");
                    }
                    expectedSize |= ((long)((byte)value) << (8 * i));
                }

                // Everything after the 13 header bytes is passed as compressed input.
                long remainingSize = fs.Length - fs.Position;

                decoder.Code(fs, fs2, remainingSize, expectedSize, null);
                Debug.Log("decompress ok!");
            } catch (Exception e){
                Debug.LogError(e.ToString());
            } finally {
                if (fs != null) fs.Close();
                if (fs2 != null) fs2.Close();
            }
        }

        public static TaskHandle DecompressXbdlAsync(string path, string targetPath)
        {
            return TaskManager.Instance().StartCoroutine(DecompressXbdlRoutineFactory(path, targetPath), 0);
        }

        /// <summary>
        /// Stepwise form of DecompressXbdlFile. The header is read the same way, then each ulong
        /// from the decoder.ffe enumerator is yielded as a fraction of the expected size: 1,048,576
        /// of 4,194,304 yields 0.25. Unlike the blocking form, a short header throws out of the
        /// iterator.
        /// </summary>
        public static IEnumerator DecompressXbdlRoutineFactory(string path, string targetPath)
        {
            FileStream inputStream = null;
            FileStream outputStream = null;

            Debug.Log("Decompress file, from: " + path + ", to: " + targetPath);
           
            inputStream = File.OpenRead(path);
            outputStream = File.Create(targetPath);
            byte[] header = new byte[5];
            if (inputStream.Read(header, 0, 5) != 5)
            {
                throw new Exception("input .xbdl is too short");
            }
            LzmaDecoder decoder = new LzmaDecoder();
            decoder.SetDecoderProperties(header);
            long expectedSize = 0L;
                
            int i;
            for (i = 0; i < 8; i++)
            {
                int value = inputStream.ReadByte();
                if (value < 0)
                {
                    throw new Exception("Can't Read 1");
                }
                expectedSize |= ((long)((byte)value) << (8 * i));
            }

            long remainingSize = inputStream.Length - inputStream.Position;

            var decodeEnumerator = decoder.ffe(inputStream, outputStream, remainingSize, expectedSize, null);
            while (decodeEnumerator.MoveNext()) {
                ulong decodedBytes = decodeEnumerator.Current;
	            yield return (float)((double)decodedBytes / expectedSize);
			}
                
            inputStream.Close();
            outputStream.Close();
            yield return 1.0f;

            Debug.Log("decompress ok!");
        }

        /// <summary>
        /// Opens a bundle from the bundles directory through the hub's static LoadBundle and logs
        /// the outcome. A null result leaves the caller's slot empty, so PreloadMapBundle tries
        /// again on a later call.
        /// </summary>
        private AssetBundle OpenBundle(string name)
        {
            string path = ResourceManager.GetBundlePath(name);
            AssetBundle ab = AssetLoaderHub.LoadBundle(path);
            if (ab == null)
            {
                Debug.LogError("Open assetbundle failed: " + path);
            }
            else
            {
                Debug.Log("Open assetbundle ok: " + path);
            }
            return ab;
        }
    
        /// <summary>
        /// Bundles and caches both live under Application.persistentDataPath.
        /// </summary>
        public static string GetBundlesDirectory()
        {
            return Path.Combine(Application.persistentDataPath, "bundles");
        }

        public static string GetCachesDirectory()
        {
            return Path.Combine(Application.persistentDataPath, "caches");
        }

        public static string GetCachePath(string fileName)
        {
            return Path.Combine(GetCachesDirectory(), fileName);
        }

        /// <summary>
        /// Flattens a path into a single lowercased file name in the caches directory:
        /// "UI/Icons/Foo.png" becomes "ui_icons_foo.png".
        /// </summary>
        public static string GetSafeCachePath(string path)
        {
            return Path.Combine(GetCachesDirectory(), path.ToLower().Replace('/', '_'));
        }

        public static string GetBundlePath(string file)
        {
            return Path.Combine(GetBundlesDirectory(), file);
        }

        /// <summary>
        /// Returns the resource manager from GameGlobals when its instance exists, and
        /// UiBootstrap's primary service otherwise.
        /// </summary>
        public static ResourceManager GetInstance()
        {
            if (GameGlobals.GetInstance() != null)
            {
                return GameGlobals.GetInstance().GetResourceManager();
            }
            else
            {
                return UiBootstrap.GetInstance().GetPrimaryService();
            }
        }

        /// <summary>
        /// Shared state for one update run: ok gates the message box wait, and buf is the download
        /// read buffer.
        /// </summary>
        private sealed class DownloadFlag
        {
            public bool ok;

            public byte[] buf;

            public void SetOkOnConfirm()
            {
                ok = true;
            }

            public void SetOkOnCancel()
            {
                ok = true;
            }
        }

        /// <summary>
        /// Per-file download state: the response stream, the local file being appended to, and the
        /// byte count including any resumed offset.
        /// </summary>
        private sealed class DownloadState
        {
            public Stream stream;

            public FileStream fileStream;

            public int downloadedSize;
        }

        /// <summary>
        /// Completion target for one BeginRead. A fresh reader per chunk ensures a readEnd left
        /// over from an earlier chunk cannot end the wait early.
        /// </summary>
        private sealed class ChunkReader
        {
            public DownloadState downloadState;

            public DownloadFlag flag;

            public bool readEnd;

            /// <summary>
            /// Finishes the read, appends and flushes the bytes, and adds their count before
            /// setting readEnd, so the new total is in place when readEnd becomes true.
            /// </summary>
            public void OnReadComplete(IAsyncResult result)
            {
                int read = downloadState.stream.EndRead(result);
                downloadState.fileStream.Write(flag.buf, 0, read);
                downloadState.fileStream.Flush();
                downloadState.downloadedSize += read;
                readEnd = true;
            }
        }

        /// <summary>
        /// Only webTextures is created here. mapBundles and loaderHub stay null until Initialize
        /// runs.
        /// </summary>
        public ResourceManager()
        {
            this.webTextures = new Dictionary<string, Texture2D>();
        }

        /// <summary>
        /// Maps each series name to its opened bundle, or to null until PreloadMapBundle opens it.
        /// </summary>
        private Dictionary<string, AssetBundle> mapBundles;

        /// <summary>
        /// Downloaded non-GIF textures, keyed by the exact url.
        /// </summary>
        private Dictionary<string, Texture2D> webTextures;

        /// <summary>
        /// Opened only for the "SkillPreviews" scene and kept outside mapBundles.
        /// </summary>
        private AssetBundle skillPreviewBundle;

        /// <summary>
        /// Created by Initialize. Instance-level loads, preloads and bundle releases all go through
        /// it.
        /// </summary>
        private AssetLoaderHub loaderHub;
    }
}
