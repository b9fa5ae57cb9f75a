using System;

/// <summary>
/// 規則說明訊息 (內容、確認、標題)
/// </summary>
public class MessageRulesData : Engine.Message.MessageNormalData
{
    /// <param name="content">規則內容</param>
    /// <param name="onYes">點擊確認</param>
    /// <param name="title">標題</param>
    public MessageRulesData(string content, Action<object[]> onYes = null, string title = null)
        : base(content, title, null, false, null, onYes, null)
    {
    }
}
