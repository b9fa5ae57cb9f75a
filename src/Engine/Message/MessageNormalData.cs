using System;
using System.Collections;
using UnityEngine;

namespace Engine.Message
{
    /// <summary>
    /// 一般訊息 (內容、標題、確認鈕、取消鈕)，以 MessagePanel 顯示
    /// </summary>
    public class MessageNormalData : MessageData
    {
        /// <param name="content">內容</param>
        /// <param name="title">標題 (null為預設"系統訊息")</param>
        /// <param name="yesText">確認鈕文字 (null為預設)</param>
        /// <param name="hasNo">是否有取消鈕</param>
        /// <param name="noText">取消鈕文字 (null為預設)</param>
        /// <param name="onYes">點擊確認</param>
        /// <param name="onNo">點擊取消</param>
        public MessageNormalData(string content, string title = null, string yesText = null, bool hasNo = false, string noText = null,
            Action<object[]> onYes = null, Action<object[]> onNo = null)
        {
            this.Content = content;
            this.Title = title;
            this.YesText = yesText;
            this.HasNo = hasNo;
            this.NoText = noText;
            this.OnYes = onYes;
            this.OnNo = onNo;
        }

        public string Content { get; protected set; }

        public string Title { get; protected set; }

        public string YesText { get; protected set; }

        public bool HasNo { get; protected set; }

        public string NoText { get; protected set; }

        public Action<object[]> OnYes { get; protected set; }

        public Action<object[]> OnNo { get; protected set; }

        /// <summary>
        /// 顯示時
        /// </summary>
        public Action<object[]> OnShow { get; protected set; }

        /// <summary>
        /// 關閉後 (不論確認或取消)
        /// </summary>
        public Action<object[]> OnClose { get; protected set; }

        /// <summary>
        /// 只有確認鈕的訊息
        /// </summary>
        public static MessageNormalData CreateYes(string content, Action<object[]> onYes = null, string title = null,
            Action<object[]> onClose = null, Action<object[]> onShow = null)
        {
            var data = new MessageNormalData(content, title, null, false, null, onYes, null);
            data.OnClose = onClose;
            data.OnShow = onShow;
            return data;
        }

        /// <summary>
        /// 有確認與取消鈕的訊息
        /// </summary>
        public static MessageNormalData CreateYesNo(string content, Action<object[]> onYes = null, Action<object[]> onNo = null, string title = null)
        {
            return new MessageNormalData(content, title, null, true, null, onYes, onNo);
        }

        protected internal override IEnumerator Show(GameObject parent)
        {
            var request = new UIRequest_MessagePanel(
                this.Content,
                this.Title ?? DefaultString.Get((int)GeneralString.MESSAGE),
                this.YesText ?? DefaultString.Get((int)GeneralString.YES),
                this.HasNo ? (this.NoText ?? DefaultString.Get((int)GeneralString.NO)) : null);

            Invoke(this.OnShow);

            yield return CoroutineV2.Single(UIManagerV2.Instance.Show(parent, request)).Start();

            this.IsAgree = request.IsAgree;

            Invoke(this.IsAgree ? this.OnYes : this.OnNo);
            Invoke(this.OnClose);
        }

        private void Invoke(Action<object[]> callback)
        {
            if (callback != null)
            {
                callback(new object[] { this.IsAgree });
            }
        }
    }
}
