/// <summary>
/// PlayerPrefs 的鍵名
/// </summary>
public static class PlayerPrefsName
{
    /// <summary>
    /// 語系
    /// </summary>
    public const string Language = "Language";

    /// <summary>
    /// 快取的遊戲帳號
    /// </summary>
    public const string Account = "Account";

    /// <summary>
    /// 快取的遊戲密碼
    /// </summary>
    public const string Password = "Password";

    /// <summary>
    /// 是否綁定過FB ("1"/"0")
    /// </summary>
    public const string IsFBRegister = "IsFBRegister";

    /// <summary>
    /// 是否綁定過手機 ("1"/"0")
    /// </summary>
    public const string IsPhoneRegister = "IsPhoneRegister";

    /// <summary>
    /// 機台是否已下載 (後接機台ID)
    /// </summary>
    public const string SlotDownload = "SlotDownload_";

    /// <summary>
    /// 線上獎勵提示開關
    /// </summary>
    public const string OnlineRewardOn = "OnlineRewardOn";

    /// <summary>
    /// 評分提示資料 (JSON)
    /// </summary>
    public const string RatingsData = "RatingsData";

    /// <summary>
    /// 評分提示資料預設值: 是否已評分, 詢問次數, 上次詢問時間(秒)
    /// </summary>
    public const string DefaultRatingsData = "{\"flag\":false,\"count\":0,\"sec\":0}";

    /// <summary>
    /// 上方列提示是否看過
    /// </summary>
    public const string TopBarTip = "TopBarTip";
}
