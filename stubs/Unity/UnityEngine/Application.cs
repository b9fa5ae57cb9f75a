// Part of the headless stand-in for the Unity engine: Application, Time, Debug, Screen, SystemInfo, Input, QualitySettings.
using System;
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew,
        Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath => Player.DataPath;
        public static string persistentDataPath => Player.PersistentDataPath.Replace('\\', '/');
        public static string streamingAssetsPath => Path.Combine(Player.DataPath, "StreamingAssets").Replace('\\', '/');
        public static string temporaryCachePath => Path.Combine(Player.PersistentDataPath, "cache").Replace('\\', '/');
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "5.6.0f3";
        public static string identifier { get; set; } = "com.headless.game";
        public static string bundleIdentifier => identifier;
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
        /// <summary>Quitting is recorded (Player.QuitRequested) instead of ending the process.</summary>
        public static void Quit() { Player.QuitRequested = true; Console.WriteLine("[Application.Quit]"); }
        public static void Quit(int exitCode) => Quit();
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float smoothDeltaTime => deltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f;
        }
        internal static void LevelLoaded() => timeSinceLevelLoad = 0;
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        static void Write(LogType type, string kind, object message)
        {
            string text = message is Exception ex ? ex.ToString() : message?.ToString() ?? "Null";
            if (Player.PrintLogs)
            {
                var line = "[" + kind + "] " + text;
                if (type == LogType.Log) Console.WriteLine(line); else Console.Error.WriteLine(line);
            }
            try { Player.RaiseLog(kind, text); } catch (Exception) { }
            try { Application.RaiseLog(text, "", type); } catch (Exception) { }
        }
        public static void Log(object message) => Write(LogType.Log, "Log", message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, "Error", message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, "Exception", exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogAssertion(object message) => Write(LogType.Assert, "Assert", message);
        public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
        public static void Assert(bool condition, string message) { if (!condition) LogAssertion(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96;
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class SystemInfo
    {
        static string s_Id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                // stable per machine and user: FNV-1a over machine + user name, as 32 hex digits
                ulong h1 = 14695981039346656037UL, h2 = 1099511628211UL * 31;
                foreach (char ch in Environment.MachineName + "|" + Environment.UserName)
                {
                    h1 = (h1 ^ ch) * 1099511628211UL;
                    h2 = (h2 ^ ch) * 1099511628211UL + 7;
                }
                return s_Id = h1.ToString("x16") + h2.ToString("x16");
            }
        }
        public static string deviceModel => "Headless PC";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "Null Device";
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() => 0;
        public static void SetQualityLevel(int index) { }
    }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3], s_NextDown = new bool[3], s_NextUp = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static bool anyKey => s_Held[0] || s_Held[1] || s_Held[2];
        public static bool anyKeyDown => s_Down[0] || s_Down[1] || s_Down[2];
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_Held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_Down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_Up[button];
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(string name) => false;
        public static float GetAxis(string axisName) => 0;

        /// <summary>Headless: press / release a mouse button; GetMouseButtonDown/Up report it during the next frame.</summary>
        internal static void Press(int button, bool down) { if (down) s_NextDown[button] = true; else s_NextUp[button] = true; }
        internal static void NewFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_Down[i] = s_NextDown[i]; s_Up[i] = s_NextUp[i];
                if (s_Down[i]) s_Held[i] = true;
                if (s_Up[i]) s_Held[i] = false;
                s_NextDown[i] = s_NextUp[i] = false;
            }
        }
        internal static void ResetState() { for (int i = 0; i < 3; i++) s_Held[i] = s_Down[i] = s_Up[i] = s_NextDown[i] = s_NextUp[i] = false; mousePosition = Vector3.zero; }
    }
}

namespace UnityEngine.Headless
{
    /// <summary>Host-side mouse simulation for UnityEngine.Input (not Unity API).</summary>
    public static class InputSim
    {
        public static void MouseDown(int button = 0) => Input.Press(button, true);
        public static void MouseUp(int button = 0) => Input.Press(button, false);
        public static void MoveMouse(Vector3 position) => Input.mousePosition = position;
    }
}
