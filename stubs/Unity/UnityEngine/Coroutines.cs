// Part of the headless stand-in for the Unity engine: yield instructions, Coroutine, AsyncOperation and the coroutine / Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_Until) return true;
                m_Until = -1; return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // what the routine waits on
        internal int m_Kind;            // 0 next frame, 1 seconds, 2 end of frame, 3 condition object
        internal int m_YieldFrame;
        internal float m_ResumeTime;
        internal object m_WaitObject;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : m_Progress;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed { add { if (m_IsDone) value(this); else m_Completed += value; } remove { m_Completed -= value; } }
        Action<AsyncOperation> m_Completed;
        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true; m_Progress = 1;
            var c = m_Completed; m_Completed = null;
            if (c != null) try { c(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_Assets = new Object[0];
        public Object asset => m_Assets.Length > 0 ? m_Assets[0] : null;
        public Object[] allAssets => m_Assets;
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => m_Bundle;
    }
}

namespace UnityEngine.Headless
{
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner)) throw new NullReferenceException("StartCoroutine on a destroyed MonoBehaviour");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in owner.m_Coroutines.ToArray()) if (match(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner?.m_Coroutines.Remove(co);
            s_All.Remove(co);
        }

        // Routines waiting on a finished routine continue in the same frame, as in the engine.
        static void ResumeWaiters(Coroutine done)
        {
            foreach (var w in s_All.ToArray())
                if (!w.m_Done && w.m_Kind == 3 && ReferenceEquals(w.m_WaitObject, done)) Advance(w);
        }

        // Runs the routine until its next real wait (nested IEnumerators run inline, as in the engine).
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;                       // stopped from inside its own step
                if (!moved) { co.m_Stack.Pop(); continue; }
                var y = top.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_WaitObject = null;
                switch (y)
                {
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                    case WaitForSeconds w: co.m_Kind = 1; co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: co.m_Kind = 2; return;
                    case Coroutine _:
                    case AsyncOperation _: co.m_Kind = 3; co.m_WaitObject = y; return;
                    default: co.m_Kind = 0; return;       // null and anything else: next frame
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Kind)
            {
                case 0: return Time.frameCount > co.m_YieldFrame;
                case 1: return Time.frameCount > co.m_YieldFrame && Time.time >= co.m_ResumeTime;
                case 3:
                    if (co.m_WaitObject is Coroutine c) return c.m_Done;
                    return ((AsyncOperation)co.m_WaitObject).isDone;
                default: return false;
            }
        }

        // One coroutine pass of the frame (after Update).
        internal static void Step()
        {
            foreach (var co in s_All.ToArray())
                if (!co.m_Done && Ready(co)) Advance(co);
        }

        internal static void EndOfFrame()
        {
            foreach (var co in s_All.ToArray())
                if (!co.m_Done && co.m_Kind == 2) Advance(co);
        }

        internal static void Clear()
        {
            foreach (var co in s_All.ToArray()) co.m_Done = true;
            s_All.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; public bool Dead; }
        static readonly List<Entry> s_All = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_All.Add(new Entry { Owner = owner, Method = method, Time = UnityEngine.Time.time + Math.Max(0, delay), Repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in s_All) if (e.Owner == (object)owner && (method == null || e.Method == method)) e.Dead = true;
            s_All.RemoveAll(e => e.Dead);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_All.Exists(e => !e.Dead && e.Owner == (object)owner && (method == null || e.Method == method));

        internal static void Step()
        {
            float now = UnityEngine.Time.time;
            foreach (var e in s_All.ToArray())
            {
                if (e.Dead) continue;
                if (Object.IsNull(e.Owner)) { e.Dead = true; continue; }
                if (now < e.Time) continue;
                if (!e.Owner.gameObject.activeInHierarchy) { if (e.Repeat <= 0) e.Dead = true; else e.Time = now + e.Repeat; continue; }
                if (e.Repeat > 0) e.Time += e.Repeat; else e.Dead = true;
                var m = Messages.Find(e.Owner.GetType(), e.Method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called."); e.Dead = true; continue; }
                Messages.Call(e.Owner, m, null);
            }
            s_All.RemoveAll(e => e.Dead);
        }
        internal static void Clear() => s_All.Clear();
    }
}
