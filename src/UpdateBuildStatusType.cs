/// <summary>
/// 資訊類別
/// </summary>
public enum UpdateBuildStatusType
{
    /// <summary>
    /// 信件
    /// </summary>
    MAIL = 1,

    /// <summary>
    /// 時間
    /// </summary>
    TIMESTAMP = 2,

    /// <summary>
    /// 遠征
    /// </summary>
    FH_BATTLE_ACTIVITY = 3,

    /// <summary>
    /// 海報
    /// </summary>
    OCEAN_ACTIVITY = 4,

    /// <summary>
    /// 本地通知
    /// </summary>
    LOCAL_NOTIFICATIONS = 5
}
