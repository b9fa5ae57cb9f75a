/// <summary>
/// Facebook分享類型 (值 = 分享表 CSSettingsV3.FbShare 的資料列Id)
/// </summary>
public enum FacebookShareType
{
    /// <summary>
    /// 機台大獎
    /// </summary>
    BIG_WIN_V2 = 1,

    /// <summary>
    /// 推廣碼
    /// </summary>
    PROMO_CODE = 2,
}
