// Part of the headless stand-in for the Unity engine: blank placeholder prefabs/assets and filling of empty inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
    public static class Placeholder
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 3;
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Type> s_BehaviourTypes;
        static int s_AssemblyCount;

        /// <summary>Called once for each new placeholder prefab (Resources path, template); the host may add components or children.</summary>
        public static Action<string, GameObject> PrefabCreated;

        /// <summary>The game's MonoBehaviour subclass with this simple name, from any loaded assembly; null if none.</summary>
        public static Type FindBehaviourType(string simpleName)
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (s_BehaviourTypes == null || asms.Length != s_AssemblyCount)
            {
                var d = new Dictionary<string, Type>();
                foreach (var a in asms)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; } catch (Exception) { continue; }
                    foreach (var t in types)
                        if (t != null && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(t) && !d.ContainsKey(t.Name))
                            d[t.Name] = t;
                }
                s_BehaviourTypes = d; s_AssemblyCount = asms.Length;
            }
            return s_BehaviourTypes.TryGetValue(simpleName ?? "", out var r) ? r : null;
        }

        /// <summary>The cached placeholder prefab for a Resources path: an asset (outside the scene) named after the path's last part.</summary>
        public static GameObject Prefab(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            if (s_Prefabs.TryGetValue(path, out var go) && !Object.IsNull(go)) return go;
            int slash = path.LastIndexOf('/');
            var name = slash < 0 ? path : path.Substring(slash + 1);
            go = new GameObject(name, true);
            // "WeaponObject_3" / "TableChip1" fall back to the class WeaponObject / TableChip
            var type = FindBehaviourType(name) ?? FindBehaviourType(name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').TrimEnd('_'));
            if (type != null) AddToTemplate(go, type);
            s_Prefabs[path] = go;
            PrefabCreated?.Invoke(path, go);
            return go;
        }

        internal static Component AddToTemplate(GameObject go, Type type)
        {
            var c = go.AddComponent(type);
            if (c != null) Fill(c);
            return c;
        }

        internal static void ClearPrefabs()
        {
            foreach (var g in s_Prefabs.Values) if (g != null) Lifecycle.DestroyNow(g);
            s_Prefabs.Clear();
        }

        /// <summary>A blank asset of an engine type (Sprite, Texture2D, AudioClip, Material ...) named `name`; GameObject/Component types give a prefab placeholder.</summary>
        public static Object Asset(Type type, string name)
        {
            if (type == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var p = Prefab(name);
                return (Object)p.GetComponent(type) ?? AddToTemplate(p, type);
            }
            Object o;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) o = new Material(Shader.Find("Default"));
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) { var so = ScriptableObject.CreateInstance(type); FillFields(so, null, 0, new List<Type>()); o = so; }
            else if (type.IsAbstract || type == typeof(Object)) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); } catch (Exception) { return null; }
            }
            o.m_Name = name ?? "";
            return o;
        }

        /// <summary>
        /// Gives every empty field the engine would serialize (public or [SerializeField]) a blank value: engine objects and game
        /// components become placeholder children / assets named after the field, arrays and lists become empty, strings "",
        /// [Serializable] classes new instances (filled likewise). Call before the object is activated so Awake sees the values.
        /// </summary>
        public static void Fill(Component c)
        {
            if (Object.IsNull(c)) return;
            FillFields(c, c.gameObject, 0, new List<Type> { c.GetType() }, c);
        }

        /// <summary>Creates an inactive object with the component, fills it, then activates it (Awake/OnEnable run with filled fields).</summary>
        public static T Spawn<T>(string name = null, Transform parent = null) where T : Component => (T)Spawn(typeof(T), name, parent);
        public static Component Spawn(Type componentType, string name = null, Transform parent = null)
        {
            var go = new GameObject(name ?? componentType.Name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            var c = go.AddComponent(componentType);
            Fill(c);
            go.SetActive(true);
            return c;
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        static void FillFields(object target, GameObject owner, int depth, List<Type> chain, Component self = null)
        {
            for (var k = target.GetType(); k != null && k != typeof(object) && k.Assembly != s_Engine; k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                {
                    if (!Cloner.IsSerializedField(f)) continue;
                    try { FillField(target, f, owner, depth, chain); }
                    catch (Exception e) { Debug.LogWarning("Placeholder.Fill " + k.Name + "." + f.Name + ": " + e.Message); }
                }
        }

        static void FillField(object target, FieldInfo f, GameObject owner, int depth, List<Type> chain)
        {
            var ft = f.FieldType;
            var value = f.GetValue(target);
            if (value is Object existing && Object.IsNull(existing)) value = null;
            if (value != null)
            {
                if (!(value is Object) && Cloner.IsPlainSerializable(value.GetType()) && !Cloner.IsEventType(ft) && depth < MaxDepth && !chain.Contains(value.GetType()))
                {
                    chain.Add(value.GetType());
                    FillFields(value, owner, depth + 1, chain);
                    chain.RemoveAt(chain.Count - 1);
                }
                return;
            }
            object v = null;
            if (ft == typeof(string)) v = "";
            else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
            else if (Cloner.IsEventType(ft)) { try { v = Activator.CreateInstance(ft, true); } catch (Exception) { } }
            else if (ft == typeof(GameObject)) { if (owner != null) v = NewChild(owner, f.Name, null, depth, chain); }
            else if (typeof(Component).IsAssignableFrom(ft))
            {
                if (owner == null) return;
                if (typeof(Transform).IsAssignableFrom(ft)) v = NewChild(owner, f.Name, null, depth, chain).transform;
                else if (ConcreteFor(ft) is Type ct)
                {
                    ft = ct;
                    // a component type already being filled up the chain: point at that one instead of recursing
                    if (chain.Contains(ft)) { v = FindUpChain(owner, ft); if (v == null) return; }
                    else v = NewChild(owner, f.Name, ft, depth, chain).GetComponent(ft);
                }
            }
            else if (typeof(Object).IsAssignableFrom(ft)) v = Asset(ft, f.Name);
            else if (Cloner.IsPlainSerializable(ft) && depth < MaxDepth && !chain.Contains(ft))
            {
                try { v = Activator.CreateInstance(ft, true); } catch (Exception) { return; }
                chain.Add(ft);
                FillFields(v, owner, depth + 1, chain);
                chain.RemoveAt(chain.Count - 1);
            }
            if (v != null) f.SetValue(target, v);
        }

        // abstract engine component types (Graphic, Selectable ...) get their nearest concrete subclass (Image, Button ...)
        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();
        static Type ConcreteFor(Type t)
        {
            if (!t.IsAbstract) return t;
            if (t.Assembly != s_Engine) return null;
            if (s_Concrete.TryGetValue(t, out var r)) return r;
            int best = int.MaxValue;
            foreach (var c in s_Engine.GetTypes())
            {
                if (c.IsAbstract || !c.IsPublic || !t.IsAssignableFrom(c) || c.GetConstructor(Type.EmptyTypes) == null) continue;
                int depth = 0; for (var b = c; b != t; b = b.BaseType) depth++;
                if (depth < best || depth == best && string.CompareOrdinal(c.Name, r.Name) < 0) { best = depth; r = c; }
            }
            return s_Concrete[t] = r;
        }

        static Component FindUpChain(GameObject owner, Type t)
        {
            for (var tr = owner.transform; tr != null; tr = tr.m_Parent) { var c = tr.m_GameObject.GetComponent(t); if (c != null) return c; }
            return null;
        }

        static GameObject NewChild(GameObject owner, string name, Type component, int depth, List<Type> chain)
        {
            var child = new GameObject(name, owner.m_IsAsset);
            child.m_ActiveSelf = owner.m_IsAsset;      // live: stay inactive until filled, so Awake sees the values
            child.transform.SetParent(owner.transform, false);
            if (component != null)
            {
                var c = child.AddComponent(component);
                if (c is MonoBehaviour && depth + 1 < MaxDepth)
                {
                    chain.Add(component);
                    FillFields(c, child, depth + 1, chain);
                    chain.RemoveAt(chain.Count - 1);
                }
            }
            if (!owner.m_IsAsset) child.SetActive(true);
            return child;
        }
    }
}
