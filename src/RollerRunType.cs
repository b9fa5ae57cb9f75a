/// <summary>
/// 卷軸啟動類型
/// </summary>
public enum RollerRunType
{
    /// <summary>
    /// 執行有序
    /// </summary>
    READY_HAND_RUN = 1,

    /// <summary>
    /// 執行停止
    /// </summary>
    READY_HAND_STOP = 2
}
