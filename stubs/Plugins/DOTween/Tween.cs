// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, advanced by the frame loop (see TweenManager).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween's clock: after <c>delay</c> seconds it captures its start values, then plays <c>loops</c> loops of
    /// <c>duration</c> seconds each (-1 = endlessly), easing every loop, and calls its callbacks on the way.
    /// </summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;

        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;
        internal AnimationCurve easeCurve;
        internal EaseFunction customEase;
        internal bool autoKill = true, isRelative, isFrom, isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback<int> onWaypointChange;
        internal Sequence sequenceParent;

        internal bool active = true, isPlaying = true, completed;
        internal bool started;   // start values captured: when the delay has passed, or at From()
        internal bool running;   // the delay has passed once (OnStart fired)
        internal float elapsed;   // seconds since (re)start, delay included
        internal int completedLoops;

        internal Tween() { }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        /// <summary>Captures the start values (once, when the delay has passed).</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the eased factor <paramref name="f"/>: 0 = start value, 1 = end value.</summary>
        internal abstract void Apply(float f);

        internal void Advance(float dt) => Goto(elapsed + dt * timeScale);

        /// <summary>Moves the clock to <paramref name="time"/> (delay included), applies the value there and fires the callbacks passed on the way forward.</summary>
        internal void Goto(float time)
        {
            if (!active) return;
            elapsed = time;
            if (time < delay && !running) return;
            if (!running)
            {
                running = true;
                if (!started) { started = true; Startup(); }
                onStart?.Invoke();
                if (!active) return;
            }
            float t = Math.Max(0f, time - delay);
            int previousLoops = completedLoops;
            bool wasCompleted = completed;
            int loopIndex;
            float p;
            if (duration <= 0f)
            {
                completedLoops = loops < 0 ? 1 : loops;
                completed = true;
                loopIndex = Math.Max(0, completedLoops - 1);
                p = 1f;
            }
            else
            {
                int done = (int)Math.Min(int.MaxValue, Math.Floor(t / duration));
                if (loops >= 0 && done >= loops) { completedLoops = loops; completed = true; loopIndex = loops - 1; p = 1f; }
                else { completedLoops = done; completed = false; loopIndex = done; p = (t - done * duration) / duration; }
            }
            if (completedLoops > previousLoops && !completed) Render(1f, completedLoops - 1);   // finish the loop just ended first
            Render(p, loopIndex);
            onUpdate?.Invoke();
            for (int k = previousLoops; k < completedLoops && active; k++) onStepComplete?.Invoke();
            if (completed && !wasCompleted && active)
            {
                onComplete?.Invoke();
                if (autoKill && sequenceParent == null) Kill();
            }
        }

        void Render(float p, int loopIndex)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float e = EaseAt(backwards ? 1f - p : p);
            Apply(loopType == LoopType.Incremental ? loopIndex + e : e);
        }

        float EaseAt(float p)
        {
            if (customEase != null) return customEase(p * duration, duration, easeOvershootOrAmplitude, easePeriod);
            if (easeCurve != null) return easeCurve.Evaluate(p);
            return EaseCurves.Evaluate(easeType, p, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Back to the start values (captured ones are kept), waiting the delay again if <paramref name="includeDelay"/>.</summary>
        internal void Reset(bool includeDelay)
        {
            elapsed = includeDelay ? 0f : delay;
            completedLoops = 0;
            completed = false;
            if (started) Render(0f, 0);
        }

        internal void Complete()
        {
            if (!active || completed || loops < 0) return;
            Goto(FullDuration);
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            onKill?.Invoke();
            OnKilled();
        }

        internal virtual void OnKilled() { }
    }

    /// <summary>A tween that moves one value from its start to its end value.</summary>
    public class Tweener : Tween
    {
        Action startup;
        Action<float> apply;

        internal Tweener() { }

        internal override void Startup() => startup?.Invoke();

        internal override void Apply(float f)
        {
            if (!TargetDestroyed) apply(f);
        }

        /// <summary>
        /// A tween of the value read by <paramref name="getter"/> to <paramref name="endValue"/>. <paramref name="lerp"/> is unclamped
        /// (overshooting eases and incremental loops go past 1); <paramref name="add"/> makes relative end values;
        /// <paramref name="adjustEnd"/> may change the end value once the start value is known (shortest rotations).
        /// </summary>
        internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> adjustEnd = null)
        {
            var tweener = new Tweener { target = target, duration = duration };
            T from = default(T), to = default(T);
            tweener.startup = () =>
            {
                T current = getter();
                T goal = tweener.isRelative ? add(current, endValue) : endValue;
                if (adjustEnd != null) goal = adjustEnd(current, goal);
                if (tweener.isFrom) { from = goal; to = current; }
                else { from = current; to = goal; }
            };
            tweener.apply = f => setter(lerp(from, to, f));
            TweenManager.Add(tweener);
            return tweener;
        }

        /// <summary>A tween whose value at eased factor f is computed by <paramref name="apply"/> (paths, punches, shakes).</summary>
        internal static Tweener Create(object target, float duration, Action startup, Action<float> apply)
        {
            var tweener = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            TweenManager.Add(tweener);
            return tweener;
        }
    }

    /// <summary>A group of tweens played on one clock; each starts at its insertion time.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            easeType = Ease.Linear;
            TweenManager.Add(this);
        }

        internal void Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            TweenManager.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;   // endless loops can't be nested
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.FullDuration);
        }

        internal override void Startup() { }

        internal override void Apply(float f)
        {
            float time = f * duration;
            foreach (var item in items.ToArray())
            {
                var t = item.Value;
                if (time >= item.Key || t.running) t.Goto(Math.Min(Math.Max(0f, time - item.Key), t.FullDuration));
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in items) item.Value.Kill();
        }
    }
}
