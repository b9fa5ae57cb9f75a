namespace Engine.IAP
{
    /// <summary>
    /// 交易(購買 => Server驗證 => 註銷)流程的結果
    /// </summary>
    public enum TransactionVerifyState
    {
        /// <summary>
        /// 等待中，尚未得到Server驗證結果 (此狀態不註銷商品，留待下次補單)
        /// </summary>
        WAITTING,

        /// <summary>
        /// 驗證成功，Server已發放道具
        /// </summary>
        SUCCESS,

        /// <summary>
        /// 此設備不支援儲值
        /// </summary>
        NOT_SUPPORT,

        /// <summary>
        /// 向第三方商店購買失敗
        /// </summary>
        STORE_FAILED,

        /// <summary>
        /// Server驗證失敗 (錯誤碼見 RequestTransaction.VerifiedErrorState)
        /// </summary>
        VERIFY_FAILED,

        /// <summary>
        /// 此交易的道具已發放過，不可重新發送
        /// </summary>
        PRODUCT_ALREADY_DELIVER,
    }
}
