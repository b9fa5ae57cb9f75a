// Part of the headless stand-in for the Unity engine: asset types (blank placeholders; nothing is decoded or rendered).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; m_Name = name; }
        public string text
        {
            get
            {
                var b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public Vector2 texelSize => new Vector2(1f / m_Width, 1f / m_Height);
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); format = textureFormat; }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        public static Texture2D blackTexture => new Texture2D(4, 4) { name = "black" };
        public bool isReadable => true;
        Color[] Pixels => m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]);
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = color; }
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == Pixels.Length) Array.Copy(colors, m_Pixels, colors.Length); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
        /// <summary>Reads the size from a PNG or JPEG header; pixels stay blank.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageHeader.TryGetSize(data, out var w, out var h)) return false;
            m_Width = w; m_Height = h; m_Pixels = null;
            return true;
        }
        public void LoadRawTextureData(byte[] data) { }
        public byte[] EncodeToPNG() => ImageHeader.BlankPng(m_Width, m_Height);
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 100, 100);
        public Rect textureRect => rect;
        public Vector2 pivot { get; internal set; } = new Vector2(50, 50);
        public Vector4 border { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100;
        public bool packed => false;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public sealed class Shader : Object
    {
        public Shader() { }
        public static Shader Find(string name) => new Shader { name = name ?? "" };
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; m_Name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; m_Name = source.m_Name; renderQueue = source.renderQueue;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        internal Material() { shader = new Shader { name = "Default" }; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public bool HasProperty(string name) => true;
        T Get<T>(string n, T dflt) => m_Props.TryGetValue(n, out var v) && v is T t ? t : dflt;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public int GetInt(string name) => Get(name, 0);
        public void SetInt(string name, int value) => m_Props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Name = name; }
        public Material material { get; set; } = new Material();
        public bool dynamic => true;
        public int fontSize => 16;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int samples => (int)(length * frequency);
        public int channels => 2;
        public int frequency => 44100;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60;
        public bool legacy { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] m_Clips;
        /// <summary>The controller's clips: one named after it (headless: set by whoever builds the object when the game reads more).</summary>
        public AnimationClip[] animationClips { get => m_Clips ?? (m_Clips = new[] { new AnimationClip { name = name } }); set => m_Clips = value; }
    }

    public sealed class Avatar : Object { }
    public sealed class Mesh : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.m_Name = "";
            var m = Messages.Find(type, "Awake", 0); if (m != null) Messages.Call(so, m, null);
            m = Messages.Find(type, "OnEnable", 0); if (m != null) Messages.Call(so, m, null);
            return so;
        }
    }

    /// <summary>A placeholder bundle: every asset asked for by name is a blank placeholder of the asked type.</summary>
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        public Object mainAsset => LoadAsset(name, typeof(Object));
        public bool Contains(string name) => true;
        public string[] GetAllAssetNames() => new string[0];
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type)
        {
            var key = name + "|" + type.FullName;
            if (!m_Loaded.TryGetValue(key, out var o))
                m_Loaded[key] = o = Placeholder.Asset(type == typeof(Object) ? typeof(GameObject) : type, System.IO.Path.GetFileNameWithoutExtension(name ?? ""));
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { m_Assets = new[] { LoadAsset(name, type) } };
            r.Complete();
            return r;
        }
        public Object[] LoadAllAssets() => new Object[0];
        public AssetBundleRequest LoadAllAssetsAsync() { var r = new AssetBundleRequest(); r.Complete(); return r; }
        public AssetBundleRequest LoadAllAssetsAsync(Type type) => LoadAllAssetsAsync();
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in m_Loaded.Values) Lifecycle.DestroyNow(o);
            m_Loaded.Clear();
        }
        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle { name = "memory" };
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(path) };
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { m_Bundle = LoadFromMemory(binary) }; r.Complete(); return r; }
    }
}

namespace UnityEngine.Headless
{
    internal static class ImageHeader
    {
        internal static bool TryGetSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        // A syntactically valid header-only stand-in (signature + IHDR); enough for size round-trips.
        internal static byte[] BlankPng(int w, int h)
        {
            var b = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
            b[16] = (byte)(w >> 24); b[17] = (byte)(w >> 16); b[18] = (byte)(w >> 8); b[19] = (byte)w;
            b[20] = (byte)(h >> 24); b[21] = (byte)(h >> 16); b[22] = (byte)(h >> 8); b[23] = (byte)h;
            b[24] = 8; b[25] = 6;
            return b;
        }
    }
}
