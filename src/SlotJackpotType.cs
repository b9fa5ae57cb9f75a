/// <summary>
/// Slot(式)JP類型
/// </summary>
public enum SlotJackpotType
{
    /// <summary>
    /// Big
    /// </summary>
    BIG = 1,

    /// <summary>
    /// Super
    /// </summary>
    SUPER = 2,

    /// <summary>
    /// Mega
    /// </summary>
    MEGA = 3,

    /// <summary>
    /// Huge
    /// </summary>
    HUGE = 4,

    /// <summary>
    /// Jackpot
    /// </summary>
    JACKPOT = 5
}
