using System;
using System.Collections;
using System.Collections.Generic;

namespace EngineU5.NetManagerV2
{
    /// <summary>
    /// 全域的 RPC 管理: 用 Initialize 交給它一條連上的連線, 之後 Send / SendAsync 送請求,
    /// 回答在主執行緒上設進請求; 伺服器主動送來的訊息由 OnDataReceived 通知, 斷線由 OnDisconnected 通知.
    /// </summary>
    public class NetManager<TConnector, TRequest, TResponse>
        where TConnector : class, INetConnector<TRequest, TResponse>
        where TRequest : class
        where TResponse : class
    {
        private static TConnector _connector;
        private static Action<bool> _maskCallback;
        private static readonly List<TRequest> _waiting = new List<TRequest>();
        private static bool _isOnline;
        private static bool _isMaskOn;
        private static bool _isUpdating;

        /// <summary>伺服器主動送來的訊息</summary>
        public static event Action<TResponse> OnDataReceived;

        /// <summary>連線斷了 (不含 Logout)</summary>
        public static event Action OnDisconnected;

        public static bool IsConnected
        {
            get { return _connector != null && _connector.IsConnected; }
        }

        /// <summary>LoginAsync 之後為 true, 直到 Logout 或斷線</summary>
        public static bool IsLogin { get; private set; }

        public static TConnector Connector
        {
            get { return _connector; }
        }

        /// <summary>
        /// 開始使用一條 (已連上的) 連線.
        /// </summary>
        /// <param name="connector">連線</param>
        /// <param name="maskCallback">有 SendAsync 在等回答時 true (開遮罩), 都等到時 false</param>
        public static void Initialize(TConnector connector, Action<bool> maskCallback)
        {
            if (_connector != null && _connector != connector)
            {
                Logout();
            }

            _connector = connector;
            _maskCallback = maskCallback;
            _isOnline = connector != null && connector.IsConnected;
            _isMaskOn = false;
            IsLogin = false;

            NetManagerUpdater.Register(Update);
        }

        /// <summary>
        /// 送出請求, 不等回答.
        /// </summary>
        public static void Send(TRequest request)
        {
            if (_connector == null)
            {
                DebugEx.LogError("NetManager have to Initialize! ", request);
                return;
            }
            _connector.Send(request);
        }

        /// <summary>
        /// 送出請求; yield return 它直到回答來了 (斷線時也會結束, 請求得到失敗的回答).
        /// </summary>
        public static IEnumerator SendAsync(TRequest request)
        {
            if (_connector == null)
            {
                DebugEx.LogError("NetManager have to Initialize! ", request);
                yield break;
            }

            _waiting.Add(request);
            _connector.Send(request);
            UpdateMask();

            while (true)
            {
                Update();
                if (!_waiting.Contains(request))
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// 送出登入請求, 等回答; 之後 IsLogin 為 true.
        /// </summary>
        public static IEnumerator LoginAsync(TRequest request)
        {
            IEnumerator send = SendAsync(request);
            while (send.MoveNext())
            {
                yield return send.Current;
            }
            IsLogin = IsConnected;
        }

        /// <summary>
        /// 登出: 關閉連線 (不發 OnDisconnected), 還在等的請求以失敗結束.
        /// </summary>
        public static void Logout()
        {
            IsLogin = false;
            _isOnline = false;

            if (_connector != null)
            {
                _connector.Close();

                TRequest request;
                TResponse response;
                while (_connector.Receive(out request, out response))
                {
                    if (request != null)
                    {
                        _waiting.Remove(request);
                    }
                }
            }

            _waiting.Clear();
            UpdateMask();
        }

        /// <summary>
        /// 取出收到的訊息 (每個 frame 由 NetManagerUpdater 呼叫, 等回答時 SendAsync 也會呼叫).
        /// </summary>
        private static void Update()
        {
            if (_connector == null || _isUpdating)
            {
                return;
            }

            _isUpdating = true;
            try
            {
                TRequest request;
                TResponse response;
                while (_connector.Receive(out request, out response))
                {
                    if (request != null)
                    {
                        if (_waiting.Remove(request))
                        {
                            UpdateMask();
                        }
                    }
                    else if (OnDataReceived != null)
                    {
                        try
                        {
                            OnDataReceived(response);
                        }
                        catch (Exception e)
                        {
                            DebugEx.LogError("NetManager OnDataReceived : ", e);
                        }
                    }
                }
            }
            finally
            {
                _isUpdating = false;
            }

            if (_isOnline && !_connector.IsConnected)
            {
                _isOnline = false;
                IsLogin = false;
                UpdateMask();
                if (OnDisconnected != null)
                {
                    OnDisconnected();
                }
            }
        }

        private static void UpdateMask()
        {
            bool isOn = _waiting.Count > 0;
            if (isOn == _isMaskOn)
            {
                return;
            }
            _isMaskOn = isOn;
            if (_maskCallback != null)
            {
                _maskCallback(isOn);
            }
        }
    }
}
