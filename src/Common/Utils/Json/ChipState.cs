namespace Common.Utils.Json
{
    /// <summary>
    /// 籌碼的狀態: 飛出中(押注) 或 疊在桌上
    /// </summary>
    public enum ChipState
    {
        Bet,
        Lay,
    }
}
