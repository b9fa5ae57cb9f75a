using System;
using System.Collections;
using System.Collections.Generic;
using EngineU5.NetManagerV2;

namespace Common.Net.Internal
{
    /// <summary>
    /// Casino 伺服器的連線. 訊息格式 (一行一個 JSON 物件):
    /// 請求 {"id": n, "method": "account.login", "data": ...};
    /// 回答 {"id": n, "method": ..., "status": 0 成功, "data": ...};
    /// 伺服器主動送來的訊息沒有 id (或 id 為 0).
    /// </summary>
    public class CasinoConnector : INetConnector<CasinoRequest, CasinoResponse>
    {
        private readonly RpcClient _rpc;
        private readonly Dictionary<int, CasinoRequest> _pending = new Dictionary<int, CasinoRequest>();
        private readonly Queue<CasinoRequest> _failed = new Queue<CasinoRequest>();
        private int _lastId;

        public CasinoConnector(string ip, int port)
        {
            _rpc = new RpcClient(ip, port);
        }

        public string Ip { get { return _rpc.Host; } }

        public int Port { get { return _rpc.Port; } }

        public bool IsConnected { get { return _rpc.IsConnected; } }

        /// <summary>
        /// 連線; yield return 它直到連上或失敗.
        /// </summary>
        public YieldConnectResponse ConnectAsync()
        {
            return new YieldConnectResponse(_rpc);
        }

        #region INetConnector

        void INetConnector<CasinoRequest, CasinoResponse>.Send(CasinoRequest request)
        {
            request.Result = null;

            int id = ++_lastId;
            var message = new Json();
            message["id"] = id;
            message["method"] = request.Method;
            message["data"] = request.GetData();

            if (_rpc.IsConnected && _rpc.Send(message.ToString(Json.FormatType.JSON_Formatting_None)))
            {
                _pending[id] = request;
            }
            else
            {
                DebugEx.LogWarning("CasinoConnector : not connected, ", request.Method, " not sent");
                _failed.Enqueue(request);
            }
        }

        bool INetConnector<CasinoRequest, CasinoResponse>.Receive(out CasinoRequest request, out CasinoResponse response)
        {
            string line;
            while (_rpc.TryReceive(out line))
            {
                Json message;
                try
                {
                    message = Json.Parse(line);
                }
                catch (Exception e)
                {
                    DebugEx.LogWarning("CasinoConnector : bad message ", line, " ", e.Message);
                    continue;
                }
                if (message == null || !message.IsObject)
                {
                    continue;
                }

                int id = message["id"];
                string method = message["method"];
                int status = message["status"];

                if (id != 0 && _pending.TryGetValue(id, out request))
                {
                    _pending.Remove(id);
                    response = new CasinoResponse(string.IsNullOrEmpty(method) ? request.MethodBack : method, status, message["data"]);
                    request.Result = response;
                    if (!response.IsValid)
                    {
                        DebugEx.LogWarning("CasinoConnector : ", request.Method, " status ", status, " ", message["data"]);
                    }
                    return true;
                }

                request = null;
                response = new CasinoResponse(method, status, message["data"]);
                return true;
            }

            if (!_rpc.IsConnected)
            {
                FailPending();
            }

            if (_failed.Count > 0)
            {
                request = _failed.Dequeue();
                response = new CasinoResponse(request.MethodBack, CasinoResponse.StatusNoConnection, null);
                request.Result = response;
                return true;
            }

            request = null;
            response = null;
            return false;
        }

        void INetConnector<CasinoRequest, CasinoResponse>.Close()
        {
            _rpc.Close();
            FailPending();
        }

        private void FailPending()
        {
            if (_pending.Count == 0)
            {
                return;
            }
            var ids = new List<int>(_pending.Keys);
            ids.Sort();
            foreach (var id in ids)
            {
                _failed.Enqueue(_pending[id]);
            }
            _pending.Clear();
        }

        #endregion

        #region 全域存取

        /// <summary>
        /// 送出請求, 不等回答 (回答來時仍會設好 Result).
        /// </summary>
        public static void Send<T>(T request) where T : CasinoRequest
        {
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(request);
        }

        /// <summary>
        /// 送出請求; yield return 它直到回答來了.
        /// </summary>
        public static IEnumerator SendAsync<T>(T request) where T : CasinoRequest
        {
            return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        }

        #endregion
    }
}
