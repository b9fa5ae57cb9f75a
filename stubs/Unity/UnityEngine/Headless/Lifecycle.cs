// Part of the headless stand-in for the Unity engine: the scene registry, MonoBehaviour messages, activation and destruction.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_Cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        // Most-derived declaration of an instance method with that name and parameter count.
        internal static MethodInfo Find(Type type, string name, int argCount) =>
            s_Cache.GetOrAdd((type, name, argCount), k =>
            {
                for (var t = k.Item1; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == k.Item2 && !m.IsGenericMethodDefinition && m.GetParameters().Length == k.Item3) return m;
                return null;
            });

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && !Object.IsNull(mb) && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Engine message (Awake, Start, Update ...): no arguments, optional.
        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name, 0);
            if (m != null) Call(mb, m, null);
        }

        // SendMessage-style call on every MonoBehaviour of one object; true when some receiver existed.
        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (Object.IsNull(go)) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                var type = mb.GetType();
                MethodInfo m1 = Find(type, name, 1), m0 = Find(type, name, 0);
                if (value != null && m1 != null) { Call(mb, m1, new[] { value }); any = true; }
                else if (m0 != null) { Call(mb, m0, null); any = true; }
                else if (m1 != null) { Call(mb, m1, new[] { value }); any = true; }
            }
            return any;
        }
    }

    internal static class Lifecycle
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var g in s_Objects.ToArray()) if (!g.m_Destroyed) yield return g;
        }

        internal static IEnumerable<Object> AllLiveObjects(Type type, bool includeInactive)
        {
            foreach (var g in AllGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) { yield return g; continue; }
                foreach (var c in g.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed && (includeInactive || !(c is Behaviour b) || b.m_Enabled)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (var g in AllGameObjects())
            {
                if (g.name != first || (rooted && g.m_Transform.m_Parent != null)) continue;
                var t = rest.Length == 0 ? g.m_Transform : g.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (var g in s_Objects)
            {
                if (g.m_Destroyed || g.m_Transform.m_Parent != null) continue;
                if (g.m_Transform == t) return i;
                i++;
            }
            return 0;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (Object.IsNull(go)) throw new MissingReferenceException("AddComponent on a destroyed GameObject");
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type.FullName + "' is not a concrete Component type");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && go.GetComponent(req) == null) AddComponent(go, req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset) { Attach(mb); Sync(mb); }
            return c;
        }

        // A live (scene) behaviour joins the frame loop.
        internal static void Attach(MonoBehaviour mb)
        {
            if (mb.m_Registered) return;
            mb.m_Registered = true;
            s_Behaviours.Add(mb);
        }

        // Brings Awake / OnEnable / OnDisable of one behaviour in line with its object's state.
        internal static void Sync(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null || !mb.m_Registered) return;
            if (!mb.m_Awoken)
            {
                if (!go.activeInHierarchy || mb.m_Dying) return;
                mb.m_Awoken = true;
                Messages.Send(mb, "Awake");
            }
            bool want = mb.m_Enabled && !mb.m_Dying && !mb.m_Destroyed && go.activeInHierarchy;
            if (want && !mb.m_OnEnableCalled) { mb.m_OnEnableCalled = true; Messages.Send(mb, "OnEnable"); }
            else if (!want && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Messages.Send(mb, "OnDisable"); }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                list.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        internal static void ActivationChanged(GameObject root)
        {
            foreach (var g in Subtree(root))
            {
                if (g.m_Destroyed) continue;
                foreach (var c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    Sync(mb);
                    if (!g.activeInHierarchy && mb.m_Coroutines.Count > 0) mb.StopAllCoroutines();
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => s_PendingDestroy.Add((obj, Time.time + Math.Max(0, delay)));

        internal static void FlushDestroys(bool all = false)
        {
            for (int guard = 0; guard < 100 && s_PendingDestroy.Count > 0; guard++)
            {
                var due = s_PendingDestroy.FindAll(p => all || p.time <= Time.time);
                if (due.Count == 0) break;
                s_PendingDestroy.RemoveAll(p => all || p.time <= Time.time);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component is not allowed (" + t.name + ")"); break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = Subtree(go);
            foreach (var g in all) g.m_Dying = true;
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) { Sync(mb); if (mb.m_Coroutines.Count > 0) mb.StopAllCoroutines(); Invokes.Cancel(mb, null); }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Send(mb, "OnDestroy");
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
            var t = go.m_Transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
        }

        static void DestroyComponent(Component c)
        {
            c.m_Dying = true;
            if (c is MonoBehaviour mb)
            {
                Sync(mb);
                if (mb.m_Coroutines.Count > 0) mb.StopAllCoroutines();
                Invokes.Cancel(mb, null);
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
            c.m_GameObject?.m_Components.Remove(c);
        }

        internal static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void Clear()
        {
            foreach (var g in s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null)
                    try { DestroyGameObject(g); } catch (Exception e) { Debug.LogException(e); }
            foreach (var g in s_Objects) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
        }
    }
}
