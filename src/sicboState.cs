public enum sicboState
{
    //等待開始下注
    WaitBat,
    /// <summary>
    /// None is an alias of WaitBat (both 0), so Bat continues from it as 1, then WaitResult is 2
    /// and Result is 3.
    /// </summary>
    None = WaitBat,
    //下注中可以下注
    Bat,
    //下注結束等待結果
    WaitResult,
    //結果
    Result
}
