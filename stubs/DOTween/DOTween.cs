// Stand-in for DOTween (DG.Tweening), the tweening add-on: float tweens (DOTween.To), transform
// tweens (DOMove, DORotate, DOShakeScale), OnComplete/SetId/SetEase, DOTween.Kill. Tweens read their
// start value on their first update and advance in scaled time from a runner object of their own.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, InSine, OutSine, InOutBack }

    public class Tween
    {
        internal object id;
        internal Ease ease = Ease.OutQuad;
        internal bool eased = true;
        internal TweenCallback onComplete;
        internal float duration, elapsed;
        internal bool killed;
        internal Func<bool> targetGone;   // a transform tween ends silently once its object is destroyed
        internal Func<Action<float>> startup;   // reads the start value on the first update, giving apply
        Action<float> apply;              // sets the value for an eased progress; 1 means the end value

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween SetId(object id) { this.id = id; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        internal void Apply(float t)
        {
            apply ??= startup();
            if (t >= 1f) { apply(1f); return; }
            apply(eased ? Evaluate(ease, t) : t);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    float u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                default: return 1f - (1f - t) * (1f - t); // OutQuad
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(), duration, () =>
            {
                float start = getter();
                return t => setter(t >= 1f ? endValue : start + (endValue - start) * t);
            });
        }

        /// <summary>Removes the tweens whose id equals id; with complete they first jump to their end and call OnComplete.</summary>
        public static int Kill(object id, bool complete = false)
        {
            if (runner == null) { DropAll(); return 0; }
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !Equals(t.id, id)) continue;
                n++;
                if (complete) Finish(t); else Remove(t);
            }
            return n;
        }

        internal static T Add<T>(T tween, float duration, Func<Action<float>> startup) where T : Tween
        {
            EnsureRunner();
            tween.duration = duration;
            tween.startup = startup;
            tweens.Add(tween);
            return tween;
        }

        static void EnsureRunner()
        {
            if (runner != null) return;
            DropAll();
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenRunner>();
        }

        // No runner yet, or the engine dropped it (a reset): the old tweens go with it.
        static void DropAll()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        static void Finish(Tween t)
        {
            Remove(t);
            if (t.targetGone != null && t.targetGone()) return;
            t.Apply(1f);
            t.onComplete?.Invoke();
        }

        /// <summary>Advances every tween by dt; the list is snapshot so callbacks may add or kill tweens.</summary>
        internal static void Advance(float dt)
        {
            if (dt <= 0f) return;   // paused time: tweens hold where they are
            List<Exception> errors = null;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    if (t.targetGone != null && t.targetGone()) { Remove(t); continue; }
                    t.elapsed += dt;
                    if (t.duration <= 0f || t.elapsed >= t.duration) Finish(t);
                    else t.Apply(t.elapsed / t.duration);
                }
                catch (Exception e)
                {
                    if (!t.killed) Remove(t);   // a failing tween is dropped, not retried each frame
                    (errors ??= new List<Exception>()).Add(e);
                }
            }
            // The other tweens went on; the failure reaches the runner's Update for the engine to report.
            if (errors == null) return;
            if (errors.Count == 1) ExceptionDispatchInfo.Capture(errors[0]).Throw();
            throw new AggregateException(errors);
        }
    }

    /// <summary>The object whose Update drives all tweens, in scaled time.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Advance(Time.deltaTime); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = DOTween.Add(new Tweener(), duration, () =>
            {
                Vector3 start = target.position;
                return p => target.position = p >= 1f ? endValue : start + (endValue - start) * p;
            });
            t.targetGone = () => target == null;
            return t;
        }

        /// <summary>Turns to the given euler angles along the shortest way on each axis.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = DOTween.Add(new Tweener(), duration, () =>
            {
                Vector3 start = target.eulerAngles;
                Vector3 delta = new Vector3(Turn(start.x, endValue.x), Turn(start.y, endValue.y), Turn(start.z, endValue.z));
                return p => target.rotation = Quaternion.Euler(p >= 1f ? endValue : start + delta * p);
            });
            t.targetGone = () => target == null;
            return t;
        }

        /// <summary>
        /// Shakes the local scale around its start value: vibrato swings over the duration, the
        /// strength fading to nothing when fadeOut is set; it ends at the start scale. Randomness
        /// (a direction spread in degrees) is not modelled: every axis swings together.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            int swings = Math.Max(1, vibrato);
            Tweener t = DOTween.Add(new Tweener(), duration, () =>
            {
                Vector3 start = target.localScale;
                return p =>
                {
                    float amount = p >= 1f ? 0f : strength * (fadeOut ? 1f - p : 1f) * (float)Math.Sin(p * swings * 2 * Math.PI);
                    target.localScale = start + Vector3.one * amount;
                };
            });
            t.eased = false;
            t.targetGone = () => target == null;
            return t;
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}
