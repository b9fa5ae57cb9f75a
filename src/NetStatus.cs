/// <summary>
/// 網路狀態
/// </summary>
public enum NetStatus
{
    /// <summary>
    /// 可使用
    /// </summary>
    READY,

    /// <summary>
    /// 忙碌中
    /// </summary>
    BUSY
}
