namespace UI.RewardPanel
{
    /// <summary>
    /// 活動領獎類型 (名稱即圖片 images/Other/Activity/Other{名稱})
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// 綁定臉書
        /// </summary>
        BindFacebook,

        /// <summary>
        /// 綁定手機
        /// </summary>
        BindPhone,

        /// <summary>
        /// 首次儲值
        /// </summary>
        FirstPurchase,

        /// <summary>
        /// 評分
        /// </summary>
        Ratings,

        /// <summary>
        /// 破產復活
        /// </summary>
        Resurrect,
    }
}
