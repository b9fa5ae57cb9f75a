/// <summary>
/// 購買類型
/// </summary>
public enum PaymentType
{
    /// <summary>
    /// 現金
    /// </summary>
    Coin = 1,

    /// <summary>
    /// 第1類免費禮包
    /// </summary>
    Package = 2,

    /// <summary>
    /// 其他現金消費品(輪盤)
    /// </summary>
    Other = 3
}
