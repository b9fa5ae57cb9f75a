namespace Common.Settings
{
    /// <summary>
    /// 大獎等級
    /// </summary>
    public enum BigWinType
    {
        None = 0,
        Big = 1,
        Mega = 2,
        Super = 3,
    }
}
