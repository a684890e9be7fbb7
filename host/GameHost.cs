// The start: does Unity's part and no more. It reads the settings (the "host" node of the shipped
// config file src/Resources/config.json, then ZM_* environment variables), gives the engine stand-in
// its paths, registers the scene table, loads the first scene and runs the player loop. Commands a
// player types (click, type, frames, show, quit) act on what the loop holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace ZM.Host
{
    public class GameHost
    {
        /// <summary>Scene name → the scene's view file under src/Scenes (its root objects and components).</summary>
        public static readonly Dictionary<string, string> SceneTable = new Dictionary<string, string>
        {
            { "Start", "Scenes/Start.scene.json" },
            { "Login", "Scenes/Login.scene.json" },
            { "Role", "Scenes/Role.scene.json" },
            { "City", "Scenes/City.scene.json" },
            { "reconnect", "Scenes/reconnect.scene.json" },
            { "level_1_1", "Scenes/level_1_1.scene.json" },
            { "level_1_2", "Scenes/level_1_2.scene.json" },
            { "level_1_3", "Scenes/level_1_3.scene.json" },
            { "level_caravan", "Scenes/level_caravan.scene.json" },
            { "level_PK", "Scenes/level_PK.scene.json" },
            { "level_endless", "Scenes/level_endless.scene.json" },
            { "level_mount", "Scenes/level_mount.scene.json" },
            { "level_guard", "Scenes/level_guard.scene.json" },
            { "level_qin", "Scenes/level_qin.scene.json" },
            { "level_fast", "Scenes/level_fast.scene.json" },
            { "level_team_1", "Scenes/level_team_1.scene.json" },
            { "level_team_2", "Scenes/level_team_2.scene.json" },
            { "level_guild", "Scenes/level_guild.scene.json" },
        };

        public string Root { get; private set; }
        public Dictionary<string, string> Settings { get; private set; }

        /// <summary>Reads the settings; <paramref name="overrides"/> win over the environment, which wins over the file.</summary>
        public GameHost(Dictionary<string, string> overrides = null)
        {
            Root = FindRoot();
            Settings = new Dictionary<string, string>();
            string file = Path.Combine(Root, "src", "Resources", "config.json");
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                foreach (JsonProperty p in doc.RootElement.GetProperty("host").EnumerateObject())
                    Settings[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            foreach (string key in Settings.Keys.ToList())
            {
                string env = Environment.GetEnvironmentVariable("ZM_" + key.ToUpperInvariant());
                if (!string.IsNullOrEmpty(env)) Settings[key] = env;
            }
            if (overrides != null)
                foreach (KeyValuePair<string, string> p in overrides) Settings[p.Key] = p.Value;
        }

        static string FindRoot()
        {
            string env = Environment.GetEnvironmentVariable("ZM_ROOT");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj"))) return d.FullName;
            throw new InvalidOperationException("can't find the project root (src/Assembly-CSharp.csproj); set ZM_ROOT");
        }

        string PathSetting(string key) { return Path.GetFullPath(Path.Combine(Root, Settings[key])); }

        /// <summary>Gives the engine its settings, registers the scenes and loads the first one.</summary>
        public void Start()
        {
            PlayerLoop.Reset();
            // the player loads the game's scripts and the UI plug-in
            AppDomain.CurrentDomain.Load("Assembly-CSharp");
            AppDomain.CurrentDomain.Load("NGUI");
            PlayerLoop.FrameTime = float.Parse(Settings["frame_ms"]) / 1000f;
            Application.DataPathSetting = PathSetting("data_path");
            Application.PersistentDataPathSetting = PathSetting("persistent_data_path");
            Application.StreamingAssetsPathSetting = PathSetting("streaming_assets_path");
            Application.PlatformSetting = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Settings["platform"]);
            SystemInfo.DeviceIdSetting = Settings["device_id"];
            Screen.width = int.Parse(Settings["screen_width"]);
            Screen.height = int.Parse(Settings["screen_height"]);
            List<string> roots = new List<string>();
            if (Settings.ContainsKey("resources_overlay")) roots.Add(Settings["resources_overlay"]);
            roots.AddRange(Directory.GetDirectories(Path.Combine(Root, "src"), "Resources", SearchOption.AllDirectories)
                .Where(d => !d.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar) && !d.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .OrderBy(d => d.Length));
            Resources.Roots = roots.ToArray();
            foreach (KeyValuePair<string, string> scene in SceneTable)
                PlayerLoop.RegisterScene(scene.Key, Path.Combine(Root, "src", scene.Value));
            // the phone's native side, which the game reaches through its Java bridge
            ZM.Services.Activity.Install(Settings);
            PlayerLoop.LoadScene(Settings["start_scene"]);
            Report("scene " + Application.loadedLevelName + " loaded");
            mLastLevel = Application.loadedLevelName;
        }

        string mLastLevel;

        /// <summary>Runs frames of the player loop, telling when the scene changes.</summary>
        public void RunFrames(int n)
        {
            for (int i = 0; i < n && !PlayerLoop.QuitRequested; i++)
            {
                PlayerLoop.RunFrame();
                if (Application.loadedLevelName != mLastLevel)
                {
                    mLastLevel = Application.loadedLevelName;
                    Report("scene " + mLastLevel + " loaded");
                }
            }
        }

        /// <summary>Runs frames, a millisecond apart so that network answers can arrive, until the condition
        /// holds; false if it never did within the seconds given (wall-clock).</summary>
        public bool RunUntil(Func<bool> condition, double seconds)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds && !PlayerLoop.QuitRequested)
            {
                if (condition()) return true;
                RunFrames(1);
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        public Action<string> Output = Console.WriteLine;
        void Report(string text) { Output("[host] " + text); }

        /// <summary>The object at a path of names from a root ("Root/Child/Leaf"), active ones first. A segment
        /// "Name[N]" after the root names the Nth child called Name (from 0, in child order).</summary>
        public GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (GameObject root in PlayerLoop.Roots().Where(r => r.name == parts[0]))
            {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Match nth = Regex.Match(parts[i], @"^(.*)\[(\d+)\]$");
                    t = !nth.Success ? t.Find(parts[i])
                        : t.Cast<Transform>().Where(c => c.name == nth.Groups[1].Value).ElementAtOrDefault(int.Parse(nth.Groups[2].Value));
                }
                if (t == null) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                if (found == null) found = t.gameObject;
            }
            return found;
        }

        /// <summary>Clicks the object at the path, as NGUI's camera does for a touch: the finger goes down on it
        /// at the next frame, and the click comes as it comes up.</summary>
        public bool Click(string path)
        {
            GameObject go = Find(path);
            if (go == null) { Report("no object " + path); return false; }
            if (!go.activeInHierarchy) { Report(path + " is not active"); return false; }
            // NGUI turns a disabled button's collider off: no touch reaches the object then
            UIButton button = go.GetComponent<UIButton>();
            Collider box = go.GetComponent<Collider>();
            if ((button != null && !button.isEnabled) || (box != null && !box.enabled)) { Report(path + " is disabled"); return false; }
            bool down = false;
            UICamera.Press(go, () => { UICamera.Notify(go, "OnPress", true); down = true; });
            while (!down && !PlayerLoop.QuitRequested) RunFrames(1);
            // the finger comes up on it: the release and the click, as NGUI's camera sends them
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            return true;
        }

        /// <summary>Fills the text input at the path.</summary>
        public bool Type(string path, string text)
        {
            GameObject go = Find(path);
            UIInput input = go == null ? null : go.GetComponent<UIInput>();
            if (input == null) { Report("no input at " + path); return false; }
            input.value = text;
            UICamera.Press(go);
            return true;
        }

        /// <summary>Drags the scroll view at the path (or the one a list item there drags) by DX, DY pixels.</summary>
        public bool Drag(string path, float dx, float dy)
        {
            GameObject go = Find(path);
            UIDragScrollView item = go == null ? null : go.GetComponent<UIDragScrollView>();
            UIScrollView view = item != null ? item.scrollView : go == null ? null : go.GetComponentInParent<UIScrollView>();
            if (view == null) { Report("no scroll view at " + path); return false; }
            view.MoveRelative(new Vector3(dx, dy, 0f));
            UICamera.Press(go);
            return true;
        }

        /// <summary>The screen: the active objects, with their labels' text (and a native alert dialog on top).</summary>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            string[] alert = ZM.Services.Device.Alert;
            if (alert != null) sb.AppendLine("[alert] " + alert[0] + ": " + alert[1] + " [ok: " + alert[2] + "] [cancel: " + alert[3] + "]");
            foreach (GameObject root in PlayerLoop.Roots())
                if (root.activeInHierarchy) Show(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is UILabel) sb.Append(" \"").Append(((UILabel)c).text).Append('"');
                else if (c is UIInput) sb.Append(" [input: ").Append(((UIInput)c).value).Append(']');
                else if (c is UIButton) sb.Append(" (button)");
            }
            sb.AppendLine();
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) Show(child, depth + 1, sb);
        }
    }
}
