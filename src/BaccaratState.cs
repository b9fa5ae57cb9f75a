/// <summary>
/// 百家樂牌局的狀態 (伺服器 baccarat.state 的 state)
/// </summary>
public enum BaccaratState
{
    Default,
    Bet,
    WaitResult,
    Result,
    Shuffle,
}
