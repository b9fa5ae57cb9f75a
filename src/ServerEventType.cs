/// <summary>
/// 伺服器使用訊息
/// </summary>
public enum ServerEventType
{
    /// <summary>
    /// 解鎖
    /// </summary>
    Unlock = 1,

    /// <summary>
    /// 累積
    /// </summary>
    SpinNum = 2
}
