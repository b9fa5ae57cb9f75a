using System.Collections.Generic;

namespace Engine.Facebook
{
    /// <summary>
    /// Firebase 遠端推播
    /// 裝置的推播Token登入時送給Server；推播主題(Topic)依語系與會員狀態訂閱
    /// 沒有裝置的推播服務時 Token 為空字串，訂閱的主題只記錄在這裡
    /// </summary>
    public static class FirebaseManager
    {
        private static readonly List<string> _topics = new List<string>();

        /// <summary>
        /// 裝置的推播Token (尚未取得時為空字串)
        /// </summary>
        public static string Token { get; private set; } = string.Empty;

        /// <summary>
        /// 目前訂閱的主題
        /// </summary>
        public static IList<string> Topics
        {
            get { return _topics.AsReadOnly(); }
        }

        /// <summary>
        /// 訂閱主題
        /// </summary>
        public static void Subscribe(params string[] topics)
        {
            foreach (string topic in topics)
            {
                if (!string.IsNullOrEmpty(topic) && !_topics.Contains(topic))
                {
                    _topics.Add(topic);
                    DebugEx.Log("[Firebase] 訂閱主題", topic);
                }
            }
        }

        /// <summary>
        /// 取消訂閱主題
        /// </summary>
        public static void Unsubscribe(params string[] topics)
        {
            foreach (string topic in topics)
            {
                if (_topics.Remove(topic))
                {
                    DebugEx.Log("[Firebase] 取消訂閱主題", topic);
                }
            }
        }
    }
}
