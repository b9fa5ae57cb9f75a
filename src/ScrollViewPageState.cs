/// <summary>
/// 轉頁狀態
/// </summary>
public enum ScrollViewPageState
{
    /// <summary>
    /// 走往指定頁
    /// </summary>
    GoAssignPage = 0,

    /// <summary>
    /// 往左刷一頁
    /// </summary>
    GoLastPage,

    /// <summary>
    /// 往右刷一頁
    /// </summary>
    GoNextPage,

    /// <summary>
    /// 停止
    /// </summary>
    STOP
}
