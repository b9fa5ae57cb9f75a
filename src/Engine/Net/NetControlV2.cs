using Engine.Loader;
using System;
using System.Collections;
using UnityEngine;

namespace Engine.Net
{
    /// <summary>
    /// 與Server交換訊息的控制器 (第二版: 請求為 [rid, data], 結果為 [rid, status, data, sys])
    /// </summary>
    public class NetControlV2 : NetBaseControl
    {
        public NetControlV2(string path, NetFailDelegate onNetFail) : base(path, onNetFail)
        {
        }

        public override IEnumerator SendLoginRequests(RequestBuf buffer)
        {
            yield return Post(buffer, null);
        }

        public override IEnumerator SendGameRequests(RequestBuf buffer)
        {
            _netConnectStatus = NetStatus.BUSY;
            yield return Post(buffer, _header);
            _netConnectStatus = NetStatus.READY;
        }

        private IEnumerator Post(RequestBuf buffer, System.Collections.Generic.Dictionary<string, string> header)
        {
            Json cmd = new Json();
            cmd.IsArray = true;
            foreach (var request in buffer.queue.Values)
            {
                cmd.AddItem(request.Request.GetRequestPacketProtocol());
            }

            var form = new WWWForm();
            form.AddField("cmd", cmd.ToString(Json.FormatType.JSON_Formatting_None));
            form.AddField("ssid", _ssid);
            form.AddField("seq", _sequence);
            _sequence++;

            while (true)
            {
                var wwwReq = header == null ? new WWWPostRequest(NetPath, form) : new WWWPostRequest(NetPath, form.data, header);
                yield return wwwReq.Start();

                Json results = wwwReq.Data == null ? null : GetResultData(wwwReq.Data.text);
                if (results != null)
                {
                    buffer.SetResult(results);
                    yield break;
                }

                // 連線失敗: 問要不要重送
                var fail = new NetFailResult();
                yield return _onNetFail(fail);
                if (!fail.IsResend)
                {
                    buffer.ClearAllRequest();
                    yield break;
                }
            }
        }

        private Json GetResultData(string text)
        {
            try
            {
                return Json.Parse(text);
            }
            catch (Exception e)
            {
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.RESULT_JSON_DECODE_ERROR, e.ToString()));
                return null;
            }
        }
    }
}
