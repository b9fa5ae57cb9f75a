using System;

namespace Engine.Net
{
    /// <summary>
    /// 網路事件: 以事件的型別區分 (NetConnectErrorEvent, NetConnectEvent, 伺服器附帶的 Json ...).
    /// </summary>
    public static class NetBaseEvent<T>
    {
        private static Action<T> _callbacks;

        public static void AddCallback(Action<T> callback)
        {
            _callbacks -= callback;
            _callbacks += callback;
        }

        public static void RemoveCallback(Action<T> callback)
        {
            _callbacks -= callback;
        }

        public static void DispatchEvent(T data)
        {
            if (_callbacks != null)
            {
                _callbacks(data);
            }
        }
    }
}
