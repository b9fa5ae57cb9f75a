using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// 單次POST: yield return Start() 之後 Data 是結果, 失敗為null
    /// </summary>
    public class WWWPostRequest
    {
        private readonly WWWForm _form;
        private readonly byte[] _postData;
        private readonly Dictionary<string, string> _headers;

        public WWWPostRequest(string url, WWWForm form)
        {
            Url = url;
            _form = form;
        }

        public WWWPostRequest(string url, byte[] postData, Dictionary<string, string> headers = null)
        {
            Url = url;
            _postData = postData;
            _headers = headers;
        }

        public string Url { get; private set; }

        /// <summary>
        /// 回應, 失敗為null
        /// </summary>
        public WWW Data { get; private set; }

        /// <summary>
        /// 失敗原因
        /// </summary>
        public string Error { get; private set; }

        public IEnumerator Start()
        {
            Data = null;
            Error = null;

            WWW www;
            if (_form != null)
            {
                www = new WWW(Url, _form);
            }
            else if (_headers != null)
            {
                www = new WWW(Url, _postData, _headers);
            }
            else
            {
                www = new WWW(Url, _postData);
            }

            yield return LoaderManager.WaitWWW(www);

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Data = www;
                yield break;
            }

            Error = www.isDone ? www.error : "timeout";
            DebugEx.LogWarning("POST失敗: ", Url, " ", Error);
            www.Dispose();
        }
    }
}
