using System.Collections.Generic;
using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// 單次POST: yield return Start() 之後 Data 是結果, 失敗為null
    /// </summary>
    public class WWWPostRequest : WWWRequest
    {
        private readonly WWWForm _form;
        private readonly byte[] _postData;
        private readonly Dictionary<string, string> _headers;

        public WWWPostRequest(string url, WWWForm form)
            : base(url)
        {
            _form = form;
        }

        public WWWPostRequest(string url, byte[] postData, Dictionary<string, string> headers = null)
            : base(url)
        {
            _postData = postData;
            _headers = headers;
        }

        /// <summary>
        /// 建立POST
        /// </summary>
        protected override WWW CreateWWW()
        {
            if (_form != null)
            {
                return new WWW(Url, _form);
            }
            return (_headers != null) ? new WWW(Url, _postData, _headers) : new WWW(Url, _postData);
        }
    }
}
