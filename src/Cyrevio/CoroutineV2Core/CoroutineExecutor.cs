using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 執行 CoroutineV2 協程的常駐物件 (DontDestroyOnLoad).
    /// 每個協程記下它的目標 (target), 以便依目標一併停止; 目標為已銷毀的 Unity 物件時協程隨之結束.
    /// </summary>
    public class CoroutineExecutor : MonoBehaviour
    {
        private class Entry
        {
            public object Target;
            public IEnumerator Routine;
            public Coroutine Coroutine;
            public bool Stopped;
        }

        private static CoroutineExecutor _instance;

        private readonly List<Entry> _entries = new List<Entry>();

        public static CoroutineExecutor instance
        {
            get
            {
                if (_instance == null)
                {
                    var obj = new GameObject(typeof(CoroutineExecutor).Name);
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent<CoroutineExecutor>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(this);
                return;
            }
            _instance = this;
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// 執行協程, target 為群組 (可為 null)
        /// </summary>
        public Coroutine StartCoroutineAdv(object target, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }

            var entry = new Entry { Target = target, Routine = routine };
            _entries.Add(entry);

            Coroutine coroutine = StartCoroutine(Run(entry));
            if (!entry.Stopped)
            {
                entry.Coroutine = coroutine;
            }
            return coroutine;
        }

        /// <summary>
        /// 移除協程的紀錄; stopCoroutine 為 true 時同時停止執行它的 Unity 協程
        /// </summary>
        public void StopCoroutineAdv(IEnumerator routine, bool stopCoroutine)
        {
            if (routine == null)
            {
                return;
            }

            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                var entry = _entries[i];
                if (entry.Routine != routine)
                {
                    continue;
                }

                _entries.RemoveAt(i);
                entry.Stopped = true;
                if (stopCoroutine && entry.Coroutine != null)
                {
                    StopCoroutine(entry.Coroutine);
                }
            }
        }

        /// <summary>
        /// 停止所有以 target 為群組的協程
        /// </summary>
        public void StopCoroutinesAdv(object target, bool force)
        {
            var matches = _entries.FindAll(e => Equals(e.Target, target));
            for (int i = 0; i < matches.Count; i++)
            {
                var entry = matches[i];
                var routine = entry.Routine as IEnumeratorV2;
                if (routine != null && !entry.Stopped)
                {
                    routine.Stop(force);
                }
                StopCoroutineAdv(entry.Routine, true);
            }
        }

        /// <summary>
        /// target 目前是否有執行中的協程
        /// </summary>
        public bool IsRunning(object target)
        {
            return _entries.Exists(e => !e.Stopped && Equals(e.Target, target));
        }

        private static bool IsDestroyed(object target)
        {
            var obj = target as UnityEngine.Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        private IEnumerator Run(Entry entry)
        {
            IEnumerator routine = entry.Routine;

            while (!entry.Stopped)
            {
                if (IsDestroyed(entry.Target))
                {
                    StopQuietly(routine);
                    break;
                }

                bool next;
                try
                {
                    next = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("[CoroutineV2] " + e);
                    StopQuietly(routine);
                    next = false;
                }

                if (!next || entry.Stopped)
                {
                    break;
                }

                Adopt(entry.Target, routine.Current);
                yield return routine.Current;
            }

            entry.Stopped = true;
            _entries.Remove(entry);
        }

        /// <summary>
        /// 等待中的協程 (及它等待的) 沒有目標時屬於等待它的協程的目標, 與巢狀的 Unity 協程一樣隨之停止
        /// </summary>
        private void Adopt(object target, object current)
        {
            var coroutine = target != null ? current as Coroutine : null;
            var awaited = coroutine != null ? _entries.Find(e => e.Coroutine == coroutine) : null;
            while (awaited != null && awaited.Target == null)
            {
                awaited.Target = target;
                coroutine = awaited.Routine.Current as Coroutine;
                awaited = coroutine != null ? _entries.Find(e => e.Coroutine == coroutine) : null;
            }
        }

        private static void StopQuietly(IEnumerator routine)
        {
            var v2 = routine as IEnumeratorV2;
            if (v2 == null || v2.isDone)
            {
                return;
            }

            try
            {
                v2.Stop(false);
            }
            catch (Exception e)
            {
                Debug.LogError("[CoroutineV2] " + e);
            }
        }
    }
}
