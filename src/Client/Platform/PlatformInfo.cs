/*
 * Connects the game to the native Android platform layer: it classifies the device by memory,
 * creates the platform object outside the editor, and forwards SDK calls to it, returning defaults
 * when it is absent. Startup runs through StartSceneLoad, whose coroutine checks for updates and
 * then either opens a login screen or repeats LoginTask until a session exists. The SDK reports
 * back with YAML text passed to HandleSdkMessage, which dispatches on msg_type, serves waiting
 * social-info callbacks and then forwards the message to the platform. PayTask waits first for the
 * SDK's payment callback and then for a server confirmation event. The login session is shared
 * state: tasks clear it while a login is pending, and a successful reply replaces it.
 */
using TaskRuntime;
using App.Events;
using x.Platform;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Client.Platform;
using App.Net;
using Gui;

using App;
using App.Assets;
using App.Endpoints;
using App.Native;
using App.Notices;
using App.Session;
using App.TextTables;
using App.Yaml;
using App.Yaml.Documents;
using App.Yaml.Mappings;
using App.Yaml.Scalars;

using global::x.Game;
using global::x.Game.GUI;

using ArmyEvents;
using Game.Client;
using Game.MessageBox;
using Localization;
using Logging;
using Messages;
using Phases.Waits;

namespace Client.Platform {

    public class PlatformInfo
    {
        /// <summary>
        /// State code that the code treats as the plain initialized case: SdkVersion returns it
        /// when there is no platform, InitPlatform skips the decrypt hook for it, and SceneLoadTask
        /// goes straight to the login screen on it.
        /// </summary>
        private const int SdkStateInitOk = 3;

        /// <summary>
        /// Null in the editor and before InitPlatform; most members check it and fall back to a
        /// default value or do nothing.
        /// </summary>
        Client.Platform.PlatformBase mPlatform;
        /// <summary>
        /// Set once by the static constructor and read through GetDeviceSpec and GetApplyShadow.
        /// </summary>
        static DeviceSpec mDeviceSpec;
        /// <summary>
        /// Current login session; SceneLoadTask and LoginTask set it to null while a login is
        /// pending, and a successful login replaces it with a session carrying the SDK's reply.
        /// </summary>
        UserSession mLoginData;
        /// <summary>
        /// Callers waiting for one social-info reply; the first registration sends the request, and
        /// HandleSdkMessage empties the list after calling them all.
        /// </summary>
        List<System.Action<EndpointSet>> socialInfoCallbacks = new List<System.Action<EndpointSet>>();

        static PlatformInfo()
        {
            // SystemInfo.systemMemorySize is in megabytes, so 300 gives Low, 768 gives Medium and
            // 2048 gives High.
            UnityEngine.Debug.Log("mem size: " + SystemInfo.systemMemorySize);
            if(SystemInfo.systemMemorySize < 512) mDeviceSpec = DeviceSpec.Low;
            else if(SystemInfo.systemMemorySize < 1024) mDeviceSpec = DeviceSpec.Medium;
            else mDeviceSpec = DeviceSpec.High;
        }

        public PlatformInfo()
        {
            // Starts with an empty session so Session is non-null before any login.
            mLoginData = new UserSession();
        }

        public void ForwardStringToSdk(string url)
        {
            if(mPlatform != null) mPlatform.Init(url);
        }

        public void InitPlatform()
        {
            UnityEngine.Debug.Log("Init PlatformManager");

            // In the editor no platform is created, so the class runs on its defaults and
            // SceneLoadTask opens the login screen directly.
            if(Application.isEditor == false)
            {
                mPlatform = new App.Android.AndroidPlatform();

                // Reads the new platform's state; unless it equals SdkStateInitOk, resource data
                // is routed through DecryptData.
                if(SdkVersion != SdkStateInitOk) 
                    ResourceDecoder.DecryptHandler = DecryptData;
            }
        }

