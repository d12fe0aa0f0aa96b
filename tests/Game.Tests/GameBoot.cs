using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The program as the player starts it (data folder packed into a fresh persistent folder, bundles recorded as
    /// extracted, opening viewed, the "urls" settings pointed at the server stand-in that this boot starts), run through
    /// the frame loop until the login window is open; then a test drives a job as a user does: Click and Type on the
    /// objects the windows made, Login, packets from the server stand-in over the program's socket (Receive), what the
    /// program sent as the server logged it (Sent). Dispose stops the server, clears the scene and the persistent
    /// folder. Use inside [Collection("engine")].
    /// </summary>
    internal sealed class GameBoot : IDisposable
    {
        public static readonly Assembly Game = typeof(x.Game.MonoBehavior.DependencyInfo).Assembly;
        private readonly string persistent;
        private int sentMark;
        private int clientSentMark;
        private long serverReadMark;

        /// <summary>The server stand-in of this boot (its Log, Push, Drop), on free ports; the urls settings point at it.</summary>
        public readonly StubServer.ServerHost Server;

        public GameBoot()
        {
            persistent = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(RepoRoot(), "data"), persistent, 960, 640);
            DataPack.Pack(PlayerLoop.DataFolder, persistent);
            using (AndroidJavaClass agent = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
                PlayerPrefs.SetString("xml/LocalBundlesVersion", agent.CallStatic<string>("getMetadata", "X_BUNDLE_VERSION"));
            }
            PlayerPrefs.SetInt("xml/opening_viewed", 2);
            // The player's "urls" settings (--urls): the notice request (urls) and the server list (urls.txt) ask the server stand-in.
            Server = new StubServer.ServerHost(Path.Combine(RepoRoot(), "stubs", "Server"), 0, 0);
            foreach (string setting in new[] { "urls", "urls.txt" })
                File.WriteAllText(Path.Combine(persistent, setting), Server.UrlsAddress);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(Game.GetType("x.Game.Bootstrap", true));
            if (!RunUntil(() => Open("Login.Screen.LoginScreen") != null, 600))
            {
                Dispose();
                throw new InvalidOperationException("the login window did not open within 600 frames");
            }
        }

        public static App.GameGlobals Globals { get { return App.GameGlobals.GetInstance(); } }

        /// <summary>
        /// Runs frames until the condition holds, or until both the frame budget and 20 s of wall time are spent
        /// (the start waits on the engine's web request, which completes on a worker thread); true when it holds.
        /// </summary>
        public static bool RunUntil(Func<bool> done, int frames)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 0; frame < frames || clock.Elapsed.TotalSeconds < 20; frame++)
            {
                if (done()) return true;
                if (frame >= frames) System.Threading.Thread.Sleep(1);
                PlayerLoop.RunFrame(1f / 30f);
            }
            return done();
        }

        /// <summary>The text of the label on the object at the path below the window.</summary>
        public static string Text(string path, Ui.BaseWindow window)
        {
            return Find(path, window).GetComponent<UILabel>().text;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1f / 30f);
        }

        /// <summary>The open window of the named class (GuiManager.FindPopup), or null.</summary>
        public static Ui.BaseWindow Open(string typeName)
        {
            if (Globals == null || Globals.GetGuiManager() == null) return null;
            return Globals.GetGuiManager().FindPopup(Game.GetType(typeName, true));
        }

        /// <summary>Opens the HUD's dock (its LSDock toggle) as a user does before a dock button, unless it is open (Bag shows).</summary>
        public static void OpenDock()
        {
            Ui.BaseWindow hud = Open("MainUi.MainUiPanel");
            if (Find("Dock/Bag/StackPanel/Button/Btn", hud, false) != null) return;
            UICamera.Notify(Find("LSDock/ToggleBtn", hud), "OnClick", null);
            Frames(1);
        }

        /// <summary>
        /// The active object at this path (from a root, as the player's --dump prints it) or with this name, unique among
        /// active objects (the player's PlayerInput.Find). With a window, objects below the window's object only, since
        /// windows share their object names: a path from it, or the end of one ("Login/Btn"; the first), or a unique name. Throws when there is none (in a window: null if !need).
        /// </summary>
        public static GameObject Find(string pathOrName, Ui.BaseWindow under = null, bool need = true)
        {
            if (under == null) return global::Player.PlayerInput.Find(pathOrName);
            // Below the window's own object: windows' objects share their names ("UIRoot/DependencyObject"), so not by the path's start.
            Transform top = under.GameObject.transform;
            string prefix = PathOf(top) + "/";
            bool byPath = pathOrName.Contains("/");
            List<GameObject> found = new List<GameObject>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
                if (t != top && t.IsChildOf(top) && (byPath ? (PathOf(t) == prefix + pathOrName || PathOf(t).EndsWith("/" + pathOrName)) : t.name == pathOrName))
                    found.Add(t.gameObject);
            if (found.Count == 0 && !need) return null;
            if (found.Count == 0) throw new InvalidOperationException("no active object " + pathOrName + " in " + under.GetType().Name);
            if (!byPath && found.Count > 1)
                throw new InvalidOperationException("several active objects are named " + pathOrName + ": " + string.Join(", ", found.ConvertAll(g => PathOf(g.transform))));
            return found[0];
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>A tap on the object: UICamera.Notify(go, "OnClick", null), where NGUI sends it, so its handlers run.</summary>
        public void Click(string pathOrName, Ui.BaseWindow under = null)
        {
            if (under == null) global::Player.PlayerInput.Click(pathOrName);
            else UICamera.Notify(Find(pathOrName, under), "OnClick", null);
        }

        /// <summary>Types into the UIInput on (or below) the object: its value (validated, shown, its binding told), then its submit.</summary>
        public void Type(string pathOrName, string text, Ui.BaseWindow under = null)
        {
            if (under == null) { global::Player.PlayerInput.Type(pathOrName, text); return; }
            UIInput input = Find(pathOrName, under).GetComponentInChildren<UIInput>();
            if (input == null) throw new InvalidOperationException(pathOrName + " has no UIInput");
            input.value = text;
            input.Submit();
        }

        /// <summary>
        /// Connects the program's NetManager to the server stand-in (NetManager.Connect, as the chooser's Join does), for a
        /// test that stays at the login window; packets the program queued before are then sent. Receive and Sent connect.
        /// </summary>
        public void Connect()
        {
            if (Globals.GetNetManager().GetState() == App.Net.NetManager.ConnectionState.Connected) return;
            int accepted = Server.Log.Count;
            Globals.GetNetManager().Connect("127.0.0.1", Server.GamePort);
            if (!RunUntil(() => Globals.GetNetManager().GetState() == App.Net.NetManager.ConnectionState.Connected
                    && System.Linq.Enumerable.Any(System.Linq.Enumerable.Skip(Server.Log, accepted), line => line.StartsWith("connect ")), 60))
                throw new InvalidOperationException("the program did not connect: " + Globals.GetNetManager().GetState());
        }

        /// <summary>
        /// Logs in as a user does: the account typed into the login window, Login, then Join in the server chooser; runs
        /// frames until the window of the named class opens (the main HUD by default; UICreatePlayer for "newbie").
        /// </summary>
        public void Login(string account, string window = "MainUi.MainUiPanel")
        {
            Ui.BaseWindow login = Open("Login.Screen.LoginScreen");
            int asked = System.Linq.Enumerable.Count(Server.Log, line => line.StartsWith("web GET /urls"));
            Type("Account", account, login);
            Click("Login/Btn", login);
            // The chooser asks the urls service, with the waiting indicator up until the reply is read; then Choose
            // fetches the server list (entryUrl); the listed server is taken, then Join.
            if (!RunUntil(() => Open("Login.UI.ChooseServerView") != null && System.Linq.Enumerable.Count(Server.Log, line => line.StartsWith("web GET /urls")) > asked
                    && Globals.GetGuiManager().GetTinyLoading() == null, 300))
                throw new InvalidOperationException("the server chooser did not get its reply");
            Ui.BaseWindow chooser = Open("Login.UI.ChooseServerView");
            Click("Choose/Btn", chooser);
            if (!RunUntil(() => Find("Server/Btn", chooser, false) != null, 300)) throw new InvalidOperationException("the server list did not show");
            Click("Server/Btn", chooser);
            Frames(2);
            Click("Join/Btn", chooser);
            if (!RunUntil(() => Open(window) != null, 600)) throw new InvalidOperationException(window + " did not open after the login");
            // The login's packets that came after the one that opened the window are handled too, before the test goes on.
            if (!RunUntil(() => Server.Acknowledged(), 600)) throw new InvalidOperationException("the program did not handle the login's packets");
        }

        /// <summary>
        /// A server packet: the server stand-in builds the message class of the type from the fields (a YAML mapping, as in
        /// its scripts), writes it with the class's own writer, frames it and sends it on the program's socket, whose
        /// receive loop decodes it (App.Net.GameMessage.xlb) and NetManager dispatches it; returns a few frames after the
        /// program read it.
        /// </summary>
        public void Receive(int type, string yamlFields = null)
        {
            Receive(type, () => Server.Push(type, yamlFields));
        }

        /// <summary>The same with a message object of the class that the type decodes into, and the frame's user data.</summary>
        public void Receive(int type, global::MessageBase message, int userdata = 0)
        {
            Receive(type, () => Server.PushMessage(type, message, userdata));
        }

        // The receive loop decodes one packet a frame, and NetManager holds packets back while a scene loads or a battle
        // runs: the packet is handled when NetManager acknowledges it to the server (after its handler), not when its bytes come;
        // or when its handler left the connection (a reset to the login: new globals; a disconnect).
        void Receive(int type, Func<int> push)
        {
            Connect();
            App.GameGlobals globals = Globals;
            int sequence = push();
            if (!RunUntil(() => Server.Acknowledged(sequence) || Globals != globals
                    || Globals.GetNetManager().GetState() != App.Net.NetManager.ConnectionState.Connected, 60))
                throw new InvalidOperationException("the program did not handle packet #" + type);
            Frames(2);
        }

        /// <summary>
        /// What the program sent since the last ClearSent, as the server stand-in logged it: "Name field=value ..." (the
        /// fields named after GameMessage.Create&lt;Name&gt;'s parameters), after frames enough for the server to read it.
        /// </summary>
        public List<string> Sent()
        {
            Connect();
            int count = -1;
            // Quiet: no new line for 3 frames, and the server has read every byte the program sent since the last Sent
            // (its thread may lag the frames under load; at most 10 s, as a socket the program replaced counts anew).
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int quiet = 0; quiet < 3; )
            {
                Frames(1);
                System.Threading.Thread.Sleep(5);
                int now = Server.Log.Count;
                bool read = Server.BytesRead - serverReadMark >= App.Net.SocketClient.TotalSendBytes - clientSentMark || clock.Elapsed.TotalSeconds > 10;
                quiet = now == count && read ? quiet + 1 : 0;
                count = now;
            }
            clientSentMark = App.Net.SocketClient.TotalSendBytes;
            serverReadMark = Server.BytesRead;
            List<string> sent = new List<string>();
            IReadOnlyList<string> log = Server.Log;
            // Not the auto-sync the character's state sends every 60 s of frame time (PlayerState.TickAutoSync, the only
            // sender of NoArgRequestAC): no job's request, and how many fall in a test's frames depends on the machine's load.
            for (int i = sentMark; i < log.Count; i++)
                if (log[i].StartsWith("recv ") && log[i] != "recv NoArgRequestAC") sent.Add(log[i].Substring(5));
            return sent;
        }

        public void ClearSent()
        {
            Sent();
            sentMark = Server.Log.Count;
        }

        public void Dispose()
        {
            if (Globals != null && Globals.GetNetManager() != null) Globals.GetNetManager().Close();
            Server.Dispose();
            PlayerLoop.ClearScene();
            try { Directory.Delete(persistent, true); } catch (IOException) { }
        }

        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
