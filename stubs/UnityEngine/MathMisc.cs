// Stand-in for the Unity engine's value types (UnityEngine): only the members this game calls.
// Mathf (float maths), and the plain enums and structs the game names: KeyCode, TextAnchor, Touch.
using System;

namespace UnityEngine {
    public static class Mathf {
        public static float Clamp(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max) {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static int Min(int a, int b) => Math.Min(a, b);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);

        // Halves go to the even neighbour (2.5 -> 2, 3.5 -> 4).
        public static float Round(float f) => (float)Math.Round(f);
    }

    public enum KeyCode {
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        D = 100,
        O = 111,
        P = 112,
        S = 115,
        W = 119
    }

    public enum TextAnchor {
        UpperLeft,
        MiddleLeft
    }

    // One finger on the screen, as Input.touches hands it out; position in screen pixels.
    public struct Touch {
        public Vector2 position { get; set; }
    }
}
