/// <summary>
/// slot種類
/// </summary>
public enum SlotType
{
    /// <summary>
    /// 體驗金
    /// </summary>
    EXPERIENCE = 0,

    /// <summary>
    /// 平民
    /// </summary>
    PLEBEIAN = 1,

    /// <summary>
    /// 高額
    /// </summary>
    HIGH_ROLLER = 2,
}
