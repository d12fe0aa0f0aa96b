/*
 * Draws a debug login screen with immediate-mode GUI: a user id field, a server number field, both
 * prefilled from PlayerPrefs, and a list of numbered server entries. Pressing Login picks the
 * entry whose 1-based number was typed and connects to its address and port, unless PlayerPrefs
 * override them. It then sends a login request with the device id and the typed user id, and shows
 * a waiting indicator. The login-return event ends the screen by destroying the object.
 */
using System;
using App.Events;
using App;
using App.Net;
using ArmyEvents;
using Game.Client;
using Jobs;
using Messages;
using UnityEngine;

namespace LoginDebug
{
    internal class LoginDebugger : MonoBehaviour
    {
        private const string TEMP_USER_LOGIN_UID_KEY = "xml/uid";

        private const string TEMP_USER_LOGIN_SERVERID_KEY = "xml/serverId";

        /// <summary>
        /// Runs parallel to _serverIDArray: entry i of each array forms one choice, shown on screen
        /// as number i+1.
        /// </summary>
        private string[] _xmlIPStrings = new string[]
        {
            "203.0.113.1",
            "192.168.1.242",
            "192.168.1.242",
            "192.168.1.242",
            "192.168.1.242",
            "203.0.113.2",
            "192.168.1.243",
            "192.168.1.226",
            "192.168.1.243",
            "203.0.113.2",
            "203.0.113.3",
            "192.168.1.113",
            "203.0.113.4"
        };

        /// <summary>
        /// Each value is the connect port for its entry and is also listed on screen. The shorter
        /// of the two arrays limits which numbers are accepted.
        /// </summary>
        private int[] _serverIDArray = new int[] { 2000, 9222, 1690, 9444, 9555, 5602, 1234, 9111, 9919, 9000, 2000, 5500, 2000 };

        private string _uid = "";

        private int _serverId;

        private EventSubscription _nXmlLoginNSHandler;

        private void Awake()
        {
            _uid = PlayerPrefs.GetString("xml/uid");
            // GetInt returns 0 when nothing is stored, so on a first run the server number shows
            // 0, which Login ignores.
            _serverId = PlayerPrefs.GetInt("xml/serverId");
            _nXmlLoginNSHandler = EventBus.Subscribe(MessageKeys.NetLoginReturn);
            _nXmlLoginNSHandler.Handler = OnLoginReturn;
        }

        private void OnDestroy()
        {
            _nXmlLoginNSHandler.Unsubscribe();
        }

        private void SaveLoginSettings()
        {
            PlayerPrefs.SetString("xml/uid", _uid);
            PlayerPrefs.SetInt("xml/serverId", _serverId);
            _nXmlLoginNSHandler.Unsubscribe();
        }

        /// <summary>
        /// num stays -1 unless the Login button reports a click during this call, so most GUI
        /// passes only draw.
        /// </summary>
        private void OnGUI()
        {
            int num = -1;
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200f, 300f));
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Label("UserID", new GUILayoutOption[0]);
            _uid = GUILayout.TextField(_uid, new GUILayoutOption[]
            {
                GUILayout.Width(100f)
            });
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Label("ServerID", new GUILayoutOption[0]);
            string str = GUILayout.TextField(_serverId.ToString(), new GUILayoutOption[]
            {
                GUILayout.Width(100f)
            });
            // TryParse writes 0 into _serverId when the text is not a number, so the field shows 0
            // after invalid input.
            int.TryParse(str, out _serverId);
            GUILayout.EndHorizontal();
            string text = "ServerID: \n";
            int num2 = 1;
            int[] serverIDArray = _serverIDArray;
            for (int i = 0; i < serverIDArray.Length; i++)
            {
                int num3 = serverIDArray[i];
                text += $"{num2} = {num3}\n";
                num2++;
            }
            GUILayout.Label(text, new GUILayoutOption[0]);
            if (GUILayout.Button("Login", new GUILayoutOption[0]))
            {
                num = _serverId - 1;
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
            // The typed number is 1-based, so typing 3 uses index 2 of both arrays. Typing 0 or a
            // number past the lists fails this check, and nothing is sent.
            if (num >= 0 && num < _xmlIPStrings.Length && num < _serverIDArray.Length)
            {
                NetManager net = GameGlobals.GetInstance().GetNetManager();
                // The settings (the player's --pref) point the login at this machine before the fixed entries.
                string address = PlayerPrefs.GetString("xml/debug/loginHost", _xmlIPStrings[num]);
                int port = PlayerPrefs.GetInt("xml/debug/loginPort", _serverIDArray[num]);
                net.Connect(address, port);
                string text2 = SystemInfo.deviceUniqueIdentifier;
                string realuID = _uid;
                string password = PassThrough("");
                RequestSender.GetInstance().SendLogin(text2, realuID, password, 1, "");
                GameGlobals.GetInstance().GetGuiManager().ShowWaiting(null, null);
            }
        }

        public static string PassThrough(string value)
        {
            return value;
        }

        private void OnLoginReturn(ArmyEvent evt)
        {
            PrimaryTask task = evt as PrimaryTask;
            // The object is destroyed on success (the typed id and server number kept first) and
            // on failure. Any other result leaves the screen open.
            if (task.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.LoginSuccess)
            {
                SaveLoginSettings();
                UnityEngine.Object.Destroy(base.gameObject);
                return;
            }
            if (task.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.LoginFailure)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }
}
