/// <summary>
/// ScrollViewPage事件處理
/// </summary>
public class ScrollViewPageEvent
{
    public ScrollViewPageEvent(ScrollViewPageState state, int currentPage, ScrollItemStruct[] scrollItems)
    {
        State = state;
        CurrentPage = currentPage;
        // The array is stored by reference, so handlers that change items change the sender's
        // array. Handlers index up to 2.
        ScrollItems = scrollItems;
    }
    /// <summary>
    /// 觸發類型
    /// </summary>
    public ScrollViewPageState State { get; private set; }
    /// <summary>
    /// 目前第幾頁
    /// </summary>
    public int CurrentPage { get; private set; }
    /// <summary>
    /// 所有的ScrollItem(3個)
    /// </summary>
    public ScrollItemStruct[] ScrollItems { get; set; }
}
