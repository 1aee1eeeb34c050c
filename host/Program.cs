// The start: what the engine's player does for the game. It builds the first scene, runs frames on the
// engine stand-in and hands the player's typed commands to the game (see README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CampHost {
    public static class Program {
        /// <summary>
        /// This cache maps short names to component types and is filled on the first lookup. If two
        /// types share a Name, the last one seen wins.
        /// </summary>
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        public static int Main(string[] args) {
            Console.OutputEncoding = Encoding.UTF8;
            string scene = "Intro";
            string prefs = "campcats.prefs";
            // Options are read in pairs. A trailing option without a value is ignored, so "--scene
            // Camp --seed" sets the scene and skips the seed.
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                    case "--scene": scene = args[i + 1]; break;
                    case "--prefs": prefs = args[i + 1]; break;
                    // Seeding makes the random sequence repeat from run to run. A value that is
                    // not a number throws and stops the program.
                    case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1], CultureInfo.InvariantCulture)); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            int index = Scenes.IndexOf(scene);
            if (index < 0) {
                Console.Error.WriteLine("unknown scene " + scene + " (" + string.Join(", ", Scenes.Names) + ")");
                return 2;
            }
            PlayerPrefs.Open(prefs);
            // Prefabs are built before the first scene so its objects can load them. SceneLoader
            // is set so that later scene changes also go through Scenes.Build.
            Prefabs.Build();
            Engine.SceneLoader = Scenes.Build;
            Scenes.Build(index);
            // One frame is run before the first command is read.
            Engine.Step();

            string line;
            while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null) {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped before the echo, so they
                // leave no trace in the output.
                if (line.Length == 0 || line.StartsWith("#")) {
                    continue;
                }
                Console.Out.WriteLine("> " + line);
                try {
                    Execute(line);
                }
                catch (Exception e) {
                    // Methods called through reflection throw wrapped exceptions, so the inner one
                    // is printed when there is one. A failed command does not stop the loop.
                    Console.Error.WriteLine("command failed: " + line + ": " + (e.InnerException ?? e));
                }
            }
            Application.Quit();
            Console.Out.Flush();
            return 0;
        }

        private static float F(string s) {
            // The invariant culture makes "1.5" parse the same whatever the machine's locale is.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static Vector2 ToScreen(float x, float y) {
            return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        }

        private static void Execute(string line) {
            string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // rest is everything after the first space, trimmed, so "gui Start Game" gives "Start
            // Game"; a single word gives an empty string.
            string rest = p.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : string.Empty;
            switch (p[0]) {
                case "wait":
                    Engine.Run(F(p[1]));
                    break;
                case "tap": {
                        Vector2 s = ToScreen(F(p[1]), F(p[2]));
                        EventSystem.PointerDown(s);
                        // A touch lasts at least one frame, so what the press started (the item catcher) meets what lies under it.
                        Engine.Step();
                        EventSystem.PointerUp(s);
                        break;
                    }
                case "drag":
                    Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]));
                    break;
                case "pinch":
                    Pinch(F(p[1]), F(p[2]), F(p[3]), F(p[4]));
                    break;
                case "press":
                    // The argument is the rest of the line after the spec, spaces kept. "press
                    // X.Say hello there" passes "hello there", and with no argument it passes
                    // null, which selects a method with no parameters.
                    Press(p[1], p.Length > 2 ? line.Substring(line.IndexOf(p[1], StringComparison.Ordinal) + p[1].Length).Trim() : null);
                    break;
                case "click":
                    Click(p[1]);
                    break;
                case "set":
                    Set(p[1], p.Length > 2 ? line.Substring(line.IndexOf(p[1], StringComparison.Ordinal) + p[1].Length).Trim() : string.Empty);
                    break;
                case "key":
                    // The key is parsed by its KeyCode name, and one frame runs so the game sees
                    // it.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
                    Engine.Step();
                    break;
                case "mouse":
                    Input.mousePosition = ToScreen(F(p[1]), F(p[2]));
                    if (p.Length > 3) {
                        // The optional fourth word is the index of the mouse button to press.
                        Input.PressMouse(int.Parse(p[3], CultureInfo.InvariantCulture));
                    }
                    Engine.Step();
                    break;
                case "gui":
                    Gui(rest);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + p[0]);
                    break;
            }
        }

        private static void Drag(float x1, float y1, float x2, float y2) {
            const int steps = 10;
            Vector2 from = ToScreen(x1, y1), to = ToScreen(x2, y2);
            EventSystem.PointerDown(from);
            Vector2 last = from;
            // The drag moves in 10 equal steps. Each step reports its position and its delta from
            // the last one, then runs a frame; from screen x 0 to 100 each step moves 10 pixels.
            // PointerUp follows the last step with no extra frame.
            for (int i = 1; i <= steps; i++) {
                Vector2 now = Vector2.Lerp(from, to, (float)i / steps);
                EventSystem.PointerDrag(now, now - last);
                last = now;
                Engine.Step();
            }
            EventSystem.PointerUp(to);
        }

        private static void Pinch(float x, float y, float d1, float d2) {
            const int steps = 10;
            Vector2 centre = ToScreen(x, y);
            // unit is screen pixels per world unit for an orthographic camera. For example, a
            // 1080-pixel-high screen with size 5 gives 108. d1 and d2 are finger distances in
            // world units.
            float unit = Screen.height / (2f * Camera.main.orthographicSize);
            // The loop runs 11 frames, for i from 0 to 10, so both the starting and the final
            // distance are held for a frame.
            for (int i = 0; i <= steps; i++) {
                float half = Mathf.Lerp(d1, d2, (float)i / steps) * unit / 2f;
                Input.touches = new[] {
                    new Touch { position = centre - new Vector2(half, 0) },
                    new Touch { position = centre + new Vector2(half, 0) }
                };
                Engine.Step();
            }
            // The touches are cleared without running another frame.
            Input.touches = new Touch[0];
        }

        private static Type FindType(string name) {
            if (typesByName.Count == 0) {
                foreach (Type t in typeof(Program).Assembly.GetTypes()) {
                    // Only types derived from Component are cached, so other types are never
                    // found.
                    if (typeof(Component).IsAssignableFrom(t)) {
                        typesByName[t.Name] = t;
                    }
                }
            }
            Type found;
            return typesByName.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>"Type#N" or "Type": the N-th (from 0) active component of that type.</summary>
        private static Component FindComponent(string spec) {
            string typeName = spec;
            int n = 0;
            int hash = spec.IndexOf('#');
            if (hash >= 0) {
                typeName = spec.Substring(0, hash);
                // "UI_ShopElement#3" gives the type UI_ShopElement and n = 3, and a plain "Type"
                // means n = 0. A bad number after '#' throws.
                n = int.Parse(spec.Substring(hash + 1), CultureInfo.InvariantCulture);
            }
            Type type = FindType(typeName);
            if (type == null) {
                Console.Error.WriteLine("unknown type: " + typeName);
                return null;
            }
            List<Component> found = new List<Component>();
            foreach (UnityEngine.Object o in FindAllOfType(type)) {
                // Components that are not Behaviours have no enabled flag here and always count.
                // The order is whatever FindObjectsOfType returns.
                if (!(o is Behaviour b) || b.enabled) {
                    found.Add((Component)o);
                }
            }
            if (n >= found.Count) {
                Console.Error.WriteLine("no active " + typeName + (hash >= 0 ? " #" + n : string.Empty));
                return null;
            }
            return found[n];
        }

        private static IEnumerable<UnityEngine.Object> FindAllOfType(Type type) {
            // The type is only known at run time, so the generic FindObjectsOfType<T> is built
            // with MakeGenericMethod and its result is cast element by element.
            MethodInfo m = typeof(UnityEngine.Object).GetMethod("FindObjectsOfType").MakeGenericMethod(type);
            return ((Array)m.Invoke(null, null)).Cast<UnityEngine.Object>();
        }

        private static object Convert(string value, Type type) {
            if (type == typeof(string)) {
                return value;
            }
            if (type.IsEnum) {
                // Enums are parsed by name; every other type goes through ChangeType with the
                // invariant culture, so "2.5" becomes a float.
                return Enum.Parse(type, value);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static void Press(string spec, string arg) {
            // The spec is split at its last dot, so "UI_ShopPanel#1.Buy" gives the component
            // "UI_ShopPanel#1" and the method "Buy". A spec without a dot throws, and the main
            // loop reports the failure.
            int dot = spec.LastIndexOf('.');
            Component target = FindComponent(spec.Substring(0, dot));
            if (target == null) {
                return;
            }
            string methodName = spec.Substring(dot + 1);
            // The first public instance method with a matching name and parameter count (0 or 1)
            // is taken, so among overloads with the same count, whichever comes first wins.
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null) {
                Console.Error.WriteLine("no public method " + methodName + (arg == null ? "()" : "(ARG)") + " on " + target.GetType().Name);
                return;
            }
            method.Invoke(target, arg == null ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) });
        }

        private static void Click(string spec) {
            Component target = FindComponent(spec);
            if (target == null) {
                return;
            }
            // The event is placed at the target's world position as seen by the main camera, or at
            // the origin when there is no main camera.
            PointerEventData e = new PointerEventData { position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(target.transform.position) : Vector2.zero };
            // The click handler is preferred. The down handler is only a fallback, and no
            // pointer-up is sent.
            if (target is IPointerClickHandler click) {
                click.OnPointerClick(e);
            }
            else if (target is IPointerDownHandler down) {
                down.OnPointerDown(e);
            }
            else {
                Console.Error.WriteLine(target.GetType().Name + " takes no pointer click");
            }
        }

        private static void Set(string spec, string value) {
            int dot = spec.LastIndexOf('.');
            Component target = FindComponent(spec.Substring(0, dot));
            if (target == null) {
                return;
            }
            // Private fields are included. The control held by the field decides which property is
            // set, and each setter goes through the control's own change notification.
            FieldInfo field = target.GetType().GetField(spec.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object held = field != null ? field.GetValue(target) : null;
            if (held is InputField input) {
                input.text = value;
            }
            else if (held is Slider slider) {
                slider.value = F(value);
            }
            else if (held is Toggle toggle) {
                // bool.Parse accepts "true" or "false" in any case and throws on anything else.
                toggle.isOn = bool.Parse(value);
            }
            else {
                Console.Error.WriteLine(spec + " holds no InputField, Slider or Toggle");
            }
        }

        private static void Gui(string rest) {
            // "gui LABEL [TEXT]": the drawn control whose label (spaces and all) begins the line, the longest
            // if several; a button is pressed, a field takes the rest of the line as its text.
            GUILayout.Pass();
            // The first Pass collects the controls drawn right now, so that matching sees the
            // current frame's labels.
            string kind = null, label = null;
            foreach ((string kind, string label) c in GUILayout.Controls) {
                string key = c.label == null ? string.Empty : c.label.Trim();
                // A label matches when rest equals it or starts with it followed by a space. The
                // longest match wins, so with labels "Save" and "Save As", "gui Save As x" picks
                // "Save As".
                if (key.Length > 0 && (rest == key || rest.StartsWith(key + " ", StringComparison.Ordinal))
                    && (label == null || key.Length > label.Trim().Length)) {
                    kind = c.kind;
                    label = c.label;
                }
            }
            if (label == null) {
                Console.Error.WriteLine("no gui control labelled " + rest);
                return;
            }
            if (kind == "button") {
                GUILayout.PressLabel = label;
            }
            else {
                GUILayout.TypeLabel = label;
                // For a field, the text is whatever follows the label, so "gui Name Tom Cat" types
                // "Tom Cat". The second Pass then applies the press or the typing.
                GUILayout.TypeText = rest.Substring(label.Trim().Length).Trim();
            }
            GUILayout.Pass();
        }

        private static string PathOf(Transform t) {
            // The path is built upwards from the object, giving "Root/.../Name".
            string path = t.gameObject.name;
            for (Transform p = t.parent; p != null; p = p.parent) {
                path = p.gameObject.name + "/" + path;
            }
            return path;
        }

        private static void Show() {
            foreach (UnityEngine.Object o in FindAllOfType(typeof(Text))) {
                Text text = (Text)o;
                // Disabled texts and texts with a zero x scale are skipped. Newlines are escaped
                // so each text stays on one output line; input fields are listed without these
                // checks.
                if (text.enabled && text.transform.lossyScale.x != 0) {
                    Console.Out.WriteLine(PathOf(text.transform) + ": " + (text.text ?? string.Empty).Replace("\n", "\\n"));
                }
            }
            foreach (UnityEngine.Object o in FindAllOfType(typeof(InputField))) {
                InputField input = (InputField)o;
                Console.Out.WriteLine(PathOf(input.transform) + " [input]: " + input.text);
            }
            if (UIManager.instance != null) {
                GameObject panel = UIManager.instance.currentPanelObject;
                Console.Out.WriteLine("panel: " + (panel != null ? panel.name : "none"));
            }
            // A fresh Pass collects what the immediate-mode GUI draws now, so the list reflects
            // the current state.
            GUILayout.Pass();
            foreach (string drawn in GUILayout.Drawn) {
                Console.Out.WriteLine("gui: " + drawn.Replace("\n", "\\n"));
            }
        }
    }
}
