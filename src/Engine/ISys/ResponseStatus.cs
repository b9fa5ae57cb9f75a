namespace Engine.ISys
{
    /// <summary>
    /// 回應狀態 (CasinoResponse.Status 中框架自己給的值)
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// 網路錯誤: 送不出去或等回答時斷線 (= CasinoResponse.StatusNoConnection)
        /// </summary>
        NetworkError = -1,
    }
}
