// Stand-in for the Unity engine's built-in components: the orthographic Camera (1920x1080 screen), 2D
// colliders with a point raycast and trigger messages, and renderers, animator, audio source, particle
// system and line renderer that keep their state (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5f;

        public static Camera main {
            get {
                Camera first = null;
                foreach (Object o in Engine.FindAll(typeof(Camera))) {
                    Camera c = (Camera)o;
                    if (!c.enabled) {
                        continue;
                    }
                    if (c.CompareTag("MainCamera")) {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }

        private float HalfWidth {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) {
            Vector3 p = transform.position;
            return new Vector3(
                p.x + (screen.x / Screen.width - 0.5f) * 2f * HalfWidth,
                p.y + (screen.y / Screen.height - 0.5f) * 2f * orthographicSize,
                p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world) {
            Vector3 p = transform.position;
            return new Vector3(
                ((world.x - p.x) / (2f * HalfWidth) + 0.5f) * Screen.width,
                ((world.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                world.z - p.z);
        }
    }

    public abstract class Collider2D : Behaviour {
        public Vector2 offset = Vector2.zero;
        public bool isTrigger;

        internal Vector2 Center {
            get {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        /// <summary>Half the extent of the collider in world units along x and y.</summary>
        internal abstract Vector2 HalfExtent { get; }

        public abstract bool OverlapPoint(Vector2 point);

        internal bool Overlaps(Collider2D other) {
            Vector2 d = Center - other.Center;
            Vector2 h = HalfExtent + other.HalfExtent;
            return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfExtent {
            get {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }

        public override bool OverlapPoint(Vector2 point) {
            Vector2 d = point - Center;
            Vector2 h = HalfExtent;
            return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) {
            return hit.collider != null;
        }
    }

    public static class Physics2D {
        private static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        /// <summary>With a zero direction: the topmost active collider holding the point (nearest the camera, then newest).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            Collider2D best = null;
            foreach (Object o in Engine.FindAll(typeof(Collider2D))) {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || !c.OverlapPoint(origin)) {
                    continue;
                }
                if (best == null || c.transform.position.z < best.transform.position.z
                    || c.transform.position.z == best.transform.position.z && c.GetInstanceID() > best.GetInstanceID()) {
                    best = c;
                }
            }
            return new RaycastHit2D { collider = best, point = origin };
        }

        /// <summary>Sends OnTriggerEnter2D and OnTriggerExit2D between overlapping colliders where one is a trigger.</summary>
        internal static void StepTriggers() {
            List<Collider2D> all = new List<Collider2D>();
            foreach (Object o in Engine.FindAll(typeof(Collider2D))) {
                if (((Collider2D)o).enabled) {
                    all.Add((Collider2D)o);
                }
            }
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Collider2D a in all) {
                if (!a.isTrigger) {
                    continue;
                }
                foreach (Collider2D b in all) {
                    if (a != b && a.gameObject != b.gameObject && a.Overlaps(b)) {
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                    }
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in now) {
                if (!touching.Contains(pair)) {
                    Tell(pair.Key, pair.Value, "OnTriggerEnter2D");
                    Tell(pair.Value, pair.Key, "OnTriggerEnter2D");
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in touching) {
                if (!now.Contains(pair) && pair.Key && pair.Value) {
                    Tell(pair.Key, pair.Value, "OnTriggerExit2D");
                    Tell(pair.Value, pair.Key, "OnTriggerExit2D");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Tell(Collider2D receiver, Collider2D other, string message) {
            if (!receiver || !other) {
                return;
            }
            foreach (MonoBehaviour mb in receiver.gameObject.GetComponents<MonoBehaviour>()) {
                if (mb.isActiveAndEnabled) {
                    Engine.Send(mb, message, other);
                }
            }
        }
    }

    public class Renderer : Component {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer {
        private readonly List<Vector3> points = new List<Vector3>();

        public int positionCount {
            get { return points.Count; }
            set {
                while (points.Count < value) {
                    points.Add(Vector3.zero);
                }
                if (points.Count > value) {
                    points.RemoveRange(value, points.Count - value);
                }
            }
        }

        public void SetPosition(int index, Vector3 position) {
            points[index] = position;
        }

        public void SetPositions(Vector3[] positions) {
            for (int i = 0; i < positions.Length && i < points.Count; i++) {
                points[i] = positions[i];
            }
        }
    }

    /// <summary>Keeps the state last played on each layer and the layer weights.</summary>
    public class Animator : Behaviour {
        public string currentState = string.Empty;
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) {
            currentState = stateName;
        }

        public void SetLayerWeight(int layerIndex, float weight) {
            layerWeights[layerIndex] = weight;
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = clip != null;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public int emitted;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }

        public void Emit(int count) {
            emitted += count;
        }
    }

    public class Canvas : Behaviour {
    }
}
