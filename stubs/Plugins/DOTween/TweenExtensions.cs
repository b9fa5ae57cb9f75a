// Stand-in for DOTween (DG.Tweening): controlling a tween (Kill, Complete, Pause, Play, Restart ...) and waiting for it in a coroutine.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; with <paramref name="complete"/> it first jumps to its end (calling OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.Kill();
        }

        /// <summary>Jumps to the end and calls OnComplete (not for endless loops).</summary>
        public static void Complete(this Tween t) => t?.Complete();

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.isPlaying = true;
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.Reset(includeDelay);
            t.isPlaying = true;
        }

        /// <summary>Back to the start, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.Reset(includeDelay);
            t.isPlaying = false;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying && !t.completed;

        /// <summary>For <c>yield return</c> in a coroutine: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTweenCompletion(t);

        sealed class WaitForTweenCompletion : CustomYieldInstruction
        {
            readonly Tween tween;

            public WaitForTweenCompletion(Tween tween) { this.tween = tween; }

            public override bool keepWaiting => tween != null && tween.active && !tween.completed;
        }
    }
}