        /// <summary>
        /// Schedules each notice-table row at its time on today and on each of the next six days,
        /// skipping times already stored or in the past. The pending set is saved back to
        /// PlayerPrefs as keys joined by '|'. GetMessageKind supplies the hour and GetMessageCode
        /// the minute, and the DateTime constructor throws for values outside 0-23 or 0-59.
        /// </summary>
        void ScheduleLocalNotifications()
        {
            if(mPlatform == null) return;

            DateTime now = DateTime.Now;
            TextTable notifies = GameGlobals.Instance().GetDataManager().GetNoticeTable();

            string currentNotifies = PlayerPrefs.GetString("xml/LocalNotifications", "");
            HashSet<string> currentKeys = new HashSet<string>();

            string[] arr = currentNotifies.Split('|');
            DateTime t;
            foreach(string s in arr)
            {
                // Keys that fail to parse or lie in the past are dropped, so the stored list keeps
                // only future times; an empty stored string splits into one empty entry that fails
                // to parse.
                if( DateTime.TryParseExact(s, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out t) && t > now)
                {
                    currentKeys.Add(s);
                }
            }

            string appName = GetAppSetting("X_APP_NAME");

            List<NoticeMessage> list = new List<NoticeMessage>();
            list.AddRange(notifies.GetRows());

            foreach(NoticeMessage n in list)
            {
                // Example: a row with hour 20 and minute 30, run at 21:00. At i = 0 it gives today
                // at 20:30, which is past and skipped; i = 1 to 6 give the next six days at 20:30,
                // each scheduled unless its key is already stored.
                for(int i = 0; i < 7; i++)
                {
                    DateTime newGEN = new DateTime(now.Year, now.Month, now.Day, n.GetMessageKind(), n.GetMessageCode(), 0);
                    // The day offset is added after construction, so DateTime rolls over month and
                    // year ends correctly.
                    newGEN = newGEN.AddDays(i);

                    string key = newGEN.ToString("yyyyMMddHHmm");

                    if(currentKeys.Contains(key) == false && newGEN > now)
                    {
                        mPlatform.ScheduleLocalNotification(appName, n.content, 
                                                 newGEN.Year, newGEN.Month, newGEN.Day, newGEN.Hour, newGEN.Minute);

                        // Adding the key at once also keeps two rows with the same hour and minute
                        // from scheduling the same time twice.
                        currentKeys.Add(key);
                    }
                }
            }

            // Rewrites the stored list from the surviving and new keys, so expired entries leave
            // PlayerPrefs.
            currentNotifies = string.Join("|", currentKeys.ToArray());

            DebugLog.LogInfo("currentNotifies: " + currentNotifies);

            PlayerPrefs.SetString("xml/LocalNotifications", currentNotifies);
        }

        public void ClearState() {}

        /// <summary>
        /// Returns the platform's state code, or SdkStateInitOk when no platform exists, so editor
        /// runs behave like an initialized SDK.
        /// </summary>
        public int SdkVersion
        {
            get
            {
                if(mPlatform != null) return mPlatform.GetState();

                return SdkStateInitOk;
            }
        }

        /// <summary>
        /// Fixed to "android" whatever the running platform is, as is PlatformKind.
        /// </summary>
        public static string PlatformIdentifier { get { return "android"; } }

        public UserSession Session
        {
            get { return mLoginData; }
        }

        public string GameVersion
        {
            get
            {
                if(mPlatform != null) return mPlatform.GetVersion();
                return "1.0.0";
            }
        }

        public string GetAppSetting(string name)
        {
            if(mPlatform != null) return mPlatform.GetAppSetting(name);
            // Empty string when no platform exists.
            return "";
        }

        // Members of this class under the names other files call them by (the short names follow
        // the declaration order).
        public int GetSdkVersion() { return SdkVersion; }

        // Called by GameGlobals every frame; nothing here polls per frame (SDK messages come in
        // through HandleSdkMessage), so it does nothing.
        public void Tick() { }

        // Called by DebugLog with every Unity log message.
        public void PostMsg(string msg) { if(mPlatform != null) mPlatform.PostMsg(msg); }

        // Called by LocalLogic.LeaveBattle before the system reset; nothing in this class
        // reconnects (NetManager.Reset on SystemReset leaves the connection NotConnect), so there
        // is nothing to suppress here.
        public void IgnoreReconnect() { }

