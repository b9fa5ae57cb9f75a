/*
 * Sends a batch of queued requests to the server in one HTTP POST and routes the reply back to
 * each waiting request. PushRequest turns the queue into an array of {rid, data} packets wrapped
 * with the session id and sequence number, and the JSON text goes in the form field cmd.
 * GetResultData checks the response text, then ReceiveData matches each returned entry to its
 * request by rid. Game requests also send the login cookie header and mark the control BUSY until
 * the reply is handled. Any request left unmatched is released with a null result.
 */
using Engine.Loader;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Engine.Net
{
    /// <summary>
    /// 與Server交換訊息的控制器
    /// </summary>
    public class NetControlV1 : NetBaseControl
    {
        /// <summary>
        /// Serialized as {"cmds": [...], "ssid": ..., "seq": ...}; one rid-57 request on a fresh
        /// control gives cmds [{"rid":57,"data":…}] with seq 1.
        /// </summary>
        public class ProtocolSend
        {
            public ProtocolSend(Json request, string session, int sequence)
            {
                Request = request;
                Session = session;
                Sequence = sequence;
            }

            [JsonName("cmds")]
            public Json Request { get; set; }

            [JsonName("ssid")]
            public string Session { get; set; }

            [JsonName("seq")]
            public int Sequence { get; set; }
        }

        public NetControlV1(string path) : base(path)
        {
        }

        public override IEnumerator SendLoginRequests(RequestBuf buffer)
        {
            // PushRequest reads _sequence before the increment below, so the first exchange
            // carries seq 1 and each later one carries the next number.
            var cmd = PushRequest(buffer.queue);

            var form = new WWWForm();
            var str = cmd.ToString(Json.FormatType.JSON_Formatting_None);
            form.AddField("cmd", str);
            DebugEx.Log("底層開始發送Login請求資料");

            _sequence++;
            // The login post sends no header, because _header is only built in OnLoginSuccess.
            var wwwReq = new WWWPostRequest(NetPath, form);
            yield return wwwReq.Start();

            // With no response, ReceiveData(null) releases every queued request without a result,
            // so the waiting coroutines end.
            if (wwwReq.Data == null)
            {
                ReceiveData(buffer.queue, null);
                yield break;
            }

            DebugEx.Log("Login Result received");
            OnResult(buffer.queue, wwwReq.Data);
        }

        public override IEnumerator SendGameRequests(RequestBuf buffer)
        {
            var cmd = PushRequest(buffer.queue);

            var form = new WWWForm();
            var str = cmd.ToString(Json.FormatType.JSON_Formatting_None);
            form.AddField("cmd", str);
            DebugEx.Log("底層開始發送請求資料:", str);

            // BUSY makes IsReadyToSend false, so NetManager.DelaySend keeps collecting new
            // requests for the next batch until READY is restored at the end.
            _netConnectStatus = NetStatus.BUSY;
            _sequence++;
            var wwwReq = new WWWPostRequest(NetPath, form.data, _header);
            yield return wwwReq.Start();

            if (wwwReq.Data == null)
            {
                ReceiveData(buffer.queue, null);
            }
            else
            {
                DebugEx.Log("Game Result : ", wwwReq.Data.text);
                OnResult(buffer.queue, wwwReq.Data);
            }

            _netConnectStatus = NetStatus.READY;
        }

        void OnResult(IDictionary<int, WaitForRequest> queue, WWW www)
        {
            var results = GetResultData(www.text);
            if (results == null)
            {
                ReceiveData(queue, null);
            }
            else
            {
                ReceiveData(queue, results);
            }
        }

        /// <summary>
        /// Matches each result to its request by its rid field, dispatches any sys entry as a
        /// NetBaseEvent&lt;Json&gt;, hands the entry to SetResultData and removes the request. If
        /// results are null, or fewer than the pending requests, nothing is matched at all. In
        /// those cases, and when requests remain after the loop, the remaining ones are released
        /// with null. Results with an unknown rid are skipped.
        /// </summary>
        void ReceiveData(IDictionary<int, WaitForRequest> requestQueue, Json results)
        {
            if (results == null)
            {
                DebugEx.LogWarning("ReceiveData : results is null");
            }
            else if (results.Count < requestQueue.Count)
            {
                DebugEx.LogWarning("ReceiveData : Net Results 數量竟然比 Net Request 少!?");
            }
            else
            {
                for (int i = 0; i < results.Count; i++)
                {
                    var rid = results[i]["rid"].IntValue;
                    if (requestQueue.ContainsKey(rid))
                    {
                        if (results[i].ContainsKey("sys"))
                        {
                            NetBaseEvent<Json>.DispatchEvent(results[i]["sys"]);
                        }

                        requestQueue[rid].SetResultData(results[i]);
                        requestQueue.Remove(rid);
                    }
                }

                if (requestQueue.Count > 0)
                {
                    DebugEx.LogWarning("ReceiveData : 仍有 Net Request 沒處理完!");
                }
                else
                {
                    // Every request got its result, so the release-with-null loop below is
                    // skipped.
                    return;
                }
            }

            foreach (var request in requestQueue)
            {
                request.Value.SetResultData(null);
            }
        }

        /// <summary>
        /// transform Request to Json.
        /// </summary>
        /// <param name="queue"></param>
        /// <returns></returns>
        Json PushRequest(IDictionary<int, WaitForRequest> queue)
        {
            // Packets go in dictionary enumeration order; the reply is matched by rid, not by
            // position.
            Json json = new Json();
            json.IsArray = true;

            int i = 0;
            foreach (var queueVal in queue)
            {
                json[i] = queueVal.Value.Request.GetRequestPacketProtocol();
                i++;
            }

            try
            {
                return Json.Parse(new ProtocolSend(json, _ssid, _sequence));
            }
            catch (Exception e)
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.ERROR_TYPE_STRINGIFY, e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Expects a reply like {"status":0,"seq":…,"cmds":[{"rid":57,"status":0,"data":…}]}.
        /// Status 0 returns the cmds array. A parse error, a missing status or a non-zero status
        /// each dispatch a NetConnectErrorEvent and return null.
        /// </summary>
        Json GetResultData(string text)
        {
            Json outputValue = null;
            try
            {
                outputValue = Json.Parse(text);
            }
            catch (Exception e)
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.RESULT_JSON_DECODE_ERROR, e.ToString()));

                return null;
            }

            DebugEx.Log("GetResultData Seq : ", outputValue["seq"]);

            if (outputValue["status"] == null)
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.NO_STATUS, null));
                return null;
            }

            int status = outputValue["status"].IntValue;

            if (status == 0)
            {
                return outputValue["cmds"];
            }
            else
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.EXCEPTION_STATUS, status));
                return null;
            }
        }
    }
}
