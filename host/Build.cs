// The host's helpers for building scene objects and prefabs in code, in place of the editor's scene files.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace CampHost {
    internal static class Build {
        /// <summary>
        /// Creates a bare GameObject with only a Transform. SetParent with worldPositionStays false
        /// keeps its local position, rotation and scale at their defaults under the parent, and
        /// does not offset them to make up for the parent's transform.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null) {
            GameObject go = new GameObject(name);
            if (parent != null) {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>
        /// Works like Go, but the object is created with a RectTransform, which UI components and
        /// layout work on.
        /// </summary>
        public static GameObject Ui(string name, Transform parent = null) {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component {
            // The object gets a RectTransform when the parent is already UI or when T lives in
            // UnityEngine.UI. So Add<Text>("x", null) still gets one, while Add<SpriteRenderer>
            // under a world Transform does not.
            bool ui = parent is RectTransform || typeof(T).Namespace == "UnityEngine.UI";
            GameObject go = ui ? Ui(name, parent) : Go(name, parent);
            return go.AddComponent<T>();
        }

        public static Text Text(string name, Transform parent, string text = "") {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent) {
            return Add<Image>(name, parent);
        }

        public static T[] Many<T>(string name, Transform parent, int count) where T : Component {
            T[] all = new T[count];
            for (int i = 0; i < count; i++) {
                // Children are named after the base name plus their index. For example,
                // Many<Image>("Material", f, 3) gives Material0, Material1 and Material2; a count
                // of 0 gives an empty array.
                all[i] = Add<T>(name + i, parent);
            }
            return all;
        }

        public static Sprite Sprite(string name) {
            return Resources.Load<Sprite>(name);
        }

        public static AudioClip Clip(string name) {
            // Clips are loaded from a "Sound/" folder, so Clip("CampFire") asks Resources for
            // "Sound/CampFire".
            return Resources.Load<AudioClip>("Sound/" + name);
        }

        /// <summary>Gives every unset Sprite and AudioClip field (and array element) a blank placeholder.</summary>
        public static void Art(Component c) {
            // The loop climbs from the concrete type up to MonoBehaviour, which it leaves out.
            // DeclaredOnly makes each level's private fields come up once, under the type that
            // declares them. The resource path is that type's name plus the field name, for
            // example "B_Cafe/icon".
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip)) && f.GetValue(c) == null) {
                        f.SetValue(c, f.FieldType == typeof(Sprite) ? (object)Sprite(t.Name + "/" + f.Name) : Clip(t.Name + "/" + f.Name));
                    }
                    else if (f.FieldType == typeof(Sprite[]) && f.GetValue(c) is Sprite[] sprites) {
                        for (int i = 0; i < sprites.Length; i++) {
                            sprites[i] = sprites[i] ?? Sprite(t.Name + "/" + f.Name + i);
                        }
                    }
                }
            }
        }

        /// <summary>Wires a UI event as the inspector does (copied with the prefab).</summary>
        public static void Wire(UnityEventBase e, UnityEngine.Object target, string method, string argument = null) {
            e.AddPersistentListener(target, method, argument);
        }
    }
}
