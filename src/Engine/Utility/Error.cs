namespace Engine.Utility
{
    /// <summary>
    /// 錯誤
    /// </summary>
    public static class Error
    {
        /// <summary>
        /// 回應狀態碼 (response 的 status)
        /// </summary>
        public enum Code
        {
            /// <summary>
            /// 成功
            /// </summary>
            None = 0,
        }
    }
}
