/*
 * Holds the requests of one outgoing batch keyed by rid and releases their waiting coroutines when
 * results arrive. SetResult routes reply arrays [rid, status, data, optional sys] to the matching
 * WaitForRequest. ClearAllRequest releases every request with no result after a connection error.
 * WaitForRequest is the enumerator a coroutine yields on until one of these calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Net
{
    public class RequestBuf
    {
        public IDictionary<int, WaitForRequest> queue;

        public RequestBuf()
        {
            this.queue = new Dictionary<int, WaitForRequest>();
        }

        public bool ContainsKey(int rid)
        {
            return this.queue.ContainsKey(rid);
        }

        public void Add(WaitForRequest request)
        {
            // Dictionary.Add throws on a repeated rid; NetManager checks ContainsKey first.
            this.queue.Add(request.Rid, request);
        }

        public void SetResult(Json results)
        {
            // Null results change nothing, so the pending requests stay waiting until
            // ClearAllRequest releases them.
            if (results != null)
            {
                if (results.Count != this.queue.Count)
                {
                    DebugEx.LogWarning("ReceiveData : Results != Requests");
                }

                for (int i = 0; i < results.Count; i++)
                {
                    Json data = results[i];
                    int rid = data[0].IntValue;
                    if (this.queue.ContainsKey(rid))
                    {
                        if (data.ContainsKey(3))
                        {
                            NetBaseEvent<Json>.DispatchEvent(data[3]);
                        }

                        this.queue[rid].SetResultData(data);
                        this.queue.Remove(rid);
                    }
                }

                if (this.queue.Count > 0)
                {
                    DebugEx.LogWarning("ReceiveData : Have request no complete");
                }
            }
        }

        //當連線發生錯誤時,重置queue內所有request
        public void ClearAllRequest()
        {
            foreach (var request in queue)
            {
                request.Value.SetResultData(null);
            }
            queue.Clear();
        }
    }

    /// <summary>
    /// 阻塞式協程, 阻塞 Request 直到 Server 回傳其結果值..
    /// </summary>
    public class WaitForRequest : IEnumerator
    {
        private bool waiting;

        public WaitForRequest(INetRequest request)
        {
            Request = request;
            waiting = true;
        }

        public INetRequest Request { get; private set; }
        public int Rid => Request.GetRequestId();

        public void SetResultData(Json result)
        {
            //因應連線錯誤,req收到的result可能為null
            if (result != null)
            {
                Request.SetResultData(result);
            }
            waiting = false;
        }

        public object Current => null;
        /// <summary>
        /// A coroutine runner keeps advancing this while waiting is true; SetResultData clearing it
        /// ends the wait, and a null result leaves the request's Status and Result as they were.
        /// </summary>
        public bool MoveNext() => waiting;
        public void Reset() => throw new NotSupportedException();
    }
}
