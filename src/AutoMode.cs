/// <summary>
/// 機台的自動旋轉模式
/// </summary>
public enum AutoMode
{
    /// <summary>
    /// 手動
    /// </summary>
    None = 0,

    /// <summary>
    /// 自動
    /// </summary>
    Normal,

    /// <summary>
    /// 快速自動
    /// </summary>
    Turbo,

    /// <summary>
    /// 停止中
    /// </summary>
    Stop,

    /// <summary>
    /// 停止自動
    /// </summary>
    StopAuto
}
