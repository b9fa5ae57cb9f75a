/// <summary>
/// 購買限制
/// </summary>
public enum PurchaseType
{
    /// <summary>
    /// 不限制
    /// </summary>
    NoLimit = 0,

    /// <summary>
    /// 每日購買限制
    /// </summary>
    LimitByDay = 1,

    /// <summary>
    /// 限制購買直到時間
    /// </summary>
    Limit = 2,

    /// <summary>
    /// 新購買限制(流失行為)，為從第幾日就不能購買
    /// </summary>
    CountDays = 3
}
