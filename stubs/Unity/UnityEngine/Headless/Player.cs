// Part of the headless stand-in for the Unity engine: the host-facing frame loop with a virtual clock (not Unity API).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace UnityEngine.Headless
{
    public static class Player
    {
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static readonly SemaphoreSlim s_Signal = new SemaphoreSlim(0);
        static int s_Background;
        static string s_DataPath, s_PersistentDataPath, s_PlayerPrefsFile;

        /// <summary>Raised for every Debug.Log* call: (type, message); type is Log, Warning, Error, Exception or Assert.</summary>
        public static event Action<string, string> LogMessage;
        /// <summary>When false, Debug output is not written to the console (LogMessage still fires).</summary>
        public static bool PrintLogs { get; set; } = true;
        internal static void RaiseLog(string type, string message) => LogMessage?.Invoke(type, message);

        /// <summary>Called (on the main thread) after SceneManager.LoadScene / Application.LoadLevel cleared the old scene; builds the new one.</summary>
        public static Action<string> SceneLoader { get; set; }

        /// <summary>Application.dataPath; default: the nearest ancestor of the app folder that holds src/Assets, plus /src/Assets.</summary>
        public static string DataPath
        {
            get => s_DataPath ?? (s_DataPath = FindDataPath());
            set => s_DataPath = value;
        }
        /// <summary>Application.persistentDataPath; default: &lt;app folder&gt;/persistent (created on demand).</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null) s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; PlayerPrefs.Unload(); }
        }
        /// <summary>Where PlayerPrefs are kept; default: &lt;PersistentDataPath&gt;/playerprefs.txt.</summary>
        public static string PlayerPrefsFile
        {
            get => s_PlayerPrefsFile ?? Path.Combine(PersistentDataPath, "playerprefs.txt");
            set { s_PlayerPrefsFile = value; PlayerPrefs.Unload(); }
        }

        static string FindDataPath()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                var p = Path.Combine(d.FullName, "src", "Assets");
                if (Directory.Exists(p)) return p.Replace('\\', '/');
            }
            return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/');
        }

        /// <summary>Queue an action for the main thread; it runs at the start of the next frame. Thread-safe.</summary>
        public static void Post(Action action)
        {
            if (action == null) return;
            s_Posted.Enqueue(action);
            s_Signal.Release();
        }

        // Background work (HTTP) in flight: frames then advance no faster than real time, so game-time timeouts stay honest.
        internal static void BeginBackground() => Interlocked.Increment(ref s_Background);
        internal static void EndBackground() => Interlocked.Decrement(ref s_Background);
        /// <summary>Number of background operations (e.g. WWW downloads) still running.</summary>
        public static int PendingBackgroundWork => Volatile.Read(ref s_Background);

        /// <summary>Runs one frame: posted actions, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame, Destroy.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            if (Volatile.Read(ref s_Background) > 0 && s_Posted.IsEmpty)
                s_Signal.Wait(TimeSpan.FromSeconds(Math.Min(Math.Max(deltaTime, 0.001f), 0.25f)));
            while (s_Signal.CurrentCount > 0 && s_Signal.Wait(0)) { }

            Time.Advance(deltaTime);
            Input.NewFrame();
            while (s_Posted.TryDequeue(out var a))
                try { a(); } catch (Exception e) { Debug.LogException(e); }

            var behaviours = Lifecycle.s_Behaviours.ToArray();
            foreach (var mb in behaviours)
                if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed) { mb.m_Started = true; Messages.Send(mb, "Start"); }
            Phase(behaviours, "FixedUpdate");
            Triggers.Step();
            Phase(behaviours, "Update");
            Invokes.Step();
            Coroutines.Step();
            Phase(behaviours, "LateUpdate");
            Canvas.ForceUpdateCanvases();
            Coroutines.EndOfFrame();
            Lifecycle.FlushDestroys();
            Lifecycle.Compact();
        }

        static void Phase(MonoBehaviour[] behaviours, string message)
        {
            foreach (var mb in behaviours)
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed) Messages.Send(mb, message);
        }

        /// <summary>Runs frames until `seconds` of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < n; i++) Frame(deltaTime);
        }

        /// <summary>Runs frames until condition() is true (checked before the first frame and after each); false on timeout.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 60f)
        {
            if (condition()) return true;
            for (float t = 0; t < maxSeconds; t += deltaTime)
            {
                Frame(deltaTime);
                if (condition()) return true;
            }
            return false;
        }

        /// <summary>Set when the game called Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Destroys every object and clears clock, queues, caches and loaded PlayerPrefs (the file stays) so a test starts fresh.</summary>
        public static void Reset() => Reset(false);
        /// <summary>As Reset(); with deletePlayerPrefs the PlayerPrefs file is emptied too.</summary>
        public static void Reset(bool deletePlayerPrefs)
        {
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            while (s_Posted.TryDequeue(out _)) { }
            Resources.ClearCache();
            PlayerPrefs.Unload();
            if (deletePlayerPrefs) PlayerPrefs.DeleteAll();
            QuitRequested = false;
            Input.ResetState();
            Time.ResetClock();
            Lifecycle.Compact();
        }
    }
}
