/*
 * Adapts the shared platform base to Android by forwarding each request to a Java agent singleton
 * through Unity's JNI wrappers. The constructor runs bootstrap setup first, may lower the screen
 * resolution for some GPUs, and then obtains the agent. Most methods call agent instance methods
 * by name, while the version name and metadata come from static calls on the agent class. Login
 * and Pay only store a callback and start the Java flow; results arrive later through
 * OnPlatformMessage, which routes them by msg_type to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
//android平台入口
namespace App.Android
{
    class AndroidPlatform : Client.Platform.PlatformBase
    {
        private AndroidJavaObject platformAgent = null;

        private AndroidJavaClass platformAgentClass = null;

        private Action<App.Yaml.Mappings.YamlMapping> loginCallback;
        private Action<App.Yaml.Mappings.YamlMapping> payCallback;

        /// <summary>
        /// Keys must match SystemInfo.graphicsDeviceName exactly, because the default string
        /// comparer is ordinal and case-sensitive.
        /// </summary>
        private Dictionary<string, float> gpuScales;

        public AndroidPlatform()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            gpuScales = new Dictionary<string, float>();
            gpuScales.Add("Mali-T628", 0.8f);
            gpuScales.Add("Adreno (TM) 302", 0.5f);
            gpuScales.Add("Adreno (TM) 305", 0.6f);
            gpuScales.Add("Adreno (TM) 306", 0.7f);
            gpuScales.Add("Adreno (TM) 320", 0.8f);

            Debug.Log("graphic device: " + SystemInfo.graphicsDeviceName);
            float scale = 1f;
            // Unlisted GPUs keep the native resolution, and so do listed GPUs on screens narrower
            // than 1280 pixels. For example, a 1920x1080 screen on "Adreno (TM) 320" becomes
            // 1536x864, and the int cast truncates any fraction.
            if (gpuScales.TryGetValue(SystemInfo.graphicsDeviceName, out scale))
            {
                if (Screen.width >= 1280)
                {
                    int w = (int)(Screen.width * scale);
                    int h = (int)(Screen.height * scale);

                    Screen.SetResolution(w, h, true);

                    // The GUI is given the computed size directly, since Screen.width and
                    // Screen.height are not updated by SetResolution until the frame ends.
                    Gui.GuiManager.ScreenWidth = w;
                    Gui.GuiManager.ScreenHeight = h;
                    Debug.Log("~~~~~~~~~~screen scale: " + scale);
                }
            }

            // A failure here is only logged and leaves the agent fields null.
            try
            {
                platformAgentClass = new AndroidJavaClass("com.soltatra.platform.PlatformAgent");
                platformAgent = platformAgentClass.CallStatic<AndroidJavaObject>("getInstance");
            }
            catch (Exception e)
            {
                Logging.DebugLog.LogError(e);
            }
            Debug.Log("platform: " + GetPlatformType());
        }

        // The agent's call names for this and the four below are chosen (nothing in the code names them).
        public override void __n0b611ddaf3b059c5876fa555(string text)
        {
            platformAgent.Call("showContract", text);
        }

        public override void ShowToolbar()
        {
            platformAgent.Call("showToolbar");
        }

        public override void ClearCache()
        {
            platformAgent.Call("clearCache");
        }

        public override void ReportTag(string tag)
        {
            platformAgent.Call("reportTag", tag);
        }

        public override void PostMsg(string msg)
        {
            platformAgent.Call("postMsg", msg);
        }

        public override void AddLocalPushNotification(string title, string content, int year, int month, int day, int hour, int minute)
        {
            platformAgent.Call("addLocalPushNotification", title, content, year, month, day, hour, minute);
        }

        public override void Login(Action<App.Yaml.Mappings.YamlMapping> callback)
        {
            // A later Login replaces this callback. Because it is never cleared after firing, it
            // also receives any further login_result messages.
            loginCallback = callback;
            platformAgent.Call("login");
        }

        public override void Pay(string payInfo, Action<App.Yaml.Mappings.YamlMapping> callback)
        {
            payCallback = callback;
            // Only one pay callback is held, so a second Pay before the first result redirects
            // that result to the new callback.
            platformAgent.Call("pay", payInfo);
        }

        public override void __n15ff1b07121a8ceeb3da9d11(string purchase)
        {
            platformAgent.Call("consumePurchase", purchase);
        }

        public override void Logout()
        {
            platformAgent.Call("logout");
        }



        public override void ShowWebView(string url)
        {
            // This method and UpdateApp skip the call when the agent is null; the other forwarding
            // methods call it unconditionally.
            if (platformAgent != null)
            {
                platformAgent.Call("showWebView",url);
            }
        }

        public override int GetPlatformType()
        {
            // The constructor's final log line relies on this, so it calls the agent right after
            // creation.
            return platformAgent.Call<int>("getPlatformType");
        }

        public override void UpdateApp()
        {
            if (platformAgent != null)
                platformAgent.Call("updateApp");
        }

        public override string GetVersionName()
        {
            // This method and GetMetadata use static methods on the agent class, so they depend on
            // platformAgentClass rather than on the instance.
            return platformAgentClass.CallStatic<string>("getVersionName");
        }

        public override string GetMetadata(string key)
        {
            return platformAgentClass.CallStatic<string>("getMetadata", key);
        }

        public override void Restart()
        {
            platformAgent.Call("restart");
        }

        public override void SetPlayerUID(int uid)
        {
            platformAgent.Call("setPlayerUID", uid);
        }

        public override bool UpdateGameDll()
        {
            return platformAgent.Call<bool>("updateGameDll");
        }

        protected override string CallFunc(string funcName, string args)
        {
            // Generic pass-through: the Java side receives both strings unchanged and its string
            // result is returned as is.
            return platformAgent.Call<string>("callFunc", funcName, args);
        }

        public override void OnGameLoginOk()
        {
            platformAgent.Call("onGameLoginOk");
        }

        public override void SendSocialInfoRequest()
        {
            platformAgent.Call("querySocialInfo");
        }

        public override float GetLoginWaitTime()
        {
            return platformAgent.Call<float>("getLoginWaitTime");
        }

        public override void OnPlatformMessage(object message)
        {
            App.Yaml.Mappings.YamlMapping jo = message as App.Yaml.Mappings.YamlMapping;
            // Messages whose msg_type is anything other than login_result or pay_result fall
            // through the switch and are ignored.
            switch (jo["msg_type"].ToString())
            {
                case "login_result":
                    // A message that arrives before any Login or Pay call finds a null callback
                    // and is dropped.
                    if(loginCallback != null)
                        loginCallback(jo);
                    break;
                case "pay_result":
                    if (payCallback != null)
                        payCallback(jo);
                    break;
            }
        }
    }
}
