/// <summary>
/// Facebook 請求(FB*Request)的結果
/// </summary>
public enum FBResultType
{
    /// <summary>
    /// 成功
    /// </summary>
    SUCCESS,

    /// <summary>
    /// 玩家取消
    /// </summary>
    CANCEL,

    /// <summary>
    /// 失敗
    /// </summary>
    ERROR,
}
