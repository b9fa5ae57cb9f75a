namespace Engine.IAP
{
    /// <summary>
    /// 底層儲值平台回傳的事件類型 (BasePayment.BEvent)
    /// </summary>
    public enum BillingEventType
    {
        /// <summary>
        /// 支援儲值
        /// </summary>
        BillingSupported,

        /// <summary>
        /// 不支援儲值
        /// </summary>
        BillingNotSupported,

        /// <summary>
        /// 取得商品清單成功
        /// </summary>
        QueryInventorySucceeded,

        /// <summary>
        /// 取得商品清單失敗
        /// </summary>
        QueryInventoryFailed,

        /// <summary>
        /// 購買成功
        /// </summary>
        PurchaseSucceeded,

        /// <summary>
        /// 購買失敗
        /// </summary>
        PurchaseFailed,

        /// <summary>
        /// 註銷成功
        /// </summary>
        ConsumeSucceeded,

        /// <summary>
        /// 註銷失敗
        /// </summary>
        ConsumeFailed,
    }
}
