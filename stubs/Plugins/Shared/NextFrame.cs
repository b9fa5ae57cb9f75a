// Part of the plug-in stand-ins: runs an SDK's callbacks on the next frame of the Unity stand-in's frame loop, as the real SDKs answer later on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginStandIns
{
    internal sealed class NextFrame : MonoBehaviour
    {
        static readonly List<Action> queue = new List<Action>();
        static NextFrame runner;

        internal static void Post(Action action)
        {
            if (runner == null)
            {
                queue.Clear();   // a destroyed runner means the world was reset: its pending callbacks are void
                var go = new GameObject("[PluginCallbacks]") { hideFlags = HideFlags.HideAndDontSave };
                DontDestroyOnLoad(go);
                runner = go.AddComponent<NextFrame>();
            }
            queue.Add(action);
        }

        void Update()
        {
            var due = queue.ToArray();
            queue.Clear();
            foreach (var action in due)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }   // as Unity: logged, the other callbacks still run
            }
        }
    }
}
