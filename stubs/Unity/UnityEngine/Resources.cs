// Part of the headless stand-in for the Unity engine: Resources (text assets from <DataPath>/Resources, placeholders for everything else).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var type = systemTypeInstance == null || systemTypeInstance == typeof(object) ? typeof(Object) : systemTypeInstance;
            var key = type.FullName + "|" + path;
            if (s_Cache.TryGetValue(key, out var cached) && !Object.IsNull(cached)) return cached;

            Object result;
            if (type == typeof(TextAsset)) result = LoadText(path);
            // untyped: a text file if one exists, else art under images/ (a blank texture), else a prefab
            else if (type == typeof(Object)) result = (Object)LoadText(path) ?? (path.StartsWith("images/") ? Placeholder.Asset(typeof(Texture2D), System.IO.Path.GetFileName(path)) : Placeholder.Prefab(path));
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Placeholder.Prefab(path);
                result = type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
                if (result == null) result = Placeholder.AddToTemplate(prefab, type);
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) result = Placeholder.Asset(type, LastPart(path));
            else result = null;
            if (result != null) s_Cache[key] = result;
            return result;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        /// <summary>Only text assets in the folder are found (placeholders cannot be enumerated).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            if (systemTypeInstance != null && systemTypeInstance != typeof(object) && systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(TextAsset)) return list.ToArray();
            var dir = Path.Combine(Player.DataPath, "Resources", (path ?? "").Trim('/'));
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (var f in Directory.GetFiles(dir))
            {
                if (Array.IndexOf(s_TextExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
                list.Add(new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)));
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>Completes at the start of the next frame.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Progress = 0.5f };
            Player.Post(() => { r.m_Asset = Load(path, type); r.Complete(); });
            return r;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }

        static TextAsset LoadText(string path)
        {
            var baseFile = Path.Combine(Player.DataPath, "Resources", path);
            foreach (var ext in s_TextExtensions)
            {
                var f = baseFile + ext;
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f), LastPart(path));
            }
            return null;
        }
        static string LastPart(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        internal static void ClearCache()
        {
            foreach (var o in s_Cache.Values) if (o != null) o.m_Destroyed = true;
            s_Cache.Clear();
            Placeholder.ClearPrefabs();
        }
    }
}
