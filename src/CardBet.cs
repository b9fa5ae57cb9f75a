/// <summary>
/// 百家樂的押注區與開獎結果 (伺服器的 type 為此值 + 1; 排序後第一個為勝方)
/// </summary>
public enum CardBet
{
    PlayerWin,
    BankerWin,
    Tie,
    PlayerPair,
    BankerPair,
    SuperSix,

    /// <summary>莊家 (押注區的名稱, 同 BankerWin)</summary>
    Banker = BankerWin,
}
