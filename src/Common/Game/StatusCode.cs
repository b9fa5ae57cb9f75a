namespace Common.Game
{
    /// <summary>
    /// 伺服器回應的通用狀態碼 (CasinoResponse.Status; 0 為成功, 各功能自己的狀態碼從 11 起)
    /// </summary>
    public static class StatusCode
    {
        /// <summary>
        /// 沒有資料
        /// </summary>
        public const int NO_RECORD = 1;

        /// <summary>
        /// 已達上限
        /// </summary>
        public const int FULL = 2;
    }
}