        /// <summary>
        /// Each of these static helpers opens the Java agent class, makes one static call and
        /// disposes the class handle through using.
        /// </summary>
        public static string GetTelecomOperator()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                return jc.CallStatic<string>("getTelecomOper");
            }
        }

        /// <summary>
        /// Maps the default Java locale to a language code and keeps it only if it appears in the
        /// space-separated X_LANGUAGES metadata. Otherwise it falls back to X_DEFAULT_LANG, or to
        /// "chs" when that is empty or the text "null". Example: the locale zh_HK becomes "cht"; if
        /// X_LANGUAGES is "chs eng", "cht" is missing and the default is used.
        /// </summary>
        public static MultiLanguageType ResolveLanguage()
        {
            string lang = "";
            using (AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale"))
            {
                using (AndroidJavaObject localeObj = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    lang = localeObj.Call<string>("toString");
                    UnityEngine.Debug.Log("system lang: " + lang);

                    // Locales other than these four pass through in raw toString form, such as
                    // "fr_FR", and match only if that exact text is listed.
                    switch(lang)
                    {
                    case "en_US": lang = "eng"; break;
                    case "zh_CN": lang = "chs"; break;
                    case "zh_TW":
                    case "zh_HK": lang = "cht"; break;
                    }
                }
            }

            try
            {
                string[] languages = GetMetadata("X_LANGUAGES").Split(' ');

                UnityEngine.Debug.Log("languages: " + languages);
                if(languages.Contains(lang) == false)
                {
                    // The throw reuses the catch block as the fallback path; an exception from
                    // GetMetadata or the conversion also lands there.
                    throw new Exception();
                }

                return LocaleHelper.ToMultiLanguageType(lang);
            }
            catch (Exception)
            {
                string defLang = GetMetadata("X_DEFAULT_LANG");
                if(string.IsNullOrEmpty(defLang) || defLang == "null") defLang = "chs";
                UnityEngine.Debug.Log("use default lang: " + defLang);

                return LocaleHelper.ToMultiLanguageType(defLang);
            }
        }

        public static void ShowSystemAlert(string amsg)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                jc.CallStatic("showSystemAlert", amsg);
            }
        }

        public static int GetFreeSpace()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                return jc.CallStatic<int>("getFreeSpace");
            }
        }

        public static string GetMetadata(string name)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                return jc.CallStatic<string>("getMetadata", name);
            }
        }

        public string PlatformKind { get { return "android"; } }

        public bool IsTrialMode() {return false;}

        public void SetSdkIntValue(int value)
        {
            if (mPlatform != null)
                mPlatform.SetIntValue(value);
        }
        
        public void ReleaseSdkResources() 
        {
            if (mPlatform != null)
                mPlatform.ReleaseResources();
        }

        public void ShowSdkToolbar() 
        {
            if (mPlatform != null)
                mPlatform.ShowToolbar();
        }

        /// <summary>
        /// No handle is returned; the outcome shows only in which screen SceneLoadTask opens.
        /// </summary>
        public void StartSceneLoad() 
        { 
            TaskManager.Instance().StartCoroutine(SceneLoadTask(), 0u);
        }

        public void ClearSdkCache()
        {
            if (mPlatform != null)
                mPlatform.ClearCache();
        }

        /// <summary>
        /// Only the first registration since the last reply asks the platform, and later ones wait
        /// on the same reply. This expects InitPlatform to have created the platform.
        /// </summary>
        public void RegisterSocialCallback(Action<EndpointSet> callback)
        {
            socialInfoCallbacks.Add(callback);
            if (socialInfoCallbacks.Count == 1)
            {
                mPlatform.RequestSocialInfo();
            }
        }

        /// <summary>
        /// SceneLoadTask waits on the returned handle and starts the task again until it yields a
        /// session.
        /// </summary>
        public TaskHandle StartLoginTask() 
        { 
            return GameGlobals.Instance().TaskManager.StartCoroutine(LoginTask(), 0u);
        }

        public void SetSdkString(string value)
        {
            if (mPlatform != null)
                mPlatform.SetString(value);
        }

        /// <summary>
        /// The task shows a loading indicator and hides it once the payment completes or fails.
        /// </summary>
        public TaskHandle StartPayTask(string name)
        {
            return GameGlobals.Instance().TaskManager.StartCoroutine(PayTask(name), 0u);
        }

        public void ReportSdkTag(string tag)
        {
            if (mPlatform != null)
                mPlatform.ReportTag(tag);
        }

        public static DeviceSpec GetDeviceSpec()
        {
            return mDeviceSpec;
        }

        /// <summary>
        /// Real-time shadows follow the device class: none on Low, the scene on Medium, scene and
        /// actors on High.
        /// </summary>
        public static global::x.Game.ApplyShadow GetApplyShadow()
        {
            if(mDeviceSpec == DeviceSpec.High) return global::x.Game.ApplyShadow.SceneAndActor;
            if(mDeviceSpec == DeviceSpec.Medium) return global::x.Game.ApplyShadow.Scene;
            return global::x.Game.ApplyShadow.None;
        }

        public bool IsSdkLoggedIn()
        {
            return mPlatform != null && mPlatform.IsLoggedIn();
        }

        public void RestartGame()
        {
            UnityEngine.Debug.Log("restart!");
            if (mPlatform != null)
                mPlatform.Restart();
        }

        /// <summary>
        /// Null when no platform exists, so callers must handle a null result.
        /// </summary>
        public YamlNode InvokeSdkBridge(string method, YamlMapping args)
        {
            if (mPlatform != null)
                return mPlatform.InvokeBridge(method, args);
            return null;
        }

        /// <summary>
        /// Parses the SDK's YAML text and, when the root is a mapping, acts on its msg_type. The
        /// message is then forwarded to the platform's HandleMessage whether or not it was a
        /// mapping. The account_changed case returns early, so it is the one message type not
        /// forwarded.
        /// </summary>
        public void HandleSdkMessage(string message)
        {
            object data = ParseMessage(message);
            YamlMapping map = data as YamlMapping;
            if (map != null)
            {
                string msgType = map["msg_type"].ToString();
                if (msgType == "tss_sdk_data")
                {
                    string tssData = map["data"].ToString();
                    // The data field goes to the server unchanged through SendStringRequestB.
                    RequestSender.GetInstance().SendStringRequestB(tssData);
                }
                else
                {
                    if (msgType == "account_changed")
                    {
                        GameGlobals.Instance().GetLocalLogic().LeaveBattle();
                        return;
                    }
                    if (msgType == "social_info")
                    {
                        // A reply with no one waiting is ignored. After the callbacks run the list
                        // is cleared, so the next RegisterSocialCallback asks again.
                        if (socialInfoCallbacks.Count > 0)
                        {
                            EndpointSet info = ParseSocialInfo(map.GetEntries()["info"] as YamlMapping);
                            foreach (Action<EndpointSet> callback in socialInfoCallbacks)
                            {
                                callback(info);
                            }
                            socialInfoCallbacks.Clear();
                        }
                    }
                    else if (msgType == "contract_accept")
                    {
                        EventBus.BroadcastEmpty(MessageKeys.ContractAccept);
                    }
                    else if (msgType == "deposit_handled")
                    {
                        // The whole message mapping is serialized again and sent to the server.
                        RequestSender.GetInstance().SendStringRequest(YamlDocument.Serialize(map));
                    }
                }
            }
            mPlatform.HandleMessage(data);
        }

        /// <summary>
        /// Copies the self entry into Primary and each entry under friends into Fallbacks, field by
        /// field from the SDK's profile keys. A missing section leaves Primary unset or Fallbacks
        /// null. Fallbacks keep the mapping's enumeration order.
        /// </summary>
        private EndpointSet ParseSocialInfo(YamlMapping info)
        {
            EndpointSet result = new EndpointSet();
            if (info.GetEntries().ContainsKey("self"))
            {
                YamlMapping self = info["self"] as YamlMapping;
                EndpointSet.ServerEntry entry = new EndpointSet.ServerEntry();
                entry.Protocol = self["gender"].ToString();
                entry.Port = self["id"].ToString();
                entry.Host = self["name"].ToString();
                entry.Path = self["picLarge"].ToString();
                entry.Label = self["picMiddle"].ToString();
                entry.Region = self["picSmall"].ToString();
                result.Primary = entry;
            }
            if (info.GetEntries().ContainsKey("friends"))
            {
                result.Fallbacks = new List<EndpointSet.ServerEntry>();
                YamlMapping friends = info["friends"] as YamlMapping;
                foreach (KeyValuePair<string, YamlNode> pair in friends.GetEntries())
                {
                    YamlMapping friend = pair.Value as YamlMapping;
                    EndpointSet.ServerEntry entry = new EndpointSet.ServerEntry();
                    entry.Protocol = friend["gender"].ToString();
                    entry.Port = friend["id"].ToString();
                    entry.Host = friend["name"].ToString();
                    entry.Path = friend["picLarge"].ToString();
                    entry.Label = friend["picMiddle"].ToString();
                    entry.Region = friend["picSmall"].ToString();
                    result.Fallbacks.Add(entry);
                }
            }
            return result;
        }

        /// <summary>
        /// The root may be any node type; HandleSdkMessage only inspects mappings.
        /// </summary>
        private YamlNode ParseMessage(string message)
        {
            YamlDocument doc = YamlDocument.Parse(message);
            return doc.GetRoot();
        }

        /// <summary>
        /// Encodes the text as ASCII and passes it to the native routine with a fixed 1024-byte
        /// output buffer. The length it returns decides how many bytes are Base64-encoded.
        /// </summary>
        public static string CompressToBase64(string metaData)
        {
            byte[] src = System.Text.Encoding.ASCII.GetBytes(metaData);
            byte[] dst = new byte[1024];

            int len = NativeMethods.ComputeBufferResult(src, src.Length, dst);
            
            return Convert.ToBase64String(dst, 0, len);
        }

        /// <summary>
        /// Installed as ResourceDecoder.DecryptHandler by InitPlatform; the output has the same
        /// length as the input.
        /// </summary>
        byte[] DecryptData(byte[] data)
        {
            var ret = new byte[data.Length];
            NativeMethods.TransformBuffer(data, data.Length, ret);
            return ret;
        }

        /// <summary>
        /// Chooses the first screen. With no platform it fades the mask and opens login. Otherwise
        /// it waits for the update check and shows a message box that resets the system if the
        /// update fails. It then opens login on the initialized state, a separate login screen for
        /// four listed state codes, or else logs in through the SDK until a session exists and
        /// opens the choose screen.
        /// </summary>
        IEnumerator SceneLoadTask()
        {
            if(mPlatform == null)
            {
                SceneMaskEffectDat_FadeToColor fade = new SceneMaskEffectDat_FadeToColor();
                fade.m_easingType = EasingType.Default;
                fade.m_useCurrentColor = true;
                fade.m_targetColor = new Color(0f, 0f, 0f, 0f);
                GameGlobals.Instance().ScreenMask.PlayEffect(fade, 0.1f);
                GameGlobals.Instance().GetGuiManager().OpenLogin();
                yield break;
            }

            TaskHandle downloadTask = ResourceManager.GetInstance().CheckForUpdates();

            while(!downloadTask.IsComplete()) yield return null;

            bool downloadOk = false;
            // A null task result counts as failure, the same as false.
            if(downloadTask.Target() != null) downloadOk = (bool)downloadTask.Target();

            if(downloadOk == false)
            {
                UnityEngine.Debug.Log("download failed!");

                SceneMaskEffectDat_FadeToColor fade = new SceneMaskEffectDat_FadeToColor();
                fade.m_easingType = EasingType.Default;
                fade.m_useCurrentColor = true;
                fade.m_targetColor = new Color(0f, 0f, 0f, 0f);
                GameGlobals.Instance().ScreenMask.PlayEffect(fade, 0.1f);

                // The same action serves as both the OK and the close handler, so any dismissal
                // resets the system.
                Action restart = () => GameGlobals.ResetSystem();
                GameGlobals.Instance().GetGuiManager().OpenMessageBox(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("xiazaitishi2"), MessageBox2.ButtonType.OK,
                    restart, null, restart);

                yield break;
            }

            // Waits one frame after the update check before reading the platform state.
            yield return null;

            if(mPlatform.GetState() == SdkStateInitOk)
            {
                SceneMaskEffectDat_FadeToColor fade = new SceneMaskEffectDat_FadeToColor();
                fade.m_easingType = EasingType.Default;
                fade.m_useCurrentColor = true;
                fade.m_targetColor = new Color(0f, 0f, 0f, 0f);
                GameGlobals.Instance().ScreenMask.PlayEffect(fade, 0.1f);
                // Replaces the session so the login screen starts from an empty one.
                mLoginData = new UserSession();
                GameGlobals.Instance().GetGuiManager().OpenLogin();
                yield break;
            }

            int sdkStatus = SdkVersion;
            if(sdkStatus == 17 || sdkStatus == 18 || sdkStatus == 19 || sdkStatus == 20)
            {
                GameGlobals.Instance().GetGuiManager().OpenLoginQqWeixin();
                yield break;
            }

            SceneMaskEffectDat_FadeToColor maskEffect = new SceneMaskEffectDat_FadeToColor();
            maskEffect.m_easingType = EasingType.Default;
            maskEffect.m_useCurrentColor = true;
            maskEffect.m_targetColor = new Color(0f, 0f, 0f, 0f);
            GameGlobals.Instance().ScreenMask.PlayEffect(maskEffect, 0.1f);
            GameGlobals.Instance().GetGuiManager().ShowTinyLoading(0f, null);
            // Null marks login as pending; LoginTask leaves it null on failure or timeout, so the
            // loop starts another attempt after each one finishes.
            mLoginData = null;

            while(mLoginData == null)
            {
                yield return WaitFactory.CreateTaskWait(StartLoginTask());
            }

            GameGlobals.Instance().GetGuiManager().HideTinyLoading();
            GameGlobals.Instance().GetGuiManager().OpenChoose();
        }

        /// <summary>
        /// Starts an SDK login and polls each frame until the callback fires or GetLoginTimeout
        /// seconds of frame time pass. A reply with result "0" schedules notifications and stores a
        /// new session holding the reply. A failed reply with desc shows that text in a message
        /// box. Timeout or failure leaves mLoginData null.
        /// </summary>
        IEnumerator LoginTask()
        {
            mLoginData = null;
            YamlMapping loginData = null;
            bool isRunning = true;

            // The callback writes captured locals, so a reply arriving after the timeout changes
            // only variables the finished task no longer reads.
            mPlatform.Login(d => 
            {
                isRunning = false;
                loginData = d;
            });

            float loginOutTime = mPlatform.GetLoginTimeout();

            while(isRunning && loginOutTime > 0)
            {
                loginOutTime -= UnityEngine.Time.deltaTime;
                yield return null;
            }

            if(loginData != null && loginData.GetEntries()["result"].ToString() == "0")
            {
                ScheduleLocalNotifications();
                mLoginData = new UserSession();
                mLoginData.Payload = loginData;
            }
            else if(loginData != null && loginData.GetEntries().ContainsKey("desc"))
            {
                GuiManager gui = GameGlobals.Instance().GetGuiManager();
                string desc = loginData.GetEntries()["desc"].ToString();
                gui.OpenMessageBox(desc, MessageBox2.ButtonType.OK, () => {}, null, null);
            }
        }

        /// <summary>
        /// Shows a loading indicator, starts the SDK payment and waits up to GetPayTimeout seconds
        /// of frame time for its callback. On result "0" it adds the product name under num, sends
        /// the reply to the server and waits for DepositPayOk before hiding the indicator. On a
        /// failed or missing reply it hides the indicator at once, logging a timeout when no reply
        /// came. With no platform it does nothing.
        /// </summary>
        IEnumerator PayTask(string name)
        {
            if(mPlatform != null)
            {
                YamlMapping payResult;
                bool waiting;

                GameGlobals.Instance().GetGuiManager().ShowTinyLoading(null, null);

                payResult = null;
                waiting = true;

                mPlatform.Pay(name, res => 
                {
                    payResult = res;
                    waiting = false;
                });

                // Yields one frame before the timeout countdown starts.
                yield return null;

                float waitTime = mPlatform.GetPayTimeout();

                while(waiting && waitTime > 0)
                {
                    waitTime -= UnityEngine.Time.deltaTime;
                    yield return null;
                }

                if(payResult != null && payResult["result"].ToString() == "0")
                {
                    payResult["num"] = new YamlScalar(name);
                    string loginMsg = YamlDocument.Serialize(payResult);

                    RequestSender.GetInstance().SendStringRequest(loginMsg);

                    bool payok = false; 
                    // The handler unsubscribes itself, so it runs once; the loop below has no
                    // timeout and waits until that event arrives.
                    EventSubscription sub = EventBus.Subscribe(MessageKeys.DepositPayOk);
                    sub.Handler = (ArmyEvent args) =>
                    {
                        payok = true;
                        sub.Unsubscribe();
                    };

                    while(payok == false) yield return null;

                    GameGlobals.Instance().GetGuiManager().HideTinyLoading();
                }
                else
                {
                    if(payResult == null)
                        DebugLog.LogError("pay time out!");
                    GameGlobals.Instance().GetGuiManager().HideTinyLoading();
                }
            }
        }

        private class PendingSchedule
        {
            public string Tag;
            public int Index;
            public int Flags;
        }
    }
}
