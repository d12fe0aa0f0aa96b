// Stand-in for the device's touch screen and keyboard: finds an object by its scene path and taps it or types
// into it as NGUI delivers those events; runs the player's --input commands. Tests call the same members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    public static class PlayerInput
    {
        /// <summary>Runs one frame; the player sets its paced frame, tests keep this one (1/30 s of game time).</summary>
        public static Action RunFrame = () => PlayerLoop.RunFrame(1f / 30f);

        /// <summary>
        /// The active object at this path from a root, as --dump prints it ("UIRoot/Panel/Btn", a leading "/"
        /// allowed; the first of several in dump order); else the one active object whose path ends with it
        /// ("QQ/Btn", "Btn"). "PATH#N" is the Nth (from 1, in dump order) of the objects at that path, or of those
        /// whose path ends with it. Throws when there is none (or fewer than N), or several end with it and no N.
        /// </summary>
        public static GameObject Find(string path)
        {
            string want = path.TrimStart('/');
            int hash = want.LastIndexOf('#'), n = 0;
            if (hash > 0 && int.TryParse(want.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n) && n > 0) want = want.Substring(0, hash);
            else n = 0;
            List<KeyValuePair<string, GameObject>> ends = new List<KeyValuePair<string, GameObject>>();
            int at = 0;
            foreach (KeyValuePair<string, GameObject> e in ActiveObjects())
            {
                if (e.Key == want && ++at >= n) return e.Value;
                if (e.Key.EndsWith("/" + want)) ends.Add(e);
            }
            if (at == 0 && n > 0 && ends.Count >= n) return ends[n - 1].Value;
            if (ends.Count == 0 || at > 0 || n > 0) throw new InvalidOperationException("no active object " + path);
            if (ends.Count > 1) throw new InvalidOperationException("several active objects end with " + path + ": " + string.Join(", ", ends.ConvertAll(e => e.Key)));
            return ends[0].Value;
        }

        /// <summary>Taps the object: NGUI's OnClick goes to its components (UICamera.Notify), so its own handlers run.</summary>
        public static void Click(string path)
        {
            UICamera.Notify(Find(path), "OnClick", null);
        }

        /// <summary>Presses the object and releases it there: NGUI's OnPress true, then false (a hyperlink label answers the release).</summary>
        public static void Press(string path)
        {
            GameObject go = Find(path);
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
        }

        /// <summary>Drags the first object onto the second and drops it there: NGUI's OnDragStart, OnDragOver, OnDrop, OnDragEnd.</summary>
        public static void Drag(string from, string to)
        {
            GameObject dragged = Find(from), target = Find(to);
            UICamera.Notify(dragged, "OnDragStart", null);
            UICamera.Notify(target, "OnDragOver", dragged);
            UICamera.Notify(target, "OnDrop", dragged);
            UICamera.Notify(dragged, "OnDragEnd", null);
        }

        /// <summary>Taps the screen at this point (pixels from the bottom left) where no window is: NGUI hands the press to its fall-through object, the scene's input.</summary>
        public static void Tap(float x, float y)
        {
            UICamera.GetTouch(-1).pos = new Vector2(x, y);
            UICamera.Notify(null, "OnPress", true);
            UICamera.Notify(null, "OnPress", false);
        }

        /// <summary>Types text into the UIInput on the object (or below it): its validator and onChange run, then its submit.</summary>
        public static void Type(string path, string text)
        {
            UIInput input = Find(path).GetComponentInChildren<UIInput>();
            if (input == null) throw new InvalidOperationException("no UIInput at " + path);
            input.value = text;
            input.Submit();
        }

        /// <summary>The open windows (GuiManager's open popups) by their class.</summary>
        public static IEnumerable<Type> OpenWindows()
        {
            App.GameGlobals globals = App.GameGlobals.GetInstance();
            if (globals == null || globals.GetGuiManager() == null) yield break;
            foreach (Type type in new List<Type>(globals.GetGuiManager().GetPopupsByType().Keys)) yield return type;
        }

        /// <summary>Whether a window is open whose class has this full or short name, or whose markup class ([Name]) is this.</summary>
        public static bool IsOpen(string name)
        {
            foreach (Type type in OpenWindows())
            {
                if (type.FullName == name || type.Name == name) return true;
                foreach (App.Attributes.NameAttribute markup in type.GetCustomAttributes(typeof(App.Attributes.NameAttribute), false))
                    if (markup.Name == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Runs frames until the window is open, at most the given frames and at least 20 s of wall time (network
        /// replies take real time); true when it opened.
        /// </summary>
        public static bool Wait(string name, int frames)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 0; frame < frames || clock.Elapsed.TotalSeconds < 20; frame++)
            {
                if (IsOpen(name)) return true;
                if (frame >= frames) System.Threading.Thread.Sleep(5);
                RunFrame();
                if (PlayerLoop.QuitRequested) break;
            }
            return IsOpen(name);
        }

        /// <summary>The scene tree, then the open windows, as --dump prints them.</summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder(PlayerLoop.DumpScene());
            sb.Append("== windows\n");
            foreach (Type type in OpenWindows()) sb.Append(type.FullName).Append('\n');
            return sb.ToString();
        }

        /// <summary>
        /// Runs one input line: "frames N", "wait NAME [N]", "click PATH", "press PATH", "drag PATH PATH", "type PATH TEXT",
        /// "gui [LABEL]",
        /// "guitype TEXT", "dump", "quit"; blank
        /// lines and "#" comments do nothing. Returns -1 to go on, 0 after quit, 3 when a wait ends without its
        /// window; throws InvalidOperationException for a bad line or a PATH that finds nothing.
        /// </summary>
        public static int Execute(string line)
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#")) return -1;
            string[] words = text.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "frames" when words.Length == 2:
                    for (int i = int.Parse(words[1], CultureInfo.InvariantCulture); i > 0 && !PlayerLoop.QuitRequested; i--) RunFrame();
                    return -1;
                case "wait" when words.Length >= 2:
                    // 600 frames (20 s at 30 fps) when the line names none: chosen, the time of a slow login.
                    return Wait(words[1], words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 600) ? -1 : 3;
                case "click" when words.Length == 2:
                    Click(words[1]);
                    return -1;
                case "press" when words.Length == 2:
                    Press(words[1]);
                    return -1;
                case "drag" when words.Length == 3:
                    Drag(words[1], words[2]);
                    return -1;
                case "tap" when words.Length == 3:
                    Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    return -1;
                case "type" when words.Length >= 2:
                    Type(words[1], words.Length > 2 ? words[2] : "");
                    return -1;
                case "gui":
                    // An immediate-mode (OnGUI) button by its label (none: the unlabelled one), pressed on the next frame.
                    PlayerLoop.CallOnGUI = true;
                    GUI.Press(text.Substring(3).Trim());
                    RunFrame();
                    return -1;
                case "guitype" when words.Length >= 2:
                    PlayerLoop.CallOnGUI = true;
                    GUI.Type(text.Substring(7).Trim());
                    RunFrame();
                    return -1;
                case "dump" when words.Length == 1:
                    Console.Write(Dump());
                    return -1;
                case "quit" when words.Length == 1:
                    return 0;
                default:
                    throw new InvalidOperationException("bad input line: " + text);
            }
        }

        /// <summary>Runs the lines of the reader until it ends or a line ends the run (see Execute); -1 when it ends.</summary>
        public static int Run(TextReader lines)
        {
            string line;
            while ((line = lines.ReadLine()) != null && !PlayerLoop.QuitRequested)
            {
                int exit = Execute(line);
                if (exit >= 0)
                {
                    if (exit == 3) Console.Error.WriteLine("input: " + line.Trim() + ": the window did not open");
                    return exit;
                }
            }
            return -1;
        }

        static IEnumerable<KeyValuePair<string, GameObject>> ActiveObjects()
        {
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                GameObject go = (GameObject)o;
                if (go.transform.parent != null) continue;
                foreach (KeyValuePair<string, GameObject> e in Below(go, go.name)) yield return e;
            }
        }

        static IEnumerable<KeyValuePair<string, GameObject>> Below(GameObject go, string path)
        {
            yield return new KeyValuePair<string, GameObject>(path, go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (!child.activeInHierarchy) continue;
                foreach (KeyValuePair<string, GameObject> e in Below(child, path + "/" + child.name)) yield return e;
            }
        }
    }
}
