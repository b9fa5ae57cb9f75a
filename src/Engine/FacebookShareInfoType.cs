namespace Engine
{
    /// <summary>
    /// 分享連結(CSSettingsV3.FbShare 的網址)帶的參數名稱
    /// </summary>
    public enum FacebookShareInfoType
    {
        /// <summary>
        /// 分數
        /// </summary>
        score,

        /// <summary>
        /// 大獎等級文字
        /// </summary>
        bigwin,

        /// <summary>
        /// 推廣碼
        /// </summary>
        promo,

        /// <summary>
        /// 推廣獎勵
        /// </summary>
        probonus
    }
}
