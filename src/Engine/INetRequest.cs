namespace Engine
{
    /// <summary>
    /// Engine.Net.NetManager 送的請求 (以 rid 區分)
    /// </summary>
    public interface INetRequest
    {
        /// <summary>Request ID</summary>
        int GetRequestId();

        /// <summary>送出的封包內容</summary>
        Json GetRequestPacketProtocol();

        /// <summary>收到回傳結果</summary>
        void SetResultData(Json result);
    }
}
