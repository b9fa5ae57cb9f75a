namespace Common.Net
{
    /// <summary>
    /// Casino 的 RPC 回答, 或伺服器主動送來的訊息 (Method 說是什麼).
    /// </summary>
    public class CasinoResponse
    {
        /// <summary>Status 成功</summary>
        public const int StatusOk = 0;

        /// <summary>Status 沒有連線 (送不出去或等回答時斷線)</summary>
        public const int StatusNoConnection = -1;

        /// <summary>各RPC方法最近一次失敗時伺服器給的訊息</summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> _errorMessages = new System.Collections.Generic.Dictionary<string, string>();

        public CasinoResponse(string method, int status, Json data)
        {
            Method = method;
            Status = status;
            Data = data;

            if (!string.IsNullOrEmpty(method))
            {
                if (status != StatusOk && !ReferenceEquals(data, null) && data.IsString)
                {
                    _errorMessages[method] = (string)data;
                }
                else
                {
                    _errorMessages.Remove(method);
                }
            }
        }

        /// <summary>
        /// 方法最近一次失敗時伺服器給的訊息 (沒有時為空字串)
        /// </summary>
        public static string GetErrorMessage(string method)
        {
            string message;
            return method != null && _errorMessages.TryGetValue(method, out message) ? message : string.Empty;
        }

        /// <summary>RPC 方法</summary>
        public string Method { get; private set; }

        /// <summary>狀態碼, 0 為成功</summary>
        public int Status { get; private set; }

        /// <summary>回答的資料 (失敗時可能是伺服器給的訊息文字)</summary>
        public Json Data { get; private set; }

        public bool IsValid { get { return Status == StatusOk; } }

        public override string ToString()
        {
            return string.Format("{0} status:{1} data:{2}", Method, Status, Data == null ? "null" : Data.ToString(Json.FormatType.JSON_Formatting_None));
        }
    }
}
