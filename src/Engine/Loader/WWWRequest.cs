using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// 單次網址下載 (GET): yield return Start() 之後 Data 是結果, 失敗為null
    /// </summary>
    public class WWWRequest
    {
        private readonly Dictionary<string, string> _headers;

        public WWWRequest(string url)
            : this(url, null)
        {
        }

        public WWWRequest(string url, Dictionary<string, string> headers)
        {
            Url = url;
            _headers = headers;
        }

        public string Url { get; private set; }

        /// <summary>
        /// 下載結果, 失敗為null
        /// </summary>
        public WWW Data { get; private set; }

        /// <summary>
        /// 失敗原因
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// 建立下載 (GET)
        /// </summary>
        protected virtual WWW CreateWWW()
        {
            return (_headers != null && _headers.Count > 0) ? new WWW(Url, null, _headers) : new WWW(Url);
        }

        public IEnumerator Start()
        {
            Data = null;
            Error = null;

            var www = CreateWWW();
            yield return LoaderManager.WaitWWW(www);

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Data = www;
                yield break;
            }

            Error = www.isDone ? www.error : "timeout";
            DebugEx.LogWarning("下載失敗: ", Url, " ", Error);
            www.Dispose();
        }
    }
}
