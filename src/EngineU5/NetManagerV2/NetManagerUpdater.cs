using System;
using System.Collections.Generic;
using UnityEngine;

namespace EngineU5.NetManagerV2
{
    /// <summary>
    /// 每個 frame 在主執行緒上呼叫各 NetManager 的 Update (取出收到的訊息). 切場景不會被刪除.
    /// </summary>
    public class NetManagerUpdater : MonoBehaviour
    {
        private static NetManagerUpdater _instance;
        private static readonly List<Action> _updates = new List<Action>();

        public static void Register(Action update)
        {
            if (!_updates.Contains(update))
            {
                _updates.Add(update);
            }

            if (_instance == null)
            {
                var go = new GameObject("NetManagerV2");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NetManagerUpdater>();
            }
        }

        private void Update()
        {
            for (int i = 0; i < _updates.Count; i++)
            {
                try
                {
                    _updates[i]();
                }
                catch (Exception e)
                {
                    DebugEx.LogError("NetManagerUpdater : ", e);
                }
            }
        }
    }
}
