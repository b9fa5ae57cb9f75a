// Part of the headless stand-in for the Unity engine: the trigger part of the physics step. Each frame, colliders that
// overlap (spheres and boxes in world space, boxes as axis-aligned) where one is a trigger and one has a Rigidbody (on
// its object or a parent) send OnTriggerEnter(other) to both objects' MonoBehaviours when they start to overlap and
// OnTriggerExit(other) when they stop, as Unity's physics does. No forces, no collisions, no casts.
using System.Collections.Generic;

namespace UnityEngine.Headless
{
    internal static class Triggers
    {
        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (var go in Lifecycle.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is Collider col && col.enabled && !c.m_Destroyed && (col is SphereCollider || col is BoxCollider)) colliders.Add(col);
            }
            if (colliders.Count == 0 && s_Touching.Count == 0) return;

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!s_Touching.Contains((a, b)))
                    {
                        Messages.SendTo(a.gameObject, "OnTriggerEnter", b);
                        Messages.SendTo(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            foreach (var (a, b) in s_Touching)
            {
                if (now.Contains((a, b))) continue;
                if (!Object.IsNull(a) && !Object.IsNull(b))
                {
                    Messages.SendTo(a.gameObject, "OnTriggerExit", b);
                    Messages.SendTo(b.gameObject, "OnTriggerExit", a);
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }

        internal static void Clear() => s_Touching.Clear();

        static bool Overlap(Collider a, Collider b)
        {
            Bounds(a, out var ca, out var ea, out bool sa);
            Bounds(b, out var cb, out var eb, out bool sb);
            if (sa && sb) return Vector3.Distance(ca, cb) <= ea.x + eb.x;
            if (sa) return SphereBox(ca, ea.x, cb, eb);
            if (sb) return SphereBox(cb, eb.x, ca, ea);
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y && Mathf.Abs(ca.z - cb.z) <= ea.z + eb.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 be)
        {
            var p = new Vector3(Mathf.Clamp(c.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(c.y, bc.y - be.y, bc.y + be.y), Mathf.Clamp(c.z, bc.z - be.z, bc.z + be.z));
            return Vector3.Distance(c, p) <= r;
        }

        // world centre; a sphere's radius in extents.x, a box's half sizes
        static void Bounds(Collider c, out Vector3 center, out Vector3 extents, out bool sphere)
        {
            var t = c.transform;
            var s = t.lossyScale;
            s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            if (c is SphereCollider sc)
            {
                center = t.TransformPoint(sc.center);
                extents = Vector3.one * sc.radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
                sphere = true;
                return;
            }
            var bc = (BoxCollider)c;
            center = t.TransformPoint(bc.center);
            extents = Vector3.Scale(bc.size, s) * 0.5f;
            sphere = false;
        }
    }
}
