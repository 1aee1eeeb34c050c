// Stand-in for the DOTween library (DG.Tweening): tweens of scale, position, rotation, anchored position and
// colour that run over their duration on the engine stand-in's frame loop, then call OnComplete; DOKill
// stops the tweens of a target. Only the members this game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public enum RotateMode {
        Fast,
        FastBeyond360
    }

    public class Tween {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal bool killed;
        internal Action<float> apply;
        internal Action onComplete;
    }

    public class Tweener : Tween {
    }

    public static class DOTween {
        private static readonly List<Tween> running = new List<Tween>();
        internal static Tweener Start(object target, float duration, Action<float> apply) {
            Engine.FrameTick -= Update;
            Engine.FrameTick += Update;
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        /// <summary>Stops the tweens of a target.</summary>
        public static int Kill(object target) {
            int count = 0;
            foreach (Tween t in running) {
                if (ReferenceEquals(t.target, target) && !t.killed) {
                    t.killed = true;
                    count++;
                }
            }
            return count;
        }

        private static void Update(float dt) {
            foreach (Tween t in running.ToArray()) {
                if (t.killed) {
                    continue;
                }
                if (t.target is UnityEngine.Object o && !o) {
                    t.killed = true;
                    continue;
                }
                t.elapsed += dt;
                // Progress goes into apply unchanged, so every tween here moves at an even, linear
                // pace, whereas DOTween eases tweens with OutQuad by default unless SetEase picks
                // another curve.
                float p = t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(p);
                if (p >= 1f) {
                    t.killed = true;
                    if (t.onComplete != null) {
                        t.onComplete();
                    }
                }
            }
            running.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions {
        public static T OnComplete<T>(this T t, Action action) where T : Tween {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            Vector3 from = target.localScale;
            return DOTween.Start(target, duration, p => target.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            Vector3 from = target.position;
            return DOTween.Start(target, duration, p => target.position = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            Vector3 from = target.eulerAngles;
            Vector3 to = mode == RotateMode.FastBeyond360 ? from + endValue : endValue;
            // Here and in DOLocalRotate, the Euler angles are interpolated one component at a
            // time, so going from 350 to 10 degrees sweeps back through 180. DOTween's Fast mode
            // takes the shortest way, through 0.
            return DOTween.Start(target, duration, p => target.eulerAngles = Vector3.LerpUnclamped(from, to, p));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            Vector3 from = target.localEulerAngles;
            Vector3 to = mode == RotateMode.FastBeyond360 ? from + endValue : endValue;
            return DOTween.Start(target, duration, p => target.localEulerAngles = Vector3.LerpUnclamped(from, to, p));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) {
            float from = target.anchoredPosition.y;
            return DOTween.Start(target, duration, p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.LerpUnclamped(from, endValue, p)));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) {
            Color from = target.color;
            return DOTween.Start(target, duration, p => target.color = Color.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) {
            Color from = target.color;
            return DOTween.Start(target, duration, p => target.color = Color.LerpUnclamped(from, endValue, p));
        }

        public static int DOKill(this Component target, bool complete = false) {
            // The complete flag is ignored, so a killed tween stops where it is and its OnComplete
            // never runs. In DOTween, complete set to true first jumps the tween to its end and
            // calls OnComplete.
            return DOTween.Kill(target);
        }
    }
}
