// Part of the headless stand-in for the Unity engine: UnityEngine.Object (identity, Unity's null semantics, Destroy, Instantiate).
using System;
using System.Threading;
using UnityEngine.Headless;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal int m_InstanceID = Interlocked.Increment(ref s_NextId);
        [NonSerialized] internal bool m_Destroyed;
        internal string m_Name;
        public HideFlags hideFlags { get; set; }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name ?? "";
        internal virtual void SetName(string value) => m_Name = value;

        public int GetInstanceID() => m_InstanceID;
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return other is Object o && this == o;
        }

        // ---- destruction ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Lifecycle.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Lifecycle.DestroyNow(obj);
        }
        [Obsolete("use Object.Destroy")] public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        [Obsolete("use Object.Destroy")] public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);

        // ---- lookup ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Lifecycle.AllLiveObjects(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new System.Collections.Generic.List<T>();
            foreach (var o in Lifecycle.AllLiveObjects(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new System.Collections.Generic.List<Object>();
            foreach (var o in Lifecycle.AllLiveObjects(type, false)) list.Add(o);
            return list.ToArray();
        }
    }
}
