
/// <summary>
/// Slot 基本 Bonus 狀態
/// </summary>
public abstract class BaseBonusState : BaseState {

    protected BaseBonusState() {
    }

    /// <summary>
    /// TypeGame
    /// </summary>
    public override GameType TypeGame {
        // Game type is fixed by this class and not read from server data.
        get { return GameType.BONUS; }
    }

    #region 財務

    /// <summary>
    /// 獲次獎金
    /// </summary>
    public double BonusGameTotalWin { get; set; }

    #endregion
}
