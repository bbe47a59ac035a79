// Stand-in for the DOTween library (DG.Tweening): tweens advance in the engine's frame loop and fire
// OnComplete at their end; DOScale moves the scale, the other shortcuts only keep time; SetLoops(-1)
// loops until killed; DOKill stops, DOComplete finishes the target's tweens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal System.Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        /// <summary>
        /// All settings are ignored in this stub, whereas DOTween applies them as its defaults when
        /// initialised.
        /// </summary>
        public static void Init(bool? autoKillOnDestroy = null, bool? recycleAllByDefault = null, LogBehaviour? logBehaviour = null) { }

        internal static Tweener Add(Component target, float duration, System.Action<float> apply = null)
        {
            if (!hooked) { Engine.LateTick += Tick; hooked = true; }
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target is Object o && o == null) { tweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                t.apply?.Invoke(System.Math.Min(1, t.elapsed / System.Math.Max(t.duration, 0.0001f)));
                if (t.elapsed < t.duration) continue;
                if (t.loops < 0 || --t.loops > 0) { t.elapsed = 0; continue; }
                Finish(t);
            }
        }

        static void Finish(Tween t)
        {
            tweens.Remove(t);
            t.apply?.Invoke(1);
            t.onComplete?.Invoke();
        }

        internal static int Kill(object target, bool complete)
        {
            var hits = tweens.Where(t => t.target == target).ToList();
            foreach (var t in hits)
                if (complete && t.loops >= 0) Finish(t);
                else tweens.Remove(t);
            return hits.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target) { return DOTween.Kill(target, true); }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            // The scale moves linearly in this stub, whereas DOTween applies its default ease,
            // OutQuad, unless SetEase changes it.
            return DOTween.Add(target, duration, p => target.localScale = new Vector3(
                from.x + (endValue - from.x) * p, from.y + (endValue - from.y) * p, from.z + (endValue - from.z) * p));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) { return DOTween.Add(target, duration); }
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false) { return DOTween.Add(target, duration); }
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1) { return DOTween.Add(target, duration); }
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) { return DOTween.Add(target, duration); }
    }
}
