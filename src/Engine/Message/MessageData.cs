using System.Collections;
using UnityEngine;

namespace Engine.Message
{
    /// <summary>
    /// 訊息資料 (由 MessageManager 排隊，一次顯示一則)
    /// </summary>
    public abstract class MessageData
    {
        /// <summary>
        /// 是否已顯示並關閉
        /// </summary>
        public bool IsDone { get; internal set; }

        /// <summary>
        /// 是否點擊確認
        /// </summary>
        public bool IsAgree { get; protected set; }

        /// <summary>
        /// 在parent下顯示訊息並等待關閉
        /// </summary>
        protected internal abstract IEnumerator Show(GameObject parent);
    }
}
