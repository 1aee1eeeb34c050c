// Stand-in for the Unity engine's Transform and RectTransform: the parent/child hierarchy, local and world
// position, rotation and scale, sibling order, Find by path and iteration over children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform parentInternal;
        internal readonly List<Transform> childList = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        public Vector3 localPosition {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale {
            get { return localScl; }
            set { localScl = value; }
        }

        /// <summary>
        /// Multiplies the local scales up the parent chain component by component and ignores the
        /// rotations between them. Unity's lossyScale comes from the world matrix, so it differs
        /// under rotated, non-uniformly scaled parents.
        /// </summary>
        public Vector3 lossyScale {
            get {
                Vector3 s = localScl;
                for (Transform p = parentInternal; p != null; p = p.parentInternal) {
                    s = Vector3.Scale(s, p.localScl);
                }
                return s;
            }
        }

        public Vector3 position {
            get { return parentInternal == null ? localPos : parentInternal.TransformPoint(localPos); }
            set { localPos = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentInternal == null ? localRot : parentInternal.rotation * localRot; }
            set { localRot = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point) {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 s = lossyScale;
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z) {
            Translate(new Vector3(x, y, z));
        }

        /// <summary>Turns about the transform's own axes.</summary>
        public void Rotate(Vector3 eulers) {
            localRot = localRot * Quaternion.Euler(eulers);
        }

        public Transform parent {
            get { return parentInternal; }
            set { SetParent(value, true); }
        }

        public Transform root {
            get {
                Transform t = this;
                while (t.parentInternal != null) {
                    t = t.parentInternal;
                }
                return t;
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            if (newParent == parentInternal) {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            gameObject.CollectHierarchy(subtree);
            List<bool> wasLive = subtree.ConvertAll(g => g.IsLive);
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentInternal != null) {
                parentInternal.childList.Remove(this);
            }
            parentInternal = newParent;
            if (newParent != null) {
                newParent.childList.Add(this);
            }
            if (worldPositionStays) {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(ps.x == 0 ? 0 : worldScale.x / ps.x, ps.y == 0 ? 0 : worldScale.y / ps.y, ps.z == 0 ? 0 : worldScale.z / ps.z);
            }
            for (int i = 0; i < subtree.Count; i++) {
                bool live = subtree[i].IsLive;
                if (live != wasLive[i]) {
                    Engine.OnActivationChanged(subtree[i], live);
                }
            }
        }

        public int GetSiblingIndex() {
            // Any transform without a parent gives 0. Unity returns a root object's place among
            // the scene's root objects.
            return parentInternal == null ? 0 : parentInternal.childList.IndexOf(this);
        }

        public void SetSiblingIndex(int index) {
            // A root transform keeps its place here. Unity reorders the scene's root objects
            // instead.
            if (parentInternal == null) {
                return;
            }
            List<Transform> siblings = parentInternal.childList;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public Transform Find(string path) {
            Transform current = this;
            foreach (string part in path.Split('/')) {
                Transform next = null;
                foreach (Transform child in current.childList) {
                    if (child.gameObject.name == part) {
                        next = child;
                        break;
                    }
                }
                if (next == null) {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Iterates over a copy of the children taken when the loop starts. Reparenting or removing
        /// children inside the loop therefore still visits each original child. Unity's enumerator
        /// reads the live child list by index, so the same loop can skip children.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return new List<Transform>(childList).GetEnumerator();
        }
    }

    /// <summary>A UI element's transform: its anchored position is its local position in the canvas.</summary>
    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
