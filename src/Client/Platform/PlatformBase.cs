using System;
using App.Yaml;
using App.Yaml.Documents;
using App.Yaml.Mappings;

namespace Client.Platform
{
    /// <summary>
    /// The platform SDK behind PlatformInfo. A platform (App.Android.AndroidPlatform) implements
    /// the calls into its agent; the base gives PlatformInfo its calls in terms of those.
    /// </summary>
    public abstract class PlatformBase
    {
        private bool loggedIn;

        public abstract void __n0b611ddaf3b059c5876fa555(string text);

        public abstract void AddLocalPushNotification(string title, string content, int year, int month, int day, int hour, int minute);

        public abstract void Login(Action<YamlMapping> callback);

        public abstract void Pay(string payInfo, Action<YamlMapping> callback);

        public abstract void __n15ff1b07121a8ceeb3da9d11(string purchase);

        public abstract void Logout();

        public abstract void ShowWebView(string url);

        public abstract int GetPlatformType();

        public abstract void UpdateApp();

        /// <summary>The version name of the application.</summary>
        public abstract string GetVersionName();

        public abstract string GetMetadata(string key);

        public abstract void Restart();

        public abstract void SetPlayerUID(int uid);

        public abstract bool UpdateGameDll();

        protected abstract string CallFunc(string funcName, string args);

        public abstract void OnGameLoginOk();

        /// <summary>Asks the agent for the player's social info; it answers with a "social_info" message.</summary>
        public abstract void SendSocialInfoRequest();

        public abstract float GetLoginWaitTime();

        public abstract void OnPlatformMessage(object message);

        /// <summary>Hands the SDK a string from the game (PlatformInfo.ForwardStringToSdk).</summary>
        public void Init(string text)
        {
            __n0b611ddaf3b059c5876fa555(text);
        }

        public void ScheduleLocalNotification(string title, string content, int year, int month, int day, int hour, int minute)
        {
            AddLocalPushNotification(title, content, year, month, day, hour, minute);
        }

        /// <summary>The SDK's state: the platform type it runs as.</summary>
        public int GetState()
        {
            return GetPlatformType();
        }

        public string GetVersion()
        {
            return GetVersionName();
        }

        public string GetAppSetting(string name)
        {
            return GetMetadata(name);
        }

        public void SetIntValue(int value)
        {
            SetPlayerUID(value);
        }

        /// <summary>Ends the SDK session.</summary>
        public void ReleaseResources()
        {
            loggedIn = false;
            Logout();
        }

        /// <summary>Shows the SDK's own toolbar (account and service menu).</summary>
        public abstract void ShowToolbar();

        /// <summary>Has the SDK clear its cache (called when the game login has loaded).</summary>
        public abstract void ClearCache();

        public void RequestSocialInfo()
        {
            SendSocialInfoRequest();
        }

        /// <summary>Hands the agent a purchase string to consume.</summary>
        public void SetString(string value)
        {
            __n15ff1b07121a8ceeb3da9d11(value);
        }

        /// <summary>Reports a tag from the server's profile (its label) to the SDK.</summary>
        public abstract void ReportTag(string tag);

        /// <summary>Hands the SDK a log message of the game.</summary>
        public abstract void PostMsg(string msg);

        /// <summary>True after a login whose result was "0", until the session is released.</summary>
        public bool IsLoggedIn()
        {
            return loggedIn;
        }

        /// <summary>Calls a named function of the agent with its arguments as YAML; the answer is YAML too.</summary>
        public YamlNode InvokeBridge(string method, YamlMapping args)
        {
            string text = CallFunc(method, args == null ? "" : YamlDocument.Serialize(args));
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return YamlDocument.Parse(text).GetRoot();
        }

        /// <summary>Passes an agent message on; a successful login result marks the session logged in.</summary>
        public void HandleMessage(object message)
        {
            YamlMapping map = message as YamlMapping;
            if (map != null && map.GetEntries().ContainsKey("msg_type") && map["msg_type"].ToString() == "login_result"
                && map.GetEntries().ContainsKey("result") && map["result"].ToString() == "0")
            {
                loggedIn = true;
            }
            OnPlatformMessage(message);
        }

        public float GetLoginTimeout()
        {
            return GetLoginWaitTime();
        }

        /// <summary>The agent reports one wait time for its results; a payment waits as long as a login.</summary>
        public float GetPayTimeout()
        {
            return GetLoginWaitTime();
        }
    }
}
