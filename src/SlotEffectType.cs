/// <summary>
/// The only member is 1, so the default value 0 is unnamed.
/// </summary>
public enum SlotEffectType
{
    /// <summary>
    /// 等待啟動特效
    /// </summary>
    ROLLER_READY_HAND = 1
}
