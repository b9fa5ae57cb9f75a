/// <summary>
/// The values are -1 and 1, so the default 0 matches neither direction.
/// </summary>
public enum WheelSpinDirection
{
    /// <summary>
    /// 順時鐘方向
    /// </summary>
    Clockwise = -1,

    /// <summary>
    /// 逆時鐘方向
    /// </summary>
    Counterclockwise = 1
}
