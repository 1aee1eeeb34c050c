// Stand-in for the Unity engine's Instantiate: copies a GameObject with its children and components as a
// prefab is copied (serialized fields copied, references inside the copy pointed at the copies, other fields
// left as the class initialises them), then runs Awake and OnEnable on the live copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class Cloner {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, Tuple<Vector3, Quaternion> posRot) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs) {
                CopyFields(pair.Key, pair.Value, map);
            }

            // The copy is held inactive, so no message runs, until it stands where it belongs.
            bool active = root.activeSelfFlag;
            root.activeSelfFlag = false;
            if (posRot != null) {
                root.transform.SetParent(parent, false);
                root.transform.position = posRot.Item1;
                root.transform.rotation = posRot.Item2;
            }
            else if (parent != null) {
                root.transform.SetParent(parent, false);
            }
            root.activeSelfFlag = active;
            if (root.IsLive) {
                List<GameObject> hierarchy = new List<GameObject>();
                root.CollectHierarchy(hierarchy);
                foreach (GameObject go in hierarchy) {
                    if (go.IsLive) {
                        foreach (Component c in go.components.ToArray()) {
                            Engine.Awaken(c);
                        }
                    }
                }
            }
            return map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            // Of a RectTransform, only sizeDelta is carried over beyond the local position,
            // rotation and scale. Unity's Instantiate also copies its anchors and pivot.
            if (rect) {
                ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            }
            for (int i = 1; i < source.components.Count; i++) {
                Component sc = source.components[i];
                if (sc.destroyed) {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                copy.AttachComponent(cc, false);
                map[sc] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
            }
            foreach (Transform child in st.childList) {
                GameObject childCopy = CopyObjects(child.gameObject, map, pairs);
                childCopy.transform.parentInternal = ct;
                ct.childList.Add(childCopy.transform);
            }
            return copy;
        }

        private static bool IsEngineType(Type t) {
            string ns = t.Namespace ?? string.Empty;
            return ns.StartsWith("UnityEngine") || ns.StartsWith("DG.") || ns.StartsWith("TMPro");
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Behaviour fb) {
                ((Behaviour)to).enabledFlag = fb.enabledFlag;
            }
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields)) {
                    if (!IsSerialized(f, engine)) {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f, bool engine) {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) {
                return false;
            }
            if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
                return true;
            }
            if (t.IsArray) {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            // A list or array whose elements are themselves lists or arrays counts as serialized
            // here, though Unity's serializer skips such nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsInterface || t.IsAbstract) {
                return false;
            }
            if (t.IsValueType && (t.Namespace ?? string.Empty).StartsWith("UnityEngine")) {
                return true;
            }
            return t.IsSerializable && t.Assembly == typeof(Cloner).Assembly;
        }

        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map) {
            // A null list, array or serializable-class field stays null in the copy. Unity's
            // serializer would give back an empty collection or a new default instance.
            if (value == null) {
                return null;
            }
            if (value is Object o) {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine") {
                return value;
            }
            if (t.IsArray) {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) {
                    dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), map), i);
                }
                return dst;
            }
            if (value is IList list && t.IsGenericType) {
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in list) {
                    dst.Add(CopyValue(item, t.GetGenericArguments()[0], map));
                }
                return dst;
            }
            // The copy takes the value's own class, so a subclass kept in a base-class field stays
            // a subclass. Unity's serializer rebuilds it as the field's declared class.
            object copy = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) {
                foreach (FieldInfo f in bt.GetFields(Fields)) {
                    if (IsSerialized(f, false)) {
                        f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map));
                    }
                }
            }
            return copy;
        }
    }
}
