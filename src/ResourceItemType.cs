/// <summary>
/// 資源類別
/// </summary>
public enum ResourceItemType
{
    /// <summary>
    /// 無
    /// </summary>
    None = -1,

    /// <summary>
    /// 金錢
    /// </summary>
    Money = 1,

    /// <summary>
    /// 軍功章
    /// </summary>
    Contribution = 2,

    /// <summary>
    /// 經驗
    /// </summary>
    Exp = 3,

    /// <summary>
    /// VIP點數
    /// </summary>
    VipPoint = 4,

    /// <summary>
    /// 遊客金錢
    /// </summary>
    GuestMoney= 5,

    /// <summary>
    /// 快樂券
    /// </summary>
    HappyTicket = 6,

    /// <summary>
    /// 改名卡
    /// </summary>
    ChangeNameCard = 8,

    /// <summary>
    /// 點數卡
    /// </summary>
    BonusCard = 9,

    /// <summary>
    /// 樂透章
    /// </summary>
    Stamp = 10,

    /// <summary>
    /// 樂透包
    /// </summary>
    StampPackage = 11,

    /// <summary>
    /// 武功章
    /// </summary>
    CollectToken = 17,
}
