namespace EngineU5.Analytics
{
    /// <summary>
    /// 事件統計 (Google Analytics 的事件: 分類 / 動作 / 標籤)，目前的使用者只取別名，不呼叫成員
    /// </summary>
    public class SendAnalytics
    {
        /// <summary>
        /// 事件分類
        /// </summary>
        public static class EventCategory
        {
        }

        /// <summary>
        /// 事件動作
        /// </summary>
        public static class EventAction
        {
        }

        /// <summary>
        /// 事件標籤
        /// </summary>
        public static class EventLabel
        {
        }
    }
}
