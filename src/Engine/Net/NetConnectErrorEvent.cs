namespace Engine.Net
{
    /// <summary>
    /// 連線錯誤的種類
    /// </summary>
    public static class NetConnectErrorType
    {
        /// <summary>請求轉成文字失敗</summary>
        public const int ERROR_TYPE_STRINGIFY = 1;
        /// <summary>回傳不是 JSON</summary>
        public const int RESULT_JSON_DECODE_ERROR = 2;
        /// <summary>回傳沒有 status</summary>
        public const int NO_STATUS = 3;
        /// <summary>回傳的 status 不是成功</summary>
        public const int EXCEPTION_STATUS = 4;
        /// <summary>沒有回傳</summary>
        public const int RESULT_IS_NULL = 5;
    }

    /// <summary>
    /// 連線錯誤事件 (NetBaseEvent&lt;NetConnectErrorEvent&gt;)
    /// </summary>
    public class NetConnectErrorEvent
    {
        public NetConnectErrorEvent(int errorType, object data)
        {
            ErrorType = errorType;
            Data = data;
        }

        [JsonName("type")]
        public int ErrorType { get; private set; }

        [JsonName("data")]
        public object Data { get; private set; }
    }

    /// <summary>
    /// 連線事件 (NetBaseEvent&lt;NetConnectEvent&gt;)
    /// </summary>
    public class NetConnectEvent
    {
        public NetConnectEvent(bool isConnected)
        {
            IsConnected = isConnected;
        }

        [JsonName("connected")]
        public bool IsConnected { get; private set; }
    }
}
