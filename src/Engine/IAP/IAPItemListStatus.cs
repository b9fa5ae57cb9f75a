namespace Engine.IAP
{
    /// <summary>
    /// 取得商品清單的狀態
    /// </summary>
    public enum IAPItemListStatus
    {
        /// <summary>
        /// 等待中
        /// </summary>
        WAITING,

        /// <summary>
        /// 成功取得商品清單
        /// </summary>
        SUCCESS,

        /// <summary>
        /// 沒有商品
        /// </summary>
        NO_ITEM,

        /// <summary>
        /// 此設備不支援儲值
        /// </summary>
        NOT_SUPPORT,
    }
}
