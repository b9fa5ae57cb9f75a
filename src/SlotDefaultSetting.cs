/// <summary>
/// slot(式)機台預設設定在機台 fixed 表的編號
/// </summary>
public enum SlotDefaultSetting
{
    /// <summary>
    /// 小遊戲玩家不點時自動點的秒數
    /// </summary>
    BonusGameStopTime = 1131,

    /// <summary>
    /// 翻開後顯示結果的秒數
    /// </summary>
    TurnDelayTime = 1132,
}
