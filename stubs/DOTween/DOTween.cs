// Replacement for DOTween (DG.Tweening), written from the game's calls: tweens of floats, ints,
// UI and transforms with eases, loops, delays, unscaled update, OnUpdate and OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InOutSine, OutSine, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget, unscaled, started, killed;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal Ease ease = Ease.OutQuad;
        internal LoopType loopType;
        internal Func<Action<float>> begin;
        Action<float> apply;
        TweenCallback onUpdate, onComplete;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetLoops(int n, LoopType type = LoopType.Restart) { loops = n; loopType = type; return this; }
        public Tween SetDelay(float d) { delay = d; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Advances by dt; answers false once the tween is finished or dropped.
        internal bool Advance(float dt)
        {
            if (killed || (hasTarget && target == null)) return false;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { started = true; apply = begin(); }
            elapsed += dt;
            bool finished = false;
            while (elapsed >= duration)
            {
                if (loops >= 0 && loop + 1 >= loops) { finished = true; break; }
                loop++;
                elapsed = duration > 0 ? elapsed - duration : 0;
                if (duration <= 0) break;
            }
            float k = finished ? 1 : elapsed / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) k = 1 - k;
            apply(Eased(k));
            onUpdate?.Invoke();
            if (finished) onComplete?.Invoke();
            return !finished;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d; return n * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, hasTarget = target is object, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
                if (!t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t);
        }

        internal static void KillAll() => tweens.Clear();

        internal static int Kill(object target)
        {
            var gone = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in gone) { t.killed = true; tweens.Remove(t); }
            return gone.Count;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(null, duration, () => { float s = getter(); return k => setter(s + (endValue - s) * k); });

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Add(null, duration, () => { int s = getter(); return k => setter((int)Math.Round(s + (endValue - s) * k)); });
    }

    public static class ShortcutExtensions
    {
        static Tweener Anchored(RectTransform t, float duration, Func<Vector2, Vector2> end) =>
            DOTween.Add(t, duration, () => { Vector2 s = t.anchoredPosition, e = end(s); return k => t.anchoredPosition = Vector2.Lerp(s, e, k); });

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) => Anchored(t, duration, s => new Vector2(endValue, s.y));
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) => Anchored(t, duration, s => new Vector2(s.x, endValue));
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) => Anchored(t, duration, s => endValue);

        public static Tweener DOAnchorMin(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Add(t, duration, () => { Vector2 s = t.anchorMin; return k => t.anchorMin = Vector2.Lerp(s, endValue, k); });
        public static Tweener DOAnchorMax(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Add(t, duration, () => { Vector2 s = t.anchorMax; return k => t.anchorMax = Vector2.Lerp(s, endValue, k); });
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Add(t, duration, () => { Vector2 s = t.sizeDelta; return k => t.sizeDelta = Vector2.Lerp(s, endValue, k); });

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Add(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = Vector3.Lerp(s, endValue, k); });
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            DOTween.Add(t, duration, () => { float s = t.localScale.x; return k => t.localScale = new Vector3(Mathf.Lerp(s, endValue, k), t.localScale.y, t.localScale.z); });

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Add(t, duration, () => { Vector3 s = t.eulerAngles; s = new Vector3(Near(s.x, endValue.x), Near(s.y, endValue.y), Near(s.z, endValue.z)); return k => t.eulerAngles = Vector3.Lerp(s, endValue, k); });

        static float Near(float from, float to) => from - to > 180 ? from - 360 : to - from > 180 ? from + 360 : from;

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Add(t, duration, () =>
            {
                Quaternion s = t.localRotation;
                if (mode == RotateMode.LocalAxisAdd) return k => t.localRotation = s * Quaternion.Euler(endValue * k);
                return k => t.localEulerAngles = Vector3.Lerp(s.eulerAngles, endValue, k);
            });

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Add(t, duration, () => { float s = t.localPosition.x; return k => t.localPosition = new Vector3(Mathf.Lerp(s, endValue, k), t.localPosition.y, t.localPosition.z); });
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Add(t, duration, () => { float s = t.localPosition.y; return k => t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(s, endValue, k), t.localPosition.z); });
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Add(t, duration, () => { float s = t.position.x; return k => t.position = new Vector3(Mathf.Lerp(s, endValue, k), t.position.y, t.position.z); });

        // Shakes around the start rotation, fading out, and ends on it.
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut) =>
            DOTween.Add(t, duration, () =>
            {
                Quaternion s = t.localRotation;
                // This stub ignores vibrato and randomness and draws a new random offset on every
                // update, unlike DOTween, where those arguments shape the shake.
                return k => t.localRotation = k >= 1 ? s : s * Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength * (fadeOut ? 1 - k : 1));
            }).SetEase(Ease.Linear) as Tweener;

        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color? to, float alpha, float duration) =>
            DOTween.Add(target, duration, () => { Color s = get(), e = to ?? new Color(s.r, s.g, s.b, alpha); return k => set(Color.Lerp(s, e, k)); });

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Fade(g, () => g.color, c => g.color = c, null, endValue, duration);
        public static Tweener DOFade(this Material m, float endValue, float duration) => Fade(m, () => m.color, c => m.color = c, null, endValue, duration);
        public static Tweener DOColor(this Material m, Color endValue, float duration) => Fade(m, () => m.color, c => m.color = c, endValue, 0, duration);

        /// <summary>
        /// This stub ignores the complete argument and drops tweens where they stand, unlike
        /// DOTween. With true, DOTween first sends them to their end values and fires OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
