// Stand-in for the platform SDK, a sign-in and billing service (the Java class com.soltatra.platform.PlatformAgent on
// an Android device): a plain stand-in that answers the game's calls and sends its results back to the game object
// "bootstrap" (OnPlatformMessage) as UnitySendMessage does. It signs in anyone, never bills: a payment is always
// answered unpaid unless a test's own code sets Paid. It decrypts nothing and holds no key.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player.Sdk
{
    public static class PlatformAgent
    {
        public const string ClassName = "com.soltatra.platform.PlatformAgent";

        /// <summary>The SDK's state (getPlatformType); 3 is the state PlatformInfo takes as init ok (--sdk-state).</summary>
        public static int State = 3;

        /// <summary>The uid of the session a login gives (--sdk-uid); chosen.</summary>
        public static string Uid = "10001";

        /// <summary>When set, a login with a platform answers result "1" with this text as "desc" (--sdk-login-desc).</summary>
        public static string LoginDesc;

        /// <summary>Free storage in MB (getFreeSpace, --sdk-free-space); chosen, above the 300 the start needs.</summary>
        public static int FreeSpace = 4096;

        /// <summary>The signed-in user's friends on the platform (querySocialInfo), by id, each named "player" + id; none unless set (--sdk-friends).</summary>
        public static readonly List<string> Friends = new List<string>();

        /// <summary>The app's update address (URL_version): the server's version reply when --urls names a web server, else null (the data folder's version.yaml).</summary>
        public static string VersionUrl;

        /// <summary>Payments are answered unpaid; only a test's own code may set this. No option sets it.</summary>
        public static bool Paid;

        /// <summary>Every call the game made ("method(arg,...)"), but the log lines it posts (Posted).</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>The log messages the game posted (postMsg).</summary>
        public static readonly List<string> Posted = new List<string>();

        /// <summary>The platform SetPlatformType chose ("Auto", or a login button's name), and the one signed in.</summary>
        static string platform, signedIn;

        /// <summary>Answers the class's calls from now on (the device's SDK is there).</summary>
        public static void Install()
        {
            AndroidJavaObject.RegisterClass(ClassName, Answer);
        }

        /// <summary>The defaults again, nobody signed in, no record; the class is no longer answered.</summary>
        public static void Reset()
        {
            AndroidJavaObject.RegisterClass(ClassName, null);
            State = 3;
            Uid = "10001";
            LoginDesc = VersionUrl = null;
            FreeSpace = 4096;
            Paid = false;
            platform = signedIn = null;
            Friends.Clear();
            lock (Calls) Calls.Clear();
            lock (Posted) Posted.Clear();
        }

        static bool Answer(string method, object[] args, Type returnType, out object result)
        {
            result = null;
            if (method == "postMsg")
            {
                lock (Posted) Posted.Add(Convert.ToString(args[0], CultureInfo.InvariantCulture));
                return true;
            }
            if (method == "getMetadata" && (string)args[0] == "URL_version")
            {
                // The app's update address: the version reply of the server that --urls names, else the data
                // folder's version file, which needs no update (a <persistent>/version setting replaces either).
                result = VersionUrl ?? new Uri(System.IO.Path.Combine(Application.dataPath, "version.yaml")).AbsoluteUri;
                return true;
            }
            if (method == "getMetadata") return false; // the app's other metadata: android.json
            lock (Calls) Calls.Add(method + "(" + string.Join(",", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
            switch (method)
            {
                case "getPlatformType": result = State; break;
                // Chosen: the version name and the login wait (seconds) of the app.
                case "getVersionName": result = "1.0.0"; break;
                case "getLoginWaitTime": result = 30f; break;
                case "getFreeSpace": result = FreeSpace; break;
                case "getTelecomOper": result = "none"; break;
                case "updateGameDll": result = false; break;
                case "callFunc":
                    // A share, invitation or heart (Invite, SendTo, SharePicture) goes nowhere: it is printed and answers nothing.
                    Console.WriteLine("platform agent: callFunc " + args[0]);
                    if ((string)args[0] == "SetPlatformType") platform = PlatformOf((string)args[1]);
                    result = "";
                    break;
                // The system's alert (NO_SPACE before the start quits) is printed, as the device would show it.
                case "showSystemAlert": Console.WriteLine("platform agent: showSystemAlert " + args[0]); break;
                case "login": Login(); break;
                case "logout": signedIn = null; break;
                case "pay":
                    Send("msg_type: pay_result\nresult: \"" + (Paid ? "0" : "1") + "\"\n");
                    break;
                case "showContract":
                    // The user reads the agreement and accepts it.
                    Send("msg_type: contract_accept\n");
                    break;
                case "querySocialInfo":
                    Send("msg_type: social_info\ninfo:\n  self: " + Person(Uid) + (Friends.Count > 0 ? "  friends:\n" : "")
                      + string.Concat(Friends.ConvertAll(id => "    " + id + ": " + Person(id))));
                    break;
            }
            return true;
        }

        /// <summary>
        /// "Auto" resumes the account signed in before, and fails without one; a platform (or none chosen) signs the
        /// user in, unless LoginDesc makes it answer that text.
        /// </summary>
        static void Login()
        {
            if (platform == "Auto" && signedIn == null)
            {
                Send("msg_type: login_result\nresult: \"1\"\n");
                return;
            }
            if (platform != "Auto" && LoginDesc != null)
            {
                Send("msg_type: login_result\nresult: \"1\"\ndesc: \"" + LoginDesc.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"\n");
                return;
            }
            if (platform != "Auto") signedIn = platform ?? "sdk";
            Send("msg_type: login_result\nresult: \"0\"\nuid: \"" + Uid + "\"\nsession: \"session-" + Uid + "\"\n");
        }

        static string Person(string id)
        {
            return "{gender: \"0\", id: \"" + id + "\", name: \"player" + id + "\", picLarge: \"\", picMiddle: \"\", picSmall: \"\"}\n";
        }

        static string PlatformOf(string yaml)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(yaml ?? "", @"platform['""]?\s*:\s*['""]?([^'"",}\s]+)");
            return m.Success ? m.Groups[1].Value : null;
        }

        static void Send(string message)
        {
            UnityPlayer.UnitySendMessage("bootstrap", "OnPlatformMessage", message);
        }
    }
}
