/// <summary>
/// 登入平台
/// </summary>
public enum LoginPlatform
{
    /// <summary>
    /// 遊客
    /// </summary>
    Guest,

    /// <summary>
    /// 臉書
    /// </summary>
    Facebook,
}
