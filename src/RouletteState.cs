/// <summary>
/// Roulette round phases in order Init, Bet, WaitResult, Result, valued zero to three.
/// </summary>
public enum RouletteState
{
    Init,
    Bet,
    WaitResult,
    Result
}
