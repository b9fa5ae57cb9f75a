namespace Engine.IAP
{
    /// <summary>
    /// 儲值事件 (IAPManager.Event)
    /// </summary>
    public enum UpdateIAP
    {
        /// <summary>
        /// 購買(或補單)完成，道具已發放
        /// </summary>
        PurchaseComplete,
    }
}
