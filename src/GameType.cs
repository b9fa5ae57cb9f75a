/// <summary>
/// 機台的遊戲狀態類別 (SlotController 依此取得對應的 State 與 GameRunData)
/// </summary>
public enum GameType
{
    /// <summary>
    /// 主遊戲
    /// </summary>
    MAIN,

    /// <summary>
    /// 免費遊戲
    /// </summary>
    FREESPIN,

    /// <summary>
    /// Bonus 遊戲
    /// </summary>
    BONUS,

    /// <summary>
    /// 重轉
    /// </summary>
    RESPIN,

    /// <summary>
    /// 撲克 Bonus
    /// </summary>
    BonusPoke,

    /// <summary>
    /// 選擇頁
    /// </summary>
    ChoicePage
}
