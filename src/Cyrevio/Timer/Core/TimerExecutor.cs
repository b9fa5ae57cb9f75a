/*
 * Drives every started timer from a single persistent hidden game object. Start registers a timer
 * here with a delay. Each Update subtracts the frame's time from pending delays, moves expired
 * timers to the active list and calls StartTimer, updates the active timers, then drops the
 * stopped ones. The frame time comes from unscaled delta time, plus any correction recorded by
 * SetServerTime, so every timer jumps together when the clock is corrected.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Timer.Core {
    class TimerExecutor : MonoBehaviour, ITimerExecutor {
        List<ITimerUpdate> _timers = new List<ITimerUpdate>();
        Dictionary<ITimerUpdate, float> _delays = new Dictionary<ITimerUpdate, float>();

        internal static ITimerExecutor _instance;
        ServerTime _serverTime;
        public static ITimerExecutor Instance {
            get {
                // Created lazily on first use. Awake runs during construction while the field is
                // still null, so this first instance survives it.
                if (_instance == null) {
                    System.Type type = typeof(TimerExecutor);
                    GameObject obj = new GameObject(type.ToString(), type);
                    obj.hideFlags = HideFlags.HideAndDontSave;

                    DontDestroyOnLoad(obj);
                    _instance = obj.GetComponent<TimerExecutor>();
                    // Seeds the clock with seconds since the Unix epoch in UTC.
                    _instance.SetServerTime((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                }
                return _instance;
            }
         }

        void Awake() {
            // Destroys any later copy, keeping a single executor.
            if (_instance != null) {
                Destroy(this.gameObject);
                return;
            }
        }

        void OnApplicationQuit() {
            // Installs a no-op executor, so calls during shutdown find an existing instance and do
            // not create a new game object.
            _instance = new ApplicationQuitExecutor();
            DestroyImmediate(gameObject);
        }

        public void AddTimer(ITimerUpdate timer, float startDelay) {
            // A timer already pending or already running is ignored.
            if (!(_delays.ContainsKey(timer)) && !(_timers.Contains(timer)))
                _delays.Add(timer, startDelay);
        }

        public void SetServerTime(double sec) {
            if (_serverTime == null) {
                _serverTime = new ServerTime();
                _serverTime.ticks = sec;
            } else {
                // Later calls record how far the local estimate is off: a local 1000.0 and a
                // server 1002.5 give a diff of 2.5, added to the next frame.
                _serverTime.diff = (float) (sec - _serverTime.ticks);
                _serverTime.ticks = sec;
            }
        }

        public double Diff(double serverTime) {
            return serverTime - _serverTime.ticks;
        }

        public double Add(double sec) {
            return _serverTime.ticks + sec;
        }

        void Update() {
            float ticks = Time.unscaledDeltaTime;

            if (_serverTime != null) {
                _serverTime.ticks += ticks;
                if (_serverTime.diff != 0) {
                    // The correction is applied once, then cleared.
                    ticks += _serverTime.diff;
                    _serverTime.diff = 0;
                }
            }

            int max = _delays.Count;
            if (max > 0) {
                // Keys are copied first, because the dictionary is changed inside the loop.
                var keys = _delays.Keys.ToList();
                for (int i = 0; i < max; i++) {
                    var timer = keys[i];
                    _delays[timer] = _delays[timer] - ticks;
                    // A zero delay still waits one Update. Timers stopped while waiting are
                    // dropped without starting.
                    if (_delays[timer] <= 0) {
                        _delays.Remove(timer);
                        if (timer.isStopped == false) {
                            _timers.Add(timer);
                            timer.StartTimer();
                        }

                    }
                }
            }

            // Counted after the delay step, so timers that started this frame also tick this
            // frame.
            max = _timers.Count;
            if (max > 0) {
                for (int i = 0; i < max; i++) {
                    ITimerUpdate timer = _timers[i];
                    if (timer.isStopped == false)
                        _timers[i].UpdateTimer(ticks);
                }
            }

            // Pruned after the loop, so indexes stay valid while timers update.
            _timers.RemoveAll(t => t.isStopped == true);
        }
    }

    /// <summary>
    /// Does nothing during application quit; both queries return 0.
    /// </summary>
    struct ApplicationQuitExecutor : ITimerExecutor
    {
        public void AddTimer(ITimerUpdate timer, float startDelay) { }
        public void SetServerTime(double sec) { }
        public double Diff(double serverTime) {
            return 0;
        }
        public double Add(double sec) {
            return 0;
        }
    }

    /// <summary>
    /// ticks is the running clock in seconds; diff is a pending correction for the next frame.
    /// </summary>
    class ServerTime {
        public double ticks;
        public float diff;
    }
}
