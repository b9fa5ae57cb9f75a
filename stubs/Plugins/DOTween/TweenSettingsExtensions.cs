// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, OnComplete ...), each returning the tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        /// <summary><paramref name="loops"/> = -1 loops endlessly.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null || t.running) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeCurve = null;
            t.customEase = null;
            return t;
        }

        /// <summary>For Back eases the overshoot, for Elastic eases the amplitude.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null) return t;
            t.SetEase(ease).easeOvershootOrAmplitude = overshoot;
            return t;
        }

        /// <summary>The curve is read with time 0..1 and gives the eased factor (0 = start value, 1 = end value).</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null) return t;
            t.SetEase(Ease.Linear).easeCurve = animCurve;
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (t == null) return t;
            t.SetEase(Ease.Linear).customEase = customEase;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.running) t.delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started) t.isRelative = isRelative;
            return t;
        }

        /// <summary>Plays the tween from the given end value back to the current one: the target jumps to the end value now.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t == null || t.started) return t;
            t.isFrom = true;
            t.isRelative |= isRelative;
            t.started = true;
            t.Startup();
            t.Apply(0f);
            return t;
        }

        /// <summary>Every update type advances with the frame loop's game time, or its unscaled time when <paramref name="isIndependentUpdate"/>; Manual tweens don't advance.</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t == null) return t;
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>Path tweens only; the headless player does not turn the target along the path.</summary>
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween => t;

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        /// <summary>Path tweens: called with the index of the waypoint just reached (0 = the starting point).</summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (t != null) t.onWaypointChange = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s?.Insert(s.duration, t);
            return s;
        }
    }
}
