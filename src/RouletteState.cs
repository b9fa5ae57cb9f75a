public enum RouletteState
{
    WaitBet,
    Bet,
    WaitResult,
    Result
}
