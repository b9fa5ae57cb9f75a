// Stand-in for DOTween (DG.Tweening): the DOTween entry point and the manager that advances tweens on the frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        sealed class Settings : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
        }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            TweenManager.EnsureRunner();
            return new Settings();
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills every tween whose target or id is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false) =>
            targetOrId == null ? 0 : TweenManager.KillWhere(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId), complete);

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (int)Math.Round(a + ((double)b - a) * f), (a, b) => a + b);

        public static Tweener To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (uint)Math.Max(0, Math.Round(a + ((double)b - a) * f)), (a, b) => a + b);

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (long)Math.Round(a + ((double)b - a) * f), (a, b) => a + b);

        public static Tweener To(DOGetter<ulong> getter, DOSetter<ulong> setter, ulong endValue, float duration) =>
            Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (ulong)Math.Max(0, Math.Round(a + ((double)b - a) * f)), (a, b) => a + b);
    }

    /// <summary>Holds the playing tweens; a hidden object's Update advances them every frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static void EnsureRunner()
        {
            if (runner != null) return;
            if (!ReferenceEquals(runner, null))
            {
                // the runner was destroyed with the whole world (Player.Reset): the old tweens go with it
                foreach (var t in tweens) t.active = false;
                tweens.Clear();
            }
            var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void Add(Tween t)
        {
            EnsureRunner();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static Tween[] Find(Predicate<Tween> match) => tweens.FindAll(match).ToArray();

        internal static int KillWhere(Predicate<Tween> match, bool complete)
        {
            var found = Find(t => t.active && match(t));
            foreach (var t in found)
            {
                if (complete) t.Complete();
                t.Kill();
            }
            return found.Length;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.completed || t.updateType == UpdateType.Manual) continue;
                if (t.TargetDestroyed) { t.Kill(); continue; }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a tween whose target or callback fails is killed, with a warning.
                    Debug.LogWarning("DOTween: a tween's target or callback threw, the tween was killed: " + e);
                    t.Kill();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden object's component that advances all tweens by the frame's game time.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
