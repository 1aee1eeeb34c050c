// Stand-in for the Unity engine's static services: Time (fixed steps of game time), Random (seedable),
// Debug (standard output and error), Application, PlayerPrefs (kept in a file), Resources (text assets from
// Assets/Resources, prefabs from the host's table, blank art), Screen and Input (fed by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float step) {
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public static class Random {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) {
            rng = new System.Random(seed);
        }

        /// <summary>An int from min up to, not including, max (min when max is not above it).</summary>
        public static int Range(int min, int max) {
            return max <= min ? min : rng.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) {
            return min + value * (max - min);
        }

        /// <summary>From 0 to 1, both included.</summary>
        public static float value {
            get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception) {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application {
        /// <summary>The player's data folder: Assets beside the program.</summary>
        public static string dataPath {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static void Quit() {
            Engine.Quit();
        }
    }

    /// <summary>Preferences kept in a file that outlives the run; written by Save and on quit.</summary>
    public static class PlayerPrefs {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        /// <summary>Points the preferences at a file and reads what it holds (the host's --prefs).</summary>
        public static void Open(string path) {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path)) {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) {
                        values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
            }
        }

        private static string Escape(string s) {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i] == '\\' && i + 1 < s.Length) {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) {
            values[key] = value.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) {
            string s;
            int v;
            return values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) {
            values[key] = value ?? string.Empty;
        }

        public static string GetString(string key, string defaultValue = "") {
            string s;
            return values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void DeleteAll() {
            values.Clear();
        }

        public static void Save() {
            if (file == null) {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values) {
                sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public class TextAsset : Object {
        public string text { get; private set; }

        public TextAsset(string text) {
            this.text = text;
        }
    }

    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public static class Resources {
        /// <summary>The host's prefab table: path to prefab original.</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object {
            return (T)Load(path, typeof(T));
        }

        private static Object Load(string path, Type type) {
            GameObject prefab;
            if ((type == typeof(GameObject) || type == typeof(Object)) && Prefabs.TryGetValue(path, out prefab)) {
                return prefab;
            }
            if (type == typeof(TextAsset) || type == typeof(Object)) {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
                if (File.Exists(file)) {
                    return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = path };
                }
            }
            // Any path gives a new blank Sprite or AudioClip in this stub, even a path with no
            // asset behind it, unlike Unity, which returns null when nothing is found at the path.
            if (type == typeof(Sprite)) {
                return new Sprite { name = path };
            }
            if (type == typeof(AudioClip)) {
                return new AudioClip { name = path };
            }
            return null;
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, where Screen.width and Screen.height
        /// give the size of the current window or display.
        /// </summary>
        public static int width {
            get { return 1920; }
        }

        public static int height {
            get { return 1080; }
        }
    }

    /// <summary>Input state of the current frame, set by the host's commands.</summary>
    public static class Input {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly bool[] mouseDown = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static void PressKey(KeyCode key) {
            held.Add(key);
            down.Add(key);
        }

        public static void PressMouse(int button) {
            mouseDown[button] = true;
        }

        public static bool GetKeyDown(KeyCode key) {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key) {
            return held.Contains(key);
        }

        public static bool GetMouseButtonDown(int button) {
            return mouseDown[button];
        }

        /// <summary>A key or button pressed for one frame is let go when the frame ends.</summary>
        internal static void EndFrame() {
            held.Clear();
            down.Clear();
            for (int i = 0; i < 3; i++) {
                mouseDown[i] = false;
            }
        }
    }
}
