using System;

/// <summary>
/// 一般訊息 (Engine.Message.MessageNormalData，供未引用 Engine.Message 的程式使用)
/// </summary>
public class MessageNormalData : Engine.Message.MessageNormalData
{
    public MessageNormalData(string content, string title = null, string yesText = null, bool hasNo = false, string noText = null,
        Action<object[]> onYes = null, Action<object[]> onNo = null)
        : base(content, title, yesText, hasNo, noText, onYes, onNo)
    {
    }
}
