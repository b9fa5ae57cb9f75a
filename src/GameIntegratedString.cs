/// <summary>
/// 各遊戲共用的字串編號 (string 表)
/// </summary>
public enum GameIntegratedString
{
    /// <summary>
    /// 小遊戲自動點選的倒數提示
    /// </summary>
    FreeCoinPickHint = 22253,
}
