namespace EngineU5.NetManagerV2
{
    /// <summary>
    /// NetManager 所用的連線: 送出請求, 取回回答與伺服器主動送來的訊息. 只在主執行緒上呼叫.
    /// </summary>
    public interface INetConnector<TRequest, TResponse>
        where TRequest : class
        where TResponse : class
    {
        bool IsConnected { get; }

        /// <summary>
        /// 送出請求. 每個送出的請求之後都會由 Receive 交回一次 (伺服器的回答, 或送不出去、斷線時的失敗回答).
        /// </summary>
        void Send(TRequest request);

        /// <summary>
        /// 取出一則收到的訊息: request 為它回答的請求 (其結果已設好), 伺服器主動送來的訊息 request 為 null. 沒有訊息時回傳 false.
        /// </summary>
        bool Receive(out TRequest request, out TResponse response);

        /// <summary>關閉連線; 還在等回答的請求之後由 Receive 以失敗交回.</summary>
        void Close();
    }
}
