// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): destroyed objects read as null, Instantiate clones like a prefab, the lifecycle messages
// run through Engine. Only the members this game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        private string objectName;
        private static int nextId = 1;
        private readonly int instanceId = nextId++;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() {
            return instanceId;
        }

        private static bool IsNull(Object o) {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return !IsNull(o);
        }

        public override bool Equals(object other) {
            return other is Object o ? this == o : (other == null && IsNull(this));
        }

        public override int GetHashCode() {
            return instanceId;
        }

        /// <summary>
        /// Gives only the name. Unity's ToString adds the type in brackets after the name, such as
        /// "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() {
            return name;
        }

        public static void Destroy(Object obj, float t = 0f) {
            if (!IsNull(obj)) {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return (T)Cloner.Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Cloner.Clone(original, null, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return (T)Cloner.Clone(original, parent, Tuple.Create(position, rotation));
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        /// <summary>
        /// A plain field that takes any string. In Unity, tag is a property whose setter throws for
        /// a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes) {
        }

        public GameObject(string name, params Type[] components) {
            this.name = name;
            isAsset = Engine.BuildingAssets;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            AttachComponent(rect ? new RectTransform() : new Transform(), false);
            Engine.Register(this);
            foreach (Type t in components) {
                if (t != typeof(RectTransform)) {
                    AddComponent(t);
                }
            }
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy {
            get {
                for (Transform t = transform; t != null; t = t.parentInternal) {
                    if (!t.gameObject.activeSelfFlag) {
                        return false;
                    }
                }
                return !destroyed;
            }
        }

        internal bool IsLive {
            get { return !isAsset && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value) {
            if (activeSelfFlag == value) {
                return;
            }
            List<GameObject> before = new List<GameObject>();
            CollectHierarchy(before);
            List<bool> wasLive = before.ConvertAll(g => g.IsLive);
            activeSelfFlag = value;
            for (int i = 0; i < before.Count; i++) {
                bool live = before[i].IsLive;
                if (live != wasLive[i]) {
                    Engine.OnActivationChanged(before[i], live);
                }
            }
        }

        internal void CollectHierarchy(List<GameObject> into) {
            into.Add(this);
            foreach (Transform child in transform.childList) {
                child.gameObject.CollectHierarchy(into);
            }
        }

        public Component AddComponent(Type type) {
            return AddComponentInternal(type, true);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponentInternal(typeof(T), true);
        }

        internal Component AddComponentInternal(Type type, bool runLifecycle) {
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c, runLifecycle);
            return c;
        }

        internal void AttachComponent(Component c, bool runLifecycle) {
            c.gameObjectRef = this;
            c.name = name;
            components.Add(c);
            Engine.RegisterComponent(c);
            if (runLifecycle && IsLive) {
                Engine.Awaken(c);
            }
        }

        public T GetComponent<T>() {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (!c.destroyed && type.IsInstanceOfType(c)) {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() {
            List<T> list = new List<T>();
            foreach (Component c in components) {
                if (!c.destroyed && c is T t) {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<GameObject> hierarchy = new List<GameObject>();
            CollectHierarchy(hierarchy);
            List<T> list = new List<T>();
            foreach (GameObject go in hierarchy) {
                if (!includeInactive && !go.activeInHierarchy && !go.isAsset) {
                    continue;
                }
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }
    }

    public class Component : Object {
        internal GameObject gameObjectRef;

        public GameObject gameObject {
            get { return gameObjectRef; }
        }

        public Transform transform {
            get { return gameObjectRef.transform; }
        }

        public override string name {
            get { return gameObjectRef != null ? gameObjectRef.name : base.name; }
            set {
                if (gameObjectRef != null) {
                    gameObjectRef.name = value;
                }
                else {
                    base.name = value;
                }
            }
        }

        public string tag {
            get { return gameObjectRef.tag; }
            set { gameObjectRef.tag = value; }
        }

        /// <summary>
        /// Compares the strings only, so a tag the project does not define just gives false. Unity
        /// reports an error for such a tag.
        /// </summary>
        public bool CompareTag(string tagName) {
            return gameObjectRef.tag == tagName;
        }

        public T GetComponent<T>() {
            return gameObjectRef.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component {
        internal bool enabledFlag = true;

        public bool enabled {
            get { return enabledFlag; }
            set {
                if (enabledFlag == value) {
                    return;
                }
                enabledFlag = value;
                Engine.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled {
            get { return enabledFlag && gameObjectRef != null && gameObjectRef.IsLive; }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (gameObjectRef == null || !gameObjectRef.IsLive) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) {
            if (routine != null) {
                routine.Stop();
            }
        }

        public void StopAllCoroutines() {
            Engine.StopCoroutines(this, null);
        }
    }

    public class YieldInstruction {
    }

    /// <summary>A running coroutine; a coroutine that yields one waits for it to end.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitOn;
        internal float waitLeft;
        internal int lastStepFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop() {
            done = true;
        }
    }

    public class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class CustomYieldInstruction : IEnumerator {
        /// <summary>
        /// Virtual, with a false default, so a bare CustomYieldInstruction never waits. In Unity,
        /// both this class and this property are abstract.
        /// </summary>
        public virtual bool keepWaiting {
            get { return false; }
        }

        public object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return keepWaiting;
        }

        public void Reset() {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) {
            this.predicate = predicate;
        }

        public override bool keepWaiting {
            get { return !predicate(); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    /// <summary>
    /// The header text passed in is ignored here, while Unity keeps it in a header field. Unity's
    /// attribute also allows several on one field, but this usage allows only one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }
}
