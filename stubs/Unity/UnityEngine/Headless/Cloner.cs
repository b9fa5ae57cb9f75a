// Part of the headless stand-in for the Unity engine: Object.Instantiate (deep copy of a hierarchy, references into the copy remapped).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine.Headless
{
    internal sealed class RefEq : IEqualityComparer<object>
    {
        public static readonly RefEq Instance = new RefEq();
        public new bool Equals(object a, object b) => ReferenceEquals(a, b);
        public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
    }

    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Plans = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_PlainPlans = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, bool> s_StructHasRefs = new ConcurrentDictionary<Type, bool>();

        internal static bool IsEventType(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType) if (t.Namespace == "UnityEngine.Events") return true;
            return false;
        }

        // The engine writes only serializable fields: public or [SerializeField], not [NonSerialized], static, readonly or const.
        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || IsEventType(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) &&
            !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal) && t.Assembly != typeof(object).Assembly;

        // Fields copied from original to clone; the rest keep the fresh instance's initial values (as the engine does).
        // A serialized UnityEvent field gets a fresh event (Copy): never null, runtime listeners not copied.
        static FieldInfo[] Plan(Type type) => s_Plans.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                {
                    if (f.IsNotSerialized || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.DeclaringType.Assembly == s_Engine || IsSerializedField(f)) list.Add(f);
                }
            return list.ToArray();
        });

        static FieldInfo[] PlainPlan(Type type) => s_PlainPlans.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                    if (!f.IsNotSerialized && !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return list.ToArray();
        });

        static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(RefEq.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)NewInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }

            var gos = Lifecycle.Subtree(srcGo);
            var comps = new List<Component>();
            foreach (var g in gos)
            {
                var ng = new GameObject(g.m_Name, true, false) { m_ActiveSelf = g.m_ActiveSelf, m_Tag = g.m_Tag, m_Layer = g.m_Layer, hideFlags = g.hideFlags };
                map[g] = ng;
                foreach (var c in g.m_Components)
                {
                    if (c.m_Destroyed) continue;
                    map[c] = NewInstance(c.GetType());
                    comps.Add(c);
                }
            }
            foreach (var g in gos)
            {
                var ng = (GameObject)map[g];
                foreach (var c in g.m_Components) if (map.TryGetValue(c, out var nc)) ng.m_Components.Add((Component)nc);
                ng.m_Transform = (Transform)map[g.m_Transform];
            }
            foreach (var c in comps) CopyFields(c, map[c], map);

            var root = (GameObject)map[srcGo];
            root.m_Name = srcGo.m_Name + "(Clone)";
            var rt = root.m_Transform;
            rt.m_Parent = null;
            Vector3 wp = srcGo.m_Transform.position, ws = srcGo.m_Transform.lossyScale; Quaternion wr = srcGo.m_Transform.rotation;
            foreach (var g in gos) { var ng = (GameObject)map[g]; ng.m_IsAsset = false; Lifecycle.Register(ng); }
            foreach (var c in comps) if (map[c] is MonoBehaviour mb) Lifecycle.Attach(mb);
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldStays && !position.HasValue)
                {
                    rt.position = wp; rt.rotation = wr;
                    var ps = parent.lossyScale;
                    rt.localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
                }
            }
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation ?? Quaternion.identity; }

            // wake the copy up as a freshly loaded object would
            foreach (var g in gos)
            {
                var ng = (GameObject)map[g];
                if (ng.m_Destroyed || !ng.activeInHierarchy) continue;
                foreach (var c in ng.m_Components.ToArray()) if (c is MonoBehaviour mb) Lifecycle.Sync(mb);
            }
            return (Object)map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Plan(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
            // the engine deserializes every serialized UnityEvent field: the copy has its own (runtime listeners are not copied)
            foreach (var f in EventPlan(src.GetType())) if (f.GetValue(dst) == null) f.SetValue(dst, NewInstance(f.FieldType));
        }

        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_EventPlans = new ConcurrentDictionary<Type, FieldInfo[]>();
        static FieldInfo[] EventPlan(Type type) => s_EventPlans.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object) && k.Assembly != s_Engine; k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                    if (IsEventType(f.FieldType) && !f.FieldType.IsAbstract && IsSerializedField(f)) list.Add(f);
            return list.ToArray();
        });

        internal static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (t.IsValueType)
            {
                if (!s_StructHasRefs.GetOrAdd(t, st => Array.Exists(PlainPlan(st), f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum))) return v;
                foreach (var f in PlainPlan(t)) f.SetValue(v, Copy(f.GetValue(v), map));   // v is already a boxed copy
                return v;
            }
            if (map.TryGetValue(v, out var done)) return done;
            if (t.IsArray)
            {
                var a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (IsEventType(t))
            {
                try { var fresh = Activator.CreateInstance(t, true); map[v] = fresh; return fresh; } catch (Exception) { return v; }
            }
            if (t.IsGenericType)
            {
                var def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(t);
                    map[v] = nl;
                    foreach (var item in (IList)v) if (!(item is Delegate)) nl.Add(Copy(item, map));
                    return nl;
                }
                if (def == typeof(Dictionary<,>))
                {
                    var comparer = t.GetProperty("Comparer").GetValue(v);
                    var nd = (IDictionary)Activator.CreateInstance(t, comparer);
                    map[v] = nd;
                    foreach (DictionaryEntry e in (IDictionary)v) nd[Copy(e.Key, map)] = Copy(e.Value, map);
                    return nd;
                }
                if (def == typeof(HashSet<>) || def == typeof(Queue<>))
                {
                    var nc = Activator.CreateInstance(t, v);
                    map[v] = nc;
                    return nc;
                }
            }
            if (IsPlainSerializable(t))
            {
                var n = NewInstance(t);
                map[v] = n;
                foreach (var f in PlainPlan(t)) f.SetValue(n, Copy(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
