/// <summary>
/// 提示框ID
/// </summary>
public enum TipID
{
    /// <summary>
    /// 一般提示框
    /// </summary>
    NormalTip = 0,

    /// <summary>
    /// 描述提示框
    /// </summary>
    DescribeTip = 1,

    /// <summary>
    /// 提升提示框
    /// </summary>
    TopTipAdd = 2,

    /// <summary>
    /// 降低提示框
    /// </summary>
    TopTipReduce = 3,

    /// <summary>
    /// 增加提示框
    /// </summary>
    ItemTipAdd = 4,

    /// <summary>
    /// 減少提示框
    /// </summary>
    ItemTipReduce = 5,

    /// <summary>
    /// 想要挑戰者
    /// </summary>
    TipBattle = 6,


    /// <summary>
    /// Values 0 to 7 are contiguous. A new tip should take 8 to keep them unique.
    /// </summary>
    TokenTipAdd = 7
}
