// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): pointer events go to the topmost
// live object under the point that has a Collider2D and implements the handler, else to the full-screen
// handler (the game's InputHandler).
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class BaseEventData {
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler {
    }

    public interface IPointerClickHandler : IEventSystemHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>Routes the host's pointer gestures (screen positions) to handlers.</summary>
    public static class EventSystem {
        /// <summary>The live behaviour that takes pointer events that hit no collider.</summary>
        public static MonoBehaviour Fallback;

        private static GameObject pressed;

        /// <summary>The topmost live object under the screen point whose collider's object implements T.</summary>
        public static T Target<T>(Vector2 screen) where T : class {
            Camera cam = Camera.main;
            Vector2 world = cam != null ? (Vector2)cam.ScreenToWorldPoint(screen) : screen;
            T best = null;
            Collider2D bestCollider = null;
            foreach (Object o in Engine.FindAll(typeof(Collider2D))) {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || !c.OverlapPoint(world)) {
                    continue;
                }
                T handler = null;
                foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>()) {
                    if (mb.isActiveAndEnabled && mb is T t) {
                        handler = t;
                        break;
                    }
                }
                if (handler == null) {
                    continue;
                }
                if (bestCollider == null || c.transform.position.z < bestCollider.transform.position.z
                    || c.transform.position.z == bestCollider.transform.position.z && c.GetInstanceID() > bestCollider.GetInstanceID()) {
                    best = handler;
                    bestCollider = c;
                }
            }
            if (best == null && Fallback && Fallback.isActiveAndEnabled && Fallback is T f) {
                best = f;
            }
            return best;
        }

        private static GameObject ObjectOf(object handler) {
            return handler is Component c ? c.gameObject : null;
        }

        public static void PointerDown(Vector2 screen) {
            PointerEventData e = new PointerEventData { position = screen };
            IPointerDownHandler down = Target<IPointerDownHandler>(screen);
            IPointerClickHandler click = Target<IPointerClickHandler>(screen);
            IDragHandler drag = Target<IDragHandler>(screen);
            pressed = ObjectOf(click) ?? ObjectOf(drag) ?? ObjectOf(down);
            dragTarget = drag;
            if (down != null) {
                down.OnPointerDown(e);
            }
        }

        private static IDragHandler dragTarget;

        public static void PointerDrag(Vector2 screen, Vector2 delta) {
            if (dragTarget != null && (!(dragTarget is Object o) || o)) {
                dragTarget.OnDrag(new PointerEventData { position = screen, delta = delta });
            }
        }

        /// <summary>Pointer up: a click follows when the press and release are on the same handler's object.</summary>
        public static void PointerUp(Vector2 screen) {
            PointerEventData e = new PointerEventData { position = screen };
            IPointerClickHandler click = Target<IPointerClickHandler>(screen);
            if (click != null && pressed != null && ObjectOf(click) == pressed) {
                click.OnPointerClick(e);
            }
            pressed = null;
            dragTarget = null;
        }
    }
}
