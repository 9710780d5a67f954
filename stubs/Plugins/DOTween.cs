// Stand-in for DOTween (DG.Tweening): the tweens the scripts start advance each frame on scaled time,
// or unscaled after SetUpdate(true), and call OnComplete at their end; a tween whose target is
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, OutBack }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool independent;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        internal static void Advance(float dt, float unscaled)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.target) { tweens.Remove(t); continue; }
                t.elapsed = Math.Min(t.duration, t.elapsed + (t.independent ? unscaled : dt));
                t.apply(t.duration <= 0 ? 1 : Tween.Evaluate(t.ease, t.elapsed / t.duration));
                if (t.elapsed < t.duration) continue;
                tweens.Remove(t);
                if (t.onComplete != null) World.Call(() => t.onComplete());
            }
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.To(target, duration, k => target.color.a = from + (endValue - from) * k);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.To(target, duration, k => target.localScale = Lerp(from, endValue, k));
        }
        /// <summary>
        /// snapping is ignored in this stub, unlike DOTween, which rounds the tweened values to
        /// whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, k => target.position = Lerp(from, endValue, k));
        }
        /// <summary>Shakes around the start position, weaker as it goes, and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            Vector3 from = target.position;
            var t = DOTween.To(target, duration, k =>
            {
                // vibrato and randomness are ignored in this stub: each frame picks a uniform
                // random offset within the shrinking strength. In DOTween, vibrato sets how much
                // the shake vibrates and randomness how much its direction varies.
                float s = k >= 1 ? 0 : strength * (1 - k);
                target.position = from + new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), 0);
            });
            t.ease = Ease.Linear;
            return t;
        }
    }
}
