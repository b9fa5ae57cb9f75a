namespace Common.Audio
{
    /// <summary>
    /// 常用音效編號 (音效表 CSSettingsV3.Sound 的 Id)
    /// </summary>
    public static class AudioConstants
    {
        /// <summary>
        /// 大廳功能(集郵冊 ...)的音效, 集郵冊用 701 ~ 711
        /// </summary>
        public static class Family
        {
            /// <summary>
            /// 開啟集郵冊
            /// </summary>
            public const int BonusStamps_Open = 704;
        }
    }
}
