/// <summary>
/// 語系
/// </summary>
public enum Language
{
    /// <summary>
    /// 繁體中文
    /// </summary>
    zn_tw,

    /// <summary>
    /// 英文
    /// </summary>
    en,

    /// <summary>
    /// 簡體中文
    /// </summary>
    zn_ch
}
