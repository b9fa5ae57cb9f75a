/// <summary>
/// None is last with the value 2. The default value 0 is Position, not None.
/// </summary>
public enum WeaponInputType
{
    /// <summary>
    /// 以位置發射
    /// </summary>
    Position,

    /// <summary>
    /// 鎖定目標發射
    /// </summary>
    Target,

    /// <summary>
    /// 都為Nuil
    /// </summary>
    None
}
