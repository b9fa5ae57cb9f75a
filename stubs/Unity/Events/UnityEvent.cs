// Part of the headless stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent with runtime listeners; no persistent, inspector-wired calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    /// <summary>Listener list shared by every UnityEvent arity. Listeners are runtime-only (never copied by Instantiate).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Calls;

        List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());

        protected void AddCall(Delegate call) { if (call != null) Calls.Add(call); }

        // Unity removes every registration of the same method on the same target.
        protected void RemoveCall(Delegate call) { if (call != null) Calls.RemoveAll(d => d.Equals(call)); }

        // A copy, so listeners may add or remove listeners while the event runs.
        protected Delegate[] GetCalls() => m_Calls == null || m_Calls.Count == 0 ? Array.Empty<Delegate>() : m_Calls.ToArray();

        public void RemoveAllListeners() => m_Calls?.Clear();

        /// <summary>Runtime listeners currently registered (not a Unity API; handy for hosts and tests).</summary>
        public int listenerCount => m_Calls?.Count ?? 0;

        // Nothing is wired in an inspector here, so there are no persistent calls.
        public int GetPersistentEventCount() => 0;
        public Object GetPersistentTarget(int index) => null;
        public string GetPersistentMethodName(int index) => string.Empty;
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (var d in GetCalls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) { foreach (var d in GetCalls()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in GetCalls()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in GetCalls()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (var d in GetCalls()) ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3); }
    }
}
