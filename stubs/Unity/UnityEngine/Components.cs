// Part of the headless stand-in for the Unity engine: built-in components (Animator, Camera, Canvas, physics, audio, renderers) as inert state holders.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Length, m_NormalizedTime;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public int fullPathHash => m_Hash;
        public int shortNameHash => m_Hash;
        public int nameHash => m_Hash;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => 1;
        public bool loop => false;
        public int tagHash => 0;
        public bool IsTag(string tag) => false;
    }

    /// <summary>
    /// No animation runs: Play records the state, and the current state reads as starting in the frame it was played
    /// (normalizedTime 0), then as finished (1, growing past 1 with game time as a finished non-looping state's does).
    /// </summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_Controller;
        [NonSerialized] readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller ?? (m_Controller = new RuntimeAnimatorController { name = name });
            set => m_Controller = value;
        }
        public bool isInitialized => true;
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public Avatar avatar { get; set; }
        public int layerCount => 1;
        /// <summary>Headless: name (or hash as text) of the last state played.</summary>
        public string CurrentStateName { get; private set; } = "";
        int m_StateHash;
        [NonSerialized] float m_PlayedAt;
        [NonSerialized] int m_PlayedFrame = -1;

        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name ?? "") h = (h ^ c) * 16777619; return h; }
        }
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) { CurrentStateName = stateName ?? ""; m_StateHash = StringToHash(stateName); m_PlayedAt = Time.time; m_PlayedFrame = Time.frameCount; }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime) { CurrentStateName = stateNameHash.ToString(); m_StateHash = stateNameHash; m_PlayedAt = Time.time; m_PlayedFrame = Time.frameCount; }
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName);
        public void CrossFade(int stateHashName, float transitionDuration) => Play(stateHashName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Hash = m_StateHash, m_Length = 1f, m_NormalizedTime = Time.frameCount == m_PlayedFrame ? 0f : 1f + Math.Max(0f, Time.time - m_PlayedAt) };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => false;
        public void Update(float deltaTime) { }
        public void Rebind() { }
        public void StopPlayback() { }
        /// <summary>
        /// Headless: what the controller asset would say of its transitions, "parameter", "state" pairs (set by whoever builds
        /// the object): setting the parameter (a trigger, or a bool to true) moves to the state. A trigger with no pair moves
        /// to the state of its own name, as the game's controllers name them.
        /// </summary>
        public string[] Transitions = new string[0];
        void Move(string parameter, bool set)
        {
            for (int i = 0; set && i + 1 < Transitions.Length; i += 2)
                if (Transitions[i] == parameter) { Play(Transitions[i + 1]); return; }
        }
        public void SetTrigger(string name)
        {
            m_Params[StringToHash(name)] = true;
            if (Array.IndexOf(Transitions, name) >= 0) Move(name, true); else Play(name);
        }
        public void SetTrigger(int id) => m_Params[id] = true;
        public void ResetTrigger(string name) => m_Params.Remove(StringToHash(name));
        public void ResetTrigger(int id) => m_Params.Remove(id);
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; Move(name, value); }
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public bool GetBool(int id) => m_Params.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Params[id] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Params[id] = value;
        public int GetInteger(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>Screen = world XY plane, 1 unit per pixel, origin at the screen's lower-left corner.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var o in Lifecycle.AllLiveObjects(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }
        public static Camera current => main;
        public static Camera[] allCameras { get { var l = new List<Camera>(); foreach (var o in Lifecycle.AllLiveObjects(typeof(Camera), false)) l.Add((Camera)o); return l.ToArray(); } }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        public float aspect => (float)Screen.width / Screen.height;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ViewportToScreenPoint(p);
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(p);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, -1000), Vector3.forward);
        public void Render() { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float referencePixelsPerUnit { get; set; } = 100;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float planeDistance { get; set; } = 100;
        public bool isRootCanvas { get { var p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
        public static event Action willRenderCanvases;
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white; float m_Alpha = 1;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Alpha = alpha;
        public float GetAlpha() => m_Alpha;
        public bool cull { get; set; }
        public int absoluteDepth => 0;
        public bool cullTransparentMesh { get; set; }
        public void Clear() { }
        public void SetMaterial(Material material, Texture texture) { }
        public void SetTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
    }

    public struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1, uv2, uv3;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) };
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect != null && rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect != null ? (Vector2)rect.InverseTransformPoint(screenPoint) : Vector2.zero;
            return rect != null;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible => false;
        public Material material { get => sharedMaterial ?? (sharedMaterial = new Material()); set => sharedMaterial = value; }
        public Material sharedMaterial { get; set; }
        public Material[] materials { get => new[] { material }; set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public void Clear() { }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
    }
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public void MovePosition(Vector2 position) => transform.position = position;
        public void MoveRotation(float angle) => rotation = angle;
        public void AddForce(Vector2 force) { }
        public void AddForce(Vector2 force, ForceMode2D mode) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }
    public sealed class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public sealed class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
    public sealed class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }
    public sealed class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public sealed class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public class Collision
    {
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Vector3 relativeVelocity { get; internal set; }
    }
    public class Collision2D
    {
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }
    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
        public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    /// <summary>There is no physics world: casts never hit.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray ray) => false;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction) => false;
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    /// <summary>Piecewise-linear evaluation; a curve without keys is the identity (value = time).</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public int AddKey(float time, float value)
        {
            var l = new List<Keyframe>(keys) { new Keyframe(time, value) };
            l.Sort((a, b) => a.time.CompareTo(b.time));
            keys = l.ToArray();
            return l.FindIndex(k => k.time == time);
        }
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return time;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => Linear(timeStart, valueStart, timeEnd, valueEnd);
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
    public sealed class GUILayoutOption { }

    public static class Caching
    {
        public static bool CleanCache() => true;
        public static bool ClearCache() => true;
        public static bool ready => true;
        public static bool IsVersionCached(string url, int version) => false;
    }

    /// <summary>Android bridge: inert, never throws, returns default values (inert objects for AndroidJavaObject results).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        internal string ClassName { get; }
        internal static T Inert<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : typeof(T) == typeof(AndroidJavaClass) ? (T)(object)new AndroidJavaClass("") : default;
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Inert<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Inert<T>();
        public T Get<T>(string fieldName) => Inert<T>();
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) => Inert<T>();
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) => null;
    }
}
