using System;

namespace Engine.Message
{
    /// <summary>
    /// 看廣告訊息 (確認鈕為"看廣告")
    /// </summary>
    public static class MessageWatchTheAdData
    {
        /// <param name="content">內容</param>
        /// <param name="onYes">點擊確認(看廣告)</param>
        /// <param name="onNo">點擊取消</param>
        /// <param name="yesText">確認鈕文字</param>
        /// <param name="noText">取消鈕文字</param>
        /// <param name="title">標題</param>
        public static MessageNormalData CreateYesNo(string content, Action<object[]> onYes, Action<object[]> onNo,
            string yesText, string noText, string title)
        {
            return new MessageNormalData(content, title, yesText, true, noText, onYes, onNo);
        }
    }
}
