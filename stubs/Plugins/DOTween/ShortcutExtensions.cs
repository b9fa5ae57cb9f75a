// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on Transform, Rigidbody, Rigidbody2D and any Component that the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform: position, scale, rotation

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position, v => target.position = v, endValue, duration, Lerp(snapping), Add);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; },
                endValue, duration, LerpF(snapping), AddF);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; },
                endValue, duration, LerpF(snapping), AddF);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp(snapping), Add);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; },
                endValue, duration, LerpF(snapping), AddF);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; },
                endValue, duration, LerpF(snapping), AddF);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp(false), Add);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Fast: the shortest way; FastBeyond360: straight from the current to the given euler angles (whole turns included); *AxisAdd: adds the given euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, mode, () => target.rotation, q => target.rotation = q);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, mode, () => target.localRotation, q => target.localRotation = q);

        /// <summary>Swings the scale out by <paramref name="punch"/> and back, ending at the starting scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            // an odd number of half swings, so the offset is 0 at both ends; the swings back are scaled by elasticity
            int halfSwings = 2 * Math.Max(1, (int)Math.Round(vibrato * duration / 2)) - 1;
            return Tweener.Create(target, duration, () => start = target.localScale, f =>
            {
                float p = Mathf.Clamp01(f);
                float wave = (float)Math.Sin(Math.PI * halfSwings * p);
                if (wave < 0) wave *= Mathf.Clamp01(elasticity);
                target.localScale = start + punch * (wave * (halfSwings > 1 ? 1f - p : 1f));
            });
        }

        /// <summary>Jolts the local position randomly within <paramref name="strength"/>, ending at the starting position.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            var random = new System.Random(unchecked(target.GetHashCode() * 31 + vibrato));
            int steps = Math.Max(1, (int)Math.Round(vibrato * duration));
            int step = -1;
            Vector3 start = Vector3.zero, offset = Vector3.zero;
            return Tweener.Create(target, duration, () => start = target.localPosition, f =>
            {
                float p = Mathf.Clamp01(f);
                if (p >= 1f) { target.localPosition = start; return; }
                int now = (int)(p * steps);
                if (now != step)
                {
                    step = now;
                    offset = new Vector3(strength.x * Next(random), strength.y * Next(random), strength.z * Next(random));
                }
                var v = start + offset * (fadeOut ? 1f - p : 1f);
                target.localPosition = snapping ? Round(v) : v;
            });
        }

        /// <summary>
        /// Moves through <paramref name="path"/>, starting from the current position, at constant speed along straight segments
        /// (CatmullRom paths are walked as straight segments too). Fires OnWaypointChange as each waypoint is reached.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var points = new List<Vector3>();
            var lengths = new List<float>();   // distance from the start to each point
            int reached = -1;
            Tweener tweener = null;
            tweener = Tweener.Create(target, duration, () =>
            {
                points.Add(target.position);
                points.AddRange(path ?? new Vector3[0]);
                lengths.Add(0f);
                for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
            }, f =>
            {
                float distance = Mathf.Clamp01(f) * lengths[lengths.Count - 1];
                int last = points.Count - 1, i = 0, now = 0;
                if (last > 0)
                {
                    while (i < last - 1 && lengths[i + 1] < distance) i++;   // on the segment from point i to point i + 1
                    float segment = lengths[i + 1] - lengths[i];
                    target.position = Vector3.LerpUnclamped(points[i], points[i + 1], segment > 0f ? (distance - lengths[i]) / segment : 1f);
                    now = distance >= lengths[i + 1] ? i + 1 : i;
                }
                else target.position = points[0];
                while (reached < now) { reached++; tweener.onWaypointChange?.Invoke(reached); }
            });
            return tweener;
        }

        // ---- Rigidbody

        /// <summary>Turns the body as the transform's DORotate does (the body's rotation is the transform's).</summary>
        public static Tweener DORotate(this Rigidbody target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, mode, () => target.rotation, q => target.rotation = q);

        // ---- Rigidbody2D

        /// <summary>Turns the body to <paramref name="endValue"/> degrees (whole turns included); the transform follows.</summary>
        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration) =>
            Tweener.Create(target, () => target.rotation, a =>
            {
                target.rotation = a;
                target.transform.rotation = Quaternion.Euler(0f, 0f, a);
            }, endValue, duration, LerpF(false), AddF);

        // ---- any Component: the tweens that have it as target

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var found = TweenManager.Find(t => t.active && Equals(t.target, target));
            foreach (var t in found) t.Restart(includeDelay);
            return found.Length;
        }

        public static int DOPlay(this Component target)
        {
            var found = TweenManager.Find(t => t.active && Equals(t.target, target));
            foreach (var t in found) t.Play();
            return found.Length;
        }

        // ---- helpers

        static Tweener Rotate(Component target, Vector3 endValue, float duration, RotateMode mode, Func<Quaternion> get, Action<Quaternion> set)
        {
            switch (mode)
            {
                case RotateMode.Fast:
                    return Tweener.Create(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration, Lerp(false), Add,
                        (from, to) => new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z)));
                case RotateMode.FastBeyond360:
                    return Tweener.Create(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration, Lerp(false), Add);
                default:
                    Quaternion start = Quaternion.identity;
                    return Tweener.Create(target, () => { start = get(); return Vector3.zero; },
                        v => set(mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(v) : Quaternion.Euler(v) * start),
                        endValue, duration, Lerp(false), Add);
            }
        }

        static float Shortest(float from, float to)
        {
            float d = ((to - from) % 360f + 540f) % 360f - 180f;
            return from + d;
        }

        static float Next(System.Random random) => (float)(random.NextDouble() * 2 - 1);

        static Vector3 Round(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        internal static Func<Vector3, Vector3, float, Vector3> Lerp(bool snapping) =>
            (a, b, f) => snapping ? Round(Vector3.LerpUnclamped(a, b, f)) : Vector3.LerpUnclamped(a, b, f);

        internal static Func<float, float, float, float> LerpF(bool snapping) =>
            (a, b, f) => snapping ? (float)Math.Round(a + (b - a) * f) : a + (b - a) * f;

        internal static Vector3 Add(Vector3 a, Vector3 b) => a + b;

        internal static float AddF(float a, float b) => a + b;
    }
}
