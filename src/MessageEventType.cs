/// <summary>
/// 訊息事件類別
/// </summary>
public enum MessageEventType
{
    /// <summary>
    /// 確定訊息
    /// </summary>
    ENTER,

    /// <summary>
    /// 取消
    /// </summary>
    CANCEL,

    /// <summary>
    /// 選項1
    /// </summary>
    SELECT_1,

    /// <summary>
    /// 選項2
    /// </summary>
    SELECT_2,

    /// <summary>
    /// 選項3
    /// </summary>
    SELECT_3
}
