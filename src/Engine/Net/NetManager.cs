/*
 * Static entry point that owns the active network control and batches outgoing requests.
 * Initialize picks the control for the chosen NetMode. SendLogin sends a single request directly,
 * and only while no session exists. Send and SendNoMask need a session and add the request to a
 * shared RequestBuf, which DelaySend hands to the control once it is ready. Each caller's
 * coroutine waits on its own WaitForRequest, so it resumes only when the control releases that
 * request, with or without a result.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Engine.Net
{
    public static class NetManager
    {
        public static NetMode CurrentNetMode { get; private set; }

        static RequestBuf _requestQueue;
        static NetBaseControl _netControl;

        public static Action OnOpenMask;
        public static Action OnCloseMask;

        public static void Initialize(string path, NetMode netMode, NetBaseControl.NetFailDelegate onNetFail = null)
        {
            CurrentNetMode = netMode;
            // A NetMode without a case leaves _netControl as it was, which is null if it was never
            // initialized.
            switch (CurrentNetMode)
            {
                case NetMode.Debug:
                    _netControl = new NetDebugControl(path);
                    break;
                case NetMode.Version1:
                    _netControl = new NetControlV1(path);
                    break;
                case NetMode.Version2:
                    _netControl = new NetControlV2(path, onNetFail);
                    break;
            }
        }

        public static Coroutine SendLogin(INetRequest request)
        {
            return CoroutineV2.Single(SendLoginRoutine(request)).Start();
        }

        private static IEnumerator SendLoginRoutine(INetRequest request)
        {
            // Being inside an iterator, this check runs when the coroutine is first advanced, not
            // when SendLogin is called.
            if (_netControl == null)
            {
                throw new NotSupportedException("NetManager have to Initialize!");
            }

            if (IsConnectToServer())
            {
                DebugEx.LogWarning("SendLogin is Connect");
                yield break;
            }

            // If the control is not ready, the login is dropped and the coroutine ends at once,
            // leaving the request without a result.
            if (_netControl.IsReadyToSend())
            {
                var maskFlag = true;
                OpenMask(maskFlag);

                var req = new RequestBuf();
                var w = new WaitForRequest(request);
                req.Add(w);

                CoroutineV2.Single(_netControl.SendLoginRequests(req)).Start();
                yield return CoroutineV2.Single(w).Start();

                CloseMask(maskFlag);
            }
        }

        public static Coroutine Send(INetRequest request)
        {
            return CoroutineV2.Single(SendRoutine(request, true)).Start();
        }

        public static Coroutine SendNoMask(INetRequest request)
        {
            return CoroutineV2.Single(SendRoutine(request, false)).Start();
        }

        private static IEnumerator SendRoutine(INetRequest request, bool showMask)
        {
            if (!IsConnectToServer())
            {
                DebugEx.LogWarning("Disconnect before Send");
                yield break;
            }

            // The first Send after a batch is handed off creates a fresh buffer and starts
            // DelaySend for it; later sends join that buffer until DelaySend detaches it.
            if (_requestQueue == null)
            {
                _requestQueue = new RequestBuf();
                CoroutineV2.Single(DelaySend()).Start();
            }

            int rid = request.GetRequestId();
            // Only one request per rid fits in a batch; a duplicate ends at once with no result,
            // so its Result stays null.
            if (_requestQueue.ContainsKey(rid))
            {
                DebugEx.LogWarning("SendQueue contain equal RID[", rid, "]");
                yield break;
            }

            OpenMask(showMask);

            var w = new WaitForRequest(request);
            _requestQueue.Add(w);
            yield return CoroutineV2.Single(w).Start();

            CloseMask(showMask);
        }

        public static void OnLoginSuccess(string ssid, string session)
        {
            _netControl.OnLoginSuccess(ssid, session);
        }

        public static void Logout(bool isActive = false)
        {
            if (IsConnectToServer())
            {
                _netControl.Close();
            }
        }

        public static bool IsConnectToServer()
        {
            return _netControl != null && _netControl.IsConnect();
        }

        private static IEnumerator DelaySend()
        {
            // Always waits for at least one frame end, so every Send issued in the same frame
            // lands in one batch, then keeps waiting while the control is not ready.
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (!_netControl.IsReadyToSend());

            //清空欲傳送列隊
            //並取出要求封包內容暫存到區域變數內傳給底層去傳送
            var req = _requestQueue;

            // Detaching the buffer before sending lets new calls to Send start the next batch
            // while this one is in flight.
            _requestQueue = null;

            yield return CoroutineV2.StartCoroutine(_netControl.SendGameRequests(req));

            DebugEx.Log("RequestBuf Complete!!");
        }

        private static void OpenMask(bool flag)
        {
            if (flag && OnOpenMask != null)
            {
                OnOpenMask();
            }
        }

        private static void CloseMask(bool flag)
        {
            if (flag && OnCloseMask != null)
            {
                OnCloseMask();
            }
        }
    }
}
