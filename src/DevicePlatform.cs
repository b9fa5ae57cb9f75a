/// <summary>
/// 裝置平台 (送給伺服器的是數值)
/// </summary>
public enum DevicePlatform
{
    /// <summary>
    /// Android (Google Play)
    /// </summary>
    Google = 1,

    /// <summary>
    /// iOS (App Store)
    /// </summary>
    Apple = 2,
}
