/// <summary>
/// UGUI FxName
/// </summary>
public enum UguiFxName
{
    /// <summary>
    /// None is explicitly 0, so an unassigned field means no effect. Gray, Dizzy and Poison follow
    /// as 1, 2 and 3.
    /// </summary>
    None = 0,

    /// <summary>
    /// 灰階
    /// </summary>
    Gray,

    /// <summary>
    /// 暈眩
    /// </summary>
    Dizzy,

    /// <summary>
    /// 中毒
    /// </summary>
    Poison
}
