// Stand-in for the Unity engine's immediate-mode GUI (GUILayout): each OnGUI pass records what it draws and
// its controls as (kind, label); a button answers true, and a text field takes typed text, when the host's
// `gui` command named them.
using System.Collections.Generic;

namespace UnityEngine {
    public static class GUILayout {
        /// <summary>The label of the button the player presses in the next pass.</summary>
        public static string PressLabel;
        /// <summary>The label of the field the player types into in the next pass, and the text.</summary>
        public static string TypeLabel;
        public static string TypeText;
        /// <summary>What the last pass drew, as `show` prints it.</summary>
        public static readonly List<string> Drawn = new List<string>();
        /// <summary>The controls of the last pass: ("button", its label) or ("field", the label drawn before it).</summary>
        public static readonly List<(string kind, string label)> Controls = new List<(string kind, string label)>();
        private static string lastLabel;

        /// <summary>Runs OnGUI on every live behaviour once, then forgets the pressed button and typed text.</summary>
        public static void Pass() {
            Drawn.Clear();
            Controls.Clear();
            lastLabel = null;
            foreach (Object o in Engine.FindAll(typeof(MonoBehaviour))) {
                MonoBehaviour mb = (MonoBehaviour)o;
                if (mb.isActiveAndEnabled) {
                    Engine.Send(mb, "OnGUI");
                }
            }
            PressLabel = null;
            TypeLabel = null;
            TypeText = null;
        }

        public static void Label(string text) {
            Drawn.Add(text);
            lastLabel = text;
        }

        public static string TextField(string text) {
            if (lastLabel != null && lastLabel == TypeLabel) {
                text = TypeText ?? string.Empty;
            }
            Drawn.Add("[" + text + "]");
            Controls.Add(("field", lastLabel));
            return text;
        }

        public static bool Button(string text) {
            Drawn.Add("<" + text + ">");
            Controls.Add(("button", text));
            return text == PressLabel;
        }

        public static void Space(float pixels) {
        }
    }
}
