/// <summary>
/// 禮包類別
/// </summary>
public enum PackageType
{
    /// <summary>
    /// 每日禮包
    /// </summary>
    Everyday = 1,

    /// <summary>
    /// 升級得到的禮包
    /// </summary>
    Level = 2,

    /// <summary>
    /// 直接使用
    /// </summary>
    Direct = 3,

    /// <summary>
    /// 進階每日禮包V2
    /// </summary>
    EverydayV2 = 4,
}
